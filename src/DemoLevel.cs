/*
 * Builds the demo level on Level's shared machinery. LoadContent sizes the wave flags, loads the
 * common content and sets up two collidable buildings and two city backdrop tiles. Update runs
 * commonUpdate first, then, only while the screen is active, releases each wave once when
 * levelTime passes its threshold and reports a win after the last wave. Backdrop tiles are
 * appended whenever the last one nears the right edge, whether or not the screen is active. Draw
 * depends on commonDraw leaving the sprite batch open.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace pigs
{
    /// <summary>
    /// Short level over the city scenery that sends each pig kind once, and is won when they are
    /// all cleared. Its levelName matches no table, so it keeps no high score and no achievement.
    /// </summary>
    public class DemoLevel : Level
    {
        public DemoLevel(GameSettings set)
            : base(set)
        {
            // GameScreen.UpdateTransition advances the fade by elapsed milliseconds over this
            // time, so a 16.7 ms frame moves it about 0.011 and the fade-in takes about 90 frames.
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
            levelName = "demo";
        }

        public override void LoadContent()
        {
            // Slots 1 to 8 are used below; wave[8] is the last one.
            wave = new bool[9];
            loadCommonContent();

            Texture2D backgroundTexture = content.Load<Texture2D>("levels/city/skyScraper");
            // A y of viewport height minus texture height stands the building on the bottom edge
            // of the screen.
            Scenery sky1 = new Scenery(backgroundTexture, new Vector2(600, viewport.Height - backgroundTexture.Height));
            sky1.initialize(-0.4f, false);
            collidableBackground.Add(sky1);

            backgroundTexture = content.Load<Texture2D>("levels/city/bridge");
            Scenery sky2 = new Scenery(backgroundTexture, new Vector2(1100, viewport.Height - backgroundTexture.Height));
            sky2.initialize(-0.4f, false);
            collidableBackground.Add(sky2);

            Texture2D texture = content.Load<Texture2D>("levels/city/city");
            Scenery back = new Scenery(texture, new Vector2(0, 0));
            back.initialize(-0.1f, false);
            background.Add(back);

            texture = content.Load<Texture2D>("levels/city/cityFlipped");
            // Starting at width minus one overlaps the first tile by one pixel, so no gap shows
            // between them.
            back = new Scenery(texture, new Vector2(texture.Width - 1, 0));
            back.initialize(-0.1f, false);
            background.Add(back);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            commonUpdate(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Waves and the win check wait while another screen has the focus, so a pause adds no
            // pigs and cannot end the level.
            if (IsActive)
            {
                // One kind of pig per wave, a few seconds apart.
                if (levelTime > 3000 && !wave[1])
                {
                    // Nine basic pigs in a three-by-three grid, x at 0, 100 and 200 and y at 100,
                    // 200 and 300.
                    for (int i = 0; i < 3; i++)
                        for (int j = 0; j < 3; j++)
                            addBasic(i * 100, 100 + j * 100);
                    // Setting the flag stops later updates past the same threshold from sending
                    // this wave again.
                    wave[1] = true;
                }

                if (levelTime > 9000 && !wave[2])
                {
                    addSuicide(50, 200);
                    addSuicide(150, 400);
                    wave[2] = true;
                }

                if (levelTime > 14000 && !wave[3])
                {
                    addBunny(50, 300);
                    addBunny(50, 300);
                    wave[3] = true;
                }

                if (levelTime > 19000 && !wave[4])
                {
                    addDrunk(50, 150);
                    addDrunk(50, 350);
                    wave[4] = true;
                }

                if (levelTime > 24000 && !wave[5])
                {
                    addNinja(50, 200);
                    addNinja(50, 400);
                    wave[5] = true;
                }

                if (levelTime > 29000 && !wave[6])
                {
                    addMagic(50, 250);
                    wave[6] = true;
                }

                if (levelTime > 34000 && !wave[7])
                {
                    addLeader(50, 300);
                    addBasic(150, 200);
                    addBasic(150, 400);
                    wave[7] = true;
                }

                if (levelTime > 39000 && !wave[8])
                {
                    addSteel(50, 200);
                    wave[8] = true;
                }

                // Won once every wave is sent and its pigs are gone.
                if (wave[8] && pigs.Count == 0)
                {
                    // The check stays true on every later active update, so this call repeats
                    // until the screen stops being active.
                    doEndGame(true);
                }
            }

            // Appends another city pair before the last tile's right edge comes on screen.
            if (background.Last().rectangle.Right < viewport.Width + 100)
            {
                // XNA's ContentManager returns the already loaded texture for a repeated name, so
                // each append reuses the same two textures. With an 1600-pixel viewport, a last
                // tile ending at 1690 triggers an append.
                Texture2D back = content.Load<Texture2D>("levels/city/city");
                Scenery newB = new Scenery(back, new Vector2(background.Last().rectangle.Right - 1, 0));
                newB.initialize(-0.1f, false);
                background.Add(newB);

                back = content.Load<Texture2D>("levels/city/cityFlipped");
                // background.Last() is now the city tile just added, so the flipped tile chains
                // one pixel into it.
                newB = new Scenery(back, new Vector2(background.Last().rectangle.Right - 1, 0));
                newB.initialize(-0.1f, false);
                background.Add(newB);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            commonDraw(gameTime);
            // Closes the batch commonDraw left open.
            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
