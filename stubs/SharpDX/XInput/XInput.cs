// Stand-in for SharpDX.XInput (the SharpDX.XInput package is not served): a pad that is never
// connected. Shapes follow SharpDX.XInput 4.2.
using System;

namespace SharpDX.XInput
{
    public enum UserIndex
    {
        One = 0,
        Two = 1,
        Three = 2,
        Four = 3,
        Any = 255
    }

    [Flags]
    public enum GamepadButtonFlags : short
    {
        None = 0,
        DPadUp = 1,
        DPadDown = 2,
        DPadLeft = 4,
        DPadRight = 8,
        Start = 16,
        Back = 32,
        LeftShoulder = 256,
        RightShoulder = 512,
        A = 4096,
        B = 8192,
        X = 16384,
        Y = -32768
    }

    public struct Gamepad
    {
        public GamepadButtonFlags Buttons;
        public byte LeftTrigger;
        public byte RightTrigger;
        public short LeftThumbX;
        public short LeftThumbY;
        public short RightThumbX;
        public short RightThumbY;
    }

    public struct State
    {
        public int PacketNumber;
        public Gamepad Gamepad;
    }

    public struct Vibration
    {
        public ushort LeftMotorSpeed;
        public ushort RightMotorSpeed;
    }

    /// <summary>
    /// A controller slot with no pad in it.
    /// </summary>
    public class Controller
    {
        // HRESULT_FROM_WIN32(ERROR_DEVICE_NOT_CONNECTED), what XInput reports for an empty slot.
        private static readonly Result DeviceNotConnected = new Result(unchecked((int)0x8007048F));

        public Controller(UserIndex userIndex = UserIndex.Any)
        {
            this.UserIndex = userIndex;
        }

        public UserIndex UserIndex { get; private set; }

        /// <summary>
        /// Always false.
        /// </summary>
        public bool IsConnected
        {
            get { return false; }
        }

        /// <summary>
        /// Throws SharpDXException (device not connected), as the real API does for an empty
        /// slot; check IsConnected first.
        /// </summary>
        public State GetState()
        {
            // The descriptor carries its own description: SharpDX would otherwise look it up with
            // the Win32 FormatMessageW, which Mono lacks.
            throw new SharpDXException(new ResultDescriptor(DeviceNotConnected, "SharpDX.XInput", "ERROR_DEVICE_NOT_CONNECTED",
                "DeviceNotConnected", "The device is not connected."));
        }

        /// <summary>
        /// Does nothing and returns the device-not-connected result, as the real API does for an
        /// empty slot.
        /// </summary>
        public Result SetVibration(Vibration vibration)
        {
            return DeviceNotConnected;
        }
    }
}
