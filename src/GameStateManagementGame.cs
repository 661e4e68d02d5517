using Microsoft.Xna.Framework;

namespace pigs
{
    /// <summary>
    /// The game itself: a 1400 x 850 window whose screens are run by a
    /// ScreenManager. It starts on the menu background with the main menu over it.
    /// </summary>
    public class GameStateManagementGame : Game
    {
        GraphicsDeviceManager graphics;
        ScreenManager screenManager;

        /// <summary>
        /// The component that holds the stack of screens.
        /// </summary>
        public ScreenManager ScreenManager
        {
            get { return screenManager; }
        }

        /// <summary>
        /// The main game constructor. The settings are shared by the main menu
        /// and every screen it opens.
        /// </summary>
        public GameStateManagementGame(GameSettings settings)
        {
            Content.RootDirectory = "Content";

            graphics = new GraphicsDeviceManager(this);

            // The screens lay themselves out for a 1400 x 850 window.
            graphics.PreferredBackBufferWidth = 1400;
            graphics.PreferredBackBufferHeight = 850;

            // Mouse aiming is an option, so the pointer stays visible.
            IsMouseVisible = true;

            // Create the screen manager component.
            screenManager = new ScreenManager(this);

            Components.Add(screenManager);

            // Activate the first screens.
            screenManager.AddScreen(new BackgroundScreen(), null);
            screenManager.AddScreen(new Menu(settings), null);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            graphics.GraphicsDevice.Clear(Color.Black);

            // The real drawing happens inside the screen manager component.
            base.Draw(gameTime);
        }
    }
}
