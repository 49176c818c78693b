/*
 * Enums for the light shadow mode and the eBDRF lighting model choice, whose six values are
 * numbered 0 to 5.
 */
using FeralTic.DX11;
using FeralTic.DX11.Geometry;
using FeralTic.DX11.Resources;
using SharpDX;
using SharpDX.Direct3D11;

namespace EvveTo.PostProcessing.Lights
{
    public enum eShadowMode
    {
        Basic,
        CHSM
    }

    public enum eBDRF
    {
        phong,
        ward,
        cooktorrance,
        orensimple,
        orencomplex,
        ndlbasic
    }
}
