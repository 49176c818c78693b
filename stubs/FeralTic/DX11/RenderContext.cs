// Stand-in for the FeralTic DX11 renderer library (not available): keeps what it is given, draws nothing.
// No Direct3D11 device context is created.

namespace FeralTic.DX11
{
    /// <summary>
    /// Stand-in for FeralTic's render context (the immediate context of a device).
    /// </summary>
    public class RenderContext
    {
        public RenderContext(RenderDevice device)
        {
            this.Device = device;
        }

        public RenderDevice Device { get; private set; }
    }
}
