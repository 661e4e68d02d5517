/*
 * End-of-level results screen. It sums each player's score plus an accuracy bonus and asks the
 * settings' high-score table whether that total qualifies. If it does, a name prompt and a Save
 * entry appear, and Save records the name with the total. The constructor runs initialize, which
 * computes the score before building the menu because the entries depend on the highScore flag.
 * Update hands keyboard changes to getInput while a high score is pending and returns to the main
 * menu on Escape. Draw renders a score, accuracy, bonus and total table per player, plus a summed
 * row when there are several players.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;
namespace pigs
{
    class WinScreen : MenuScreen
    {
        List<Player> players;

        ContentManager content;
        SpriteFont font;
        GameSettings settings;
        int score;
        /// <summary>
        /// True from construction until Save is chosen; it gates both the name prompt and keyboard
        /// reading in Update.
        /// </summary>
        bool highScore;
        KeyboardState keyboard;
        KeyboardState preKey;

        MenuEntry saveNameMenuEntry;
        MenuEntry MainMenuEntry;

        string levelName;

        public WinScreen(List<Player> player, GameSettings set, string level, int escaped)
            : base("Congratulations")
        {
            levelName = level;
            settings = set;
            players = player;
            initialize();
        }

        private void initialize()
        {
            doHighScoresInfo();
            keyboard = Keyboard.GetState();
            preKey = Keyboard.GetState();
            MainMenuEntry = new MenuEntry("Main Menu");
            MainMenuEntry.Selected += MainMenuEntrySelected;

            if (highScore)
            {
                MenuEntry spacer = new MenuEntry("");
                spacer.isSelectable = false;
                MenuEntries.Add(spacer);
                // The typed name starts empty; this is the text saveNameMenuEntrySelected stores.
                input = "";
                saveNameMenuEntry = new MenuEntry("Save");
                saveNameMenuEntry.Selected += saveNameMenuEntrySelected;
                MenuEntries.Add(saveNameMenuEntry);
                // Moves the starting selection off the non-selectable spacer at the top onto Save.
                selectedEntry++;
            }
            MenuEntries.Add(MainMenuEntry);

            // Stops vibration on all four gamepads so that rumble left over from play does not
            // carry on into this screen.
            GamePad.SetVibration(PlayerIndex.One, 0f, 0f);
            GamePad.SetVibration(PlayerIndex.Two, 0f, 0f);
            GamePad.SetVibration(PlayerIndex.Three, 0f, 0f);
            GamePad.SetVibration(PlayerIndex.Four, 0f, 0f);
        }

        /// <summary>
        /// Each player's bonus is accuracy squared times their score, truncated to an integer. For
        /// example, 30 hits from 40 shots with 1000 points gives 0.75 squared, which is 0.5625, so
        /// the bonus is 562 and the contribution is 1562. Players who fired no shots add their
        /// score but no bonus, which avoids dividing by zero.
        /// </summary>
        private void doHighScoresInfo()
        {
            score = 0;
            int acBonus = 0;

            foreach (Player p in players)
            {
                score += p.score;
                if (p.shotsFired > 0)
                {
                    float acc = (float)p.pigsHit / (float)p.shotsFired;
                    acBonus += (int)(acc * acc * p.score);
                }
            }
            score += acBonus;

            // The answer decides whether initialize adds the spacer and the Save entry.
            highScore = settings.hs.newHighScore(levelName, score);

        }

        private void saveNameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Rebuilds the menu with only Main Menu. The local variable shadows the field, but
            // because highScore is cleared, Draw no longer touches the old entries.
            MenuEntries.Clear();
            MenuEntry MainMenuEntry = new MenuEntry("Main Menu");
            MainMenuEntry.Selected += MainMenuEntrySelected;
            MenuEntries.Add(MainMenuEntry);
            highScore = false;
            selectedEntry = 0;
            // Stores the typed name with the bonus-inclusive total computed in doHighScoresInfo.
            settings.hs.updateScores(levelName, input, score);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            KeyboardState keyState = Keyboard.GetState();
            // Escape leaves for the main menu at any time, even while a name is being typed.
            if (keyState.IsKeyDown(Keys.Escape))
                LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(), new Menu(settings));

            if (highScore)
            {
                // Comparing against the previous frame's state means getInput runs only when the
                // set of pressed keys changes, not on every frame that a key is held.
                preKey = keyboard;
                keyboard = Keyboard.GetState();

                if (preKey != keyboard)
                {
                    getInput(keyboard);
                }

                // Drops the last character whenever the name exceeds 12 characters, so input ends
                // up at most 12 long.
                if (input.Length > 12)
                    input = input.Substring(0, input.Length - 1);
            }
        }

        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            font = content.Load<SpriteFont>("fonts/menufont");
        }

        private void MainMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(), new Menu(settings));
        }

        public override void Draw(GameTime gameTime)
        {
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

            base.Draw(gameTime);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            // Dims whatever is behind this screen to a third of the transition alpha before
            // drawing the text.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha / 3);
            spriteBatch.Begin();
            Vector2 stringSize;
          
            // Display a message if you are a High Score
            if (highScore)
            {
                stringSize = font.MeasureString("You have a High Score, What is your name?");
                spriteBatch.DrawString(font, "You have a High Score, What is your name?", new Vector2((viewport.Width - stringSize.X) / 2, 100), Color.White);
                stringSize = font.MeasureString(input);
                spriteBatch.DrawString(font, input, new Vector2((viewport.Width - stringSize.X) / 2, 150), Color.White);
                // Places Save and Main Menu at y 200 and 250, below the prompt at y 100 and the
                // typed name at y 150.
                saveNameMenuEntry.position.Y = 200;
                MainMenuEntry.position.Y = 250;
            }

            // Display stats Header
            spriteBatch.DrawString(font, "Player ", new Vector2(viewport.Width / 6 - 50, viewport.Height / 3 + 50), Color.White);
            spriteBatch.DrawString(font, "Score", new Vector2((2 * viewport.Width) / 6 - 50, viewport.Height / 3 + 50), Color.White);
            spriteBatch.DrawString(font, "Accuracy", new Vector2((3 * viewport.Width) / 6 - 50, viewport.Height / 3 + 50), Color.White);
            spriteBatch.DrawString(font, "Bonus", new Vector2((4 * viewport.Width) / 6 - 50, viewport.Height / 3 + 50), Color.White);
            spriteBatch.DrawString(font, "Total", new Vector2((5 * viewport.Width) / 6 - 50, viewport.Height / 3 + 50), Color.White);

            for (int i = 0; i < players.Count; i++)
            {
                drawStats(i, spriteBatch, viewport);
            }
            
            // Uses the same squared-accuracy bonus as doHighScoresInfo, so this row's total
            // matches the score passed to the high-score table.
            if (players.Count > 1)
            {
                int totalScore = 0;
                int totalShots = 0;
                int totalPigsHit = 0;
                int totalBonus = 0;

                foreach (Player p in players)
                {
                    totalScore += p.score;
                    if(p.shotsFired > 0)
                    {
                        float pacc = (float)p.pigsHit / (float)p.shotsFired;
                        totalBonus += (int)(pacc * pacc * p.score);
                    }
                    totalShots += p.shotsFired;
                    totalPigsHit += p.pigsHit;
                }
    
                // Pooled accuracy as an integer percentage, for example 45 hits from 60 shots
                // gives 75; it is 0 when nobody fired.
                int totalAccuracy = totalShots > 0 ? totalPigsHit * 100 / totalShots : 0;

                spriteBatch.DrawString(font, "Total", new Vector2(viewport.Width / 6 - 50, viewport.Height / 3 + (players.Count + 2) * 50), Color.White);
                spriteBatch.DrawString(font, totalScore.ToString(), new Vector2((2 * viewport.Width) / 6 - 50, viewport.Height / 3 + (players.Count + 2) * 50), Color.White);
                spriteBatch.DrawString(font, totalAccuracy.ToString(), new Vector2((3 * viewport.Width) / 6 - 50, viewport.Height / 3 + (players.Count + 2) * 50), Color.White);
                spriteBatch.DrawString(font, totalBonus.ToString(), new Vector2((4 * viewport.Width) / 6 - 50, viewport.Height / 3 + (players.Count + 2) * 50), Color.White);
                spriteBatch.DrawString(font, (totalBonus + totalScore).ToString(), new Vector2((5 * viewport.Width) / 6 - 50, viewport.Height / 3 + (players.Count + 2) * 50), Color.White);
            }
		spriteBatch.End();
        }
        /// <summary>
        /// The accuracy column shows the player's own accuracy field, while the bonus comes from
        /// hits over shots. With no shots fired, the accuracy and bonus columns show dashes and the
        /// total equals the raw score.
        /// </summary>
        private void drawStats(int i, SpriteBatch spriteBatch, Viewport viewport)
        {
            spriteBatch.DrawString(font, "Player " + (i+1), new Vector2(viewport.Width / 6 - 50, viewport.Height / 3 + (i+2) * 50), Color.White);
            spriteBatch.DrawString(font, players[i].score.ToString(), new Vector2((2 * viewport.Width) / 6 - 50, viewport.Height / 3 + (i+2) *50), Color.White);
            if (players[i].shotsFired > 0)
            {
                float acc = (float)players[i].pigsHit / (float)players[i].shotsFired;
                int acBonus = (int)(acc * acc * players[i].score);

                spriteBatch.DrawString(font, players[i].accuracy.ToString() + "%", new Vector2((3 * viewport.Width) / 6 - 50, viewport.Height / 3 + (i+2) *50), Color.White);
                spriteBatch.DrawString(font, acBonus.ToString(), new Vector2((4 * viewport.Width) / 6 - 50, viewport.Height / 3 + (i+2) *50), Color.White);
                spriteBatch.DrawString(font, (acBonus + players[i].score).ToString(), new Vector2((5 * viewport.Width) / 6 - 50, viewport.Height / 3 + (i+2) *50), Color.White);
            }
            else
            {
                spriteBatch.DrawString(font, "---%", new Vector2((3 * viewport.Width) / 6 - 50, viewport.Height / 3 + (i+2) *50), Color.White);
                spriteBatch.DrawString(font, "---", new Vector2((4 * viewport.Width) / 6 - 50, viewport.Height / 3 + (i+2) *50), Color.White);
                spriteBatch.DrawString(font, players[i].score.ToString(), new Vector2((5 * viewport.Width) / 6 - 50, viewport.Height / 3 + (i+2) *50), Color.White);
            }
        }
    }
}
