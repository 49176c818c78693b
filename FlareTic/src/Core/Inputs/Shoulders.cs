/*
 * Holds one flag each for the left and right shoulder inputs.
 */
namespace FlareTic.Core.Inputs
{
    public struct Shoulders
    {
        public bool Left;
        public bool Right;
    }
}
