/*
 * A boss pig drawn to slop: each Update it steers towards the first active slop within 300 px of
 * its left-middle point, eats it when closer than 100 px, and otherwise walks left to x 400 and
 * patrols up and down. Update also rebuilds the collision rectangle and passes health to the
 * health bar, whose stored oldHealth Draw uses to tint the boss red.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Pigs.Weapons;
using pigs;

namespace Pigs.Enemies
{
    class MountainBoss : Pig
    {

        bool goingUp;//if he's going up
        HealthBar healthBar;
        GraphicsDevice graphics;

        public MountainBoss(Texture2D texture, Vector2 position, GraphicsDevice gd, int screenWidth)
            : base(texture, position)
        {

            START_SPEED = 0.75f;
            START_HEALTH = 100;
            health = START_HEALTH;
            shouldEatSlop = true;
            ID = "mountainBoss";
            speed = START_SPEED;
            isInvincible = true;
            goingUp = true;

            graphics = gd;
            healthBar = new HealthBar(Color.Green, health, gd, new Vector2(50, 50), screenWidth);
        }


        public void Update(List<Slop> slop)
        {
            int closeNum = 0;
            foreach (Slop s in slop)
            {
                // check against slop, only move towards ONE at a time
                if (s.Active && Vector2.Distance(s.Position, new Vector2(position.X, position.Y + texture.Height/2)) < 300 && closeNum < 1)
                {

                    // Steps 0.5 px per axis towards the slop, comparing x with the left edge and y
                    // with the vertical middle; an axis stays put when already equal.
                    if (position.X < s.Position.X)
                        position.X += .5f;
                    if (position.X > s.Position.X)
                        position.X -= .5f;
                    if ((position.Y + texture.Height / 2) > s.Position.Y)
                        position.Y -= .5f;
                    else if ((position.Y + texture.Height / 2) < s.Position.Y)
                        position.Y += .5f;

                    if (Vector2.Distance(s.Position, new Vector2(position.X, position.Y + texture.Height/2)) < 100 && closeNum < 1)
                    {
                        // Each update within 100 px shrinks the slop's scale by 0.005; from a
                        // scale of 1 that is roughly 200 updates before it drops under 0.01 and is
                        // deactivated.
                        isEatingSlop = true;
                        s.scale -= .005f;
                        if (s.scale < .01f)
                            s.Active = false;
                    }

                    // Counting this slop blocks every later one in the list for this update, so
                    // only the first qualifying slop is chased.
                    closeNum++;
                }
            }

            // look for next slop
            if (closeNum == 0)
            {
                // No slop in reach: stop eating, walk left until x is at most 400, then bounce
                // between y 50 and 718 minus the height.
                isEatingSlop = false;
                if (position.X > 400)
                    position.X -= START_SPEED;
                else
                {
                    if (goingUp)
                    {
                        position.Y -= START_SPEED;

                        if (position.Y < 50)
                        {
                            goingUp = false;
                        }
                    }

                    else
                    {
                        position.Y += START_SPEED;

                        if (position.Y > 718 - Height)
                        {
                            goingUp = true;
                        }
                    }
                }
            }

            // Rebuilt after moving so collision tests use this update's position.
            rectangle = new Rectangle((int)position.X, (int)position.Y, Width, Height);
            healthBar.update(graphics, health);
        }


        public override void Draw(SpriteBatch spriteBatch)
        {
            // Red while health is below the bar's oldHealth, otherwise untinted.
            if (healthBar.oldHealth > health)
                spriteBatch.Draw(texture, position, null, Color.Red, 0, Vector2.Zero, 1, effect, 0);
            else
                spriteBatch.Draw(texture, position, null, Color.White, 0, Vector2.Zero, 1, effect, 0);

            healthBar.Draw(spriteBatch);
        }


    }
}
