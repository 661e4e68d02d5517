/*
 * Tests the screens that end a Saskatchewan run: game over after the last life, and the win screen
 * with its name entry, high-score save and achievement popups. Each test uses the shared
 * GameFixture. It changes game state inside fx.Run on the game thread and advances the real loop
 * with fx.Frames. The constructor records the player count and sets it to two, and Dispose puts
 * the recorded count back. Names are typed through MenuScreen's non-public getInput, called by
 * reflection. Saved scores are read from a newly constructed HighScores rather than from the
 * shared fx.Settings.hs.
 */
using System;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework.Input;
using pigs;
using Xunit;

namespace Pigs.Tests
{
    /// <summary>
    /// Joining the "game" collection gives this class the single shared GameFixture. Its tests run
    /// one at a time alongside the other game tests.
    /// </summary>
    [Collection("game")]
    public class EndScreenTests : IDisposable
    {
        readonly GameFixture fx;
        /// <summary>
        /// The player count found in the shared settings before the test, so that Dispose can
        /// restore it.
        /// </summary>
        readonly int players;

        public EndScreenTests(GameFixture fixture)
        {
            fx = fixture;
            // The count is read before it is overwritten. Two players are set because the tests
            // below read and write players[1].
            players = fx.Run(() => fx.Settings.numberOfPlayers);
            fx.Run(() => fx.Settings.numberOfPlayers = 2);
        }

        public void Dispose() => fx.Run(() => fx.Settings.numberOfPlayers = players);

        /// <summary>Types each key as one new press, the call the end screens make when the keyboard changes.</summary>
        void Type(MenuScreen screen, params Keys[] keys)
        {
            // getInput is not public on MenuScreen, so it is looked up once by reflection and then
            // invoked for each key.
            var getInput = typeof(MenuScreen).GetMethod("getInput", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (var key in keys)
            {
                fx.Run(() =>
                {
                    // Each key is passed as a state holding only that key, followed by an empty
                    // state. The keyboard therefore changes again before the next key, so a
                    // repeated letter such as the second G in PIGGY counts as a new press. One
                    // frame then runs between keys.
                    getInput.Invoke(screen, new object[] { new KeyboardState(key) });
                    getInput.Invoke(screen, new object[] { new KeyboardState() });
                });
                fx.Frames(1);
            }
        }

        string Typed(MenuScreen screen) => fx.Run(() => Ui.Field<string>(screen, "input"));

        /// <summary>The Saskatchewan boss is dead; the level's next update ends it once no pigs are left.</summary>
        void Win(Prarie level) => fx.Run(() => { level.pigs.Clear(); Ui.SetField(level, "bossDead", true); });

        HighScoreEntry[] SavedSk() => fx.Run(() => new HighScores().skScore);

        [Fact]
        public void LosingTheLastLifeShowsGameOverOnceAndMainMenuGoesBack()
        {
            var level = fx.Prarie();
            fx.Run(() =>
            {
                // With no lives left, the deaths below are expected to end the game rather than
                // respawn the players.
                Ui.SetField(level, "lives", 0);
                level.players.ForEach(p => p.health = -1);
            });
            // Both players die in the same frames. The Single check below makes sure this still
            // produces only one GameOverScreen.
            fx.Frames(5);
            var over = fx.Top<GameOverScreen>();
            Assert.Single(fx.Screens().OfType<GameOverScreen>());
            Assert.False(fx.Run(() => level.IsActive));
            Assert.Equal(new[] { "Main Menu" }, fx.Labels(over)); // no score, no high score

            fx.Press(over, Keys.Enter);
            // Seventy frames let the game-over screen hand back to the menus. Only the background
            // and the main menu may be left on the stack.
            fx.Frames(70);
            Assert.Equal(new[] { typeof(BackgroundScreen), typeof(Menu) }, fx.Stack());
        }

        [Fact]
        public void GameOverSavesTheTeamTotalUnderATypedNameOfTwelveAtMost()
        {
            // Resets every table to its defaults, so that each run starts from the same high
            // scores.
            fx.Run(() => fx.Settings.hs.makeDefaultScores());
            var level = fx.Prarie();
            fx.Run(() =>
            {
                // The team total is the sum of both players' scores, 3000 + 2500 = 5500. That is
                // the figure the saved entry must carry.
                level.players[0].score = 3000;
                level.players[1].score = 2500;
                level.players.ForEach(p => p.alive = false);
            });
            fx.Frames(3);
            var over = fx.Top<GameOverScreen>();
            Assert.Equal("Save", fx.Selected(over));

            // Thirteen keys are typed, and D4, D1 and D2 type digits. The thirteenth key, D3, is
            // dropped because the name already has twelve characters, which leaves PIGGY4EVER12.
            Type(over, Keys.P, Keys.I, Keys.G, Keys.G, Keys.Y, Keys.D4, Keys.E, Keys.V, Keys.E, Keys.R,
                 Keys.D1, Keys.D2, Keys.D3);
            Assert.Equal("PIGGY4EVER12", Typed(over));

            fx.Press(over, Keys.Enter);
            Assert.Equal(new[] { "Main Menu" }, fx.Labels(over));
            Assert.Contains(SavedSk(), e => e.name == "PIGGY4EVER12" && e.score == 5500);

            // A name outside the basic plane is read back as saved, not lost with the tables.
            fx.Run(() => fx.Settings.hs.updateScores("sk", "PIG\U0001F437", 9000));
            Assert.Contains(SavedSk(), e => e.name == "PIG\U0001F437" && e.score == 9000);
        }

        [Fact]
        public void WinningSavesScorePlusAccuracyBonusUnderTheTypedName()
        {
            fx.Run(() => fx.Settings.hs.makeDefaultScores());
            var a = fx.Settings.achievements;
            // Because all three Saskatchewan achievements are already earned, the win should go
            // straight to the WinScreen with no popups in between.
            fx.Run(() => a.skNoEscape.achived = a.skAim.achived = a.skNoHits.achived = true); // earned before
            var level = fx.Prarie();
            fx.Run(() =>
            {
                var p = level.players[0];
                p.score = 5000; p.pigsHit = 8; p.shotsFired = 10; // bonus 0.8^2 * 5000 = 3200
                level.players[1].score = 1000;                  // no shots, no bonus
            });
            Win(level);
            fx.Frames(5);
            var win = fx.Top<WinScreen>();
            Assert.Single(fx.Screens().OfType<WinScreen>());
            Assert.False(fx.Run(() => level.IsActive));
            Assert.Equal("Save", fx.Selected(win));

            // A to M is thirteen letters. M is ignored once twelve are typed, and Back then
            // removes L, which leaves ABCDEFGHIJK.
            Type(win, Keys.A, Keys.B, Keys.C, Keys.D, Keys.E, Keys.F, Keys.G, Keys.H, Keys.I, Keys.J,
                 Keys.K, Keys.L, Keys.M, Keys.Back);
            Assert.Equal("ABCDEFGHIJK", Typed(win));

            fx.Press(win, Keys.Enter);
            Assert.Equal(new[] { "Main Menu" }, fx.Labels(win));
            // 5000 score plus 3200 accuracy bonus for the first player, plus 1000 for the second
            // with no bonus, gives 9200.
            Assert.Contains(SavedSk(), e => e.name == "ABCDEFGHIJK" && e.score == 9200);
        }

        [Fact]
        public void EachAchievementEarnedPopsUpInTurnBeforeTheWinScreenAndIsKeptInAchieveTxt()
        {
            var a = fx.Settings.achievements;
            // Clears every achievement, so the win earns all three Saskatchewan ones afresh.
            fx.Run(() => a.makeDefault());
            var level = fx.Prarie();
            Win(level); // no pig escaped, nobody hit, accuracy still 100
            fx.Frames(3);

            // The popups are expected in this order, one at a time. Each must be the top
            // AcheiveWinScreen, already marked as earned, and shown before any WinScreen exists.
            foreach (var earned in new[] { a.skNoEscape, a.skAim, a.skNoHits })
            {
                var popup = fx.Top<AcheiveWinScreen>();
                Assert.Same(earned, Ui.Field<Achievment>(popup, "achievment"));
                Assert.True(fx.Run(() => earned.achived));
                Assert.Empty(fx.Screens().OfType<WinScreen>());
                fx.Press(popup, Keys.Enter); // Continue
                fx.Frames(3);
            }
            Assert.Single(fx.Screens().OfType<WinScreen>());

            // A newly constructed Achievments must have the three earned flags set. Achievements
            // of other levels and of Survival stay unearned.
            var saved = fx.Run(() => new Achievments());
            Assert.True(saved.skNoEscape.achived && saved.skAim.achived && saved.skNoHits.achived);
            Assert.False(saved.cityNoEscape.achived || saved.bcAim.achived || saved.sur25.achived);
        }
    }
}
