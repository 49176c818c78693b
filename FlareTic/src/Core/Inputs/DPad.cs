/*
 * Holds one flag for each of the four directional-pad directions.
 */
namespace FlareTic.Core.Inputs
{
    public struct DPad
    {
        public bool Left;
        public bool Right;
        public bool Up;
        public bool Down;
    }
}
