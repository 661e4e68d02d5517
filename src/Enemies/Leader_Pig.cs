using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using pigs;

namespace Pigs.Enemies
{
    /// <summary>
    /// Implements the leader pig enemy.
    /// </summary>
    class Leader_Pig : Pig
    {
        public Texture2D leaderPigTexture;

        // set when a bunny pig is on screen, which changes
        // the behaviour of the leader pig.
        bool bunnyPigs;

        // used in conjunction with the width of the animation
        // to draw the LeaderPig
        int animationCount;

        // how many times we can go through the draw method before
        // animating the sprite.
        int animationMax;

        // the current frame in the spritesheet.
        int frameCount = 0;

        // the width of the sprite.
        int frameSkipX = 124;

        // used to remember which part of the sprite is currently
        // being animated.
        Rectangle source;

        /// <summary>
        /// Constructs the leader pig, and adjusts the constants based on how
        /// many players.
        /// </summary>
        /// <param name="texture"></param>
        /// <param name="position"></param>
        /// <param name="numPlayers"></param>
        public Leader_Pig(Texture2D texture, Vector2 position, int numPlayers) : base(texture, position)
        {
            // pig constants\\
            START_HEALTH = 25;
            // The scaled damage chosen below is overwritten later in the constructor, so this
            // value is the one used.
            START_DAMAGE = 250000;
            START_SPEED = 1f;
            VALUE = 1500;
            leaderPigTexture = texture;
            this.position = position;
            active = true;

            // adjust stuff according to how many players there are.
            if (numPlayers == 1)
            {
                health = START_HEALTH;
            }
            else if (numPlayers > 1 && numPlayers < 3)
            {
                health = START_HEALTH * 2;
            }
            else
            {
                health = START_HEALTH * 3;
            }
            if (numPlayers == 1)
            {
                damage = START_DAMAGE;
            }
            else if (numPlayers > 1 && numPlayers < 5)
            {
                damage = START_DAMAGE * 2;
            }
            else
            {
                damage = START_DAMAGE * 3;
            }
            damage = START_DAMAGE;
            speed = START_SPEED;
            value = VALUE;
            effect = SpriteEffects.None;
            ID = "leader";
            bunnyPigs = false;

            // default settings for the pigs.
            escaped = false;
            hitByFlame = false;
            ghost = false;
            shouldEatSlop = true;
            // This starts on frame 1, while the animation wraps back to frame 0 after frame 4.
            frameCount = 1;
            animationCount = 0;
            animationMax = 3;

            // find where the sprite is currently located in the spritesheet.
            source = new Rectangle(frameSkipX * frameCount, 0, frameSkipX, this.texture.Height);

            // the current collision rectangle.
            rectangle = new Rectangle((int)position.X, (int)position.Y, source.Width, source.Height);

            // HELPS COLLISION
            colorMap = new Color[source.Width * source.Height];
            // Copies only the pixels of the starting frame, so per-pixel collision uses that frame
            // no matter which frame is drawn.
            this.texture.GetData<Color>(0, source, colorMap, 0, source.Width * source.Height);
        }

        /// <summary>
        /// Implements a leader AI
        /// </summary>
        /// <param name="obstacles">Scenery objects on the screen</param>
        /// <param name="pigs">The current list of pigs on the screen.</param>
        public void doAI(List<Scenery> obstacles, List<Pig> pigs)
        {
            // Runs before the leader moves, so it sees positions from before this update's
            // movement.
            avoidSuicide(pigs, obstacles);


            // makes pigs lead
            foreach (Pig p in pigs)
            {
                if (!p.lead)
                {
                    p.lead = true;
                }
                if (p.ID.Equals("bunny"))
                {
                    bunnyPigs = true;
                }
            }
            // kills the pig if its dead
            if (health <= 0)
            {
                active = false;
            }

            // behaviour if there is a bunny pig on screen.
            if (bunnyPigs)
            {
                // A result other than "bottom" or "top" means plain leftward movement at the
                // current speed.
                string blocked = ObstacleMove(obstacles, "lead", position);

                if (blocked.Equals("bottom"))
                {
                    // Steering moves 1.5 times START_SPEED vertically and uses START_SPEED, not
                    // the current speed, for X.
                    position.Y += 3 * START_SPEED / 2;
                    position.X -= START_SPEED;
                }
                else if (blocked.Equals("top"))
                {
                    position.Y -= 3 * START_SPEED / 2;
                    position.X -= START_SPEED;
                }
                else
                {
                    position.X -= speed;
                }

            }
            else
            {
                position.X -= speed;
            }
            // Ghosted leaders that were slowed regain 0.1 per update until they reach START_SPEED;
            // the last step can go past it.
            if (ghost && speed < START_SPEED)
            {
                speed += 0.1f;
            }
            // Cleared so the bunny check is redone from the current pig list on the next update.
            bunnyPigs = false;
        }

        /// <summary>
        /// Overrides the default leaderUpdate. Adds animation.
        /// </summary>
        /// <param name="gameTime">The current time</param>
        /// <param name="obstacles">The scenery objects on screen</param>
        /// <param name="pigs">The current list of pigs</param>
        public override void leaderUpdate(GameTime gameTime, List<Scenery> obstacles, List<Pig> pigs)
        {
            // basic fading effect.
            if (shouldGhost && color.A > 70)
            {
                // Three decrements lower alpha by 3 per update. The loop stops once alpha is 70 or
                // less, so it ends between 68 and 70.
                color.A -= 1;
                color.A -= 1;
                color.A -= 1;
            }
            avoidScenery(obstacles);
            doAI(obstacles, pigs);
            // updates the collision rectangle
            rectangle = new Rectangle((int)position.X, (int)position.Y, source.Width, source.Height);
            UpdateAnimation();
        }

        /// <summary>
        /// Used for drawing the animation.
        /// </summary>
        public void UpdateAnimation()
        {
            // With animationMax 3 the frame advances every 4 updates, cycling through frames 0 to
            // 4.
            animationCount++;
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

        /// <summary>
        /// Draws the current frame of the sprite.
        /// </summary>
        /// <param name="spriteBatch">The current sprite drawing.</param>
        public override void Draw(SpriteBatch spriteBatch)
        {
            source.X = (frameSkipX * frameCount);
            spriteBatch.Draw(texture, position, source, color, 0f,
                new Vector2(0f, 0f), 1f, SpriteEffects.None, 0f);
        }
    }
}
