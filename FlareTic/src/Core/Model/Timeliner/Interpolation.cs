/*
 * Choices for how a value moves between keyframes, and for which end of the curve an easing
 * applies to.
 */
namespace FlareTic.Core.Model.Timeliner
{
    public enum eKeyframeInterpolation
    {
        Linear,
        Point,
        Quadratic,
        Cubic,
        Quartic,
        Quintic,
        Sinusoidal,
        Exponential,
        Circular,
        Elastic,
        Back,
        Bounce
    }


    public enum eEaseMode
    {
        In,
        Out,
        InOut,
        OutIn
    }
}
