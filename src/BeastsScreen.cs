using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace pigs
{
    /// <summary>
    /// Shows every kind of pig the levels send, in a four-column, two-row grid: its first frame,
    /// its name and how it behaves, with a Back entry below.
    /// </summary>
    class BeastsScreen : MenuScreen
    {
        ContentManager content;
        SpriteFont font;
        SpriteFont afont;
        bool playing;

        // Texture name, frame width (0 for a single-frame texture), name and behaviour.
        string[] textureNames = { "enemies/flypig", "enemies/kamikaze", "enemies/steelpig", "enemies/bunnypig",
                                  "enemies/drunkpig", "enemies/ninjapig", "enemies/magicpig", "enemies/generalpig" };
        int[] frameWidths = { 0, 0, 0, 60, 124, 84, 124, 124 };
        string[] names = { "Flying Pig", "Kamikaze Pig", "Steel Pig", "Bunny Pig",
                           "Drunk Pig", "Ninja Pig", "Magic Pig", "General Pig" };
        string[] details =
        {
            "Flies left in formation and throws corn. It keeps pace with a steel pig and goes for slop.",
            "Homes in on the weakest player and explodes, hurting everything near it.",
            "Armoured: bullets bounce off it and push it back. It moves slowly toward the weakest player's height.",
            "Scouts about in short hops and breeds more bunny pigs. With a general pig about, they swarm around it.",
            "Flies left fast, weaving up and down.",
            "Throws stars at the players and dodges shots by jumping past them, then waits before dodging again.",
            "Teleports away from players who come close and turns nearby pigs into faded ghosts.",
            "Slow and very tough, and touching it kills. While it flies every pig leads, which makes them stronger.",
        };

        Texture2D[] textures;
        List<string>[] lines;

        /// <summary>
        /// playing is true when opened from the pause menu, which darkens the level behind.
        /// </summary>
        public BeastsScreen(ScreenManager screen, bool playing) : base("Beastiary")
        {
            this.playing = playing;

            var back = new MenuEntry("Back");
            // Back is fixed at y 800, below the lower row of pigs.
            back.Position = new Vector2(screen.GraphicsDevice.Viewport.Width / 2, 800);
            back.Selected += OnCancel;
            MenuEntries.Add(back);
        }

        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            font = content.Load<SpriteFont>("fonts/menufont");
            afont = content.Load<SpriteFont>("fonts/acheivmentFont");

            textures = new Texture2D[textureNames.Length];
            lines = new List<string>[textureNames.Length];
            for (int i = 0; i < textureNames.Length; i++)
            {
                textures[i] = content.Load<Texture2D>(textureNames[i]);
                lines[i] = wrap(details[i], 320);
            }
        }

        public override void UnloadContent()
        {
            if (content != null)
                content.Unload();
        }

        /// <summary>
        /// Splits text at spaces into lines no wider than width in the achievement font.
        /// </summary>
        private List<string> wrap(string text, float width)
        {
            List<string> result = new List<string>();
            string line = "";
            foreach (string word in text.Split(' '))
            {
                string next = line.Length == 0 ? word : line + " " + word;
                if (line.Length > 0 && afont.MeasureString(next).X > width)
                {
                    result.Add(line);
                    line = word;
                }
                else
                    line = next;
            }
            result.Add(line);
            return result;
        }

        public override void Draw(GameTime gameTime)
        {
            // Darkens only the level behind, so the pigs and text stay bright.
            if (playing)
                ScreenManager.FadeBackBufferToBlack(TransitionAlpha / 3f);

            base.Draw(gameTime);

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Color color = Color.White * TransitionAlpha;

            spriteBatch.Begin();
            for (int i = 0; i < textures.Length; i++)
            {
                // Cells are centred on the eighths 1, 3, 5 and 7 of the width; the rows start at
                // y 150 and 460.
                float centreX = viewport.Width * (2 * (i % 4) + 1) / 8;
                float top = 150 + 310 * (i / 4);

                // Only the first frame of a sheet is drawn, shrunk if needed to fit 300 x 100.
                Texture2D tex = textures[i];
                int frameWidth = frameWidths[i] > 0 ? frameWidths[i] : tex.Width;
                Rectangle source = new Rectangle(0, 0, frameWidth, tex.Height);
                float scale = MathHelper.Min(1f, MathHelper.Min(300f / frameWidth, 100f / tex.Height));
                Vector2 position = new Vector2(centreX - frameWidth * scale / 2, top + 100 - tex.Height * scale);
                spriteBatch.Draw(tex, position, source, color, 0f, Vector2.Zero, scale, SpriteEffects.None, 0f);

                Vector2 size = font.MeasureString(names[i]);
                spriteBatch.DrawString(font, names[i], new Vector2(centreX - size.X / 2, top + 110), color);

                for (int l = 0; l < lines[i].Count; l++)
                {
                    size = afont.MeasureString(lines[i][l]);
                    spriteBatch.DrawString(afont, lines[i][l], new Vector2(centreX - size.X / 2, top + 155 + afont.LineSpacing * l), color);
                }
            }
            spriteBatch.End();
        }
    }
}
