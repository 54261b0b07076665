/*
 * Plays the single-player story from the title on a simulated pad One, using the shared TestGame
 * to step frames and tap buttons. StartStory puts each test at the first stage. Fight steers the
 * player's tank every frame until the round-over flag rises, and FightUntilTheNextStage also waits
 * out the round-over view. State is read straight from the match's task_buffer, whose nodes keep
 * their values as strings at fixed data indices. That is why assertions compare text or parse with
 * the invariant culture.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using XNA_tasklist_test;
using Xunit;

namespace XNA_TANK.Tests
{
    /// <summary>The single-player story (gamemode 0), played on pad One from the title.</summary>
    [Collection("game")]
    public class StoryTests
    {
        readonly TestGame game;

        public StoryTests(GameFixture fixture) { game = fixture.Game; }

        /// <summary>Title "Single Player Game" → Player Entry (mode 0) → A: the story match starts.</summary>
        SOLLETRO_InGame StartStory()
        {
            game.ToTitleMenu();
            game.Tap(PlayerIndex.One, Buttons.A);
            game.Tap(PlayerIndex.One, Buttons.A);
            Assert.NotNull(Game1.ingame);
            Assert.Equal(SOLLETRO_InGame.SINGLE_PLAY, Game1.ingame.gamemode);
            return Game1.ingame;
        }

        static int Count(SOLLETRO_InGame ingame, string subtype)
        {
            // Counts live nodes of one kind, for example "Blit1" shells, to see whether something
            // was fired.
            return ingame.task_buffer.Count(node => node.node_subtype == subtype);
        }

        static double BossHP(SOLLETRO_InGame ingame)
        {
            // The boss's HP is kept as text such as "500.0"; the invariant culture makes the '.'
            // parse the same on any machine locale.
            return double.Parse(ingame.task_buffer[ingame.tasknum_lastboss].data[9], System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>Plays pad One as a person would: turn toward the enemy, close in and fire both
        /// weapons, until a tank dies.</summary>
        void Fight(SOLLETRO_InGame ingame)
        {
            // Every button Fight may use. All of them are released each frame before the new
            // choice is pressed, so nothing from the last frame stays held.
            const Buttons all = Buttons.RightThumbstickLeft | Buttons.RightThumbstickRight | Buttons.LeftThumbstickUp
                | Buttons.RightTrigger | Buttons.LeftTrigger;
            Assert.True(game.RunUntil(() =>
            {
                Task_node me = ingame.task_buffer[ingame.tasknum_p1];
                // On Last_Stage the target is the boss node; on other stages it is the second
                // tank.
                Task_node enemy = ingame.task_buffer[TestGame.Map(ingame) == "Last_Stage" ? ingame.tasknum_lastboss : ingame.tasknum_p2];
                Vector3 toEnemy = enemy.pos - me.pos;
                // Atan2(X, Z) gives the enemy's bearing on the ground plane, in the same sense as
                // angle.Y. WrapAngle keeps the difference in -π..π, so the shorter way round is
                // chosen: a heading of 3.0 and a bearing of -3.0 give -6.0, which wraps to about
                // 0.28, a left turn.
                float turn = MathHelper.WrapAngle((float)Math.Atan2(toEnemy.X, toEnemy.Z) - me.angle.Y);
                // Within 0.05 radians either side no turn is pressed.
                Buttons press = turn > 0.05f ? Buttons.RightThumbstickLeft : turn < -0.05f ? Buttons.RightThumbstickRight : 0;
                // The tank drives forward only while more than 400 units away.
                if (toEnemy.Length() > 400) press |= Buttons.LeftThumbstickUp;
                // Both weapons fire only when the aim is within 0.2 radians.
                if (Math.Abs(turn) < 0.2f) press |= Buttons.RightTrigger | Buttons.LeftTrigger;
                GamePad.Release(PlayerIndex.One, all);
                GamePad.Press(PlayerIndex.One, press);
                return SOLLETRO_InGame.flg_roundover;
            }, 19000));                                              // a stage lasts 5 minutes at most
            GamePad.Release(PlayerIndex.One, all);
        }

        /// <summary>A fight, then the 5 s round-over view.</summary>
        void FightUntilTheNextStage(SOLLETRO_InGame ingame)
        {
            Fight(ingame);
            // The wait ends when the flag clears, or when the match object is replaced, as happens
            // after the last stage.
            Assert.True(game.RunUntil(() => !SOLLETRO_InGame.flg_roundover || Game1.ingame != ingame, 400));
        }

        [Fact]
        public void Stage_TheIntroThenThePlayerDrivesTurnsAndFiresBothWeapons()
        {
            SOLLETRO_InGame ingame = StartStory();
            Assert.True(TestGame.Intro(ingame));
            Assert.Equal("Stage1", TestGame.Map(ingame));
            Task_node enemy = ingame.task_buffer[ingame.tasknum_p2];
            Assert.Equal("0", enemy.data[10]);                       // the CPU drives stage 1's TANK01
            Assert.Equal("100", enemy.data[9]);                      // TANK01's HP

            // Holding the trigger through 30 intro frames must create no shell.
            GamePad.Press(PlayerIndex.One, Buttons.RightTrigger);    // no shots during the intro
            game.Frames(30);
            Assert.Equal(0, Count(ingame, "Blit1"));
            GamePad.Release(PlayerIndex.One, Buttons.RightTrigger);
            Assert.True(game.RunUntil(() => !TestGame.Intro(ingame), 400));

            Task_node me = ingame.task_buffer[ingame.tasknum_p1];
            Vector3 start = me.pos;
            float heading = me.angle.Y;
            GamePad.Press(PlayerIndex.One, Buttons.LeftThumbstickUp | Buttons.RightThumbstickRight);
            game.Frames(20);
            GamePad.Release(PlayerIndex.One, Buttons.LeftThumbstickUp | Buttons.RightThumbstickRight);
            me = ingame.task_buffer[ingame.tasknum_p1];
            // Distance is measured on X and Z only, so a change in height can't count as movement.
            Assert.True(Vector2.Distance(new Vector2(start.X, start.Z), new Vector2(me.pos.X, me.pos.Z)) > 50);
            Assert.NotEqual(heading, me.angle.Y);

            GamePad.Press(PlayerIndex.One, Buttons.RightTrigger | Buttons.LeftTrigger);
            game.Frames(3);
            Assert.True(Count(ingame, "Blit1") > 0 && Count(ingame, "Valcan_blit") > 0 && Count(ingame, "muzzleflash1") > 0);
            GamePad.Release(PlayerIndex.One, Buttons.RightTrigger | Buttons.LeftTrigger);
            me = ingame.task_buffer[ingame.tasknum_p1];
            Assert.Equal("4", me.data[17]);                          // one of 5 shells gone
            Assert.True(float.Parse(me.data[21], System.Globalization.CultureInfo.InvariantCulture) > 0);   // vulcan heat
        }

        [Fact]
        public void Stages_AKillEndsTheRound_TheNextStageFollows_AndStage3OffersTheMarketplaceInTrial()
        {
            SOLLETRO_InGame ingame = StartStory();
            // Only marketplace offers made during this test are counted from this baseline.
            int asked = Guide.MarketplaceRequests;

            FightUntilTheNextStage(ingame);
            // The same match object carries on into the next stage rather than being rebuilt.
            Assert.Same(ingame, Game1.ingame);
            Assert.Equal("Stage2", TestGame.Map(ingame));
            Assert.Equal(4, Count(ingame, "Stage2_wall"));
            Assert.Equal("125", ingame.task_buffer[ingame.tasknum_p2].data[9]);   // TANK02's HP
            // Both scores read zero at the start of stage 2, even after the kill in stage 1.
            Assert.Equal(0, ingame.cnt_p1score + ingame.cnt_p2score);
            Assert.Equal(asked, Guide.MarketplaceRequests);

            FightUntilTheNextStage(ingame);
            Assert.Equal("Stage3", TestGame.Map(ingame));
            Assert.Equal(asked + 1, Guide.MarketplaceRequests);      // play goes on after the offer
            Assert.True(TestGame.Intro(ingame));
        }

        [Fact]
        public void Story_TheLastBossAttacks_ThenTheEndingRunsByItselfBackToTheTitle()
        {
            SOLLETRO_InGame ingame = StartStory();
            // Five fights lead from Stage1 to Last_Stage.
            for (int stage = 1; stage <= 5; stage++) FightUntilTheNextStage(ingame);
            Assert.Equal("Last_Stage", TestGame.Map(ingame));
            Task_node boss = ingame.task_buffer[ingame.tasknum_lastboss];
            Assert.Equal("LastBoss", boss.node_subtype);
            // Unlike the tanks' whole-number HP, the boss's HP is held as "500.0".
            Assert.Equal("500.0", boss.data[9]);

            // The boss fires its laser, vulcan or missiles at the player, whose vulcan cannot hurt it.
            GamePad.Press(PlayerIndex.One, Buttons.LeftTrigger);
            Assert.True(game.RunUntil(() => Count(ingame, "LastBossBlit1") + Count(ingame, "LastBossValcan_blit")
                + Count(ingame, "CLastBossMissile") > 0, 900));
            game.Frames(60, false);
            GamePad.Release(PlayerIndex.One, Buttons.LeftTrigger);
            // An unchanged 500.0 after the vulcan fire shows the vulcan did no damage.
            Assert.Equal(500.0, BossHP(ingame));

            // Main shells do; whoever wins, the ending follows stage 6.
            Fight(ingame);
            // Either the player won the round, or the boss at least took damage; both outcomes
            // lead to the ending.
            Assert.True(ingame.cnt_p1score == 1 || BossHP(ingame) < 500);
            Assert.True(game.RunUntil(() => Game1.ingame != ingame, 400));

            // The ending plays with no input, then the title comes back.
            Assert.NotNull(Game1.endingscreen);
            Assert.Contains(Game1.endingscreen, game.Components);
            Assert.Null(Game1.ingame);
            SOLLETRO_EndingScreen ending = Game1.endingscreen;
            // Counts the frames spent in each Phase value, read from the ending screen's field;
            // indices 0 to 5 fit the array.
            int[] phases = new int[6];
            Assert.True(game.RunUntil(() =>
            {
                phases[TestGame.Field<int>(ending, "Phase")]++;
                return Game1.titlescreen_main != null;
            }, 6000));
            Assert.All(new[] { 1, 2, 3, 4, 5 }, phase => Assert.True(phases[phase] > 0, "phase " + phase));
            // 15 × 60 = 900 frames at 60 per second; two frames of slack give 898.
            Assert.True(phases[1] >= 15 * 60 - 2);                   // 15 s on the boss's explosion
            // Two more frames let the ending screen be taken down after the title appears.
            game.Frames(2);
            Assert.Null(Game1.endingscreen);
            Assert.Contains(Game1.titlescreen_main, game.Components);
        }

        [Fact]
        public void Pause_StartPausesAndResumes_BackOnlyFromTheActivePadQuitsToTheTitle()
        {
            SOLLETRO_InGame ingame = StartStory();
            Assert.True(game.RunUntil(() => !TestGame.Intro(ingame), 400));

            game.Tap(PlayerIndex.One, Buttons.Start);
            Assert.True(ingame.paused);
            // The enemy's position is recorded so the paused frames can be checked against it.
            Vector3 enemy = ingame.task_buffer[ingame.tasknum_p2].pos;
            game.Frames(30);
            Assert.Equal(enemy, ingame.task_buffer[ingame.tasknum_p2].pos);   // the world stands still

            game.Tap(PlayerIndex.One, Buttons.Start);
            Assert.False(ingame.paused);

            game.Tap(PlayerIndex.One, Buttons.Start);
            game.Tap(PlayerIndex.Two, Buttons.Back);                // not the active pad: nothing happens
            Assert.Same(ingame, Game1.ingame);
            // The match is still there and still paused.
            Assert.True(ingame.paused);

            game.Tap(PlayerIndex.One, Buttons.Back);
            Assert.Null(Game1.ingame);
            Assert.Contains(Game1.titlescreen_main, game.Components);
        }

        [Fact]
        public void Vulcan_HeldPastFullHeat_OverheatsAndFiresNoMore()
        {
            SOLLETRO_InGame ingame = StartStory();
            Assert.True(game.RunUntil(() => !TestGame.Intro(ingame), 400));
            GamePad.Press(PlayerIndex.One, Buttons.LeftTrigger);
            // data[22] holds the overheat flag as the text "True".
            Assert.True(game.RunUntil(() => ingame.task_buffer[ingame.tasknum_p1].data[22] == "True", 400));
            game.Frames(60);
            GamePad.Release(PlayerIndex.One, Buttons.LeftTrigger);
            Task_node me = ingame.task_buffer[ingame.tasknum_p1];
            Assert.Equal("True", me.data[22]);
            // Heat stays at its ceiling of "100" while overheated.
            Assert.Equal("100", me.data[21]);
            // After 60 frames held while overheated, no vulcan round owned by Player1 is left in
            // the buffer.
            Assert.DoesNotContain(ingame.task_buffer, node => node.node_subtype == "Valcan_blit" && node.data[CValcan_blit.OWNER] == "Player1");
        }
    }
}
