// Stand-in for the FeralTic DX11 renderer library (not available): keeps what it is given, draws nothing.
using SharpDX.Direct3D11;

namespace FeralTic.DX11
{
    /// <summary>
    /// A geometry with no vertex buffer: the vertex shader makes the vertices from their ids.
    /// Draw records the call on the context.
    /// </summary>
    public class DX11NullGeometry : IDxGeometry
    {
        public DX11NullGeometry(DxDevice device)
        {
            this.Device = device;
        }

        public DxDevice Device { get; private set; }

        public DX11NullDrawer Drawer { get; private set; }

        public int BindCount { get; private set; }

        public int DrawCount { get; private set; }

        public bool IsDisposed { get; private set; }

        public void AssignDrawer(DX11NullDrawer drawer)
        {
            this.Drawer = drawer;
        }

        /// <summary>
        /// Needs no input layout: always valid, the layout is left as it is.
        /// </summary>
        public bool ValidateLayout(byte[] signature, ref InputLayout layout)
        {
            return true;
        }

        public void Bind(RenderContext ctx, InputLayout layout)
        {
            this.BindCount++;
        }

        public void Draw(RenderContext ctx)
        {
            this.DrawCount++;
            ctx.Context.RecordDraw(this);
        }

        public void Dispose()
        {
            this.IsDisposed = true;
        }
    }

    /// <summary>
    /// Draws VertexCount vertices with no buffer.
    /// </summary>
    public class DX11NullDrawer
    {
        public DX11NullDrawer()
        {
        }

        public int VertexCount { get; set; }
    }
}
