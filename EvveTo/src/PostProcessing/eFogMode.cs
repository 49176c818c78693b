/*
 * Enum selecting one of three fog modes for post processing.
 */
using FeralTic.DX11;
using FeralTic.DX11.Geometry;
using FeralTic.DX11.Resources;
using SharpDX.Direct3D;
using SharpDX.Direct3D11;

namespace EvveTo.PostProcessing
{
    public enum eFogMode
    {
        SimpleExp,
        ExpHeight,
        ExpSun
    }
}
