using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using pigs;

namespace Pigs.Enemies
{
    /// <summary>
    /// The common flying pig. It flies left and back to its spawn height, keeps clear of suicide
    /// pigs and scenery, trails behind a steel pig when one is out, and stops to eat slop. The
    /// level makes it throw corn.
    /// </summary>
    class Basic_Pig : Pig
    {
        public Basic_Pig(Texture2D texture, Vector2 position, int numPlayers)
            : base(texture, position)
        {
            START_HEALTH = 1;
            START_DAMAGE = 5;
            START_SPEED = 2f;
            VALUE = 50;

            this.position = position;
            active = true;
            // Health: 1 player gives 1, 2 players give 2, and any other count gives 3.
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
            // Damage: 1 player gives 5, 2 to 4 players give 8, and any other count gives 10.
            if (numPlayers == 1)
            {
                damage = START_DAMAGE;
            }
            else if (numPlayers > 1 && numPlayers < 5)
            {
                damage = START_DAMAGE + 3;
            }
            else
            {
                damage = START_DAMAGE + 5;
            }
            speed = START_SPEED;
            vertSpeed = 0;
            value = VALUE;
            effect = SpriteEffects.None;
            ID = "basic";
            lead = false;
            buff = false;
            escaped = false;
            hitByFlame = false;
            ghost = false;
            shouldEatSlop = true;
            isEatingSlop = false;
            // A single frame, so the colour map from the base constructor already fits.
            rectangle = new Rectangle((int)position.X, (int)position.Y, texture.Width, texture.Height);
        }

        /// <summary>
        /// Moves the pig one step. A slop pulls the pig to itself and sets isEatingSlop; while it is
        /// set the pig holds still.
        /// </summary>
        /// <param name="p">The steel pig, when one is present</param>
        /// <param name="steelPig">True while a steel pig is out</param>
        /// <param name="pigs">All the pigs in the level</param>
        /// <param name="obstacles">The collidable scenery</param>
        public void doAI(Pig p, bool steelPig, List<Pig> pigs, List<Scenery> obstacles)
        {
            // The buff flag makes the lead bonus apply once; a buffed pig also throws stronger
            // corn.
            if (lead && !buff)
            {
                health *= 2;
                damage *= 2;
                buff = true;
            }

            avoidSuicide(pigs, obstacles);

            if (steelPig)
            {
                followSteel(p);
            }
            else
            {
                shouldEatSlop = true;
                // Regains speed lost behind a steel pig. A magic pig brakes by 0.1 a frame, so
                // its braking still wins.
                if (speed < START_SPEED)
                {
                    speed += 0.05f;
                }
            }

            if (!isEatingSlop)
            {
                if (!steelPig)
                {
                    gohome(obstacles);
                }
                position.X -= speed;
            }

            if (health <= 0)
            {
                active = false;
            }
        }

        public override void basicUpdate(GameTime gameTime, Pig p, bool steelPig, List<Pig> pigs, List<Scenery> obstacles)
        {
            // Fades by 3 alpha per update while above 70, so a ghost never turns invisible.
            if (shouldGhost && color.A > 70)
            {
                color.A -= 1;
                color.A -= 1;
                color.A -= 1;
            }
            // The AI runs only on updates when no scenery has to be dodged.
            if (!avoidScenery(obstacles))
            {
                doAI(p, steelPig, pigs, obstacles);
            }
            rectangle = new Rectangle((int)position.X, (int)position.Y, texture.Width, texture.Height);
        }
    }
}
