// Stand-in for the FeralTic DX11 renderer library (not available): keeps what it is given, draws nothing.
// No Direct3D11 buffer is created; ShaderView and UnorderedView stay null.
using System;
using System.Runtime.InteropServices;
using SharpDX.Direct3D11;

namespace FeralTic.DX11.Resources
{
    public enum eDxBufferMode
    {
        Default,
        Append,
        Counter,
        NoArgsNoSRV
    }

    /// <summary>
    /// A structured buffer. Keeps its element count, stride, mode, how it was created and the
    /// last data written to it (or given to CreateImmutable).
    /// </summary>
    public class DX11StructuredBuffer : IDxUnorderedResource
    {
        private DX11StructuredBuffer(DxDevice device, int count, int stride, eDxBufferMode mode, string usage, Type elementType)
        {
            this.Device = device;
            this.ElementCount = count;
            this.Stride = stride;
            this.BufferMode = mode;
            this.Usage = usage;
            this.ElementType = elementType;
        }

        public static DX11StructuredBuffer CreateWriteable<T>(DxDevice device, int count) where T : struct
        {
            return new DX11StructuredBuffer(device, count, Marshal.SizeOf(typeof(T)), eDxBufferMode.Default, "Writeable", typeof(T));
        }

        public static DX11StructuredBuffer CreateWriteable(DxDevice device, int count, int stride, eDxBufferMode mode)
        {
            return new DX11StructuredBuffer(device, count, stride, mode, "Writeable", null);
        }

        public static DX11StructuredBuffer CreateImmutable<T>(DxDevice device, T[] data) where T : struct
        {
            DX11StructuredBuffer buffer = new DX11StructuredBuffer(device, data.Length, Marshal.SizeOf(typeof(T)), eDxBufferMode.Default, "Immutable", typeof(T));
            buffer.Keep(data);
            return buffer;
        }

        public static DX11StructuredBuffer CreateDynamic<T>(DxDevice device, int count) where T : struct
        {
            return new DX11StructuredBuffer(device, count, Marshal.SizeOf(typeof(T)), eDxBufferMode.Default, "Dynamic", typeof(T));
        }

        public DxDevice Device { get; private set; }

        public int ElementCount { get; private set; }

        /// <summary>
        /// Size of one element in bytes.
        /// </summary>
        public int Stride { get; private set; }

        public eDxBufferMode BufferMode { get; private set; }

        /// <summary>
        /// "Writeable", "Immutable" or "Dynamic": the factory that made the buffer.
        /// </summary>
        public string Usage { get; private set; }

        /// <summary>
        /// The element type given to the factory (null for the stride-only CreateWriteable).
        /// </summary>
        public Type ElementType { get; private set; }

        public ShaderResourceView ShaderView { get; private set; }

        public UnorderedAccessView UnorderedView { get; private set; }

        /// <summary>
        /// A copy of the last array written (or given to CreateImmutable); null if none.
        /// </summary>
        public Array Data { get; private set; }

        /// <summary>
        /// The raw bytes of Data.
        /// </summary>
        public byte[] DataBytes { get; private set; }

        public int WriteCount { get; private set; }

        public bool IsDisposed { get; private set; }

        public void WriteData<T>(RenderContext ctx, T[] data) where T : struct
        {
            this.Keep(data);
            this.WriteCount++;
        }

        private void Keep<T>(T[] data) where T : struct
        {
            this.Data = data == null ? null : (T[])data.Clone();
            this.DataBytes = StubData.ToBytes(data);
        }

        public void Dispose()
        {
            this.IsDisposed = true;
        }
    }

    /// <summary>
    /// A view over the elements [StartOffset, EndOffset) of a structured buffer. Views stay null.
    /// </summary>
    public class DX11StructuredBufferRegion : IDxUnorderedResource
    {
        public DX11StructuredBufferRegion(DxDevice device, DX11StructuredBuffer buffer, int start, int end)
        {
            this.Device = device;
            this.Source = buffer;
            this.StartOffset = start;
            this.EndOffset = end;
        }

        public DxDevice Device { get; private set; }

        public DX11StructuredBuffer Source { get; private set; }

        public int StartOffset { get; private set; }

        public int EndOffset { get; private set; }

        public ShaderResourceView ShaderView { get; private set; }

        public UnorderedAccessView UnorderedView { get; private set; }

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            this.IsDisposed = true;
        }
    }
}
