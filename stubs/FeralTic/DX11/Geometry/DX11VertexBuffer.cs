// Stand-in for the FeralTic DX11 renderer library (not available): keeps what it is given, draws nothing.
using System.Runtime.InteropServices;
using SharpDX.Direct3D11;

namespace FeralTic.DX11.Geometry
{
    public enum eVertexBufferWriteMode
    {
        None,
        AppendOnly
    }

    /// <summary>
    /// A vertex buffer (from ResourcePool.LockVertexBuffer). Keeps its size and mode; Buffer is
    /// null, no SharpDX buffer is created.
    /// </summary>
    public class DX11VertexBuffer : IDxResource
    {
        private DX11VertexBuffer(DxDevice device, int vertexCount, int vertexSize, eVertexBufferWriteMode mode)
        {
            this.Device = device;
            this.VertexCount = vertexCount;
            this.VertexSize = vertexSize;
            this.WriteMode = mode;
        }

        public static DX11VertexBuffer Create<T>(DxDevice device, int vertexCount, eVertexBufferWriteMode mode) where T : struct
        {
            return new DX11VertexBuffer(device, vertexCount, Marshal.SizeOf(typeof(T)), mode);
        }

        public DxDevice Device { get; private set; }

        public int VertexCount { get; private set; }

        public int VertexSize { get; private set; }

        public eVertexBufferWriteMode WriteMode { get; private set; }

        public Buffer Buffer { get; private set; }

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            this.IsDisposed = true;
        }
    }
}
