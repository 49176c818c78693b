/*
 * Four integer coordinates passed with a move-node command: X and Y, and OrigX and OrigY.
 */
namespace FlareTic.Graph.Actions
{
    public struct MoveNodeArgs
    {
        public int X;
        public int Y;
        public int OrigX;
        public int OrigY;
    }
}
