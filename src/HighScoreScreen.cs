/*
 * Shows one level's high-score table taken from a shared HighScores object, beneath a two-entry
 * menu. Selecting the level entry cycles Ontario, Saskatchewan, British Columbia, Survival and
 * back to Ontario, swapping currentScoreList and relabelling the entry. Draw calls the base menu
 * drawing first and then prints ranks, names and scores in two columns. LoadContent has to run
 * before Draw, because the font is only loaded there.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace pigs
{
    class HighScoreScreen : MenuScreen
    {
        ContentManager content;
        SpriteFont font;
        HighScores hs;
        HighScoreEntry[] currentScoreList;
        MenuEntry currentLevelEntry;
        string currentLevelName;

        public HighScoreScreen(ScreenManager screen, HighScores scores) : base("High Scores")
        {
            hs = scores;
            // Create our menu entries.
            MenuEntry backMenuEntry = new MenuEntry("Back");

            backMenuEntry.Position = new Vector2(screen.GraphicsDevice.Viewport.Width / 2, 800f);
            // Hook up menu event handlers.
            backMenuEntry.Selected += OnCancel;

            currentLevelName = "Ontario";
            currentLevelEntry = new MenuEntry("Scores for " + currentLevelName);
            // The starting list matches currentLevelName, so the label and the table agree before
            // any selection.
            currentScoreList = hs.ontScore;
            currentLevelEntry.Selected += currentLevelEntrySelected;
            MenuEntries.Add(currentLevelEntry);

            // Add entries to the menu.
            MenuEntries.Add(backMenuEntry);
        }

        void currentLevelEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Each branch advances one step of the cycle. If the name held any other value, the
            // list stays the same and only the label is rewritten.
            if (currentLevelName.Equals("Survival"))
            {
                currentLevelName = "Ontario";
                currentScoreList = hs.ontScore;
            }
            else if (currentLevelName.Equals("Ontario"))
            {
                currentLevelName = "Saskatchewan";
                currentScoreList = hs.skScore;
            }
            else if (currentLevelName.Equals("Saskatchewan"))
            {
                currentLevelName = "British Columbia";
                currentScoreList = hs.bcScore;
            }
            else if (currentLevelName.Equals("British Columbia"))
            {
                currentLevelName = "Survival";
                currentScoreList = hs.surScore;
            }

            currentLevelEntry.Text = "Scores for " + currentLevelName;
        }

        public override void LoadContent()
        {
            // The ContentManager is only created once, so a repeated LoadContent reuses the same
            // manager.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            font = content.Load<SpriteFont>("fonts/menufont");
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin();
            drawScores(spriteBatch, currentScoreList);

            spriteBatch.End();
        }

        public void drawScores(SpriteBatch spriteBatch, HighScoreEntry[] scores)
        {
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

            // Squaring the transition alpha fades the scores faster than a linear fade would; for
            // example, TransitionAlpha 0.5 gives 0.25 opacity.
            Color menuColor = Color.White * TransitionAlpha * TransitionAlpha;

            // Each row is drawn 50 px below the previous one, starting at y=235, so the tenth row
            // (i=9) lands at y=685.
            for (int i = 0; i < scores.Length; i++)
            {
                // Rank 10 has two digits, so "10. " uses one space where "1.  " uses two, which
                // keeps every name starting at the same column.
                if (i != 9)
                {
                    spriteBatch.DrawString(font, (i + 1).ToString() + ".  " + scores[i].name, new Vector2((3 * viewport.Width / 7) - 25, 235 + (50 * i)), menuColor);
                }
                else
                {
                    spriteBatch.DrawString(font, (i + 1).ToString() + ". " + scores[i].name, new Vector2((3 * viewport.Width / 7) - 25, 235 + (50 * i)), menuColor);
                }
                // Names sit at 3/7 of the width minus 25 and scores at 4/7 plus 25; on a 1400 px
                // viewport that is 575 and 825.
                spriteBatch.DrawString(font, scores[i].score.ToString(), new Vector2((4 * viewport.Width / 7) + 25, 235 + (50 * i)), menuColor);
            }
        }
    }
}
