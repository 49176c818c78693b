using System.Windows.Forms;
using FeralTic.DX11;
using FeralTic.DX11.Resources;
using FlareTic.Graph.Interface;
using SharpDX.DXGI;

namespace FlareTic.Nodes.RootPatch
{
    /// <summary>
    /// The render window: a Form with a swap chain on its handle, presented every frame. The
    /// Form's lifetime belongs to whoever shows it (the player disposes it on Escape).
    /// </summary>
    [RootPatchNode(Name = "Window", Category = "DX11", SystemName = "flt.root.dx11.window", AlwaysRun = true)]
    public class RenderWindowNode : IRootNodeInstance
    {
        private readonly Form form;
        private readonly DX11SwapChain swapchain;

        public RenderWindowNode(RenderDevice device)
        {
            this.form = new Form();
            this.swapchain = new DX11SwapChain(device, this.form.Handle);
        }

        public Control Control
        {
            get { return this.form; }
        }

        public void AssignContainer(IRootNodeContainer container)
        {
        }

        public void Evaluate()
        {
            if (this.form.ClientSize.Width != this.swapchain.Width || this.form.ClientSize.Height != this.swapchain.Height)
            {
                this.swapchain.Resize(this.form.ClientSize.Width, this.form.ClientSize.Height);
            }

            this.swapchain.Present(0, PresentFlags.None);
        }

        public void Dispose()
        {
            this.swapchain.Dispose();
        }
    }
}
