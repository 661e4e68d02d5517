/*
 * Represents a pickup centered on a spawn point, with its kind and texture chosen at random when
 * it is built. Update, called with the running game time, makes it flicker after four seconds and
 * marks it inactive after six. Draw renders it only while it is visible.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace pigs
{
    public class PowerUp
    {
        Texture2D texture;
        Vector2 position;

        public TimeSpan time;
        //Time at which the powerups were shown
        public string name;
        public Rectangle rectangle;
        public bool visible;
        public bool active;  //To see the survival of powerup

        public PowerUp(Vector2 Position, ContentManager content, GameTime startTime)
        {
            // The seed is the milliseconds component of total game time (0 to 999), not the total.
            // Pickups created at equal millisecond components therefore get the same kind.
            Random ran = new Random(startTime.TotalGameTime.Milliseconds);
            int type = ran.Next(1, 5); //A type between 1 and 4 is selected randomly
            if (type == 1)
            {
                texture = content.Load<Texture2D>("powerups/bacon");
                name = "bacon";
            }
            else if (type == 2)
            {
                texture = content.Load<Texture2D>("powerups/tripowerup");
                name = "tri";
            }
            else if (type == 3)
            {
                texture = content.Load<Texture2D>("weapons/fireball");
                name = "flame";
            }
            else if (type == 4)
            {
                texture = content.Load<Texture2D>("weapons/bomb2");
                name = "bomb";
            }
            // Centers the texture on the given point: a 32 by 32 texture at (400, 300) gets its
            // top-left corner at (384, 284).
            position.Y = Position.Y - texture.Height / 2;
            position.X = Position.X - texture.Width / 2;
            // The rectangle is set once here, and Update never moves it.
            rectangle = new Rectangle((int)position.X, (int)position.Y, texture.Width, texture.Height);
            time = startTime.TotalGameTime;
            visible = true;
            active = true;
        }

        public void Update(GameTime gameTime)
        {
            if ((gameTime.TotalGameTime - time).TotalSeconds > 4)
            {
                // Past four seconds, visibility alternates on each Update call, so the pickup
                // blinks until it goes inactive at six.
                if (visible)
                {
                    visible = false;
                } //Flickering powerups
                else
                {
                    visible = true;
                }
            }
            if ((gameTime.TotalGameTime - time).TotalSeconds > 6) //after 6 seconds
            {
                active = false;  //The power up cease to exist
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if(visible)
                spriteBatch.Draw(texture, position, Color.White);
        }
    }
}
