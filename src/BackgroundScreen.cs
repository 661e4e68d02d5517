/*
 * Fills the whole viewport with the "menu/menu" texture behind the other screens, fading it in and
 * out over half a second. The texture is loaded through a ContentManager that belongs to this
 * screen, and UnloadContent releases it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace pigs
{
    class BackgroundScreen : GameScreen
    {
        ContentManager content;

        // Background texture
        Texture2D backgroundTexture;


        public BackgroundScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void LoadContent()
        {


            // The ContentManager is created only once, so calling LoadContent again reuses it.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            backgroundTexture = content.Load<Texture2D>("menu/menu");




        }


        public override void UnloadContent()
        {

            content.Unload();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Passing false for coveredByOtherScreen means the base update never treats this
            // screen as covered, so it keeps drawing behind screens stacked on top of it.
            base.Update(gameTime, otherScreenHasFocus, false);
        }

        public override void Draw(GameTime gameTime)
        {
            
            // Everything gets drawn through a SpriteBatch.
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport screenSize = ScreenManager.GraphicsDevice.Viewport;
            // The rectangle is sized to the current viewport, so the image is stretched to fit any
            // resolution.
            Rectangle bgBox = new Rectangle(0, 0, screenSize.Width, screenSize.Height);
            spriteBatch.Begin();

            // Draw the background image.
            spriteBatch.Draw(backgroundTexture, bgBox, new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha));

            spriteBatch.End();
        }

    }
}
