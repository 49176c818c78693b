// Stand-in for the FeralTic DX11 renderer library (not available): keeps what it is given, draws nothing.
// No DXGI swap chain is created: it keeps its window handle, its size and the presents.
using System;
using System.Windows.Forms;
using SharpDX.Direct3D11;
using SharpDX.DXGI;

namespace FeralTic.DX11.Resources
{
    /// <summary>
    /// A swap chain on a window handle. Its size starts as the client size of the control
    /// owning the handle (0 x 0 if none), then follows Resize.
    /// </summary>
    public class DX11SwapChain : IDxTexture2D, IDxRenderTarget
    {
        public DX11SwapChain(DxDevice device, IntPtr handle)
        {
            this.Device = device;
            this.Handle = handle;
            Control control = Control.FromHandle(handle);
            if (control != null)
            {
                this.Width = control.ClientSize.Width;
                this.Height = control.ClientSize.Height;
            }
        }

        public DxDevice Device { get; private set; }

        public IntPtr Handle { get; private set; }

        public int Width { get; private set; }

        public int Height { get; private set; }

        public ShaderResourceView ShaderView { get; private set; }

        public RenderTargetView RenderView { get; private set; }

        public int PresentCount { get; private set; }

        public int LastSyncInterval { get; private set; }

        public PresentFlags LastPresentFlags { get; private set; }

        public int ResizeCount { get; private set; }

        public bool IsDisposed { get; private set; }

        public void Present(int syncInterval, PresentFlags flags)
        {
            this.PresentCount++;
            this.LastSyncInterval = syncInterval;
            this.LastPresentFlags = flags;
        }

        public void Resize(int w, int h)
        {
            this.Width = w;
            this.Height = h;
            this.ResizeCount++;
        }

        public void Dispose()
        {
            this.IsDisposed = true;
        }
    }
}
