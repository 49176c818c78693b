// Stand-in for the FeralTic DX11 renderer library (not available): keeps what it is given, draws nothing.
// No Direct3D11 buffer is created; Buffer and ShaderView stay null.
using SharpDX.Direct3D11;

namespace FeralTic.DX11.Resources
{
    public enum eRawBufferWriteMode
    {
        None,
        IncrementCounter
    }

    public class RawBufferBindings
    {
        public RawBufferBindings()
        {
        }

        public eRawBufferWriteMode WriteMode { get; set; }
    }

    /// <summary>
    /// A raw (byte address) buffer. Keeps its size and bindings.
    /// </summary>
    public class DX11RawBuffer : IDxShaderResource
    {
        private DX11RawBuffer(DxDevice device, int size, RawBufferBindings bindings)
        {
            this.Device = device;
            this.Size = size;
            this.Bindings = bindings;
        }

        public static DX11RawBuffer CreateWriteable(DxDevice device, int size, RawBufferBindings bindings)
        {
            return new DX11RawBuffer(device, size, bindings);
        }

        public DxDevice Device { get; private set; }

        /// <summary>
        /// Size in bytes.
        /// </summary>
        public int Size { get; private set; }

        public RawBufferBindings Bindings { get; private set; }

        public Buffer Buffer { get; private set; }

        public ShaderResourceView ShaderView { get; private set; }

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            this.IsDisposed = true;
        }
    }

    /// <summary>
    /// Arguments buffer for indirect instanced draws.
    /// </summary>
    public class InstancedIndirectBuffer : IDxResource
    {
        public InstancedIndirectBuffer(DxDevice device)
        {
            this.Device = device;
        }

        public DxDevice Device { get; private set; }

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            this.IsDisposed = true;
        }
    }
}
