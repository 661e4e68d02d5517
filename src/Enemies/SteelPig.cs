using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using pigs;

namespace Pigs.Enemies
{
    /// <summary>
    /// Armoured pig that bullets bounce off. It creeps left toward the height of the player it is
    /// given, and other pigs shelter behind it. Each bullet that hits it pushes it back.
    /// </summary>
    class SteelPig : Pig
    {
        /// <summary>
        /// Pixels a bullet hit pushes the pig back to the right.
        /// </summary>
        const float PUSH_BACK = 4f;

        /// <summary>
        /// Magic_Pig builds one of these every update as a stand-in, so this sets fields only.
        /// </summary>
        public SteelPig(Texture2D texture, Vector2 position)
            : base(texture, position)
        {
            START_HEALTH = 30;
            START_DAMAGE = 50;
            START_SPEED = 1f;
            VALUE = 300;

            this.position = position;
            active = true;
            health = START_HEALTH;
            damage = START_DAMAGE;
            speed = START_SPEED;
            vertSpeed = 0;
            value = VALUE;
            effect = SpriteEffects.None;
            ID = "steel";
            lead = false;
            buff = false;
            escaped = false;
            hitByFlame = false;
            ghost = false;
            shouldEatSlop = false;
            // A single frame, so the colour map from the base constructor already fits.
            rectangle = new Rectangle((int)position.X, (int)position.Y, texture.Width, texture.Height);
        }

        /// <summary>
        /// Creeps left and moves one pixel a step toward playerY, but not into scenery above or
        /// below.
        /// </summary>
        /// <param name="obstacles">The collidable scenery</param>
        /// <param name="playerY">The height to move toward</param>
        public void doAI(List<Scenery> obstacles, int playerY)
        {
            // Only a suicide blast can hurt it; a lead steel pig takes twice as much.
            if (lead && !buff)
            {
                health *= 2;
                buff = true;
            }

            if (position.Y > playerY)
            {
                if (ObstacleMove(obstacles, "up", position).Equals("none"))
                {
                    position.Y -= 1;
                }
            }
            else if (position.Y < playerY)
            {
                if (ObstacleMove(obstacles, "down", position).Equals("none"))
                {
                    position.Y += 1;
                }
            }

            position.X -= speed;

            if (health <= 0)
            {
                active = false;
            }
        }

        public override void steelUpdate(GameTime gameTime, List<Scenery> obstacles, int playerY)
        {
            // Fades by 3 alpha per update while above 70, so a ghost never turns invisible.
            if (shouldGhost && color.A > 70)
            {
                color.A -= 1;
                color.A -= 1;
                color.A -= 1;
            }
            if (!avoidScenery(obstacles))
            {
                doAI(obstacles, playerY);
            }
            rectangle = new Rectangle((int)position.X, (int)position.Y, texture.Width, texture.Height);
        }

        /// <summary>
        /// A bullet hit pushes the pig back to the right.
        /// </summary>
        public override void pushBack()
        {
            position.X += PUSH_BACK;
            rectangle = new Rectangle((int)position.X, (int)position.Y, texture.Width, texture.Height);
        }
    }
}
