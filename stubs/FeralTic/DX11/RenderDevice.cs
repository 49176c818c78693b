// Stand-in for the FeralTic DX11 renderer library (not available): keeps what it is given, draws nothing.
// No Direct3D11 device is created.
using SharpDX.Direct3D11;

namespace FeralTic.DX11
{
    /// <summary>
    /// Stand-in for FeralTic's render device. Keeps the creation flags and adapter index it was
    /// given.
    /// </summary>
    public class RenderDevice : DxDevice
    {
        public RenderDevice(DeviceCreationFlags flags, int adapter)
        {
            this.CreationFlags = flags;
            this.Adapter = adapter;
        }

        public DeviceCreationFlags CreationFlags { get; private set; }

        public int Adapter { get; private set; }
    }
}
