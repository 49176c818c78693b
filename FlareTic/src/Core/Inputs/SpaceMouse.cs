/*
 * Wraps a TDx input device, sensor and keyboard, all created together in the SpaceMouse
 * constructor. SpaceMouseState holds a SpaceMouse and reads its sensor's translation and rotation
 * each time a property is read, turning each one into a float vector. Dispose disconnects the
 * device.
 */
using SharpDX;
using System;

namespace FlareTic.Core.Inputs
{
    public class SpaceMouseState
    {
        readonly SpaceMouse mouse;

        public Vector3 Position
        {
            get
            {
                // Each read builds a new vector from the sensor's current translation, so no value
                // is cached between calls.
                return new Vector3((float)mouse.Sensor.Translation.X, (float)mouse.Sensor.Translation.Y, (float)mouse.Sensor.Translation.Z);
            }
        }

        public Vector3 Rotation
        {
            get
            {
                // Rotation components are cast to float in X, Y, Z order, as for Position.
                return new Vector3((float)mouse.Sensor.Rotation.X, (float)mouse.Sensor.Rotation.Y, (float)mouse.Sensor.Rotation.Z);
            }
        }

        public SpaceMouseState(SpaceMouse mouse)
        {
            this.mouse = mouse;
        }

    }

    public class SpaceMouse: IDisposable
    {
        TDx.TDxInput.Sensor sensor;
        TDx.TDxInput.Keyboard kb;
        TDx.TDxInput.Device device;

        public SpaceMouse()
        {
            device = new TDx.TDxInput.Device();
            sensor = new TDx.TDxInput.Sensor();
            kb = new TDx.TDxInput.Keyboard();
        }

        public TDx.TDxInput.Sensor Sensor
        {
            get
            {
                return sensor;
            }
        }
        private void device_DeviceChange(int reserved)
        {
        }

        public void Dispose()
        {
            // Only the device is disconnected here.
            device.Disconnect();
        }
    }
}
