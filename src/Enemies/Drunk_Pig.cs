/*
 * A pig enemy that drifts left at a fixed speed while bobbing up and down, and plays a five-frame
 * animation from a sprite sheet of 124-pixel-wide frames. The constructor scales health and damage
 * by player count. The per-frame path is drunkUpdate, which fades the pig when ghosting, calls
 * doAI for movement, buffing and death, and then calls UpdateAnimation; Draw picks the sheet
 * column from frameCount.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using pigs;
namespace Pigs.Enemies
{
    class Drunk_Pig : Pig
    {
        /// <summary>
        /// Vertical step added to position.Y each frame; it swings between about -5 and 5 in steps
        /// of 0.2.
        /// </summary>
        float vert;
        bool up;
        public Texture2D drunkPigTexture;
        int animationCount;
        int animationMax;
        int frameCount = 0;
        int frameSkipX = 124;
        Rectangle source;
        public Drunk_Pig(Texture2D texture, Vector2 position, int numPlayers)
            :base(texture,position)
        {
            START_HEALTH = 5;
            START_DAMAGE = 10;
            START_SPEED = 3.0f;
            VALUE = 125;
            
            this.position = position;
            drunkPigTexture = texture;
            active = true;
            // Health bands: 1 player gives 5, exactly 2 players give 10, and any other count (3 or
            // more, or below 1) gives 15.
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
            // Damage uses different bands: 1 player gives 10, 2 to 4 players give 15, and any
            // other count gives 20.
            if(numPlayers == 1)
            {
                damage = START_DAMAGE;
            }
            else if(numPlayers > 1 && numPlayers < 5)
            {
                damage = START_DAMAGE+5;
            }
            else
            {
                damage = START_DAMAGE+10;
            }
            speed = START_SPEED;
            Random Ran = new Random();
            // Random.Next(5) returns 0 to 4, so each pig starts at a different point of its bob.
            vert = Ran.Next(5);
            value = VALUE;
            effect = SpriteEffects.None;
            ID = "drunk";
            up = false;
            lead = false;
            buff = false;
            escaped = false;
            hitByFlame = false;
            ghost = false;
            frameCount = 1;
            animationCount = 0;
            animationMax = 3;
            // Starts on sheet column 1 (x = 124). The pixel data copied into colorMap comes from
            // that frame.
            source = new Rectangle(frameSkipX * frameCount, 0, frameSkipX, this.texture.Height);
            this.rectangle = new Rectangle((int)position.X, (int)position.Y, source.Width, source.Height);
            colorMap = new Color[source.Width * source.Height];
            this.texture.GetData(0, source, colorMap, 0, source.Width * source.Height);
        }
        public override void doAI()
        {
            // The buff flag makes the lead bonus apply only once. For example, with 1 player,
            // health 5 becomes 15 and damage 10 becomes 20.
            if (lead && !buff)
            {
                this.health *= 3;
                this.damage *= 2;
                this.buff = true;
            }
            // Up is false at first, so vert falls toward -5, then climbs back to 5, and so on.
            if (up)
            {
                if (vert < 5)
                {
                    vert += 0.2f;
                }
                else
                {
                    up = false;
                }
            }
            else
            {
                if (vert > -5)
                {
                    vert -= 0.2f;
                }
                else
                {
                    up = true;
                }
            }
            
            position.X -= speed;
            position.Y += vert;
            rectangle = new Rectangle((int)position.X, (int)position.Y, source.Width, source.Height);
            if(health <= 0)
            {
                active = false;
            }
        }
        public override void drunkUpdate(GameTime gameTime)
        {
            // While ghosting, alpha drops by 3 each update until it reaches 70 or less.
            if (shouldGhost && color.A > 70)
            {
                color.A -= 1;
                color.A -= 1;
                color.A -= 1;
            }
            doAI();
            rectangle = new Rectangle((int)position.X, (int)position.Y, source.Width, source.Height);
            UpdateAnimation();
        }
        public void UpdateAnimation()
        {
            
            
                animationCount++;
                // With animationMax 3, the frame advances on every fourth call, and wraps after
                // frame 4 back to 0.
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
            // Column x is frameSkipX times the frame, so frames 0 to 4 map to x = 0, 124, 248, 372
            // and 496.
            source.X = frameSkipX * frameCount;
            spriteBatch.Draw(texture, position, source, color, 0f, new Vector2(0f, 0f), 1f, SpriteEffects.None, 0f);
                   
        }
    }
    
}
