/*
 * Builds an options menu in which each entry's Selected handler flips or cycles one field on the
 * shared GameSettings and then calls SetMenuEntryText. That call rebuilds every caption from the
 * settings, so the labels always match the current values. When notPlaying is false, the
 * player-count and input-mode entries are not added to the menu. The music handler also pauses or
 * resumes the settings' music instance right away, in addition to flipping the flag.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace pigs
{
    class OptionsMenuScreen : MenuScreen
    {
        MenuEntry PlayersMenuEntry;
        MenuEntry SoundMenuEntry;
        MenuEntry KeyboardMenuEntry;
        MenuEntry friendlyMenuEntry;
		MenuEntry rumbleMenuEntry;
        MenuEntry mouseMenuEntry;
        MenuEntry musicMenuEntry;

        GameSettings settings;
        /// <summary>
        /// Caption lookup indexed by numberOfPlayers minus one, so numberOfPlayers must stay
        /// between 1 and the array's length or SetMenuEntryText goes out of range.
        /// </summary>
        string[] players = {"One", "Two", "Three", "Four", "Five"};

        public OptionsMenuScreen(ScreenManager screen, GameSettings set, Boolean notPlaying)
            : base("Options")
        {
            settings = set;
            PlayersMenuEntry = new MenuEntry(string.Empty);
            KeyboardMenuEntry = new MenuEntry(string.Empty);
            SoundMenuEntry = new MenuEntry(string.Empty);
            friendlyMenuEntry = new MenuEntry(string.Empty);
			rumbleMenuEntry = new MenuEntry(string.Empty);
            mouseMenuEntry = new MenuEntry(string.Empty);
            musicMenuEntry = new MenuEntry(string.Empty);
            // A blank, non-selectable entry; the same instance is added twice to separate the
            // groups of entries.
            MenuEntry spacer = new MenuEntry(string.Empty);
            spacer.isSelectable = false;

            // Captions are filled from the current settings before the entries are added, so no
            // entry shows an empty label.
            SetMenuEntryText();

            MenuEntry back = new MenuEntry("Back");

            PlayersMenuEntry.Selected += PlayerMenuEntrySelected;
            KeyboardMenuEntry.Selected += KeyboardMenuEntrySelected;
            SoundMenuEntry.Selected += SoundMenuEntrySelected;
            friendlyMenuEntry.Selected += friendlyMenuEntrySelected;
			rumbleMenuEntry.Selected += rumbleMenuEntrySelected;
            mouseMenuEntry.Selected += mouseMenuEntrySelected;
            musicMenuEntry.Selected += musicMenuEntrySelected;
            back.Selected += OnCancel;
            
            // Player count and input mode are offered only when notPlaying is true.
            if (notPlaying)
            {
                MenuEntries.Add(PlayersMenuEntry);
                MenuEntries.Add(KeyboardMenuEntry);
            }
            MenuEntries.Add(mouseMenuEntry);
            MenuEntries.Add(spacer);
            MenuEntries.Add(SoundMenuEntry);
            MenuEntries.Add(musicMenuEntry);
            MenuEntries.Add(spacer);
            MenuEntries.Add(friendlyMenuEntry);
            MenuEntries.Add(rumbleMenuEntry);
            MenuEntries.Add(back);
        }

        private void SetMenuEntryText()
        {
            // For example, a numberOfPlayers of 3 reads players[2] and shows "Players: Three".
            PlayersMenuEntry.Text = "Players: " + players[settings.numberOfPlayers - 1];
            KeyboardMenuEntry.Text = "Input: " + (settings.useKeyboard ? "Keyboard and gamepads" : "Only gamepads");
            SoundMenuEntry.Text = "Sound: " + (settings.playSound ? "On" : "Off");
            friendlyMenuEntry.Text = "Friendly Fire: " + (settings.friendlyFire ? "On" : "Off");
            rumbleMenuEntry.Text = "Force Feedback: " + (settings.useRumble ? "On" : "Off");
            mouseMenuEntry.Text = "Mouse Aiming: " + (settings.useMouse ? "On" : "Off");
            musicMenuEntry.Text = "Music: " + (settings.playMusic ? "On" : "Off");
        }

        /// <summary>
        /// Cycles the player count and wraps back to 1 at a limit that depends on input mode. With
        /// the keyboard the count goes 5 to 6 and then resets to 1; gamepad-only goes 4 to 5 and
        /// then resets to 1, so the maximum is five or four.
        /// </summary>
        private void PlayerMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            settings.numberOfPlayers = settings.numberOfPlayers + 1;
            if (settings.useKeyboard && settings.numberOfPlayers == 6)
                settings.numberOfPlayers = 1;
            else if (!settings.useKeyboard && settings.numberOfPlayers == 5)
                settings.numberOfPlayers = 1;
            SetMenuEntryText();
        }

        private void KeyboardMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            settings.useKeyboard = !settings.useKeyboard;
            // The caption array is swapped to match the new limit. When the keyboard is turned
            // off, a count of five is lowered to four so that players[numberOfPlayers - 1] stays
            // inside the four-name array.
            if (settings.useKeyboard)
                players = new string[] { "One", "Two", "Three", "Four", "Five" };
            else
            {
                players = new string[] { "One", "Two", "Three", "Four"};
                if (settings.numberOfPlayers-1 == 4)
                    settings.numberOfPlayers --;
            }
            SetMenuEntryText();
        }

        private void SoundMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            settings.playSound = !settings.playSound;
            SetMenuEntryText();
        }

        private void friendlyMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            settings.friendlyFire = !settings.friendlyFire;
            SetMenuEntryText();
        }

		private void rumbleMenuEntrySelected(object sender, PlayerIndexEventArgs e)
		{
			settings.useRumble = !settings.useRumble;
			SetMenuEntryText();
		}

        private void mouseMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            settings.useMouse = !settings.useMouse;
            SetMenuEntryText();
        }
        /// <summary>
        /// Besides flipping playMusic, this pauses or resumes musicInstance, so the change is heard
        /// at once rather than waiting for something else to read the flag.
        /// </summary>
        private void musicMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            if (settings.playMusic)
            {
                settings.playMusic = false;
                settings.musicInstance.Pause();
            }
            else
            {
                settings.playMusic = true;
                settings.musicInstance.Play();
            }
            SetMenuEntryText();
        }
    }
}
