using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using pigs;

namespace Pigs.Enemies
{
    /// <summary>
    /// Kamikaze pig that homes on the position it is given and goes over or under scenery in the
    /// way. When it dies the level blows it up, and its damage is the blast at the centre.
    /// </summary>
    class SuicidePig : Pig
    {
        public SuicidePig(Texture2D texture, Vector2 position, int numPlayers)
            : base(texture, position)
        {
            START_HEALTH = 2;
            START_DAMAGE = 20;
            START_SPEED = 2.5f;
            VALUE = 100;

            this.position = position;
            active = true;
            // Health: 1 player gives 2, 2 players give 4, and any other count gives 6.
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
            // Damage: 1 player gives 20, 2 to 4 players give 25, and any other count gives 30.
            if (numPlayers == 1)
            {
                damage = START_DAMAGE;
            }
            else if (numPlayers > 1 && numPlayers < 5)
            {
                damage = START_DAMAGE + 5;
            }
            else
            {
                damage = START_DAMAGE + 10;
            }
            speed = START_SPEED;
            vertSpeed = 0;
            value = VALUE;
            effect = SpriteEffects.None;
            ID = "suicide";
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
        /// Steps toward pos. If the line to pos crosses scenery it climbs over a standing obstacle
        /// or dives under a hanging one, closing in at a third of its speed meanwhile.
        /// </summary>
        /// <param name="obstacles">The collidable scenery</param>
        /// <param name="pos">The position to home on</param>
        public void doAI(List<Scenery> obstacles, Vector2 pos)
        {
            // A lead kamikaze doubles its health and blast once.
            if (lead && !buff)
            {
                health *= 2;
                damage *= 2;
                buff = true;
            }

            Vector2 heading = pos - position;
            if (heading != Vector2.Zero)
            {
                heading.Normalize();
            }

            string blocked = ObstacleMove(obstacles, "avoid", pos);
            if (blocked.Equals("bottom"))
            {
                position.Y -= speed;
                position.X += heading.X * speed / 3;
            }
            else if (blocked.Equals("top"))
            {
                position.Y += speed;
                position.X += heading.X * speed / 3;
            }
            else
            {
                position += heading * speed;
            }

            if (health <= 0)
            {
                active = false;
            }
        }

        public override void suiUpdate(GameTime gameTime, List<Scenery> obstacles, Vector2 pos)
        {
            // Fades by 3 alpha per update while above 70, so a ghost never turns invisible.
            if (shouldGhost && color.A > 70)
            {
                color.A -= 1;
                color.A -= 1;
                color.A -= 1;
            }
            // Scenery right ahead is dodged first; the homing step waits for the next update.
            if (!avoidScenery(obstacles))
            {
                doAI(obstacles, pos);
            }
            rectangle = new Rectangle((int)position.X, (int)position.Y, texture.Width, texture.Height);
        }
    }
}
