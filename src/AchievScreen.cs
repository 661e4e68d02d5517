/*
 * Shows a four-by-three grid of achievement entries held in the shared achievements object, with a
 * single Back entry below them. The constructor keeps that object and wires Back to the base
 * cancel handler. LoadContent loads both fonts and then runs setPositions, which needs
 * ScreenManager and its viewport. Draw then renders every entry in the achievement font, faded in
 * with the screen's transition.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace pigs
{
    class AchievScreen : MenuScreen
    {
        ContentManager content;
        SpriteFont font;
        SpriteFont afont;
        /// <summary>
        /// Shared achievements object; setPositions writes the position of each of its twelve
        /// entries.
        /// </summary>
        Achievments a;


        public AchievScreen(ScreenManager screen, Achievments achiev): base("Achievements")
        {
            a = achiev;

            var back = new MenuEntry("Back");
            // Back is centred horizontally and fixed at y 800, below the lowest achievement row at
            // y 550.
            back.Position = new Vector2(screen.GraphicsDevice.Viewport.Width/2, 800);
            back.Selected += OnCancel;
            MenuEntries.Add(back);
        }

        public override void LoadContent()
        {
            // The content manager is created only once, so a later LoadContent call reuses it.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            font = content.Load<SpriteFont>("fonts/menufont");
            afont = content.Load<SpriteFont>("fonts/acheivmentFont");
            

            setPositions();
        }

        /// <summary>
        /// Four columns and three rows. The rows sit at y 200, 375 and 550, and the columns are
        /// offset from centre by -500, -200, +100 and +400; on a 1280-wide viewport they start at x
        /// 140, 440, 740 and 1040. The positions are written into the shared object, so they stay
        /// set after this screen closes.
        /// </summary>
        public void setPositions()
        {
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

            a.cityNoEscape.position = new Vector2(viewport.Width / 2 - 225 - 275, 200);
            a.cityAim.position = new Vector2(viewport.Width / 2 - 225 - 275, 375);
            a.cityNoHits.position = new Vector2(viewport.Width / 2 - 225 - 275, 550);

            a.skNoEscape.position =new Vector2(viewport.Width / 2 - 150 - 50, 200);
            a.skAim.position = new Vector2(viewport.Width / 2 - 150 - 50, 375);
            a.skNoHits.position = new Vector2(viewport.Width / 2 - 150 - 50, 550);

            a.bcNoEscape.position = new Vector2(viewport.Width / 2 + 150 - 50, 200);
            a.bcAim.position = new Vector2(viewport.Width / 2 + 150 - 50, 375);
            a.bcNoHits.position = new Vector2(viewport.Width / 2 + 150 - 50, 550);

            a.sur25.position = new Vector2(viewport.Width / 2 + 450 - 50, 200);
            a.sur50.position = new Vector2(viewport.Width / 2 + 450 - 50, 375);
            a.sur100.position = new Vector2(viewport.Width / 2 + 450 - 50, 550);
        }

        public override void Draw(GameTime gameTime)
        {

            base.Draw(gameTime);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            // Squaring the alpha slows the fade-in: at a TransitionAlpha of 0.5 the white is
            // scaled to 0.25.
            Color color = Color.White * TransitionAlpha * TransitionAlpha;

			// This batch begins after base.Draw, so the entries are drawn over whatever the base
			// menu screen drew.
			spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
            a.cityNoHits.Draw(spriteBatch, color, afont, false);
            a.cityAim.Draw(spriteBatch, color, afont, false);
            a.cityNoEscape.Draw(spriteBatch, color, afont, false);
            
            a.bcNoHits.Draw(spriteBatch, color, afont, false);
            a.bcAim.Draw(spriteBatch, color, afont, false);
            a.bcNoEscape.Draw(spriteBatch, color, afont, false);
            
            a.skNoHits.Draw(spriteBatch, color, afont, false);
            a.skAim.Draw(spriteBatch, color, afont, false);
            a.skNoEscape.Draw(spriteBatch, color, afont, false);

            a.sur25.Draw(spriteBatch, color, afont, false);
            a.sur50.Draw(spriteBatch, color, afont, false);
            a.sur100.Draw(spriteBatch, color, afont, false);
            
            spriteBatch.End();
        }
    }
}
