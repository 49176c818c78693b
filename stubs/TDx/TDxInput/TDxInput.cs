// Stand-in for the TDx.TDxInput COM interop of the 3D mouse driver (not available): a 3D mouse
// with no device. The sensor reads zeros. The delegate _ISimpleDeviceEvents_DeviceChangeEventHandler
// is in FlareTic.

namespace TDx.TDxInput
{
    /// <summary>
    /// A translation vector.
    /// </summary>
    public class Vector3D
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
    }

    /// <summary>
    /// A rotation as an axis (X, Y, Z).
    /// </summary>
    public class AngleAxis
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
    }

    /// <summary>
    /// The motion sensor of the 3D mouse: nothing moves it, so it reads zeros.
    /// </summary>
    public class Sensor
    {
        public Sensor()
        {
            this.Translation = new Vector3D();
            this.Rotation = new AngleAxis();
        }

        public Vector3D Translation { get; private set; }

        public AngleAxis Rotation { get; private set; }
    }

    /// <summary>
    /// The keys of the 3D mouse.
    /// </summary>
    public class Keyboard
    {
    }

    /// <summary>
    /// The 3D mouse device: there is none.
    /// </summary>
    public class Device
    {
        public void Disconnect()
        {
        }
    }
}
