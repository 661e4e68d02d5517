/*
 * An enemy pig that jumps past nearby bullets instead of being hit. Each frame ninjaUpdate fades a
 * ghosted pig, lets avoidScenery act first and runs doAI only when that returns false, then
 * rebuilds the collision rectangle and advances the animation. doAI returns true on the frame it
 * dodges, and ninjaUpdate passes that result back. The constructor scales health, damage and speed
 * by the player count, and Draw picks the sprite frame that UpdateAnimation chose.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Pigs.Weapons;
using pigs;
using System.Collections.Generic;


namespace Pigs.Enemies
{
    class Ninja_Pig : Pig
    {
        /// <summary>
        /// TIME it takes after deflecting a shot to start moving again. 
        /// </summary>
        private int time;
        private Vector2 destination;
        private Vector2 start;

        private int numPlayers;

        //frame Skip in Animation 
        private int frameSkipX = 84;

        // for animations 
        private int frameCount = 0;
        /// <summary>
        /// animationCount counts calls up to animationMax before frameCount moves to the next
        /// 84-pixel frame.
        /// </summary>
        private int animationCount;
        private int animationMax;
        private Rectangle source;

        public Ninja_Pig(Texture2D texture, Vector2 position, int numbPlayers)
            : base(texture, position)
        {

            // Set starting/initial values
            START_HEALTH = 1;
            START_DAMAGE = 10;
            START_SPEED = 3;
            VALUE = 225;

            // real values
            this.position = position;
            numPlayers = numbPlayers;
            active = true;
            // Health is 1 for one player, 2 for two and 3 for any other count.
            if (numPlayers == 1)
            {
                health = START_HEALTH;
            }
            else if (numPlayers > 1 && numPlayers < 3)
            {
                health = START_HEALTH*2;
            }
            else
            {
                health = START_HEALTH*3;
            }
            // Damage is 10 for one player, 16 for two to four and 20 otherwise.
            if (numPlayers == 1)
            {
                damage = START_DAMAGE;
            }
            else if (numPlayers > 1 && numPlayers < 5)
            {
                damage = START_DAMAGE + 6;
            }
            else
            {
                damage = START_DAMAGE + 10;
            }
            // Speed is divided by the player count here and again when moving in doAI; with 3
            // players it is 3 / 3 = 1 here.
            speed = (START_SPEED) / numPlayers;
            value = VALUE;
            effect = SpriteEffects.None;
            ID = "ninja";
            time = 0;
            lead = false;
            buff = false;
            destination = new Vector2(this.position.X, this.position.Y);
            start = new Vector2(this.position.X, this.position.Y);
            escaped = false;

            hitByFlame = false;
            ghost = false;
            frameCount = 1;
            animationCount = 0;
            animationMax = 3;
            // source rectangle used to draw proper frame from Pig sprite. 
            source = new Rectangle(frameSkipX * frameCount, 0, frameSkipX, this.texture.Height);
            this.rectangle = new Rectangle((int)position.X, (int)position.Y, source.Width, source.Height);
            // Holds the pixels of the frame at x = 84 in the sheet, the one frameCount 1 selects.
            this.colorMap = new Color[source.Width * source.Height];
            texture.GetData<Color>
                    (0, source, colorMap, 0, source.Width * source.Height);

        }

        public bool doAI(List<Bullet> bullets, List<Scenery> obstacles, List<Pig> pigs)
        {
            Vector2 location;
            float angle;

            // The buff flag keeps the leader bonus from being applied more than once: health is
            // tripled and damage doubled a single time.
            if (lead && !buff)
            {
                health *= 3;
                damage *= 2;
                makeGhost();
                ghost = true;
                buff = true;
            }

            avoidSuicide(pigs, obstacles);

            // check for all the bullets 
            // if one gets close, jump past it and return true
            if (time == 0)
            {
                // Dodging is only possible while the cooldown is zero. A bullet counts as close
                // when it comes within the texture width of the pig's center.
                foreach (Bullet bullet in bullets)
                {
                    if (time < 1)
                    {
                        location = new Vector2(position.X + (texture.Width / 2), position.Y + (texture.Height / 2));

                        if (Vector2.Distance(location, bullet.position) < texture.Width)
                        {
                            // The angle points back the way the bullet came. The pig lands 100
                            // pixels behind a bullet that is above and to the left of its center,
                            // and 50 pixels behind any other.
                            angle = bullet.angle + (float)Math.PI;

                            // The cooldown lasts 45 frames per player, for example 90 with two
                            // players.
                            time = 45 * numPlayers;

                            if (bullet.position.Y < location.Y && bullet.position.X < location.X)
                            {
                                this.position = new Vector2(bullet.position.X + ((float)Math.Cos(angle) * 100), bullet.position.Y + ((float)Math.Sin(angle) * 100));
                            }
                            else
                            {
                                this.position = new Vector2(bullet.position.X + ((float)Math.Cos(angle) * 50), bullet.position.Y + ((float)Math.Sin(angle) * 50));
                            }

                            // Returning here skips the cooldown countdown, the speed ramp and the
                            // movement for this frame.
                            return true;

                        }
                    }
                }
            }
            if (time > 0)
            {
                time--;
            }

#region speed control code

            // A ghosted pig gains 0.1 speed per frame until it reaches START_SPEED.
            if (ghost && speed < START_SPEED)
            {
                speed += 0.1f;
            }

#endregion
           
            gohome(obstacles);

            if (health <= 0)
            {
                active = false;
            }

            // For example, with 2 players and a speed of 1.5 the pig moves 0.75 pixels left per
            // frame.
            position.X -= speed / numPlayers;

            return false;
        }


        public override bool ninjaUpdate(GameTime gameTime, List<Bullet> bullets, List<Scenery> obstacles, List<Pig> pigs)
        {
            bool dodged;

            // Alpha drops by 3 per frame, so from 255 it stops at 69, the first value at or below
            // 70.
            if (this.shouldGhost && this.color.A > 70)
            {
                this.color.A -= 1; this.color.A -= 1; this.color.A -= 1;
            }

            dodged = false;

            if (!avoidScenery(obstacles))
            {
                dodged = doAI(bullets, obstacles, pigs);
            }

            // The rectangle is rebuilt after any jump or move so that it matches the new position.
            this.rectangle = new Rectangle((int)position.X, (int)position.Y, this.source.Width, this.source.Height);

            this.UpdateAnimation();
            return dodged;
        }

        public void UpdateAnimation()
        {
            animationCount++;

            // The frame advances every animationMax + 1 calls and cycles through frames 0 to 4.
            if (animationCount > animationMax)
            {
                animationCount = 0;
                frameCount++;

                if (frameCount == 5)
                {
                    frameCount = 0;
                }
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // Selects the current frame's column in the sprite sheet.
            source.X = frameSkipX * frameCount;
            spriteBatch.Draw(texture, position, source, color, 0f, Vector2.Zero, 1, effect, 0f);
        }



    }
}
