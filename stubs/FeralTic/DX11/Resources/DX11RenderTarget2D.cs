// Stand-in for the FeralTic DX11 renderer library (not available): keeps what it is given, draws nothing.
// No Direct3D11 texture is created; ShaderView and RenderView stay null.
using System.Collections.Generic;
using SharpDX;
using SharpDX.Direct3D11;
using SharpDX.DXGI;

namespace FeralTic.DX11.Resources
{
    /// <summary>
    /// A 2D render target. Keeps its size, sample description, format and the colours it was
    /// cleared with.
    /// </summary>
    public class DX11RenderTarget2D : IDxTexture2D, IDxRenderTarget
    {
        public DX11RenderTarget2D(DxDevice device, int width, int height, SampleDescription sampleDescription, Format format)
        {
            this.Device = device;
            this.Width = width;
            this.Height = height;
            this.SampleDescription = sampleDescription;
            this.Format = format;
            this.Clears = new List<Color4>();
        }

        public DxDevice Device { get; private set; }

        public int Width { get; private set; }

        public int Height { get; private set; }

        public SampleDescription SampleDescription { get; private set; }

        public Format Format { get; private set; }

        public ShaderResourceView ShaderView { get; private set; }

        public RenderTargetView RenderView { get; private set; }

        /// <summary>
        /// Every colour given to Clear, in order.
        /// </summary>
        public List<Color4> Clears { get; private set; }

        public bool IsDisposed { get; private set; }

        public void Clear(RenderContext ctx, Color4 color)
        {
            this.Clears.Add(color);
        }

        public void Dispose()
        {
            this.IsDisposed = true;
        }
    }

    /// <summary>
    /// A depth stencil target. Keeps its size.
    /// </summary>
    public class DX11DepthStencil : IDxTexture2D
    {
        public DX11DepthStencil(DxDevice device, int width, int height)
        {
            this.Device = device;
            this.Width = width;
            this.Height = height;
        }

        public DxDevice Device { get; private set; }

        public int Width { get; private set; }

        public int Height { get; private set; }

        public ShaderResourceView ShaderView { get; private set; }

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            this.IsDisposed = true;
        }
    }
}
