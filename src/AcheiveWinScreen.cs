using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace pigs
{
    /// <summary>
    /// Popup over the level showing one achievement just earned. Continue or cancel closes it,
    /// and the level's next doEndGame shows the next achievement or the end screen.
    /// </summary>
    class AcheiveWinScreen : MenuScreen
    {
        ContentManager content;
        SpriteFont afont;
        Achievment achievment;
        MenuEntry continueEntry;
        bool closing;
        PlayerIndex closingPlayer;

        public AcheiveWinScreen(ScreenManager screen, Achievment achiev) : base("Achievement Unlocked!")
        {
            IsPopup = true;
            achievment = achiev;

            continueEntry = new MenuEntry("Continue");
            continueEntry.Selected += OnCancel;
            MenuEntries.Add(continueEntry);
        }

        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            afont = content.Load<SpriteFont>("fonts/acheivmentFont");

            // Centred on the screen; AchievScreen.setPositions puts it back in its grid.
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            achievment.position = new Vector2(viewport.Width / 2 - achievment.image.Width / 2, viewport.Height / 2 - 100);
            // Continue is centred under the achievement's two lines of text.
            continueEntry.Position = new Vector2(viewport.Width / 2 - continueEntry.GetWidth(this) / 2, viewport.Height / 2 + 120);
        }

        public override void UnloadContent()
        {
            if (content != null)
                content.Unload();
        }

        /// <summary>
        /// Closes only once Escape is up, so the game over and win screens, which leave on a held
        /// Escape, do not read the same press.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            closing = true;
            closingPlayer = playerIndex;
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (closing && Keyboard.GetState().IsKeyUp(Keys.Escape))
            {
                closing = false;
                base.OnCancel(closingPlayer);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // Darkens only the level behind the popup.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha / 3f);

            base.Draw(gameTime);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin();
            achievment.Draw(spriteBatch, Color.White * TransitionAlpha, afont, true);
            spriteBatch.End();
        }
    }
}
