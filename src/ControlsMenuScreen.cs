using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace pigs
{
    /// <summary>
    /// Table of the controls Player, CrossHair and Level read: one row per action, with columns
    /// for the keyboard, the mouse and a gamepad, and a Back entry below it.
    /// </summary>
    class ControlsMenuScreen : MenuScreen
    {
        ContentManager content;
        SpriteFont font;
        SpriteFont smallFont;
        bool playing;

        /// <summary>
        /// Columns are action, keyboard, mouse (Mouse Aiming on) and gamepad. "-" means that
        /// input has no control for the action.
        /// </summary>
        string[,] controls =
        {
            { "",                 "Keyboard",   "Mouse Aiming", "Gamepad" },
            { "Move",             "W A S D",    "-",            "Left stick" },
            { "Aim",              "Arrow keys", "Mouse",        "Right stick" },
            { "Fire",             "Space",      "Left button",  "Right trigger" },
            { "Auto-fire on/off", "K",          "-",            "X" },
            { "Throw slop",       "F",          "Right button", "Left trigger" },
            { "Pause",            "Escape",     "-",            "Start" },
        };

        string[] notes =
        {
            "With one player, the keyboard and gamepad one both control player one.",
            "Mouse Aiming is turned on in Options and works for the keyboard player.",
        };

        /// <summary>
        /// playing is true when opened from the pause menu, which darkens the level behind.
        /// </summary>
        public ControlsMenuScreen(ScreenManager screen, bool playing) : base("Controls")
        {
            this.playing = playing;

            var back = new MenuEntry("Back");
            // Back sits at y 800, below the table and notes.
            back.Position = new Vector2(screen.GraphicsDevice.Viewport.Width / 2, 800);
            back.Selected += OnCancel;
            MenuEntries.Add(back);
        }

        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            font = content.Load<SpriteFont>("fonts/menufont");
            smallFont = content.Load<SpriteFont>("fonts/SpriteFont1");
        }

        public override void UnloadContent()
        {
            if (content != null)
                content.Unload();
        }

        public override void Draw(GameTime gameTime)
        {
            // Darkens only the level behind, so the table itself stays bright.
            if (playing)
                ScreenManager.FadeBackBufferToBlack(TransitionAlpha / 3f);

            base.Draw(gameTime);

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Color color = Color.White * TransitionAlpha;

            spriteBatch.Begin();
            // Four columns centred on the eighths 1, 3, 5 and 7 of the width; the header row is at
            // y 200 and the action rows 60 apart below it.
            for (int row = 0; row < controls.GetLength(0); row++)
            {
                for (int col = 0; col < controls.GetLength(1); col++)
                {
                    string text = controls[row, col];
                    Vector2 size = font.MeasureString(text);
                    Vector2 position = new Vector2(viewport.Width * (2 * col + 1) / 8 - size.X / 2, 200 + 60 * row);
                    spriteBatch.DrawString(font, text, position, color);
                }
            }

            for (int i = 0; i < notes.Length; i++)
            {
                Vector2 size = smallFont.MeasureString(notes[i]);
                spriteBatch.DrawString(smallFont, notes[i], new Vector2(viewport.Width / 2 - size.X / 2, 660 + 30 * i), color);
            }
            spriteBatch.End();
        }
    }
}
