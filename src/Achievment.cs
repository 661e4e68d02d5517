/*
 * Holds one achievement's text, image, unlocked flag and position, and draws the image with its
 * text split into two centered lines below it, at full color once achived is set and dimmed
 * otherwise.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using System.Collections.Generic;

namespace pigs
{
    public class Achievment
    {
        public Texture2D image;
        public bool achived;
        public string details;
        public Vector2 position;

        public Achievment(string des)
        {
            this.details = des;
            this.achived = false;
            this.position = new Vector2(0, 0);
        }

        /// <summary>
        /// Returns the index of the nth occurrence of t in s, counting from 1, or -1 if s holds
        /// fewer than n.
        /// </summary>
        public int GetNthIndex(string s, char t, int n)
        {
            int count = 0;
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == t)
                {
                    count++;
                    if (count == n)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        public void Draw(SpriteBatch spritebatch, Color color, SpriteFont font,bool big)
        {
            // Splits at the middle space: "Kill ten pigs now" has 4 words, so space is 2, index is
            // 8, one is "Kill ten" and two is "pigs now".
            int space = details.Split(' ').Length / 2;
            int index = GetNthIndex(details, ' ', space);
            string one = details.Substring(0, index);
            string two = details.Remove(0, index+1);

            Vector2 temp = font.MeasureString(one);
            // Each line is centered on the image width, the first 110 pixels below the image top
            // and the second 130, or 145 when big is set.
            Vector2 position = new Vector2(this.position.X + image.Width / 2 - temp.X / 2, this.position.Y + 110);
            spritebatch.DrawString(font, one, position, color);
            temp = font.MeasureString(two);
            position = new Vector2(this.position.X + image.Width / 2 - temp.X / 2, this.position.Y + 130);
            if (big) position.Y += 15;
            spritebatch.DrawString(font, two, position, color);
            if (this.achived)
            {
                spritebatch.Draw(image, this.position, color);
            }
            else
            {
                // Scales every channel, alpha included, to 30 percent.
                color = color * .3f;
                spritebatch.Draw(image, this.position, color);
            }
        }
    }
}
