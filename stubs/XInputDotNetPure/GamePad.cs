// Stand-in for the XInput pad library and its pads, which need Windows and a plugged-in pad.
// It holds only what the game calls: the state of buttons A, B, X and Y, the left stick and the
// two motors. The right stick, triggers, the other buttons and dead zones are left out. In place of
// the pads, the host says which are plugged in, which buttons are down and where each left stick
// is, and reads back the motors.
using System.Collections.Generic;

namespace XInputDotNetPure
{
    public enum PlayerIndex
    {
        One,
        Two,
        Three,
        Four
    }

    public enum ButtonState
    {
        Released,
        Pressed
    }

    public struct GamePadButtons
    {
        public ButtonState A { get; internal set; }
        public ButtonState B { get; internal set; }
        public ButtonState X { get; internal set; }
        public ButtonState Y { get; internal set; }
    }

    public struct GamePadThumbSticks
    {
        public StickValue Left { get; internal set; }

        public struct StickValue
        {
            public float X { get; internal set; }
            public float Y { get; internal set; }
        }
    }

    public struct GamePadState
    {
        public bool IsConnected { get; internal set; }
        public GamePadButtons Buttons { get; internal set; }
        public GamePadThumbSticks ThumbSticks { get; internal set; }
    }

    public static class GamePad
    {
        // Host side: the pads that are plugged in, the buttons held down on each, where each left
        // stick is (-1 to 1, +Y up, +X right), and the motor values that each pad was last given.
        public static readonly bool[] Connected = new bool[4];
        public static readonly HashSet<string>[] Held = { new HashSet<string>(), new HashSet<string>(), new HashSet<string>(), new HashSet<string>() };
        public static readonly float[] LeftStickX = new float[4];
        public static readonly float[] LeftStickY = new float[4];
        public static readonly float[] LeftMotor = new float[4];
        public static readonly float[] RightMotor = new float[4];

        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            int i = (int)playerIndex;
            if (!Connected[i])
            {
                return new GamePadState();
            }

            return new GamePadState
            {
                IsConnected = true,
                Buttons = new GamePadButtons
                {
                    A = Held[i].Contains("A") ? ButtonState.Pressed : ButtonState.Released,
                    B = Held[i].Contains("B") ? ButtonState.Pressed : ButtonState.Released,
                    X = Held[i].Contains("X") ? ButtonState.Pressed : ButtonState.Released,
                    Y = Held[i].Contains("Y") ? ButtonState.Pressed : ButtonState.Released
                },
                ThumbSticks = new GamePadThumbSticks
                {
                    Left = new GamePadThumbSticks.StickValue { X = LeftStickX[i], Y = LeftStickY[i] }
                }
            };
        }

        public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
            LeftMotor[(int)playerIndex] = leftMotor;
            RightMotor[(int)playerIndex] = rightMotor;
        }
    }
}
