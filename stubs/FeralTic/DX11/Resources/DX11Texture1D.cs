// Stand-in for the FeralTic DX11 renderer library (not available): keeps what it is given, draws nothing.
// No Direct3D11 texture is created; ShaderView stays null.
using System;
using SharpDX.Direct3D11;
using SharpDX.DXGI;

namespace FeralTic.DX11.Resources
{
    /// <summary>
    /// Stand-in for a 1D texture. Keeps its width, format and the last data written to it.
    /// </summary>
    public class DX11Texture1D : IDxTexture1D
    {
        private DX11Texture1D(DxDevice device, int width, Format format, bool dynamic)
        {
            this.Device = device;
            this.Width = width;
            this.Format = format;
            this.IsDynamic = dynamic;
        }

        public static DX11Texture1D CreateDynamic(DxDevice device, int width, Format format)
        {
            return new DX11Texture1D(device, width, format, true);
        }

        public DxDevice Device { get; private set; }

        public int Width { get; private set; }

        public Format Format { get; private set; }

        public bool IsDynamic { get; private set; }

        /// <summary>
        /// Always null: no view is created.
        /// </summary>
        public ShaderResourceView ShaderView { get; private set; }

        /// <summary>
        /// A copy of the last array given to WriteData (null before any write).
        /// </summary>
        public Array Data { get; private set; }

        /// <summary>
        /// The raw bytes of the last array given to WriteData (empty before any write).
        /// </summary>
        public byte[] DataBytes { get; private set; }

        /// <summary>
        /// How many times WriteData was called.
        /// </summary>
        public int WriteCount { get; private set; }

        public bool IsDisposed { get; private set; }

        public void WriteData<T>(RenderContext ctx, T[] data) where T : struct
        {
            this.Data = data == null ? null : (T[])data.Clone();
            this.DataBytes = StubData.ToBytes(data);
            this.WriteCount++;
        }

        public void Dispose()
        {
            this.IsDisposed = true;
        }
    }
}
