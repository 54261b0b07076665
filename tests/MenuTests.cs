using System;
using System.Resources;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace XNA_TANK.Tests
{
    /// <summary>Issue 6: every menu screen, reached from the title and driven through the pads.</summary>
    [Collection("game")]
    public class MenuTests
    {
        readonly TestGame game;

        /// <summary>
        /// Every test starts from the title, since screens and statics stay as the previous test
        /// left them.
        /// </summary>
        public MenuTests(GameFixture fixture) { game = fixture.Game; }

        void Press(Buttons button, int times = 1)
        {
            for (int i = 0; i < times; i++) game.Tap(PlayerIndex.One, button);
        }

        /// <summary>Title menu (trial unless told), cursor down to an item, then A.</summary>
        void Open(int item, bool trial = true)
        {
            game.ToTitleMenu();
            // Set after ToTitleMenu, which always turns trial mode on.
            Guide.SimulateTrialMode = trial;
            // Items from the top: 0 Single Player, 1 Map Select, 2 Option, 3 How To Play, 4 Exit
            // Game.
            Press(Buttons.DPadDown, item);
            Press(Buttons.A);
        }

        /// <summary>
        /// A closed screen's Game1 field can be null, hence the check.
        /// </summary>
        bool Shown(IGameComponent screen) { return screen != null && game.Components.Contains(screen); }

        [Fact]
        public void Title_StartPicksThePad_CursorWraps_AndEachItemOpensItsScreen()
        {
            SOLLETRO_TitleScreen_main title = game.ToTitleMenu();
            // ToTitleMenu already pressed Start on pad One, so the menu is open here.
            Press(Buttons.B);                                   // back to "Press Start Button"
            Assert.Equal(1, SOLLETRO_TitleScreen_main.Phase);
            game.Tap(PlayerIndex.Two, Buttons.Start);           // pad Two takes the menu
            Assert.Equal(2, SOLLETRO_TitleScreen_main.Phase);
            Assert.Equal(PlayerIndex.Two, Game1.ActiveControlDevice);
            // One entry per pad: only pad Two, which took the menu, reads 2.
            Assert.Equal(new[] { 1, 2, 1, 1 }, TestGame.Field<int[]>(title, "padstates"));

            game.Tap(PlayerIndex.Two, Buttons.DPadUp);          // Single Player wraps up to Exit Game
            Assert.Equal(4, TestGame.Field<int>(title, "CurrentMenuNum"));
            game.Tap(PlayerIndex.Two, Buttons.A);
            Assert.True(game.ExitRequested);
            // Cleared so the shared game keeps running for the tests after this one.
            game.ExitRequested = false;
            game.Tap(PlayerIndex.Two, Buttons.LeftThumbstickDown); // and down again to Single Player
            Assert.Equal(0, TestGame.Field<int>(title, "CurrentMenuNum"));

            Open(0);
            Assert.True(Shown(Game1.playerentryscreen));
            Assert.Equal(0, TestGame.Field<int>(Game1.playerentryscreen, "gamemode"));
            Open(1);
            Assert.True(Shown(Game1.mapselectscreen));
            Open(2);
            Assert.True(Shown(Game1.optionscreen));
            Open(3);
            Assert.True(Shown(Game1.howtoplayscreen));
            // Opening any of these screens drops the title.
            Assert.Null(Game1.titlescreen_main);
        }

        [Fact]
        public void Option_CursorMovesOverTheItems_LeftRightChangeVolumes_AOnReturnOrBLeave()
        {
            Open(2);
            SOLLETRO_OptionScreen option = Game1.optionscreen;
            int bgm = game.BGM_Volume;
            // The cursor starts on SE Volume.
            Press(Buttons.DPadRight);                           // SE Volume 10 wraps to 0
            Assert.Equal(0, game.SE_Volume);
            // The "Default" audio category follows SE Volume over ten: 0 gives 0f, 10 gives 1f.
            Assert.Equal(0f, TestGame.Field<float[]>(game.AudioEngine.GetCategory("Default"), "_volume")[0]);
            Press(Buttons.LeftThumbstickLeft);                  // and back to 10
            Assert.Equal(10, game.SE_Volume);
            Assert.Equal(1f, TestGame.Field<float[]>(game.AudioEngine.GetCategory("Default"), "_volume")[0]);

            // Items: 0 SE Volume, 1 BGM Volume, 2 Return to Title.
            Press(Buttons.DPadUp, 2);                           // wraps to Return, then BGM Volume
            Assert.Equal(1, TestGame.Field<int>(option, "CurrentMenuNum"));
            Press(Buttons.DPadLeft);
            Assert.Equal(bgm - 1, game.BGM_Volume);
            // Puts BGM back where it was, since later tests share it.
            Press(Buttons.DPadRight);
            Press(Buttons.DPadDown);                            // Return to Title
            Press(Buttons.A);
            Assert.True(Shown(Game1.titlescreen_main));
            Assert.Null(Game1.optionscreen);

            Open(2);
            // B leaves as Return does.
            Press(Buttons.B);
            Assert.True(Shown(Game1.titlescreen_main));
        }

        [Fact]
        public void HowToPlay_ContentsShowTheStrings_PagesTurn_YToContents_BToTitle()
        {
            Open(3);
            SOLLETRO_HowToPlayScreen help = Game1.howtoplayscreen;
            // The same resource set the game reads, so each contents line must match its string.
            ResourceManager strings = new ResourceManager("XNA_TANK.Strings", typeof(Game1).Assembly);
            string[] keys = { "TableOfContents", "TankControl", "MenuControl", "TitleScreen", "IngameScreen",
                "MapSelectScreen", "PlayerEntryScreen", "OptionScreen", "AboutBGM" };
            Array contents = TestGame.Field<Array>(help, "menustring");
            for (int i = 0; i < keys.Length; i++)
            {
                object line = contents.GetValue(i);
                // Checked on its own, since two missing strings would still compare equal.
                Assert.False(string.IsNullOrEmpty(strings.GetString(keys[i])));
                Assert.Equal(strings.GetString(keys[i]), line.GetType().GetField("str_TOC").GetValue(line));
            }

            // 0 is the contents page; A on a contents line opens its page.
            Func<int> page = () => TestGame.Field<int>(help, "howtoplay_pagenum");
            Press(Buttons.A);                                   // Tank Control
            Assert.Equal(1, page());
            Press(Buttons.Y);
            Assert.Equal(0, page());
            Press(Buttons.DPadUp);                              // cursor wraps to About BGM
            Press(Buttons.A);
            Assert.Equal(9, page());
            Press(Buttons.DPadRight);                           // the last page stays
            Assert.Equal(9, page());
            // Left goes one page back, 9 to 8.
            Press(Buttons.LeftThumbstickLeft);
            Assert.Equal(8, page());
            Press(Buttons.Y);
            Press(Buttons.DPadLeft);                            // the contents page stays
            Assert.Equal(0, page());
            Press(Buttons.B);
            Assert.True(Shown(Game1.titlescreen_main));
        }

        [Fact]
        public void MapSelect_SetsMapTimeAndKills_NextOpensTheEntry_ReturnGoesToTheTitle()
        {
            // Full mode: in trial the cursor skips Round Time and Max Kill Count.
            Open(1, trial: false);
            Press(Buttons.DPadLeft, 3);                         // Stage1 wraps to Arena03, Arena02, Arena01
            // Arena01 is 6, so Arena02 is 7 and Arena03 is 8.
            Assert.Equal(6, Game1.selectmap_num);
            Press(Buttons.DPadLeft);                            // the sea (5) is skipped
            Assert.Equal(4, Game1.selectmap_num);
            Press(Buttons.DPadDown);
            Press(Buttons.DPadLeft, 3);                         // Round Time 10 min, 5 min, Unlimited, 60 min
            // Index 12 is 60 min, which later reads as 60 × 60 × 1000 = 3,600,000 ms.
            Assert.Equal(12, Game1.selecttimelimit_num);
            Press(Buttons.DPadDown);
            GamePad.Press(PlayerIndex.One, Buttons.A);          // A also counts up: Max Kill Count 10 points,
            game.Frames(12);
            game.Tap(PlayerIndex.One, Buttons.Y);               // once while held, whatever else is pressed
            GamePad.Release(PlayerIndex.One, Buttons.A);
            game.Frames(12);
            // Index 2 is what makes MAX_ROUNDSCORE 10 below.
            Assert.Equal(2, Game1.selectkillcount_num);

            // Zeroed so the asserts below show that Next assigns pads 1 to 4 itself.
            Game1.controldevice_p1 = Game1.controldevice_p2 = Game1.controldevice_p3 = Game1.controldevice_p4 = 0;
            Press(Buttons.DPadDown);                            // Next
            Press(Buttons.A);
            Assert.True(Shown(Game1.playerentryscreen));
            // 2 is the battle mode; the story is 0.
            Assert.Equal(2, TestGame.Field<int>(Game1.playerentryscreen, "gamemode"));
            Assert.Equal(10, SOLLETRO_InGame.MAX_ROUNDSCORE);
            Assert.Equal(3600000.0, SOLLETRO_InGame.timelimit);
            Assert.Equal(3600000.0, SOLLETRO_InGame.cnt_timeleft);
            Assert.Equal(new[] { 1, 2, 3, 4 },
                new[] { Game1.controldevice_p1, Game1.controldevice_p2, Game1.controldevice_p3, Game1.controldevice_p4 });

            Press(Buttons.B);                                   // nobody entered: back to Map Select
            Assert.True(Shown(Game1.mapselectscreen));
            Press(Buttons.DPadUp);                              // Select Map wraps up to Return to Title
            Press(Buttons.A);
            Assert.True(Shown(Game1.titlescreen_main));
        }

        [Fact]
        public void PlayerEntry_CyclesTanks_StoryStartsAtOnce_BattleStartsAfterStandBy()
        {
            Open(0);
            SOLLETRO_PlayerEntryScreen entry = Game1.playerentryscreen;
            Press(Buttons.DPadLeft);                            // TANK01 wraps to TANK04
            // The selection runs 0 to 4 and wraps both ways.
            Assert.Equal(4, TestGame.Field<int>(entry, "P1_selectingtank"));
            Press(Buttons.LeftThumbstickRight, 2);              // round again to TANK02
            Assert.Equal(1, TestGame.Field<int>(entry, "P1_selectingtank"));
            GamePad.Press(PlayerIndex.One, Buttons.A);          // enter: the story starts at once
            // One frame is all it may take: there is no Stand By in the story.
            Assert.True(game.RunUntil(() => Game1.ingame != null, 1));
            SOLLETRO_InGame story = Game1.ingame;
            GamePad.Release(PlayerIndex.One, Buttons.A);
            Assert.True(Shown(story));
            Assert.Equal(0, story.gamemode);
            Assert.Equal(1, Game1.P1_UseTank);

            game.ToTitleMenu();                                 // pad Four takes the menu: its entry fills the screen
            Press(Buttons.B);
            game.Tap(PlayerIndex.Four, Buttons.Start);
            game.Tap(PlayerIndex.Four, Buttons.A);
            Assert.Equal(new Color(250, 250, 120), game.Drawn(Game1.playerentryscreen, new Point(102, 300))[0]);   // its left arrow

            Open(1);                                            // trial: Down goes straight to Next
            // Only pads One and Two stay connected.
            GamePad.Connected[2] = GamePad.Connected[3] = false;
            Press(Buttons.DPadDown);
            Press(Buttons.A);
            entry = Game1.playerentryscreen;
            // the left edge of each quarter, beside the tank shown there: one quarter per pad
            Assert.All(game.Drawn(entry, new Point(10, 150), new Point(522, 150), new Point(10, 450), new Point(522, 450)),
                quarter => Assert.NotEqual(Color.CornflowerBlue, quarter));
            game.Tap(PlayerIndex.Two, Buttons.DPadRight);       // pad Two picks TANK02 and enters
            game.Tap(PlayerIndex.Two, Buttons.A);
            Press(Buttons.A);                                   // both connected pads in: Stand By
            Assert.True(TestGame.Field<bool>(entry, "flg_isEntryEnd"));
            Press(Buttons.B);                                   // the active pad cancels its entry and the count
            Assert.False(Game1.P1_isentried);
            Assert.Equal(0.0, TestGame.Field<double>(entry, "cnt_CountDown"));
            Press(Buttons.A);
            // 5.5 s is 330 frames; the tap took 24, leaving 306, so 280 stays short and RunUntil
            // must cross the end.
            game.Frames(280);                                   // 5.5 s of "Stand By" less the tap
            Assert.Null(Game1.ingame);
            Assert.True(game.RunUntil(() => Game1.ingame != null, 60));
            SOLLETRO_InGame battle = Game1.ingame;
            Assert.True(Shown(battle));
            Assert.Equal(2, battle.gamemode);
            // P1 entered without moving off 0; pad Two moved right once, to 1.
            Assert.Equal(new[] { 0, 1 }, new[] { Game1.P1_UseTank, Game1.P2_UseTank });
            // Disconnected pads still get a tank in the same 0 to 4 range.
            Assert.InRange(Game1.P3_UseTank, 0, 4);
            Assert.InRange(Game1.P4_UseTank, 0, 4);

            Open(1);                                            // all four pads in: the active pad can still cancel
            Press(Buttons.DPadDown);
            Press(Buttons.A);
            // Pad One enters last, so the active pad's entry is the fourth.
            foreach (PlayerIndex pad in new[] { PlayerIndex.Two, PlayerIndex.Three, PlayerIndex.Four, PlayerIndex.One }) game.Tap(pad, Buttons.A);
            Assert.Equal(4, TestGame.Field<int>(Game1.playerentryscreen, "cnt_TotalPlayers"));
            Press(Buttons.B);
            Assert.False(Game1.P1_isentried);
            Assert.False(TestGame.Field<bool>(Game1.playerentryscreen, "flg_isEntryEnd"));
        }

        [Fact]
        public void Trial_ALockedTankOrMap_OnlyBeeps()
        {
            Open(0);
            Press(Buttons.DPadLeft, 2);                         // TANK01BL carries the trial seal
            Press(Buttons.A);
            Assert.False(Game1.P1_isentried);
            Assert.Null(Game1.ingame);
            Assert.True(Shown(Game1.playerentryscreen));

            Open(1);
            Press(Buttons.DPadRight, 2);                        // Stage3
            Press(Buttons.DPadDown);                            // the cursor skips Round Time and Max Kill Count
            // Items: 0 Select Map, 1 Round Time, 2 Max Kill Count, 3 Next, 4 Return to Title.
            Assert.Equal(3, TestGame.Field<int>(Game1.mapselectscreen, "CurrentMenuNum"));
            Press(Buttons.A);                                   // Next
            Assert.True(Shown(Game1.mapselectscreen));
            // The locked map opens no entry screen.
            Assert.Null(Game1.playerentryscreen);
            Press(Buttons.B);
            Assert.True(Shown(Game1.titlescreen_main));
        }
    }
}
