/*
 * Checks the shared game as it starts: after three frames the background is the bottom screen, the
 * main menu sits above it, and music is playing.
 */
using System.Linq;
using Microsoft.Xna.Framework.Audio;
using pigs;
using Xunit;

namespace Pigs.Tests
{
    [Collection("game")]
    public class StartTests
    {
        readonly GameFixture fx;
        public StartTests(GameFixture fixture) { fx = fixture; }

        [Fact]
        public void GameStartsOnTheMainMenuOverTheBackgroundWithMusicPlaying()
        {
            fx.Frames(3);
            var screens = fx.Screens();
            Assert.IsType<BackgroundScreen>(screens[0]);
            Assert.IsType<Menu>(screens[1]);
            Assert.Equal(SoundState.Playing, fx.Settings.musicInstance.State);
        }
    }
}
