/*
 * Holds one flag for each of the A, B, X and Y buttons.
 */
namespace FlareTic.Core.Inputs
{
    public struct Buttons
    {
        public bool A;
        public bool B;
        public bool X;
        public bool Y;
    }
}
