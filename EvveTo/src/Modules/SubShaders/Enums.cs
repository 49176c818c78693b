/*
 * Mode enums for sub-shaders. The sub-shader classes turn several of them into integer compile
 * macros, so each member's position is its value in shader code; for example
 * eOperatorMode.AbsGreater becomes OPERATOR_MODE 4.
 */
using FeralTic.DX11.Effects;

namespace EvveTo.Modules.SubShaders
{
    public enum eDirMode
    {
        X,
        Y,
        Z,
        Normal,
        Direction
    }

    /// <summary>
    /// iqNoiseFFT reads this as the FFT_AXIS macro value, from IV as 0 to AngleXY as 5.
    /// </summary>
    public enum eDisplace1dAxis
    {
        IV,
        X,
        Y,
        Z,
        IVMod,
        AngleXY
    }
    public enum eDisplaceAxis
    {
        X,
        Y,
        Z
    }

    public enum eDisplacePlane
    {
        XY,
        YZ,
        XZ
    }

    public enum eOperatorMode
    {
        Pass,
        Abs,
        Greater,
        Lower,
        AbsGreater,
        AbsLower
    }
    public enum eSamplerMode
    {
        Wrap,
        Mirror
    }
    public enum eSubShaderObjectType
    {
        Displacement,
        Operator,
        Direction,
        Misc
    }

    public enum eWaveOperatorMode
    {
        Sin,
        Cos,
        SinSquare,
        CosSquare,
        AbsSin,
        AbsCos
    }
}
