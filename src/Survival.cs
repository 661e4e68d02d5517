using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace pigs
{
    /// <summary>
    /// Endless waves numbered in CurWave, each bigger and harder than the last; the next starts
    /// once the current one's pigs are cleared. It ends when every player is dead or when wave
    /// 100 is beaten.
    /// </summary>
    public class Survival : Level
    {
        private const int LAST_WAVE = 100;
        private Texture2D fieldTex;
        private Texture2D fieldTex2;

        public Survival(GameSettings set)
            : base(set)
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
            levelName = "sur";
            CurWave = 1;
        }

        public override void LoadContent()
        {
            // wave[n] is set once wave n is sent; one spare slot past the last wave.
            wave = new bool[LAST_WAVE + 2];
            loadCommonContent();

            fieldTex = content.Load<Texture2D>("levels/Prairie/fieldnotree");
            fieldTex2 = content.Load<Texture2D>("levels/Prairie/fieldnotreeflipped");

            Scenery field1 = new Scenery(fieldTex, new Vector2(0, 0));
            field1.initialize(-.1f, false);
            background.Add(field1);

            Scenery field2 = new Scenery(fieldTex2, new Vector2(background.Last().rectangle.Right - 1, 0));
            field2.initialize(-.1f, false);
            background.Add(field2);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            commonUpdate(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (IsActive)
            {
                if (levelTime > 3000 && pigs.Count == 0)
                {
                    // The current wave was sent and its pigs are cleared, so it is beaten.
                    if (wave[CurWave])
                        CurWave++;

                    if (CurWave > LAST_WAVE)
                        doEndGame(true);
                    else
                    {
                        addWave(CurWave);
                        wave[CurWave] = true;
                    }
                }

                if (background.Last().rectangle.Right < viewport.Width + 100)
                {
                    Scenery field1 = new Scenery(fieldTex, new Vector2(background.Last().rectangle.Right - 1, 0));
                    field1.initialize(-.1f, false);
                    background.Add(field1);

                    Scenery field2 = new Scenery(fieldTex2, new Vector2(background.Last().rectangle.Right - 1, 0));
                    field2.initialize(-.1f, false);
                    background.Add(field2);
                }
            }
        }

        /// <summary>
        /// Sends wave n: basic pigs grow by one every two waves, and each harder kind joins at a
        /// later wave and grows from there.
        /// </summary>
        private void addWave(int n)
        {
            // Columns of six, 80 apart.
            for (int i = 0; i < 4 + n / 2; i++)
                addBasic((i / 6) * 80, 60 + (i % 6) * 100);

            for (int i = 0; i < (n - 1) / 3; i++)
                addSuicide(300 + (i / 4) * 80, 100 + (i % 4) * 150);

            for (int i = 0; i < (n - 3) / 4; i++)
                addBunny(100 + (i / 4) * 80, 150 + (i % 4) * 120);

            for (int i = 0; i < (n - 6) / 6; i++)
                addDrunk(150 + (i / 4) * 130, 100 + (i % 4) * 150);

            for (int i = 0; i < (n - 9) / 7; i++)
                addNinja(200 + (i / 4) * 90, 120 + (i % 4) * 140);

            for (int i = 0; i < (n - 12) / 8; i++)
                addMagic(250 + (i / 4) * 130, 80 + (i % 4) * 150);

            // Only one of each at a time; the Level helpers skip them while one is present.
            if (n >= 15 && n % 3 == 0)
                addSteel(400, 200);
            if (n >= 20 && n % 4 == 0)
                addLeader(100, 350);
        }

        public override void Draw(GameTime gameTime)
        {
            commonDraw(gameTime);

            // The wave number sits just below the stats bar.
            spriteBatch.DrawString(scoreFont, "Wave: " + Math.Min(CurWave, LAST_WAVE), new Vector2(5, SCORE_SPACE + 4), Color.White);
            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
