/*
 * Drives the game's menus through the shared GameFixture by pressing keys on a screen and stepping
 * frames, then checks the screen stack, the selected entry and the settings. The Ui helpers build
 * the starting screens (main menu over a background, or a Prarie level with its pause menu) and
 * read private menu state by reflection. Every read of game state goes through fx.Run. Because the
 * settings object is shared across tests, tests that change an option press it again to put it
 * back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using pigs;
using Xunit;

namespace Pigs.Tests
{
    /// <summary>Menu driving shared by the menu, info screen and end screen tests.</summary>
    internal static class Ui
    {
        /// <summary>
        /// DeclaredOnly limits each GetField call to fields declared on that one type, so Find
        /// climbs the base chain itself; private fields declared on a base class would not be found
        /// from a subclass anyway.
        /// </summary>
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>
        /// Starts at the runtime type and stops at the first type declaring the name, so a subclass
        /// field hides a base field of the same name; throws MissingFieldException when no type in
        /// the chain has it.
        /// </summary>
        static FieldInfo Find(object o, string name)
        {
            for (var t = o.GetType(); t != null; t = t.BaseType)
                if (t.GetField(name, All) is FieldInfo f) return f;
            throw new MissingFieldException(o.GetType().Name, name);
        }

        /// <summary>Reads a field no member shows (menu entries, selection, typed name...).</summary>
        public static T Field<T>(object o, string name) => (T)Find(o, name).GetValue(o);
        /// <summary>
        /// Uses the same lookup as Field; SetValue throws ArgumentException if the value cannot be
        /// assigned to the field's type.
        /// </summary>
        public static void SetField(object o, string name, object value) => Find(o, name).SetValue(o, value);

        /// <summary>
        /// Returns a snapshot of the entry texts in menu order, spacers included.
        /// </summary>
        public static string[] Labels(this GameFixture fx, MenuScreen s) =>
            fx.Run(() => Field<List<MenuEntry>>(s, "menuEntries").Select(e => e.Text).ToArray());

        /// <summary>
        /// Indexes menuEntries with selectedEntry, so it reports the text of the highlighted entry.
        /// </summary>
        public static string Selected(this GameFixture fx, MenuScreen s) =>
            fx.Run(() => Field<List<MenuEntry>>(s, "menuEntries")[Field<int>(s, "selectedEntry")].Text);

        /// <summary>Moves down the given number of times, then presses Enter.</summary>
        public static void Choose(this GameFixture fx, MenuScreen s, int downs)
        {
            // For example Choose(s, 2) presses Down twice and then Enter, picking whatever entry
            // two moves below the current one lands on.
            for (int i = 0; i < downs; i++) fx.Press(s, Keys.Down);
            fx.Press(s, Keys.Enter);
        }

        /// <summary>Lets transitions (0.5 s) finish.</summary>
        public static void Settle(this GameFixture fx) => fx.Frames(45);

        /// <summary>
        /// The background is shown before the menu, which is why stacks compare as BackgroundScreen
        /// then Menu, bottom first.
        /// </summary>
        public static Menu MainMenu(this GameFixture fx)
        {
            var menu = fx.Run(() => new Menu(fx.Settings));
            fx.Show(fx.Run(() => new BackgroundScreen()), menu);
            return menu;
        }

        public static Prarie Prarie(this GameFixture fx)
        {
            var level = fx.Run(() => new Prarie(fx.Settings));
            fx.Show(level);
            return level;
        }

        /// <summary>
        /// Escape on the level is expected to push the pause menu, which Top returns.
        /// </summary>
        public static PauseMenuScreen Pause(this GameFixture fx, Level level)
        {
            fx.Press(level, Keys.Escape);
            return fx.Top<PauseMenuScreen>();
        }

        /// <summary>
        /// Screen types in stack order, bottom first.
        /// </summary>
        public static Type[] Stack(this GameFixture fx) => fx.Screens().Select(s => s.GetType()).ToArray();
    }

    /// <summary>
    /// xUnit runs test classes of one collection one after another and shares their fixture, so
    /// tests here see the same game and settings.
    /// </summary>
    [Collection("game")]
    public class MenuTests
    {
        readonly GameFixture fx;
        public MenuTests(GameFixture fixture) { fx = fixture; }

        [Fact]
        public void StoryModeOpensTheLevelMenuAndEscapeTakesItAway()
        {
            var menu = fx.MainMenu();
            fx.Press(menu, Keys.Enter);
            var levels = fx.Top<LevelMenu>();
            // The main menu only turns inactive once the level menu's transition has run, hence
            // Settle before the check.
            fx.Settle();
            Assert.False(fx.Run(() => menu.IsActive));

            fx.Press(levels, Keys.Escape);
            fx.Settle();
            Assert.Equal(new[] { typeof(BackgroundScreen), typeof(Menu) }, fx.Stack());
            Assert.True(fx.Run(() => menu.IsActive));
        }

        [Fact]
        public void ChoosingALevelLoadsItOnlyAfterEveryMenuHasGone()
        {
            var menu = fx.MainMenu();
            fx.Press(menu, Keys.Enter);
            fx.Choose(fx.Top<LevelMenu>(), 2); // Demo, Ontario, Saskatchewan
            // Five frames in, the loading screen is up while every older screen is still exiting
            // and the level is not yet added.
            fx.Frames(5);
            Assert.Contains(typeof(LoadingScreen), fx.Stack());
            Assert.DoesNotContain(typeof(Prarie), fx.Stack());
            Assert.All(fx.Screens().Where(s => !(s is LoadingScreen)), s => Assert.True(s.IsExiting));

            // Once those screens have gone, the level is the only screen left.
            fx.Frames(60);
            Assert.Equal(new[] { typeof(Prarie) }, fx.Stack());
        }

        MenuScreen OpenOptions()
        {
            // Three moves down from the first main menu entry, then Enter, opens the options
            // screen.
            fx.Choose(fx.MainMenu(), 3);
            return fx.Top<OptionsMenuScreen>();
        }

        [Fact]
        public void EachOptionTogglesItsSettingAndLabelAndBackLeaves()
        {
            var s = fx.Settings;
            // Each row gives the label prefix, the setting it flips and the text shown for true
            // and for false.
            var rows = new (string label, Func<bool> get, string on, string off)[]
            {
                ("Input: ", () => s.useKeyboard, "Keyboard and gamepads", "Only gamepads"),
                ("Mouse Aiming: ", () => s.useMouse, "On", "Off"),
                ("Sound: ", () => s.playSound, "On", "Off"),
                ("Music: ", () => s.playMusic, "On", "Off"),
                ("Friendly Fire: ", () => s.friendlyFire, "On", "Off"),
                ("Force Feedback: ", () => s.useRumble, "On", "Off"),
            };
            var options = OpenOptions();
            // Moves from Players to Input, the first row of the table.
            fx.Press(options, Keys.Down);
            foreach (var (label, get, on, off) in rows)
            {
                bool before = fx.Run(get);
                // Two presses per row, the first flipping the setting and the second restoring it,
                // so the shared settings end as they began.
                foreach (bool expected in new[] { !before, before })
                {
                    fx.Press(options, Keys.Enter);
                    Assert.Equal(expected, fx.Run(get));
                    Assert.Equal(label + (expected ? on : off), fx.Selected(options));
                    // After every press the music instance must be Playing when music is on and
                    // Paused when it is off.
                    Assert.Equal(fx.Run(() => s.playMusic ? SoundState.Playing : SoundState.Paused),
                                 fx.Run(() => s.musicInstance.State));
                }
                fx.Press(options, Keys.Down); // skips the spacers
            }

            // One Down after the last row lands on Back.
            Assert.Equal("Back", fx.Selected(options));
            fx.Press(options, Keys.Enter);
            fx.Settle();
            Assert.Equal(new[] { typeof(BackgroundScreen), typeof(Menu) }, fx.Stack());
        }

        [Fact]
        public void PlayersCycleToFiveWithTheKeyboardAndToFourWithout()
        {
            // Fixes the start values because earlier tests may have left other ones in the shared
            // settings.
            fx.Run(() => { fx.Settings.numberOfPlayers = 1; fx.Settings.useKeyboard = true; });
            var options = OpenOptions();
            var seen = new List<int>();
            void Enter() { fx.Press(options, Keys.Enter); seen.Add(fx.Run(() => fx.Settings.numberOfPlayers)); }

            // From one player, nine presses give 2, 3, 4, 5, then wrap to 1 and climb back to 5.
            for (int i = 0; i < 9; i++) Enter();
            Assert.Equal(new[] { 2, 3, 4, 5, 1, 2, 3, 4, 5 }, seen);
            Assert.Equal("Players: Five", fx.Selected(options));

            fx.Press(options, Keys.Down);
            // Turning the keyboard off while five players are set must bring the count down to
            // four.
            fx.Press(options, Keys.Enter); // input: only gamepads, so five players is too many
            fx.Press(options, Keys.Up);
            Assert.Equal("Players: Four", fx.Selected(options));
            Assert.Equal(4, fx.Run(() => fx.Settings.numberOfPlayers));
            // From four without the keyboard, the next press wraps straight to one.
            Enter();
            Assert.Equal(1, seen.Last());
            Assert.Equal("Players: One", fx.Selected(options));

            // One Down reaches Input again and Enter restores the keyboard setting.
            fx.Choose(options, 1); // keyboard back on
            Assert.True(fx.Run(() => fx.Settings.useKeyboard));
        }

        [Fact]
        public void UpAndDownSkipSpacersAndWrapRound()
        {
            var options = OpenOptions();
            // Up from the first entry wraps to the last one, Back; Down from there wraps back to
            // Players.
            fx.Press(options, Keys.Up);
            Assert.Equal("Back", fx.Selected(options));
            fx.Press(options, Keys.Down);
            Assert.StartsWith("Players", fx.Selected(options));
            // Three moves go Input, Mouse Aiming, Sound, skipping any spacers.
            fx.Press(options, Keys.Down);
            fx.Press(options, Keys.Down);
            fx.Press(options, Keys.Down);
            Assert.StartsWith("Sound", fx.Selected(options));
            fx.Press(options, Keys.Up);
            Assert.StartsWith("Mouse Aiming", fx.Selected(options));
        }

        [Fact]
        public void EscapeInALevelPausesItAndContinueResumes()
        {
            var level = fx.Prarie();
            var pause = fx.Pause(level);
            fx.Frames(2);
            Assert.False(fx.Run(() => level.IsActive));
            // While paused, ten more frames must leave levelTime where it stopped.
            long paused = fx.Run(() => level.levelTime);
            fx.Frames(10);
            Assert.Equal(paused, fx.Run(() => level.levelTime));

            fx.Press(pause, Keys.Enter); // Continue
            fx.Settle();
            Assert.Equal(new[] { typeof(Prarie) }, fx.Stack());
            Assert.True(fx.Run(() => level.IsActive));
            // After Continue the level runs again, so its time moves past the paused value.
            Assert.True(fx.Run(() => level.levelTime) > paused);
        }

        [Fact]
        public void PauseOptionsLeaveOutPlayersAndInput()
        {
            var pause = fx.Pause(fx.Prarie());
            // The third pause entry opens the options screen, built here without Players and Input
            // rows.
            fx.Choose(pause, 2);
            var labels = fx.Labels(fx.Top<OptionsMenuScreen>());
            Assert.StartsWith("Mouse Aiming", labels[0]);
            Assert.DoesNotContain(labels, l => l.StartsWith("Players") || l.StartsWith("Input"));
        }

        [Fact]
        public void QuitAsksAndOnlyAcceptingReturnsToTheMainMenu()
        {
            var pause = fx.Pause(fx.Prarie());
            // Up from Continue wraps to the last entry, Quit.
            fx.Press(pause, Keys.Up); // wraps to Quit
            fx.Press(pause, Keys.Enter);
            // Escape declines the message box and leaves the level under its pause menu.
            fx.Press(fx.Top<MessageBoxScreen>(), Keys.Escape);
            fx.Settle();
            Assert.Equal(new[] { typeof(Prarie), typeof(PauseMenuScreen) }, fx.Stack());

            // Quit is still selected, so Enter asks again; this time Enter accepts.
            fx.Press(pause, Keys.Enter);
            fx.Press(fx.Top<MessageBoxScreen>(), Keys.Enter);
            fx.Frames(5);
            // Five frames after accepting, the main menu is not back yet; sixty more leave just
            // the background and the menu.
            Assert.DoesNotContain(typeof(Menu), fx.Stack());
            fx.Frames(60);
            Assert.Equal(new[] { typeof(BackgroundScreen), typeof(Menu) }, fx.Stack());
        }
    }
}
