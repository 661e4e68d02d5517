/*
 * Keeps four ten-entry high score tables ordered from highest to lowest, one per level key. The
 * constructor loads them from highscores.txt. If the file is missing, or reading it throws, it
 * fills every table with defaults and writes those out. The file has a header line per table
 * followed by ten name lines and ten score lines, each hex-encoded with toHex. newHighScore and
 * updateScores compare against index 9, the lowest entry; updateScores overwrites that entry,
 * moves it up with one sorting pass and saves the file.
 */
using System;
using System.IO;
using System.Linq;



namespace pigs
{
     public class HighScores
    {
        public HighScoreEntry[] ontScore;
        public HighScoreEntry[] skScore;
        public HighScoreEntry[] bcScore;
        public HighScoreEntry[] surScore;


        public HighScores()
        {//initialization of scores and loading from text file
            ontScore = new HighScoreEntry[10];
            skScore = new HighScoreEntry[10];
            bcScore = new HighScoreEntry[10];
            surScore = new HighScoreEntry[10];
            StreamReader input;
            bool exists = true;
            try
            {
                // Opened and closed only to test that the file can be read; any exception marks it
                // as absent.
                input = new StreamReader("highscores.txt", false);
                input.Close();
            }
            catch
            {
                exists = false;
            }
            if(exists){
                input = new StreamReader("highscores.txt", false);
                try
                {
                    string name, scoreText;
                    int score;
                    // Header lines are skipped without being checked, so the tables are read
                    // purely by position.
                    input.ReadLine();
                    for (var i = 0; i < ontScore.Length; i++)
                    {
                        // A file with too few lines yields null here, which makes toString throw;
                        // the catch below then replaces everything with defaults.
                        name = toString(input.ReadLine());
                        scoreText = toString(input.ReadLine());
                        score = stringToNum(scoreText);
                        ontScore[i] = new HighScoreEntry(name, score);
                    }
                    input.ReadLine();
                    for (var i = 0; i < skScore.Length; i++)
                    {
                        name = toString(input.ReadLine());
                        scoreText = toString(input.ReadLine());
                        score = stringToNum(scoreText);
                        skScore[i] = new HighScoreEntry(name, score);
                    }
                    input.ReadLine();
                    for (var i = 0; i < bcScore.Length; i++)
                    {
                        name = toString(input.ReadLine());
                        scoreText = toString(input.ReadLine());
                        score = stringToNum(scoreText);
                        bcScore[i] = new HighScoreEntry(name, score);
                    }
                    input.ReadLine();
                    for (var i = 0; i < surScore.Length; i++)
                    {
                        name = toString(input.ReadLine());
                        scoreText = toString(input.ReadLine());
                        score = stringToNum(scoreText);
                        surScore[i] = new HighScoreEntry(name, score);
                    }
                    input.Close();
                }
                catch
                {
                    input.Close();
                    makeDefaultScores();
                }
            }
            else
            {
                makeDefaultScores();
            }



        }
        public void makeDefaultScores() //sets default scores and saves those scores
        {
            // Score at index i is (10 - i) * 1000, giving 10000 at index 0 down to 1000 at index
            // 9, already in descending order, all with one fixed name.
            for (int i = 9; i >= 0; i--)
            {
                ontScore[i] = new HighScoreEntry("Robin", (-1 * (i - 10) * 1000));
                skScore[i] = new HighScoreEntry("Robin", (-1 * (i - 10) * 1000));
                bcScore[i] = new HighScoreEntry("Robin", (-1 * (i - 10) * 1000));
                surScore[i] = new HighScoreEntry("Robin", (-1 * (i - 10) * 1000));
            }
            saveScores();
        }
        /// <summary>
        /// Builds the number digit by digit from the left, e.g. "305" goes 3, 30, 305; characters
        /// other than 0 to 9 are skipped.
        /// </summary>
        public int stringToNum(string scoreString)
        {
            
            int score = 0;
            for(int i = 0; i < scoreString.Length; i ++)
            {
                if (scoreString.ElementAt(i).ToString().Equals("1"))
                    score = (score * 10) + 1;
                if (scoreString.ElementAt(i).ToString().Equals("2"))
                    score = (score * 10) + 2;
                if (scoreString.ElementAt(i).ToString().Equals("3"))
                    score = (score * 10) + 3;
                if (scoreString.ElementAt(i).ToString().Equals("4"))
                    score = (score * 10) + 4;
                if (scoreString.ElementAt(i).ToString().Equals("5"))
                    score = (score * 10) + 5;
                if (scoreString.ElementAt(i).ToString().Equals("6"))
                    score = (score * 10) + 6;
                if (scoreString.ElementAt(i).ToString().Equals("7"))
                    score = (score * 10) + 7;
                if (scoreString.ElementAt(i).ToString().Equals("8"))
                    score = (score * 10) + 8;
                if (scoreString.ElementAt(i).ToString().Equals("9"))
                    score = (score * 10) + 9;
                if (scoreString.ElementAt(i).ToString().Equals("0"))
                    score = score * 10;

            }
            return score;
        }
        /// <summary>
        /// Each character becomes its uppercase hex code followed by a space, e.g. "A1" becomes "41
        /// 31 ".
        /// </summary>
        public string toHex(String input) //convert to base 16 which is easy to encode and decode 
        {
            string toR = "";
            char[] values = input.ToCharArray();
            foreach (char l in values)
            {
                int value = Convert.ToInt32(l);
                string hexOutput = String.Format("{0:X}", value);
                toR = toR + hexOutput + " ";
            }
            return toR;
        }
        /// <summary>
        /// Reverses toHex: drops the trailing space, splits on spaces and parses each part as base
        /// 16, so "41 31 " gives "A1"; an empty line gives an empty string.
        /// </summary>
        public string toString(string input) //converts it back
        {
            string toR = "";
            if (input.Length == 0)
                return toR;
            input = input.Substring(0, input.Length - 1);
            string[] charValues = input.Split(' ');
            foreach (string s in charValues)
            {
                int value = Convert.ToInt32(s, 16);
                toR = toR + (char)value;
            }
            return toR;
        }
        public void saveScores()
        {
            // Overwrites the whole file in the same layout the constructor reads.
            StreamWriter output = new StreamWriter("highscores.txt");
            output.WriteLine("ont");
            for (var i = 0; i < ontScore.Length; i++)
            {
                output.WriteLine(toHex(ontScore[i].name));
                output.WriteLine(toHex(ontScore[i].score + ""));
            }
            output.WriteLine("sk");
            for (var i = 0; i < skScore.Length; i++)
            {
                output.WriteLine(toHex(skScore[i].name));
                output.WriteLine(toHex(skScore[i].score + ""));
            }
            output.WriteLine("bc");
            for (var i = 0; i < bcScore.Length; i++)
            {
                output.WriteLine(toHex(bcScore[i].name));
                output.WriteLine(toHex(bcScore[i].score + ""));
            }
            output.WriteLine("sur");
            for (var i = 0; i < surScore.Length; i++)
            {
                output.WriteLine(toHex(surScore[i].name));
                output.WriteLine(toHex(surScore[i].score + ""));
            }
            output.Close();
        }
        public bool newHighScore(String levelName,int score) //test if the current score is higher than the lowest on the level selected
        {
            if (levelName.Equals("ont") && ontScore[9].score < score)
            {
                return true;
            }
            else if (levelName.Equals("sk") && skScore[9].score < score)
            {
                return true;
            }
            else if (levelName.Equals("bc") && bcScore[9].score < score)
            {
                return true;
            }
            else if (levelName.Equals("sur") && surScore[9].score < score)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// One pass from the end swaps neighbours whenever the lower one scores more. With the rest
        /// sorted, this carries the new last entry to its place; e.g. 4500 replacing 1000 in the
        /// default table ends at index 6, just below 5000. Equal scores are not swapped.
        /// </summary>
        public void sortHighScores(HighScoreEntry[] scoreList)
        {//sorting algorithm to place the new high score in the correct order
            for (int i = scoreList.Length - 1; i > 0; i--)
            {
                if (scoreList[i].score > scoreList[i - 1].score)
                {
                    HighScoreEntry temp = scoreList[i - 1];
                    scoreList[i - 1] = scoreList[i];
                    scoreList[i] = temp;
                }
            }
        }
        public void updateScores(String levelName, String name, int score)
        {
            if (levelName.Equals("ont") && ontScore[9].score < score)
            {
                // Reuses the entry object in the last slot, so the lowest score is dropped by
                // being overwritten.
                ontScore.Last().name = name;
                ontScore.Last().score = score;
                sortHighScores(ontScore);
            }
            if (levelName.Equals("sk") && skScore[9].score < score)
            {
                skScore.Last().name = name;
                skScore.Last().score = score;
                sortHighScores(skScore);
            }
            if (levelName.Equals("bc") && bcScore[9].score < score)
            {
                bcScore.Last().name = name;
                bcScore.Last().score = score;
                sortHighScores(bcScore);
            }
            if (levelName.Equals("sur") && surScore[9].score < score)
            {
                surScore.Last().name = name;
                surScore.Last().score = score;
                sortHighScores(surScore);
            }
            // Saves even when no table changed.
            saveScores();
        }

    }
}
