/*
 * A boss pig that patrols like the other bosses and alternates between bursts of flame and pauses.
 * Update counts flameCount down, emits one flame per update while flaming and left of x 450,
 * toggles the phase when the count runs out, advances and prunes the flames, then moves and
 * rebuilds its rectangle. The public flames list is what City checks against players, and Draw
 * renders it with the boss and health bar.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Pigs.Weapons;
using pigs;

namespace Pigs.Enemies
{
    class SteelBoss : Pig
    {
        bool goingUp;//if he's going up
        HealthBar healthBar;
        GraphicsDevice graphics;
        int flameCount;//how many more flames to go
        public bool flaming;
        public List<Flame> flames;
        public Texture2D flamesTexture;

        Random rand;

        public SteelBoss(Texture2D texture, Vector2 position, GraphicsDevice gd, int screenWidth, Texture2D flameTexture)
            : base(texture, position)
        {
            // Starting at 0 with flaming false means the first Update drops the count below zero
            // and switches flaming on at once.
            flameCount = 0;
            flaming = false;
            rand = new Random();

            START_SPEED = 0.75f;
            START_HEALTH = 100;
            health = START_HEALTH;
            shouldEatSlop = false;
            ID = "steelBoss";
            speed = START_SPEED;
            isInvincible = true;
            goingUp = true;

            flames = new List<Flame>();
            flamesTexture = flameTexture;

            graphics = gd;
            healthBar = new HealthBar(Color.Green, health, gd, new Vector2(50, 50), screenWidth);
        }


        public void Update()
        {
            flameCount--;

            if(position.X < 450 && flaming)
            {
                // Each flame leaves 10 px right of the boss's left edge and 28 px below its
                // middle, aimed at a point 5000 px to the left with a random vertical offset from
                // -150 to 149.
                Flame newFlame = new Flame(flamesTexture, new Vector2(position.X + 10, position.Y + texture.Height / 2 + 28));
                newFlame.Initialize(new Vector2(position.X - 5000,position.Y+texture.Height/2 + rand.Next(-150,150)));
                flames.Add(newFlame);
            }

            if (flameCount <= 0)
            {
                // Random.Next excludes its upper bound, so a pause lasts 30 to 99 updates and a
                // burst 100 to 299.
                if (flaming)
                {
                    flaming = false;
                    flameCount = rand.Next(30, 100);
                }
                else
                {
                    flaming = true;
                    flameCount = rand.Next(100, 300);
                }
            }

            foreach (Flame f in flames)
            {
                f.Update();
            }


            for (int i = 0; i < flames.Count; i++)
            {
                if(!flames[i].active)
                {
                    flames.RemoveAt(i);
                }
            }

            // Same entry and patrol as MountainBoss: left to x 400, then between y 50 and 718
            // minus the height.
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

            rectangle = new Rectangle((int)position.X, (int)position.Y, Width, Height);
            healthBar.update(graphics, health);
        }


        public override void Draw(SpriteBatch spriteBatch)
        {
            if (healthBar.oldHealth > health)
            {
                spriteBatch.Draw(texture, position, null, Color.Red, 0, Vector2.Zero, 1, effect, 0);
            }
            else
            {
                spriteBatch.Draw(texture, position, null, Color.White, 0, Vector2.Zero, 1, effect, 0);
            }

            foreach (Flame f in flames)
            {
                f.Draw(spriteBatch);
            }

            healthBar.Draw(spriteBatch);
        }


    }
}
