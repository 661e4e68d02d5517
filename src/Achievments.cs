/* This is the class that contains the info for achivements throughout the game, and contians methods for saving
 * and loading those achivements to a file.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace pigs
{
    /// <summary>
    /// Keeps twelve achievement flags in memory and mirrors them to achieve.txt in the working
    /// directory, one hex-encoded line per achievement.
    /// </summary>
    public class Achievments
    {
        /// <summary>
        /// Only each field's achived flag is read or written by the save and load methods; the
        /// description text given to the constructor is never written to the file.
        /// </summary>
        public Achievment cityNoHits, skNoHits, bcNoHits, cityAim, skAim, bcAim, cityNoEscape, skNoEscape, bcNoEscape, sur25, sur50, sur100;

        public Achievments()
        {
            cityNoHits = new Achievment("Beat the Ontario level with out taking damage");
            skNoHits = new Achievment("Beat the Saskatchewan level with out taking damage");
            bcNoHits = new Achievment("Beat the BC level with out taking damage");
            cityAim = new Achievment("Beat the Ontario level with accuracy of 90% or higher");
            skAim = new Achievment("Beat the Saskatchewan level with accuracy of 90% or higher");
            bcAim = new Achievment("Beat the BC level with accuracy of 90% or higher");
            cityNoEscape = new Achievment("Beat the Ontatio Level with no pigs escaping");
            skNoEscape = new Achievment("Beat the Saskatchewan Level with no pigs escaping");
            bcNoEscape = new Achievment("Beat the BC Level with no pigs escaping");
            sur25 = new Achievment("Beat wave 25 of survival mode");
            sur50 = new Achievment("Beat wave 50 of survival mode");
            sur100 = new Achievment("Beat wave 100 of survival mode");

            // Loading has to come after all twelve objects are created, because
            // getSavedAchievments and makeDefault write achived on every field and would hit null
            // otherwise.
            getSavedAchievments();
        }

        public void getSavedAchievments()
        {
            StreamReader reader;
            bool exist = true;
            try
            {
                // Opening and at once closing a reader only checks that the file can be opened;
                // any exception here, such as a missing file, sends control to the else branch
                // that writes a fresh all-false file.
                reader = new StreamReader("achieve.txt", false);
                reader.Close();
            }
            catch
            {
                exist = false;
            }
            if (exist)
            {
                reader = new StreamReader("achieve.txt", false);
                try
                {
                    // Flags are cleared before reading, so a line whose decoded text does not
                    // match its marker leaves that achievement false rather than keeping an
                    // earlier in-memory value.
                    makeDefault();
                    // Lines are read in a fixed order that must match the write order in
                    // saveAchievments: cityAim, cityNoHits, cityNoEscape, then the sk, bc and
                    // survival groups in the same pattern. Each line is decoded by toString and
                    // compared with one marker word; the encoded "false" or any other text just
                    // fails the comparison.
                    if (toString(reader.ReadLine()).Equals("falcon"))
                        cityAim.achived = true;
                    if (toString(reader.ReadLine()).Equals("otter"))
                        cityNoHits.achived = true;
                    if (toString(reader.ReadLine()).Equals("maple"))
                        cityNoEscape.achived = true;
                    if (toString(reader.ReadLine()).Equals("cedar"))
                        skAim.achived = true;
                    if (toString(reader.ReadLine()).Equals("heron"))
                        skNoHits.achived = true;
                    if (toString(reader.ReadLine()).Equals("birch"))
                        skNoEscape.achived = true;
                    if (toString(reader.ReadLine()).Equals("lynx"))
                        bcAim.achived = true;
                    if (toString(reader.ReadLine()).Equals("pebble"))
                        bcNoHits.achived = true;
                    if (toString(reader.ReadLine()).Equals("sparrow"))
                        bcNoEscape.achived = true;
                    if (toString(reader.ReadLine()).Equals("fern"))
                        sur25.achived = true;
                    if (toString(reader.ReadLine()).Equals("comet"))
                        sur50.achived = true;
                    if (toString(reader.ReadLine()).Equals("quartz"))
                        sur100.achived = true;

                    reader.Close();
                }
                catch
                {
                    // A short file makes ReadLine return null and a malformed line makes hex
                    // parsing throw; either lands here, which drops any flags already set and
                    // overwrites the file with twelve false lines.
                    reader.Close();
                    makeDefault();
                    saveAchievments();
                }
            }
            else
            {
                // With no readable file, the all-false defaults are written at once so that later
                // loads find a full twelve-line file.
                makeDefault();
                saveAchievments();
            }
        }
        public void makeDefault()
        {
            cityAim.achived = false;
            cityNoHits.achived = false;
            cityNoEscape.achived = false;
            bcAim.achived = false;
            bcNoHits.achived = false;
            bcNoEscape.achived = false;
            skAim.achived = false;
            skNoHits.achived = false;
            skNoEscape.achived = false;
            sur100.achived = false;
            sur50.achived = false;
            sur25.achived = false;
        }

        public void saveAchievments()
        {
            // The false argument truncates the file, so every save rewrites all twelve lines in
            // the same order that getSavedAchievments reads them.
            StreamWriter writer = new StreamWriter("achieve.txt", false);
            if (cityAim.achived)
                writer.WriteLine(toHex("falcon"));
            else
                writer.WriteLine(toHex("false"));
            if (cityNoHits.achived)
                writer.WriteLine(toHex("otter"));
            else
                writer.WriteLine(toHex("false"));
            if (cityNoEscape.achived)
                writer.WriteLine(toHex("maple"));
            else
                writer.WriteLine(toHex("false"));
            if (skAim.achived)
                writer.WriteLine(toHex("cedar"));
            else
                writer.WriteLine(toHex("false"));
            if (skNoHits.achived)
                writer.WriteLine(toHex("heron"));
            else
                writer.WriteLine(toHex("false"));
            if (skNoEscape.achived)
                writer.WriteLine(toHex("birch"));
            else
                writer.WriteLine(toHex("false"));
            if (bcAim.achived)
                writer.WriteLine(toHex("lynx"));
            else
                writer.WriteLine(toHex("false"));
            if (bcNoHits.achived)
                writer.WriteLine(toHex("pebble"));
            else
                writer.WriteLine(toHex("false"));
            if (bcNoEscape.achived)
                writer.WriteLine(toHex("sparrow"));
            else
                writer.WriteLine(toHex("false"));
            if (sur25.achived)
                writer.WriteLine(toHex("fern"));
            else
                writer.WriteLine(toHex("false"));
            if (sur50.achived)
                writer.WriteLine(toHex("comet"));
            else
                writer.WriteLine(toHex("false"));
            if (sur100.achived)
                writer.WriteLine(toHex("quartz"));
            else
                writer.WriteLine(toHex("false"));
            writer.Close();
        }

        /// <summary>
        /// Encodes each character as its uppercase hexadecimal code followed by one space, so "ab"
        /// becomes "61 62 " with a trailing space; an empty input returns an empty string.
        /// </summary>
        public string toHex(string input)
        {
            string hex = "";

            char[] values = input.ToCharArray();
            foreach (char letter in values)
            {
                // Get the integral value of the character. 
                int value = Convert.ToInt32(letter);
                // Convert the decimal value to a hexadecimal value in string form.
                string hexOutput = String.Format("{0:X}", value);
                hex += hexOutput + " ";
            }
            return hex;
        }
        public string toString(string input)
        {
            string output = "";

            // Drops the last character, which is the trailing space toHex always writes; without
            // this, Split would leave a final empty token that Convert.ToInt32 cannot parse. An
            // empty line makes Substring throw, which the loader's catch handles.
            input = input.Substring(0, input.Length - 1);
            string[] chars = input.Split(new char[] { ' ' });
            // Each token is parsed as base 16, in either letter case, and turned back into its
            // character, so "61 62" yields "ab".
            foreach (string letter in chars)
            {
                // Get the integral value of the character. 
                int value =
                    Convert.ToInt32(letter, 16);
                // Convert the decimal value to a string.
                output += Char.ConvertFromUtf32(value);
            }
            return output;
        }
    }
}
