using System;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace XNA_TANK.Tests
{
    /// <summary>The real Game1, started as Program.Main starts it, then stepped one frame
    /// (1/60 s of game time) at a time, driven through the controller stand-in.</summary>
    public class TestGame : Game1
    {
        TimeSpan total;

        public void Frames(int count, bool draw = true)
        {
            for (int i = 0; i < count; i++)
            {
                total += TargetElapsedTime;
                GameTime time = new GameTime(total, TargetElapsedTime);
                Update(time);
                // EndDraw only pairs with a BeginDraw that returned true; with draw off, only
                // Update runs.
                if (draw && BeginDraw())
                {
                    Draw(time);
                    EndDraw();
                }
            }
        }

        /// <summary>Runs frames (drawing every tenth) until the condition holds; false if it never did.</summary>
        public bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                // Checked before each frame and once after the last, so at most maxFrames frames
                // run and a condition already true costs none.
                if (condition()) return true;
                Frames(1, i % 10 == 0);
            }
            return condition();
        }

        /// <summary>Presses and releases a pad's buttons, letting the menus' key debounce pass.</summary>
        public void Tap(PlayerIndex pad, Buttons buttons)
        {
            GamePad.Press(pad, buttons);
            // Each half holds 12 frames (0.2 s) and draws only the last, so one Tap costs 24
            // frames, 0.4 s.
            Frames(11, false);
            Frames(1);
            GamePad.Release(pad, buttons);
            Frames(11, false);
            Frames(1);
        }

        /// <summary>Back to the title as the screens' own CallTitleScreen does, with Start on pad One.</summary>
        public SOLLETRO_TitleScreen_main ToTitleMenu()
        {
            Guide.SimulateTrialMode = true;
            for (int i = 0; i < 4; i++)
            {
                GamePad.Connected[i] = true;
                // (Buttons)(-1) sets every bit, releasing anything a previous test left held.
                GamePad.Release((PlayerIndex)i, (Buttons)(-1));
            }
            if (Game1.titlescreen_main != null) Components.Remove(Game1.titlescreen_main);
            Game1.titlescreen_main = new SOLLETRO_TitleScreen_main(this);
            Components.Add(Game1.titlescreen_main);
            // Twelve frames let the new title pass its debounce before Start.
            Frames(12);
            Tap(PlayerIndex.One, Buttons.Start);
            return Game1.titlescreen_main;
        }

        public bool ExitRequested
        {
            get { return (bool)ShouldExit.GetValue(this); }
            set { ShouldExit.SetValue(this, value); }
        }

        /// <summary>
        /// Private field of MonoGame's Game: reading it shows Exit was asked without ending the
        /// stepped loop, and clearing it lets tests go on.
        /// </summary>
        static readonly FieldInfo ShouldExit = typeof(Game).GetField("_shouldExit", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>What a screen's Draw leaves at each point of the back buffer.</summary>
        public Color[] Drawn(DrawableGameComponent screen, params Point[] points)
        {
            screen.Draw(new GameTime());
            int width = GraphicsDevice.PresentationParameters.BackBufferWidth;
            Color[] shown = new Color[width * GraphicsDevice.PresentationParameters.BackBufferHeight];
            GraphicsDevice.GetBackBufferData(shown);
            // Row-major: point (102, 300) is at 300 × width + 102.
            return points.Select(p => shown[p.Y * width + p.X]).ToArray();
        }

        /// <summary>The map the match is played on (its node's subtype, e.g. "Stage1", "map01").</summary>
        public static string Map(SOLLETRO_InGame ingame) { return ingame.task_buffer[ingame.tasknum_map].node_subtype; }

        /// <summary>Whether the round-start views ("Stage n", "Ready", "Go!") are still shown.</summary>
        public static bool Intro(SOLLETRO_InGame ingame)
        {
            return ingame.flg_roundstartview1 || ingame.flg_roundstartview2 || ingame.flg_roundstartview3;
        }

        public static T Field<T>(object screen, string name)
        {
            // A wrong name makes GetField return null and GetValue throw; a wrong T throws on the
            // cast.
            return (T)screen.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(screen);
        }
    }

    public class GameFixture : IDisposable
    {
        /// <summary>
        /// One game for the whole collection; its static state carries from test to test, which is
        /// why parallel runs are off.
        /// </summary>
        public TestGame Game { get; } = new TestGame();

        /// <summary>What the start showed: the information screen, then (after A on pad Two) the title.</summary>
        public readonly bool InformationAtStart, TitleAfterInformation;

        public GameFixture()
        {
            Game.RunOneFrame();
            InformationAtStart = Game.Components.Contains(Game1.infomationscreen);
            // 120 frames are the 2 s before the notice accepts a pad.
            Game.Frames(120);
            Game.Tap(PlayerIndex.Two, Buttons.A);   // any pad skips the notice after 2 s
            Game.Frames(60);
            TitleAfterInformation = Game1.infomationscreen == null && Game.Components.Contains(Game1.titlescreen_main);
        }

        public void Dispose() { Game.Dispose(); }
    }

    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<GameFixture> { }
}
