/*
 * Shows the end-of-game menu screen with a score table, after summing all players' scores and
 * asking the high score tables whether that total qualifies for the level played. When it does,
 * the screen captures typed keys as a name and offers a Save entry. Save stores the name, writes
 * the tables to disk and reduces the menu to Main Menu. Escape or the Main Menu entry loads the
 * main menu behind a loading screen. Draw lists each player's score and accuracy, plus a totals
 * row when there is more than one player.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace pigs
{
    class GameOverScreen : MenuScreen
    {
        List<Player> players;
        ContentManager content;
        SpriteFont font;
        GameSettings settings;
        int score;
        bool highScore;
        KeyboardState keyboard;
        KeyboardState preKey;
        private MenuEntry saveNameMenuEntry;
        private MenuEntry MainMenuEntry;
        private String levelName;
        /// <summary>
        /// player is the list of players whose stats are shown; level is the key used for the high
        /// score tables.
        /// </summary>
        public GameOverScreen(List<Player> player, GameSettings set, String level) : base("Game Over")
        {
            levelName = level;
            settings = set;
            players = player;
            init();
        }
        
        private void init()
        {
            // Must run before the entries are built, since highScore decides whether the Save
            // entry exists.
            doHighScoresInfo();
            keyboard = Keyboard.GetState();
            preKey = Keyboard.GetState();
            MainMenuEntry = new MenuEntry("Main Menu");
            MainMenuEntry.Selected += MainMenuEntrySelected;
            if (highScore)
            {
                // Unselectable blank spacer placed above Save; the increment below moves the
                // initial selection one entry down, past it.
                MenuEntries.Add(new MenuEntry("") { isSelectable = false });
                saveNameMenuEntry = new MenuEntry("Save");
                saveNameMenuEntry.Selected += saveNameMenuEntrySelected;
                MenuEntries.Add(saveNameMenuEntry);
                selectedEntry++;
            }
            MenuEntries.Add(MainMenuEntry);
            // Clears any rumble left on all four gamepads from gameplay.
            GamePad.SetVibration(PlayerIndex.One, 0, 0);
            GamePad.SetVibration(PlayerIndex.Two, 0, 0);
            GamePad.SetVibration(PlayerIndex.Three, 0, 0);
            GamePad.SetVibration(PlayerIndex.Four, 0, 0);
        }

        private void doHighScoresInfo()
        {
            // Clears the name being typed, so entry starts empty.
            input = "";
            score = 0;
            foreach (var p in players)
            {
                score += p.score;
            }
            // True only when the total strictly beats the level's lowest stored score.
            highScore = settings.hs.newHighScore(levelName, score);
        }
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            var ks = Keyboard.GetState();
            // Checked every update before the base menu logic, so Escape leaves the screen even
            // while a name is being typed.
            if (ks.IsKeyDown(Keys.Escape))
            {
                LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(),
                                               new Menu(settings));
            }
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            if (highScore) //if there was a highscore, allow the player to enter the name they want to save for
            {
                // Input is read only when the keyboard state differs from the previous update, so
                // a held key is not fed in again each frame.
                preKey = keyboard;
                keyboard = Keyboard.GetState();
                if (preKey != keyboard)
                {
                    getInput(keyboard);
                }
                // Caps the name at 12 characters by dropping the newest one.
                if (input.Length > 12)
                    input = input.Substring(0, input.Length - 1);
           }
        }

        void saveNameMenuEntrySelected(object sender, PlayerIndexEventArgs e) //changes entries to be: Main Menu, and deactivates high score, so no new best is shown
        {
            MenuEntries.Clear();
            MenuEntry mainMenu = new MenuEntry("Main Menu");
            mainMenu.Selected += MainMenuEntrySelected;
            MenuEntries.Add(mainMenu);
            // Setting highScore to false stops name capture in Update and hides the prompt in
            // Draw.
            highScore = false;
            selectedEntry = 0;
            // updateScores repeats the qualification check itself and saves the file afterward.
            settings.hs.updateScores(levelName,input,score); //updates the high scores

        }
        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            font = content.Load<SpriteFont>("fonts/menufont");
        }
        void MainMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(),
                                               new Menu(settings));
        }

        public override void Draw(GameTime gameTime)
        {
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

            base.Draw(gameTime);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            // Darkens what lies behind the screen to a third of the transition alpha.
            ScreenManager.FadeBackBufferToBlack((TransitionAlpha / 3));
            
            spriteBatch.Begin();
            if (highScore)
            {
                var highScoreStr = "You have a High Score, What is your name?";
                var highScoreStrSize = font.MeasureString(highScoreStr);
                spriteBatch.DrawString(font, highScoreStr, new Vector2((viewport.Width - highScoreStrSize.X) / 2, 100), Color.White);
                highScoreStrSize = font.MeasureString(input);
                spriteBatch.DrawString(font, input, new Vector2((viewport.Width - highScoreStrSize.X) / 2, 150), Color.White);
            }
            // Columns sit at a quarter, half and three quarters of the width, shifted 50 pixels
            // left; the header row is 50 pixels below a third of the height.
            spriteBatch.DrawString(font, "Player ", new Vector2(viewport.Width / 4 - 50, (viewport.Height / 3) + 50), Color.White);
            spriteBatch.DrawString(font, "Score", new Vector2(viewport.Width / 2 - 50, (viewport.Height / 3) + 50), Color.White);
            spriteBatch.DrawString(font, "Accuracy", new Vector2(3 * viewport.Width / 4 - 50, (viewport.Height / 3) + 50), Color.White);
            for (int i = 0; i < players.Count; i++)
            {
                drawStats(i, spriteBatch, viewport);
            }
            // The totals row sits one row below the last player; e.g. with height 1080 and two
            // players the header is at 410, players at 460 and 510, totals at 560.
            if (players.Count > 1) //if multple players, show their totals 
            {
                int totalScore = 0, totalFired = 0, totalHits = 0, totalAccuracy = 0;
                foreach (var p in players)
                {
                    totalScore += p.score;
                    totalFired += p.shotsFired;
                    totalHits += p.pigsHit;
                }
                if (totalFired > 0)
                {
                    // Whole-number percentage from integer math, e.g. 7 hits from 9 shots gives
                    // 77; skipped when nothing was fired to avoid dividing by zero.
                    totalAccuracy = totalHits * 100 / totalFired;
                }
                spriteBatch.DrawString(font, "Total", new Vector2(viewport.Width / 4 - 50, (viewport.Height / 3) + 50 + ((players.Count + 1) * 50)), Color.White);
                spriteBatch.DrawString(font, totalScore.ToString(), new Vector2(viewport.Width / 2 - 50, (viewport.Height / 3) + 50 + ((players.Count + 1) * 50)), Color.White);
                spriteBatch.DrawString(font, totalAccuracy.ToString(), new Vector2(3 * viewport.Width / 4 - 50, (viewport.Height / 3) + 50 + ((players.Count + 1) * 50)), Color.White);
            }
            spriteBatch.End();
        }

        /// <summary>
        /// Row i sits (i + 1) * 50 pixels below the header.
        /// </summary>
        private void drawStats(int i, SpriteBatch spriteBatch, Viewport viewport) //puts the stats of pacific player onto screen
        {
            spriteBatch.DrawString(font, "Player " + (i + 1), new Vector2(viewport.Width / 4 - 50, (viewport.Height / 3) + 50 + ((i + 1) * 50)), Color.White);
            spriteBatch.DrawString(font, players[i].score.ToString(), new Vector2(viewport.Width / 2 - 50, (viewport.Height / 3) + 50 + (i + 1) * 50), Color.White);
            // A player who fired nothing shows "---%" instead of an accuracy value.
            if (players[i].shotsFired > 0)
                spriteBatch.DrawString(font, players[i].accuracy + "%", new Vector2(3 * viewport.Width / 4 - 50, (viewport.Height / 3) + 50 + (i + 1) * 50), Color.White);
            else
                spriteBatch.DrawString(font, "---%", new Vector2(3 * viewport.Width / 4 - 50, (viewport.Height / 3) + 50 + (i + 1) * 50), Color.White);
        }
        
    }
}
