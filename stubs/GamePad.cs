// Stand-in for the Xbox 360 controllers (a device): the game's GamePad.GetState/SetVibration
// calls inside namespace XNA_TANK reach this class before MonoGame's. A real controller, where
// one is attached, is handed on to MonoGame. Otherwise each of pads One..Four is played from its
// own keys on the keyboard (see README), and tests press and release its buttons with Press/Release.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using XnaGamePad = Microsoft.Xna.Framework.Input.GamePad;

namespace XNA_TANK
{
    public static class GamePad
    {
        const Buttons Sticks = Buttons.LeftThumbstickUp | Buttons.LeftThumbstickDown | Buttons.LeftThumbstickLeft
            | Buttons.LeftThumbstickRight | Buttons.RightThumbstickLeft | Buttons.RightThumbstickRight
            | Buttons.LeftTrigger | Buttons.RightTrigger;

        /// <summary>Keys of each pad: stick up, down, left, right, turn left, turn right, main shell (RT),
        /// vulcan (LT), A, B, Y, Start, Back.</summary>
        static readonly Buttons[] order = {
            Buttons.LeftThumbstickUp, Buttons.LeftThumbstickDown, Buttons.LeftThumbstickLeft, Buttons.LeftThumbstickRight,
            Buttons.RightThumbstickLeft, Buttons.RightThumbstickRight, Buttons.RightTrigger, Buttons.LeftTrigger,
            Buttons.A, Buttons.B, Buttons.Y, Buttons.Start, Buttons.Back };
        static readonly Keys[][] keyMap = {
            new[] { Keys.W, Keys.S, Keys.A, Keys.D, Keys.Q, Keys.E, Keys.R, Keys.F, Keys.Z, Keys.X, Keys.C, Keys.D1, Keys.D2 },
            new[] { Keys.I, Keys.K, Keys.J, Keys.L, Keys.U, Keys.O, Keys.P, Keys.OemSemicolon, Keys.M, Keys.OemComma, Keys.OemPeriod, Keys.D7, Keys.D8 },
            new[] { Keys.Up, Keys.Down, Keys.Left, Keys.Right, Keys.Delete, Keys.PageDown, Keys.Home, Keys.End, Keys.Enter, Keys.Back, Keys.PageUp, Keys.D9, Keys.D0 },
            new[] { Keys.NumPad8, Keys.NumPad5, Keys.NumPad4, Keys.NumPad6, Keys.NumPad7, Keys.NumPad9, Keys.Add, Keys.Subtract, Keys.NumPad1, Keys.NumPad2, Keys.NumPad3, Keys.Multiply, Keys.Divide },
        };

        static readonly Buttons[] held = new Buttons[4];

        /// <summary>Whether each stand-in pad is plugged in (all four are, unless a test pulls one out).</summary>
        public static readonly bool[] Connected = { true, true, true, true };

        /// <summary>Holds buttons down on a pad (sticks and triggers included) until Release.</summary>
        public static void Press(PlayerIndex player, Buttons buttons) { held[(int)player] |= buttons; }

        public static void Release(PlayerIndex player, Buttons buttons) { held[(int)player] &= ~buttons; }

        public static GamePadState GetState(PlayerIndex player)
        {
            GamePadState real = XnaGamePad.GetState(player);
            if (real.IsConnected || !Connected[(int)player]) return real;

            Buttons down = held[(int)player];
            KeyboardState keyboard = Keyboard.GetState();
            for (int i = 0; i < order.Length; i++)
                if (keyboard.IsKeyDown(keyMap[(int)player][i])) down |= order[i];

            Vector2 left = new Vector2(Axis(down, Buttons.LeftThumbstickRight, Buttons.LeftThumbstickLeft),
                Axis(down, Buttons.LeftThumbstickUp, Buttons.LeftThumbstickDown));
            Vector2 right = new Vector2(Axis(down, Buttons.RightThumbstickRight, Buttons.RightThumbstickLeft), 0);
            return new GamePadState(new GamePadThumbSticks(left, right),
                new GamePadTriggers(Axis(down, Buttons.LeftTrigger, 0), Axis(down, Buttons.RightTrigger, 0)),
                new GamePadButtons(down & ~Sticks),
                new GamePadDPad(State(down, Buttons.DPadUp), State(down, Buttons.DPadDown),
                    State(down, Buttons.DPadLeft), State(down, Buttons.DPadRight)));
        }

        public static bool SetVibration(PlayerIndex player, float leftMotor, float rightMotor)
        {
            return XnaGamePad.SetVibration(player, leftMotor, rightMotor);
        }

        static float Axis(Buttons down, Buttons plus, Buttons minus)
        {
            return ((down & plus) != 0 ? 1f : 0f) - (minus != 0 && (down & minus) != 0 ? 1f : 0f);
        }

        static ButtonState State(Buttons down, Buttons button)
        {
            return (down & button) != 0 ? ButtonState.Pressed : ButtonState.Released;
        }
    }
}
