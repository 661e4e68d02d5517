/*
 * Tests the screens opened from the main menu and from the pause menu: controls, beastiary, high
 * scores and achievements. Each test checks that leaving returns to the screen the entry was
 * chosen from. OpenDrawAndGoBack chooses an entry, lets the new screen settle and checks it is on
 * top with its parent inactive. It then presses Enter on the screen's only entry, Back, and checks
 * that the parent is on top and active again. The returned screen's "playing" field is expected to
 * be false when opened from the main menu and true when opened over a level.
 */
using System.Linq;
using Microsoft.Xna.Framework.Input;
using pigs;
using Xunit;

namespace Pigs.Tests
{
    [Collection("game")]
    public class InfoScreenTests
    {
        readonly GameFixture fx;
        public InfoScreenTests(GameFixture fixture) { fx = fixture; }

        /// <summary>Opens the entry, lets it draw, then chooses Back, its only entry.</summary>
        T OpenDrawAndGoBack<T>(MenuScreen parent, int downs) where T : MenuScreen
        {
            fx.Choose(parent, downs);
            var screen = fx.Top<T>();
            fx.Settle();
            // The opened screen must be the last one on the stack, and the menu under it must stop
            // being active.
            Assert.Same(screen, fx.Screens().Last());
            Assert.False(fx.Run(() => parent.IsActive));

            fx.Press(screen, Keys.Enter);
            fx.Settle();
            Assert.DoesNotContain(screen, fx.Screens());
            Assert.Same(parent, fx.Screens().Last());
            Assert.True(fx.Run(() => parent.IsActive));
            return screen;
        }

        [Fact]
        public void ControlsAndBeastiaryOpenFromTheMainMenuAndGoBack()
        {
            var menu = fx.MainMenu();
            // Controls is two entries down and the beastiary four entries down in the main menu.
            Assert.False(Ui.Field<bool>(OpenDrawAndGoBack<ControlsMenuScreen>(menu, 2), "playing"));
            Assert.False(Ui.Field<bool>(OpenDrawAndGoBack<BeastsScreen>(menu, 4), "playing"));
        }

        [Fact]
        public void ControlsAndPigsOpenFromThePauseMenuOverTheLevelAndGoBack()
        {
            var level = fx.Prarie();
            var pause = fx.Pause(level);
            // In the pause menu the same screens are one and two entries down.
            Assert.True(Ui.Field<bool>(OpenDrawAndGoBack<ControlsMenuScreen>(pause, 1), "playing"));
            Assert.True(Ui.Field<bool>(OpenDrawAndGoBack<BeastsScreen>(pause, 2), "playing"));
            // After both visits, only the level and its pause menu remain, and the level stays
            // inactive under the pause.
            Assert.Equal(new[] { typeof(Prarie), typeof(PauseMenuScreen) }, fx.Stack());
            Assert.False(fx.Run(() => level.IsActive));
        }

        [Fact]
        public void HighScoresLevelEntryCyclesTheFourTables()
        {
            var hs = fx.Settings.hs;
            fx.Choose(fx.MainMenu(), 4);
            var screen = fx.Top<HighScoreScreen>();
            // The list ends on Ontario again, so the fifth Enter must wrap back from Survival to
            // the first table.
            var cycle = new[]
            {
                ("Ontario", hs.ontScore), ("Saskatchewan", hs.skScore),
                ("British Columbia", hs.bcScore), ("Survival", hs.surScore), ("Ontario", hs.ontScore),
            };
            foreach (var (name, table) in cycle)
            {
                fx.Frames(2);
                Assert.Equal("Scores for " + name, fx.Selected(screen));
                // The screen must show the shared table object itself, not a copy of it.
                Assert.Same(table, fx.Run(() => Ui.Field<HighScoreEntry[]>(screen, "currentScoreList")));
                fx.Press(screen, Keys.Enter);
            }

            fx.Choose(screen, 1); // Back
            fx.Settle();
            Assert.Equal(new[] { typeof(BackgroundScreen), typeof(Menu) }, fx.Stack());
        }

        [Fact]
        public void AchievementsShowTwelveInAFourByThreeGridAndGoBack()
        {
            var a = fx.Settings.achievements;
            var all = new[] { a.cityNoEscape, a.cityAim, a.cityNoHits, a.skNoEscape, a.skAim, a.skNoHits,
                              a.bcNoEscape, a.bcAim, a.bcNoHits, a.sur25, a.sur50, a.sur100 };
            // Positions are reset to the default value, so only positions set by opening and
            // drawing the screen are counted.
            fx.Run(() => { foreach (var x in all) x.position = default; });
            OpenDrawAndGoBack<AchievScreen>(fx.MainMenu(), 5);
            var spots = fx.Run(() => all.Select(x => x.position).ToArray());
            // Twelve distinct spots lie on four distinct x values and three distinct y values.
            Assert.Equal(12, spots.Distinct().Count());
            Assert.Equal(4, spots.Select(p => p.X).Distinct().Count());
            Assert.Equal(3, spots.Select(p => p.Y).Distinct().Count());
        }
    }
}
