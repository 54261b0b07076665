using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNA_tasklist_test;
using Xunit;

namespace XNA_TANK.Tests
{
    /// <summary>Local battles (gamemode 1..4): Map Select → Player Entry (mode 2) → the match.</summary>
    [Collection("game")]
    public class BattleTests
    {
        readonly TestGame game;

        /// <summary>
        /// Every test shares one game, so static state such as cnt_timeleft and Game1.ingame
        /// carries over. The "game" collection keeps the tests from running at the same time.
        /// </summary>
        public BattleTests(GameFixture fixture) { game = fixture.Game; }

        /// <summary>Title "Multiplayer Game"; Map Select sets the map (Right presses from Stage1) and,
        /// in the full game, round time and kill count (Left presses from 10 min / 5 points); the
        /// people's pads enter (the others are unplugged), and after "Stand By" the match starts.</summary>
        SOLLETRO_InGame StartBattle(int mapPresses, int timeLefts, int killLefts, bool trial, params PlayerIndex[] people)
        {
            // Each test starts again from the title menu.
            game.ToTitleMenu();
            // Set before the menus: in trial mode Map Select has no time or kill rows, so the
            // presses below skip them.
            Guide.SimulateTrialMode = trial;
            // Only the people's pads stay connected, so no other pad joins at Player Entry and the
            // CPU tanks fill the free slots.
            for (int i = 0; i < 4; i++) GamePad.Connected[i] = people.Contains((PlayerIndex)i);
            game.Tap(PlayerIndex.One, Buttons.DPadDown);
            game.Tap(PlayerIndex.One, Buttons.A);
            for (int i = 0; i < mapPresses; i++) game.Tap(PlayerIndex.One, Buttons.DPadRight);
            if (!trial)
            {
                game.Tap(PlayerIndex.One, Buttons.DPadDown);
                for (int i = 0; i < timeLefts; i++) game.Tap(PlayerIndex.One, Buttons.DPadLeft);
                game.Tap(PlayerIndex.One, Buttons.DPadDown);
                for (int i = 0; i < killLefts; i++) game.Tap(PlayerIndex.One, Buttons.DPadLeft);
            }
            game.Tap(PlayerIndex.One, Buttons.DPadDown);
            game.Tap(PlayerIndex.One, Buttons.A);
            Assert.NotNull(Game1.playerentryscreen);
            foreach (PlayerIndex pad in people) game.Tap(pad, Buttons.A);
            Assert.True(game.RunUntil(() => Game1.ingame != null, 400));
            // gamemode is the number of people, 1 to 4.
            Assert.Equal(people.Length, Game1.ingame.gamemode);
            game.Frames(2);                                          // the cameras take their places
            return Game1.ingame;
        }

        static Task_node[] Tanks(SOLLETRO_InGame ingame)
        {
            return new[] { ingame.tasknum_p1, ingame.tasknum_p2, ingame.tasknum_p3, ingame.tasknum_p4 }
                .Select(i => ingame.task_buffer[i]).ToArray();
        }

        /// <summary>What the match's Draw shows at the centre of each viewport given.</summary>
        Color[] Shown(SOLLETRO_InGame ingame, params Viewport[] viewports)
        {
            // This samples the horizontal middle, three quarters of the way down. For X=0, Y=360,
            // Width=640, Height=360 it reads (320, 630).
            return game.Drawn(ingame, viewports.Select(v => new Point(v.X + v.Width / 2, v.Y + v.Height * 3 / 4)).ToArray());
        }

        [Fact]
        public void TwoPeople_TwoCPUsFillTheSlots_KillsScoreAndTanksRespawn_OnHalvesOfTheScreen()
        {
            SOLLETRO_InGame ingame = StartBattle(0, 0, 0, true, PlayerIndex.One, PlayerIndex.Two);
            Assert.Equal("Stage1", TestGame.Map(ingame));
            Assert.Equal(new[] { "1", "2", "0", "0" }, Tanks(ingame).Select(tank => tank.data[10]));   // pads 1, 2 and two CPUs
            Assert.All(Shown(ingame, SOLLETRO_InGame.UpViewport, SOLLETRO_InGame.BottomViewport), c => Assert.NotEqual(Color.Black, c));

            // The vulcan (LT) shot starts at the gun: ahead of the tank by the gun's offset, not only beside it.
            Assert.True(game.RunUntil(() => !TestGame.Intro(ingame), 600));
            GamePad.Press(PlayerIndex.One, Buttons.LeftTrigger);
            Task_node shot = null;
            Assert.True(game.RunUntil(() => (shot = ingame.task_buffer.Find(n => n.node_subtype == "Valcan_blit" && n.data[CValcan_blit.OWNER] == "Player1")) != null, 60));
            GamePad.Release(PlayerIndex.One, Buttons.LeftTrigger);
            Vector3 gun = shot.oldpos - Tanks(ingame)[0].pos;
            // The window follows from the gun offset: sqrt(19.5² + 59.4²) ≈ 62.5. A shot starting
            // only beside the tank, about 19.5 away, falls below 55.
            Assert.InRange(new Vector2(gun.X, gun.Z).Length(), 55f, 70f);      // TANK01's gun: 19.5 aside, 59.4 ahead

            // Two tasks that end in the same frame both leave the task list.
            for (int i = 0; i < 2; i++) ingame.task_buffer.Add(ingame.task_effect_muzzleflash1.Add_task(ingame.task_buffer.Count, Vector3.Zero));
            // The last two nodes are the ones just added.
            Task_node[] ended = ingame.task_buffer.GetRange(ingame.task_buffer.Count - 2, 2).ToArray();
            foreach (Task_node node in ended) node.node_live = 0;
            game.Frames(1);
            Assert.DoesNotContain(ingame.task_buffer, node => ended.Contains(node));

            // The CPU tanks hunt; a kill scores for the shooter, and the dead tank comes back after 5 s.
            bool[] respawning = null;
            // 20000 frames is about 5.5 minutes at 60 frames a second, long enough for the CPU
            // tanks to find each other.
            Assert.True(game.RunUntil(() =>
            {
                respawning = new[] { ingame.flg_p1respawn, ingame.flg_p2respawn, ingame.flg_p3respawn, ingame.flg_p4respawn };
                return respawning.Any(r => r);
            }, 20000));
            int dead = Array.IndexOf(respawning, true);
            long[] scores = { ingame.cnt_p1score, ingame.cnt_p2score, ingame.cnt_p3score, ingame.cnt_p4score };
            // At most the three other tanks can have scored.
            Assert.InRange(scores.Sum(), 1, 3);                      // shells that land in the same frame each score
            Assert.Equal(0, scores[dead]);
            bool blank = false;                                      // each frame of the tank's explosion has its picture
            Assert.True(game.RunUntil(() =>
            {
                // Accumulated over every frame until the respawn, so a single frame without a
                // sprite fails the test.
                blank |= ingame.task_buffer.Any(node => node.node_subtype == "Tank_Dath1" && node.sprite == null);
                return !new[] { ingame.flg_p1respawn, ingame.flg_p2respawn, ingame.flg_p3respawn, ingame.flg_p4respawn }[dead];
            }, 320));
            Assert.False(blank);
            Task_node back = Tanks(ingame)[dead];
            Task_node map = ingame.task_buffer[ingame.tasknum_map];
            // on a spawn point of the map (a CPU tank may already have driven one frame from it)
            Assert.Contains(Enumerable.Range(0, 4), n => Vector2.Distance(new Vector2(float.Parse(map.data[n * 2]), float.Parse(map.data[n * 2 + 1])), new Vector2(back.pos.X, back.pos.Z)) < 20);
        }

        [Fact]
        public void FourPeople_OnAnArena_EachSeesTheirOwnTankInAQuarter_AndTheTimeLimitEndsTheRound()
        {
            // Arena01, 5 minutes, kill count Unlimited: nobody fires, so only the time ends the round.
            SOLLETRO_InGame ingame = StartBattle(5, 1, 1, false, PlayerIndex.One, PlayerIndex.Two, PlayerIndex.Three, PlayerIndex.Four);
            Assert.Equal("map01", TestGame.Map(ingame));
            Assert.All(Tanks(ingame), tank => Assert.NotEqual("0", tank.data[10]));
            CCamera[] cameras = { ingame.camera1, ingame.camera2, ingame.camera3, ingame.camera4 };
            Assert.All(Enumerable.Range(0, 4), p => Assert.Equal(Tanks(ingame)[p].pos, cameras[p].ChaseTargetPosition));
            Assert.All(Shown(ingame, SOLLETRO_InGame.upleftViewport, SOLLETRO_InGame.uprightViewport,
                SOLLETRO_InGame.downleftViewport, SOLLETRO_InGame.downrightViewport), c => Assert.NotEqual(Color.Black, c));

            // 5 minutes in milliseconds: 5 * 60 * 1000.
            Assert.Equal(300000, SOLLETRO_InGame.cnt_timeleft);
            // At 60 frames a second, 5 * 60 * 60 = 18000 frames is the full round; 400 more cover
            // the lag before the flag is set.
            Assert.True(game.RunUntil(() => SOLLETRO_InGame.flg_roundover, 5 * 60 * 60 + 400));
            Assert.Equal(0, ingame.cnt_p1score + ingame.cnt_p2score + ingame.cnt_p3score + ingame.cnt_p4score);
            Assert.True(game.RunUntil(() => !SOLLETRO_InGame.flg_roundover, 320));
            Assert.Equal("map02", TestGame.Map(ingame));                              // the next map
            Assert.Equal(300000, SOLLETRO_InGame.cnt_timeleft);
        }

        [Fact]
        public void Trial_TheKillCountEndsTheRound_ThenTheMarketplaceIsOffered_AndTheNextMapFollows()
        {
            // Trial: 10 minutes and 5 points, fixed. One person on Stage2 against three CPU tanks.
            SOLLETRO_InGame ingame = StartBattle(1, 0, 0, true, PlayerIndex.One);
            Assert.Equal("Stage2", TestGame.Map(ingame));
            Assert.Equal(new[] { "1", "0", "0", "0" }, Tanks(ingame).Select(tank => tank.data[10]));
            Assert.NotEqual(Color.Black, Shown(ingame, SOLLETRO_InGame.defaultViewport)[0]);
            int asked = Guide.MarketplaceRequests;

            // The CPU tanks stand one point short (how kills score is the first test's job): the next kill ends the round.
            ingame.cnt_p2score = ingame.cnt_p3score = ingame.cnt_p4score = 4;
            // One frame at 4 points each must not end the round yet.
            game.Frames(1);
            Assert.False(SOLLETRO_InGame.flg_roundover);
            Assert.True(game.RunUntil(() => SOLLETRO_InGame.flg_roundover, 20000));
            Assert.Contains(new[] { ingame.cnt_p1score, ingame.cnt_p2score, ingame.cnt_p3score, ingame.cnt_p4score }, score => score >= 5);
            Assert.True(game.RunUntil(() => !SOLLETRO_InGame.flg_roundover, 320));
            // The marketplace is requested exactly once for the round that ended.
            Assert.Equal(asked + 1, Guide.MarketplaceRequests);
            Assert.Equal("Stage3", TestGame.Map(ingame));
            // The scores start again from zero on the new map.
            Assert.Equal(0, ingame.cnt_p1score + ingame.cnt_p2score + ingame.cnt_p3score + ingame.cnt_p4score);
        }

        [Fact]
        public void ScoreView_Pause_UnpluggedPad_AndBackToMapSelect()
        {
            // Three people on Stage1: three quarters, and a CPU tank.
            SOLLETRO_InGame ingame = StartBattle(0, 0, 0, true, PlayerIndex.One, PlayerIndex.Two, PlayerIndex.Three);
            Color[] shown = Shown(ingame, SOLLETRO_InGame.upleftViewport, SOLLETRO_InGame.uprightViewport,
                SOLLETRO_InGame.downleftViewport, SOLLETRO_InGame.downrightViewport);
            Assert.All(shown, c => Assert.NotEqual(Color.Black, c));     // the free quarter shows the background

            GamePad.Press(PlayerIndex.Two, Buttons.Back);                // any pad's Back shows its score
            game.Frames(2);
            // Index 1 is pad Two.
            Assert.True(SOLLETRO_InGame.flg_showscore[1]);
            Assert.False(ingame.paused);                                  // and does not quit
            GamePad.Release(PlayerIndex.Two, Buttons.Back);
            // Pad Four was unplugged in StartBattle and holds no slot.
            game.Tap(PlayerIndex.Four, Buttons.Start);                    // a pad not in the match: nothing
            Assert.False(ingame.paused);

            GamePad.Connected[2] = false;                                 // pad Three is pulled out
            game.Frames(2);
            // Losing a pad that is in the match pauses it.
            Assert.True(ingame.paused);
            GamePad.Connected[2] = true;
            game.Tap(PlayerIndex.One, Buttons.Start);
            Assert.False(ingame.paused);

            game.Tap(PlayerIndex.One, Buttons.Start);
            Assert.True(ingame.paused);
            // Back on the pause screen leaves the match for Map Select.
            game.Tap(PlayerIndex.One, Buttons.Back);
            Assert.Null(Game1.ingame);
            Assert.Contains(Game1.mapselectscreen, game.Components);
        }
    }
}
