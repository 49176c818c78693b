// Stand-in for the FeralTic DX11 renderer library (not available): keeps what it is given, draws nothing.
// No Direct3D11 device is created.
using SharpDX.Direct3D11;

namespace FeralTic.DX11
{
    /// <summary>
    /// Stand-in for FeralTic's render device. Keeps the creation flags and adapter index it was
    /// given, and owns the resource pool and the shared primitives.
    /// </summary>
    public class RenderDevice : DxDevice
    {
        public RenderDevice(DeviceCreationFlags flags, int adapter)
        {
            this.CreationFlags = flags;
            this.Adapter = adapter;
            this.ResourcePool = new ResourcePool(this);
            this.Primitives = new PrimitivesManager(this);
        }

        public DeviceCreationFlags CreationFlags { get; private set; }

        public int Adapter { get; private set; }

        public ResourcePool ResourcePool { get; private set; }

        public PrimitivesManager Primitives { get; private set; }
    }
}
