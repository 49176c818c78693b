// Stand-in for the FeralTic DX11 renderer library (not available): keeps what it is given, draws nothing.

namespace FeralTic.DX11
{
    /// <summary>
    /// Shared primitives of a device (RenderDevice.Primitives).
    /// </summary>
    public class PrimitivesManager
    {
        private readonly DX11NullGeometry fullScreenTriangle;

        public PrimitivesManager(DxDevice device)
        {
            DX11NullDrawer drawer = new DX11NullDrawer();
            drawer.VertexCount = 3;
            this.fullScreenTriangle = new DX11NullGeometry(device);
            this.fullScreenTriangle.AssignDrawer(drawer);
        }

        /// <summary>
        /// A null geometry drawing 3 vertices (never null).
        /// </summary>
        public IDxGeometry FullScreenTriangle
        {
            get { return this.fullScreenTriangle; }
        }

        /// <summary>
        /// Number of ApplyFullTriVS calls.
        /// </summary>
        public int ApplyFullTriVSCount { get; private set; }

        /// <summary>
        /// Binds the full-screen triangle vertex shader (counted only).
        /// </summary>
        public void ApplyFullTriVS(RenderContext ctx)
        {
            this.ApplyFullTriVSCount++;
        }
    }
}
