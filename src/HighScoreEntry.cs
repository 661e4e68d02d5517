using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace pigs
{
    /// <summary>
    /// Used for sorting and storing high scores.
    /// 
    /// See HighScores.cs for more stuff related to sorting high scores.
    /// </summary>
    public class HighScoreEntry
    {
        /// <summary>
        /// the name of the high scorer
        /// </summary>
        public string name;

        /// <summary>
        /// the score.
        /// </summary>
        public int score;

        /// <summary>
        /// Fields are public and stored exactly as given, with no checks.
        /// </summary>
        public HighScoreEntry(string n, int s)
        {
            name = n;
            score = s;
        }

    }
}
