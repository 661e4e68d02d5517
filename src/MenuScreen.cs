using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace pigs
{
    /// <summary>
    /// Base class for screens that contain a menu of options. The user can
    /// move up and down to select an entry, or cancel to back out of the screen.
    /// </summary>
    abstract class MenuScreen : GameScreen
    {
        List<MenuEntry> menuEntries = new List<MenuEntry>();

        /// <summary>
        /// The position this screen last gave each entry. An entry whose X or Y
        /// no longer matches was placed by the screen that owns it and keeps it.
        /// </summary>
        Dictionary<MenuEntry, Vector2> laidOutPositions = new Dictionary<MenuEntry, Vector2>();

        protected int selectedEntry = 0;
        string menuTitle;

        /// <summary>
        /// Text typed through getInput, used for high score names.
        /// </summary>
        protected string input = "";

        /// <summary>
        /// The keyboard state getInput saw last, so held keys are not typed twice.
        /// </summary>
        KeyboardState lastInputState;

        /// <summary>
        /// Gets the list of menu entries, so derived classes can add
        /// or change the menu contents.
        /// </summary>
        protected IList<MenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public MenuScreen(string menuTitle)
        {
            this.menuTitle = menuTitle;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        /// <summary>
        /// Responds to user input, changing the selected entry and accepting
        /// or cancelling the menu. Unselectable entries are skipped, wrapping
        /// round at either end.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // Move to the previous menu entry?
            if (input.IsMenuUp(ControllingPlayer))
            {
                do
                {
                    selectedEntry--;

                    if (selectedEntry < 0)
                        selectedEntry = menuEntries.Count - 1;
                }
                while (!menuEntries[selectedEntry].isSelectable);
            }

            // Move to the next menu entry?
            if (input.IsMenuDown(ControllingPlayer))
            {
                do
                {
                    selectedEntry++;

                    if (selectedEntry >= menuEntries.Count)
                        selectedEntry = 0;
                }
                while (!menuEntries[selectedEntry].isSelectable);
            }

            // Accept or cancel the menu? We pass in our ControllingPlayer, which may
            // either be null (to accept input from any player) or a specific index.
            // If we pass a null controlling player, the InputState helper returns to
            // us which player actually provided the input.
            PlayerIndex playerIndex;

            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                menuEntries[selectedEntry].OnSelectEntry(playerIndex);
            }
            else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                OnCancel(playerIndex);
            }
        }

        /// <summary>
        /// Handler for when the user has cancelled the menu.
        /// </summary>
        protected virtual void OnCancel(PlayerIndex playerIndex)
        {
            ExitScreen();
        }

        /// <summary>
        /// Helper overload makes it easy to use OnCancel as a MenuEntry event handler.
        /// </summary>
        protected void OnCancel(object sender, PlayerIndexEventArgs e)
        {
            OnCancel(e.PlayerIndex);
        }

        /// <summary>
        /// Adds the letters A-Z and digits 0-9 that are down in the given state
        /// but were not in the state seen last time; Back deletes the last
        /// character.
        /// </summary>
        protected void getInput(KeyboardState keyboardState)
        {
            foreach (Keys key in keyboardState.GetPressedKeys())
            {
                if (lastInputState.IsKeyDown(key))
                    continue;

                if (key >= Keys.A && key <= Keys.Z)
                    input += key.ToString();
                else if (key >= Keys.D0 && key <= Keys.D9)
                    input += (char)('0' + (key - Keys.D0));
                else if (key == Keys.Back && input.Length > 0)
                    input = input.Substring(0, input.Length - 1);
            }

            lastInputState = keyboardState;
        }

        /// <summary>
        /// Updates the menu and the selection fade of each entry.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            for (int i = 0; i < menuEntries.Count; i++)
            {
                menuEntries[i].Update(this, i == selectedEntry, gameTime);
            }
        }

        /// <summary>
        /// Lays the entries out one under another, centred horizontally and
        /// starting at y 175. During transitions they slide in from the left and
        /// out to the right. A coordinate that the owning screen set itself is
        /// left alone.
        /// </summary>
        void UpdateMenuEntryLocations()
        {
            // Make the menu slide into place during transitions, using a
            // power curve to make things look more interesting (this makes
            // the movement slow down as it nears the end).
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            float y = 175f;

            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry menuEntry = menuEntries[i];

                Vector2 laidOut;
                laidOutPositions.TryGetValue(menuEntry, out laidOut);

                // Each entry is to be centered horizontally.
                if (menuEntry.position.X == laidOut.X)
                {
                    float x = ScreenManager.GraphicsDevice.Viewport.Width / 2 - menuEntry.GetWidth(this) / 2;

                    if (ScreenState == ScreenState.TransitionOn)
                        x -= transitionOffset * 256;
                    else
                        x += transitionOffset * 512;

                    menuEntry.position.X = x;
                    laidOut.X = x;
                }

                if (menuEntry.position.Y == laidOut.Y)
                {
                    menuEntry.position.Y = y;
                    laidOut.Y = y;
                }

                laidOutPositions[menuEntry] = laidOut;

                // Move down for the next entry the size of this entry.
                y += menuEntry.GetHeight(this);
            }
        }

        /// <summary>
        /// Draws the menu title and entries.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Make sure our entries are in the right place before we draw them.
            UpdateMenuEntryLocations();

            GraphicsDevice graphics = ScreenManager.GraphicsDevice;
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            spriteBatch.Begin();

            // Draw each menu entry in turn.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry menuEntry = menuEntries[i];

                bool isSelected = IsActive && (i == selectedEntry);

                menuEntry.Draw(this, isSelected, gameTime);
            }

            // Draw the menu title centered near the top of the screen.
            Vector2 titlePosition = new Vector2(graphics.Viewport.Width / 2, 80);
            Vector2 titleOrigin = font.MeasureString(menuTitle) / 2;
            Color titleColor = Color.White * TransitionAlpha;

            spriteBatch.DrawString(font, menuTitle, titlePosition, titleColor, 0,
                                   titleOrigin, 1, SpriteEffects.None, 0);

            spriteBatch.End();
        }
    }
}
