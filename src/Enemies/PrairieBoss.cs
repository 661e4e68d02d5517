/*
 * A boss pig with fixed movement that does not eat slop: it walks left at 1 px per update until x
 * is 400, then moves up and down between y 150 and 500 minus its height, rebuilding its collision
 * rectangle and updating its health bar each time. Draw tints it red while health is below the
 * bar's oldHealth.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using pigs;

namespace Pigs.Enemies
{
    class PrairieBoss : Pig
    {

        bool goingUp;//if he's going up
        HealthBar healthBar;
        GraphicsDevice graphics;
        /// <summary>
        /// Bullet and flame damage to the boss is divided by defense; drunk pigs that reach the
        /// boss raise it (Prarie.checkBossCollisions).
        /// </summary>
        public int defense = 3;
        public int defenseIncrement = 1;
        public int MAX_DEFENSE = 6;

        public PrairieBoss(Texture2D texture, Vector2 position, GraphicsDevice gd, int screenWidth)
            : base(texture, position)
        {

            START_SPEED = 1;
            START_HEALTH = 100;
            health = START_HEALTH;
            shouldEatSlop = false;
            ID = "prairieBoss";
            speed = START_SPEED;
            isInvincible = true;
            goingUp = true;

            graphics = gd;
            healthBar = new HealthBar(Color.Green, health, gd, new Vector2(50, 50), screenWidth);
        }


        public void Update()
        {
            // Entry phase: the boss comes in from the right and starts its vertical patrol only
            // once x has reached 400.
            if (position.X > 400)
                position.X -= START_SPEED;
            else
            {
                if (goingUp)
                {
                    position.Y -= START_SPEED;

                    // The direction flips only after a bound is crossed, so the boss can overshoot
                    // it by up to one step before turning.
                    if (position.Y < 150)
                    {
                        goingUp = false;
                    }
                }

                else
                {
                    position.Y += START_SPEED;

                    if (position.Y > 500 - Height)
                    {
                        goingUp = true;
                    }
                }
            }

            rectangle = new Rectangle((int)position.X, (int)position.Y, Width, Height);
            healthBar.update(graphics, health);
        }


        public override void Draw(SpriteBatch spriteBatch)
        {
            if (healthBar.oldHealth > health)
                spriteBatch.Draw(texture, position, null, Color.Red, 0, Vector2.Zero, 1, effect, 0);
            else
                spriteBatch.Draw(texture, position, null, Color.White, 0, Vector2.Zero, 1, effect, 0);

            healthBar.Draw(spriteBatch);
        }


    }
}
