/*
 * Two particle bounds modes, Warp and Origin.
 */
namespace EvveTo.Particles
{
    using SharpDX;
    using SharpDX.Direct3D11;

    public enum eBoundsMode
    {
        Warp,
        Origin
    }
}
