// Stand-in for the FeralTic DX11 renderer library (not available): keeps what it is given, draws nothing.
// No Direct3D11 device context is created.

namespace FeralTic.DX11
{
    /// <summary>
    /// Stand-in for FeralTic's render context (the immediate context of a device). Context
    /// records the device-context calls; the clean-up calls are counted.
    /// </summary>
    public class RenderContext
    {
        public RenderContext(RenderDevice device)
        {
            this.Device = device;
            this.Context = new RecordingDeviceContext();
            this.RenderTargetStack = new RenderTargetStack();
        }

        public RenderDevice Device { get; private set; }

        public RecordingDeviceContext Context { get; private set; }

        public RenderTargetStack RenderTargetStack { get; private set; }

        public int CleanUpCSCount { get; private set; }

        public int CleanUpPSCount { get; private set; }

        public int ClearShaderStagesCount { get; private set; }

        /// <summary>
        /// Unbinds the compute stage (counted only).
        /// </summary>
        public void CleanUpCS()
        {
            this.CleanUpCSCount++;
        }

        /// <summary>
        /// Unbinds the pixel stage resources (counted only).
        /// </summary>
        public void CleanUpPS()
        {
            this.CleanUpPSCount++;
        }

        /// <summary>
        /// Unbinds every shader stage (counted only).
        /// </summary>
        public void ClearShaderStages()
        {
            this.ClearShaderStagesCount++;
        }
    }
}
