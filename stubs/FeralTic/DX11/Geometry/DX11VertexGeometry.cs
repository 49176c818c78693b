// Stand-in for the FeralTic DX11 renderer library (not available): keeps what it is given, draws nothing.
using SharpDX.Direct3D;
using SharpDX.Direct3D11;

namespace FeralTic.DX11.Geometry
{
    /// <summary>
    /// A geometry over one vertex buffer. Keeps the settings given to it; Draw records the call
    /// on the context.
    /// </summary>
    public class DX11VertexGeometry : IDxGeometry
    {
        public DX11VertexGeometry(DxDevice device)
        {
            this.Device = device;
        }

        public DxDevice Device { get; private set; }

        public DX11VertexAutoDrawer Drawer { get; private set; }

        public PrimitiveTopology Topology { get; set; }

        public int VerticesCount { get; set; }

        public InputElement[] InputLayout { get; set; }

        public int VertexSize { get; set; }

        /// <summary>
        /// The vertex buffer (a null SharpDX buffer here: none is created).
        /// </summary>
        public Buffer VertexBuffer { get; set; }

        public int BindCount { get; private set; }

        public int DrawCount { get; private set; }

        public bool IsDisposed { get; private set; }

        public void AssignDrawer(DX11VertexAutoDrawer drawer)
        {
            this.Drawer = drawer;
        }

        /// <summary>
        /// Always valid; no input layout is created, so layout is left as it is.
        /// </summary>
        public bool ValidateLayout(byte[] signature, ref InputLayout layout)
        {
            return true;
        }

        public void Bind(RenderContext ctx, InputLayout layout)
        {
            this.BindCount++;
            ctx.Context.InputAssembler.PrimitiveTopology = this.Topology;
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
    /// Draws whatever the stream-out stage wrote to the vertex buffer.
    /// </summary>
    public class DX11VertexAutoDrawer
    {
        public DX11VertexAutoDrawer()
        {
        }
    }
}
