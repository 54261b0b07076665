/*
 * Drives the game from the title into a story match twice, first with TANK_MUSIC_DIR unset and
 * then pointed at the test data folder, and checks MediaPlayer once the intro is over. The helper
 * sets the variable only around the two A taps and restores it in a finally block, so the rest of
 * the "game" collection keeps its earlier value. The test then pauses with Start and quits with
 * Back. A final Stop makes sure no song is still playing when the next test of the shared fixture
 * begins.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace XNA_TANK.Tests
{
    /// <summary>The match's music: the .ogg files in TANK_MUSIC_DIR (stubs/MediaLibrary.cs), played
    /// through MonoGame's MediaPlayer when the round-start intro ends.</summary>
    [Collection("game")]
    public class MusicTests
    {
        readonly TestGame game;

        public MusicTests(GameFixture fixture) { game = fixture.Game; }

        /// <summary>tests/data, which holds one committed 1 s Ogg Vorbis tone.</summary>
        static string DataFolder([CallerFilePath] string source = "")
        {
            // CallerFilePath is filled in at compile time with this source file's path, so the
            // folder is found beside it whatever the working directory is.
            return Path.Combine(Path.GetDirectoryName(source), "data");
        }

        /// <summary>Title → Player Entry → A (the match's constructor reads the folder), then the intro.</summary>
        SOLLETRO_InGame StoryPastTheIntro(string musicFolder)
        {
            // The saved value may be null, and setting null removes the variable again.
            string saved = Environment.GetEnvironmentVariable("TANK_MUSIC_DIR");
            try
            {
                Environment.SetEnvironmentVariable("TANK_MUSIC_DIR", musicFolder);
                game.ToTitleMenu();
                game.Tap(PlayerIndex.One, Buttons.A);
                game.Tap(PlayerIndex.One, Buttons.A);
            }
            finally { Environment.SetEnvironmentVariable("TANK_MUSIC_DIR", saved); }
            SOLLETRO_InGame ingame = Game1.ingame;
            Assert.NotNull(ingame);
            Assert.True(game.RunUntil(() => !TestGame.Intro(ingame), 400));
            // Ten more frames give the round start time to begin its song before the caller checks
            // MediaPlayer.
            game.Frames(10);
            return ingame;
        }

        [Fact]
        public void WithoutAFolderNoMusic_WithOneTheRoundStartPlaysItsSongAtTheOptionsBGMVolume_PauseHoldsIt()
        {
            try
            {
                SOLLETRO_InGame ingame = StoryPastTheIntro(null);
                Assert.Empty(ingame.medialib.Songs);
                Assert.NotEqual(MediaState.Playing, MediaPlayer.State);

                ingame = StoryPastTheIntro(DataFolder());
                Assert.Single(ingame.medialib.Songs);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                // The options value is scaled by a tenth, so a BGM_Volume of 7 expects a volume of
                // 0.7.
                Assert.Equal(game.BGM_Volume / 10f, MediaPlayer.Volume);
                Assert.True(MediaPlayer.Queue.ActiveSong.Duration > TimeSpan.Zero);   // NVorbis read it

                game.Tap(PlayerIndex.One, Buttons.Start);
                Assert.Equal(MediaState.Paused, MediaPlayer.State);
                game.Tap(PlayerIndex.One, Buttons.Back);
                Assert.Null(Game1.ingame);
                Assert.Contains(Game1.titlescreen_main, game.Components);
            }
            finally
            {
                // This runs even when an assertion above fails, so a playing song can't leak into
                // later tests.
                MediaPlayer.Stop();
                Assert.Equal(MediaState.Stopped, MediaPlayer.State);
            }
        }
    }
}
