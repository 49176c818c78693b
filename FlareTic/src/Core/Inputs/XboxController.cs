using SharpDX;
using SharpDX.XInput;
using System;
using System.Linq;
using FlareTic.Core.Maths;

namespace FlareTic.Core.Inputs
{
    /// <summary>
    /// Class storing the xbox controller state
    /// </summary>
    public class XBoxControllerState
    {
        /// <summary>
        /// Is the controller connected to the system
        /// </summary>
        public bool Connected;

        /// <summary>
        /// DPad
        /// </summary>
        public DPad DPad;

        /// <summary>
        /// Buttons
        /// </summary>
        public Buttons Buttons;

        /// <summary>
        /// Start button
        /// </summary>
        public bool Start;

        /// <summary>
        /// Back button
        /// </summary>
        public bool Back;

        /// <summary>
        /// Analog thumb stick one
        /// </summary>
        public Vector2 LeftThumb;

        /// <summary>
        /// Analog thumb stick two
        /// </summary>
        public Vector2 RightThumb;

        /// <summary>
        /// Shoulder buttons
        /// </summary>
        public Shoulders Shoulders;

        /// <summary>
        /// Analog triggers
        /// </summary>
        public Vector2 Trigger;

        /// <summary>
        /// Initializes a new state
        /// </summary>
        public XBoxControllerState()
        {
            // Stays false until GetState finds the controller; every other field starts at its
            // default.
            Connected = false;
        }

        /// <summary>
        /// Update from gamepad instance
        /// </summary>
        /// <param name="pad">The gamepad to match the state</param>
        internal void Update(Gamepad pad)
        {
            Connected = true;

            DPad.Up = pad.Buttons.HasFlag(GamepadButtonFlags.DPadUp);
            DPad.Down = pad.Buttons.HasFlag(GamepadButtonFlags.DPadDown);
            DPad.Left = pad.Buttons.HasFlag(GamepadButtonFlags.DPadLeft);
            DPad.Right = pad.Buttons.HasFlag(GamepadButtonFlags.DPadRight);

            Buttons.A = pad.Buttons.HasFlag(GamepadButtonFlags.A);
            Buttons.B = pad.Buttons.HasFlag(GamepadButtonFlags.B);
            Buttons.X = pad.Buttons.HasFlag(GamepadButtonFlags.X);
            Buttons.Y = pad.Buttons.HasFlag(GamepadButtonFlags.Y);
            Back = pad.Buttons.HasFlag(GamepadButtonFlags.Back);
            Start = pad.Buttons.HasFlag(GamepadButtonFlags.Start);

            // Triggers report 0..255, so dividing by 255 gives 0..1; for example 51 becomes 0.2.
            Trigger.X = pad.LeftTrigger / 255.0f;
            Trigger.Y = pad.RightTrigger / 255.0f;

            // Thumb axes span the whole signed 16-bit range, hence -32768 and 32767 as the input
            // bounds for [-1, 1].
            LeftThumb.X = ValueMap.MapClamp(pad.LeftThumbX, -32768, 32767, -1, 1);
            LeftThumb.Y = ValueMap.MapClamp(pad.LeftThumbY, -32768, 32767, -1, 1);
            RightThumb.X = ValueMap.MapClamp(pad.RightThumbX, -32768, 32767, -1, 1);
            RightThumb.Y = ValueMap.MapClamp(pad.RightThumbY, -32768, 32767, -1, 1);

            Shoulders.Left = pad.Buttons.HasFlag(GamepadButtonFlags.LeftShoulder);
            Shoulders.Right = pad.Buttons.HasFlag(GamepadButtonFlags.RightShoulder);

            
        }
    }

    /// <summary>
    /// Represents an Xbox controller manager that can update and get controller state
    /// </summary>
    public class XBoxController
    {
        readonly Controller ctrl;
        XBoxControllerState state;

        /// <summary>
        /// Initialize a new controller manager on first controller
        /// </summary>
        public XBoxController()
        {
            // Only the controller in the first user slot is ever read.
            ctrl = new Controller(UserIndex.One);
            state = new XBoxControllerState();
        }

        /// <summary>
        /// Get the current state of the controller
        /// </summary>
        public XBoxControllerState GetState()
        {
            // The same state object is returned on every call, so all callers share it. While
            // disconnected, Update is skipped and the last button and stick values remain, so
            // check Connected before using them.
            state.Connected = ctrl.IsConnected;

            if (ctrl.IsConnected)
            {
                state.Update(ctrl.GetState().Gamepad);
            }

            return state;
        }

        /// <summary>
        /// Set the vibration of the controller with left and right speeds [0,1]
        /// </summary>
        /// <param name="left">left speed</param>
        /// <param name="right">right speed</param>
        public void Vibrate(float left, float right)
        {
            // Convert.ToUInt16 rounds and throws OverflowException outside 0..65535, so left and
            // right must stay within [0, 1]; 0.5 gives 32768.
            Vibration vibration = new Vibration
            {
                LeftMotorSpeed = Convert.ToUInt16(left * 0xFFFF),
                RightMotorSpeed = Convert.ToUInt16(right * 0xFFFF)
            };

            ctrl.SetVibration(vibration);
        }
    }
}
