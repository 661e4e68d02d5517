#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;




#endregion


namespace pigs
{
    /// <summary>
    /// The pause menu comes up over the top of the game,
    /// giving the player options to resume or quit.
    /// </summary>
    class PauseMenuScreen : MenuScreen
    {
        private GameSettings settings;

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public PauseMenuScreen(GameSettings set)
            : base("Paused")
        {
            this.settings = set;
            // Create our menu entries.
            MenuEntry resumeGameMenuEntry = new MenuEntry("Continue");
            MenuEntry controlsEntry = new MenuEntry("Controls");
            MenuEntry beastsEntry = new MenuEntry("Pigs");
            MenuEntry optionsGameMenuEntry = new MenuEntry("Options");
            MenuEntry quitGameMenuEntry = new MenuEntry("Quit");

            // Hook up menu event handlers.
            resumeGameMenuEntry.Selected +=
                new EventHandler<PlayerIndexEventArgs>(OnCancel);
            controlsEntry.Selected +=
                new EventHandler<PlayerIndexEventArgs>(controlsEntrySelected);
            optionsGameMenuEntry.Selected +=
                new EventHandler<PlayerIndexEventArgs>(optionsEntrySelected);
            quitGameMenuEntry.Selected +=
                new EventHandler<PlayerIndexEventArgs>(QuitGameMenuEntrySelected);
            beastsEntry.Selected +=
                new EventHandler<PlayerIndexEventArgs>(beastsEntrySelected);

            // Add entries to the menu.
            MenuEntries.Add(resumeGameMenuEntry);
            MenuEntries.Add(controlsEntry);
            MenuEntries.Add(optionsGameMenuEntry);
            MenuEntries.Add(beastsEntry);
            MenuEntries.Add(quitGameMenuEntry);

            // Stops rumble on all four pads, so no controller keeps vibrating while the game is
            // paused.
            GamePad.SetVibration(PlayerIndex.One, 0, 0);
            GamePad.SetVibration(PlayerIndex.Two, 0, 0);
            GamePad.SetVibration(PlayerIndex.Three, 0, 0);
            GamePad.SetVibration(PlayerIndex.Four, 0, 0);
            
        }


        #endregion

        #region Handle Input

        /// <summary>
        /// Event handler for when the Quit Game menu entry is selected.
        /// </summary>
        void QuitGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            MessageBoxScreen confirmQuitMessageBox = new MessageBoxScreen(
                                                        "Exit to Main Menu?");

            confirmQuitMessageBox.Accepted += ConfirmQuitMessageBoxAccepted;
            // The confirm box goes to ControllingPlayer, while the other sub-screens go to
            // whichever player made the choice.
            ScreenManager.AddScreen(confirmQuitMessageBox, ControllingPlayer);
            
        }
        void controlsEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new ControlsMenuScreen(ScreenManager,true), e.PlayerIndex);
        }
        void beastsEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new BeastsScreen(ScreenManager, true), e.PlayerIndex);
        } 
        void optionsEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new OptionsMenuScreen(ScreenManager,settings,false), e.PlayerIndex);
        }
        /// <summary>
        /// Event handler for when the user selects ok on the "are you sure
        /// you want to quit" message box. This uses the loading screen to
        /// transition from the game back to the main menu screen.
        /// </summary>
        void ConfirmQuitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Loads a background plus the main menu, passing the same settings on so changed
            // options are kept.
            LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(), new Menu(settings));
        }
        #endregion

        #region Draw Information


        /// <summary>
        /// Draws the pause menu screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch sp = ScreenManager.SpriteBatch;
            // Darken down any other screens that were drawn beneath the popup.
            // At full transition the fade strength is a third of TransitionAlpha.
            this.ScreenManager.FadeBackBufferToBlack(this.TransitionAlpha / 3f);
            base.Draw(gameTime);
            sp.Begin();
            
            sp.End();
        }



        #endregion
    }
}
