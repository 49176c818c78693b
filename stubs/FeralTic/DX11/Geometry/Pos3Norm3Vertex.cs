// Stand-in for the FeralTic DX11 renderer library (not available): keeps what it is given, draws nothing.
using System.Runtime.InteropServices;
using SharpDX;
using SharpDX.Direct3D11;
using SharpDX.DXGI;

namespace FeralTic.DX11.Geometry
{
    /// <summary>
    /// Vertex with a position and a normal (24 bytes).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Pos3Norm3Vertex
    {
        public Vector3 Position;
        public Vector3 Normals;

        public static readonly InputElement[] Layout = new InputElement[]
        {
            new InputElement("POSITION", 0, Format.R32G32B32_Float, 0, 0),
            new InputElement("NORMAL", 0, Format.R32G32B32_Float, 12, 0)
        };

        public static readonly int VertexSize = 24;
    }
}
