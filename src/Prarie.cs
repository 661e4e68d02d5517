/*
 * Runs one level on the shared Level machinery: a scrolling field backdrop, nine timed enemy waves
 * and a boss fight. LoadContent must run before Update, because it creates the wave flags and the
 * field textures that Update keeps appending as the backdrop advances. Each active Update fires at
 * most one wave in threshold order. Once the boss is spawned, each Update also runs the boss's
 * update and checkBossCollisions. When the boss is dead and no pigs remain, the level ends through
 * doEndGame(true), and Draw layers the boss over the common scene.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Pigs.Enemies;
using Pigs.Weapons;

namespace pigs
{
    public class Prarie : Level
    {
        private Texture2D fieldTex;
        private Texture2D fieldTex2;
        private PrairieBoss boss;
        /// <summary>
        /// bossPresent is true from the final wave until the boss's health reaches zero, and
        /// bossDead is set at that point. Together they gate boss updates, boss drawing and the end
        /// of the level.
        /// </summary>
        private bool bossPresent;
        private bool bossDead;

        public Prarie(GameSettings set)
            : base(set)
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(.5);
            bossPresent = false;
            bossDead = false;
            levelName = "sk";

        }


        public override void LoadContent()
        {
            // Ten flags are allocated, of which indices 0 to 8 are used, one per wave. Each is set
            // once its wave has spawned.
            wave = new bool[10];
            loadCommonContent();

            Texture2D barnTex = content.Load<Texture2D>("levels/Prairie/barn");
            // The barn sits flush with the right edge, with 15 pixels of its height below the
            // view's bottom. It goes into collidableBackground rather than background.
            Scenery barn = new Scenery(barnTex, new Vector2(viewport.Width - barnTex.Width, viewport.Height - (barnTex.Height - 15)));
            barn.initialize(-.4f, false);
            collidableBackground.Add(barn);

            fieldTex = content.Load<Texture2D>("levels/Prairie/fieldnotree");
            fieldTex2 = content.Load<Texture2D>("levels/Prairie/fieldnotreeflipped");

            Scenery field1 = new Scenery(fieldTex, new Vector2(0, 0));
            field1.initialize(-.1f, false);
            background.Add(field1);

            // The flipped tile starts one pixel left of the first tile's right edge, so the pair
            // overlaps by a pixel. Update appends further pairs the same way.
            Scenery field2 = new Scenery(fieldTex2, new Vector2(background.Last().rectangle.Right - 1, 0));
            field2.initialize(-.1f, false);
            background.Add(field2);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            commonUpdate(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            if (IsActive)
            {
                // End times are cumulative thresholds on levelTime: 2000, 5500, 12500, 23500,
                // 71500, 88500, 113500, 133500 and 168500.
                int wave1ENDTIME = 2000;
                int wave2ENDTIME = wave1ENDTIME + 3500;
                int wave3ENDTIME = wave2ENDTIME + 7000;
                int wave4ENDTIME = wave3ENDTIME + 11000;
                int wave5ENDTIME = wave4ENDTIME + 48000;
                int wave6ENDTIME = wave5ENDTIME + 17000;
                int wave7ENDTIME = wave6ENDTIME + 25000;
                int wave8ENDTIME = wave7ENDTIME + 20000;
                int wave9ENDTIME = wave8ENDTIME + 35000;



                #region waves
                // The else-if chain fires at most one wave per Update and tests earlier waves
                // first. If several thresholds have already passed, the waves still spawn in order
                // on successive updates, and each flag keeps its wave from repeating.
                if (levelTime > wave1ENDTIME && !wave[0])
                {
                    // Spawns a 3 by 3 grid of basic pigs at x and y of 100, 200 and 300.
                    for (int k = 1; k < 4; k++)
                    {
                        for (int l = 1; l < 4; l++)
                        {
                            addBasic(k * 100, l * 100);
                        }
                    }
                    wave[0] = true;
                }
                else if (levelTime > wave2ENDTIME && !wave[1])
                {
                    addNinja(50, 100);

                    for (int k = 1; k < 4; k++)
                    {
                        for (int l = 1; l < 4; l++)
                        {
                            addBasic(k * 100, l * 100);
                        }
                    }
                    wave[1] = true;
                }
                else if (levelTime > wave3ENDTIME && !wave[2])
                {
                    addSuicide(50, 400);
                    addSuicide(350, 400);
                    addNinja(550, 300);
                    addNinja(550, 500);

                    for (int k = 1; k < 4; k++)
                    {
                        for (int l = 1; l < 4; l++)
                        {
                            addBasic(k * 100, l * 100);
                        }
                    }
                    wave[2] = true;
                }
                else if (levelTime > wave4ENDTIME && !wave[3])
                {
                    addDrunk(50, 100);

                    addBasic(150, 50);
                    addBasic(150, 100);
                    addBasic(150, 150);

                    addBunny(250, 50);
                    addBunny(250, 150);

                    addBasic(350, 50);
                    addBasic(350, 100);
                    addBasic(350, 150);

                    addBasic(550, 50);
                    addBasic(550, 100);
                    addBasic(550, 150);

                    addBunny(750, 50);
                    addBunny(750, 150);

                    addSteel(950, 100);

                    Texture2D tractorTex = content.Load<Texture2D>("levels/Prairie/elevator");
                    // Both elevator sceneries start just past the right edge, the second directly
                    // after the first, each with 20 pixels of its height below the bottom.
                    Scenery tractor1 = new Scenery(tractorTex, new Vector2(viewport.Width, viewport.Height - (tractorTex.Height - 20)));
                    Scenery tractor2 = new Scenery(tractorTex, new Vector2(tractor1.rectangle.X + tractorTex.Width, viewport.Height - (tractorTex.Height - 20)));

                    tractor1.initialize(-.4f, false);
                    tractor2.initialize(-.4f, false);

                    collidableBackground.Add(tractor1);
                    collidableBackground.Add(tractor2);
                    wave[3] = true;
                }
                else if (levelTime > wave5ENDTIME && !wave[4])
                {
                    addNinja(50, 250);
                    addMagic(200, 350);
                    addLeader(600, 350);
                    // These bounds give a single basic pig at (100, 100). The next loop adds two
                    // more, at (1500, 100) and (1600, 100).
                    for (int k = 1; k < 2; k++)
                    {
                        for (int l = 1; l < 2; l++)
                        {
                            addBasic(k * 100, l * 100);
                        }
                    }

                    addSuicide(1000, 250);
                    for (int k = 15; k < 17; k++)
                    {
                        for (int l = 1; l < 2; l++)
                        {
                            addBasic(k * 100, l * 100);
                        }
                    }


                    wave[4] = true;
                }
                else if (levelTime > wave6ENDTIME && !wave[5])
                {
                    Texture2D cropDusterTex = content.Load<Texture2D>("levels/Prairie/duster");
                    Scenery cropDuster1 = new Scenery(cropDusterTex, new Vector2(viewport.Width, 400));
                    // The second duster starts half a texture width to the right of the first and
                    // higher up, at y 100 against 400.
                    Scenery cropDuster2 = new Scenery(cropDusterTex, new Vector2(cropDuster1.rectangle.X + cropDusterTex.Width / 2, 100));

                    cropDuster1.initialize(-.4f, true);
                    cropDuster2.initialize(-.4f, true);

                    collidableBackground.Add(cropDuster1);
                    collidableBackground.Add(cropDuster2);



                    addNinja(50, 050);
                    addNinja(50, 150);
                    addNinja(50, 250);
                    addBunny(50, 150);
                    addBunny(50, 275);

                    // Adds 12 basic pigs at x 2000 to 2500, with y of 100 or 200.
                    for (int k = 20; k < 26; k++)
                    {
                        for (int l = 1; l < 3; l++)
                        {
                            addBasic(k * 100, l * 100);
                        }
                    }

                    addNinja(1000, 100);
                    addNinja(1000, 200);




                    wave[5] = true;
                }
                else if (levelTime > wave7ENDTIME && !wave[6])
                {
                    Texture2D strawTex = content.Load<Texture2D>("levels/Prairie/straighthead");
                    Scenery straw1 = new Scenery(strawTex, new Vector2(viewport.Width, viewport.Height - (strawTex.Height - 20)));

                    straw1.initialize(-.4f, false);

                    collidableBackground.Add(straw1);

                    addBunny(300, 100);
                    addBunny(300, 150);
                    addBunny(300, 200);

                    // A 5 by 5 grid of 25 basic pigs, at x and y from 100 to 500.
                    for (int k = 1; k < 6; k++)
                    {
                        for (int l = 1; l < 6; l++)
                        {
                            addBasic(k * 100, l * 100);
                        }
                    }

                    wave[6] = true;
                }
                else if (levelTime > wave8ENDTIME && !wave[7])
                {
                    addLeader(100, 300);
                    addBunny(100, 200);
                    for (int k = 1; k < 6; k++)
                    {
                        for (int l = 1; l < 6; l++)
                        {
                            addBasic(k * 100, l * 100);
                        }
                    }

                    addSuicide(100, 250);
                    addSuicide(100, 350);
                    addSuicide(100, 450);
                    addNinja(300, 300);
                    addNinja(300, 350);
                    // Adds six more basic pigs at x 2000 to 2200, with y of 100 or 200, after the
                    // 25-pig grid above.
                    for (int k = 20; k < 23; k++)
                    {
                        for (int l = 1; l < 3; l++)
                        {
                            addBasic(k * 100, l * 100);
                        }
                    }


                    wave[7] = true;
                }
                else if (!wave[8] && levelTime > wave9ENDTIME && pigs.Count == 0)
                {
                    foreach (Player p in players)
                    {
                        if (p.alive)
                            applyRumble(p, .2f, 0, 5000);
                    }
                    addDrunk(100, 100);
                    addDrunk(100, 300);
                    addDrunk(300, 200);
                    addDrunk(300, 400);
                    addDrunk(600, 100);
                    addDrunk(600, 300);
                    Texture2D bossTex = content.Load<Texture2D>("enemies/skboss");
                    boss = new PrairieBoss(bossTex, new Vector2((viewport.Width - 100), 350), this.ScreenManager.GraphicsDevice, viewport.Width);
                    updateBackgrounds = false;
                    bossPresent = true;
                    wave[8] = true;
                }


                // Boss updates and collision checks run only while bossPresent is true.
                // checkBossCollisions clears it on defeat, so its defeat block runs once.
                if (bossPresent)
                {
                    boss.Update();
                    checkBossCollisions(gameTime);
                }

                // The level ends only after the boss is dead and every remaining pig is gone,
                // including drunks spawned during the fight.
                if (bossDead && pigs.Count == 0)
                {
                    doEndGame(true);
                }
                #endregion

                // Keeps the backdrop ahead of the view. When the last tile's right edge falls
                // short of 100 pixels past the view's right edge, another plain and flipped pair
                // is appended, each overlapping the previous tile by one pixel.
                if (background.Last().rectangle.Right < viewport.Width + 100)
                {
                    Scenery field1 = new Scenery(fieldTex, new Vector2(background.Last().rectangle.Right - 1, 0));
                    field1.initialize(-.1f, false);
                    background.Add(field1);

                    Scenery field2 = new Scenery(fieldTex2, new Vector2(background.Last().rectangle.Right - 1, 0));
                    field2.initialize(-.1f, false);
                    background.Add(field2);
                }
            }
        }

        /// <summary>
        /// Runs on each Update during the boss fight. Players touching the boss are destroyed, the
        /// boss throws corn at random, and bullet and flame damage is applied. It then handles
        /// drunk pigs hitting the boss, refills drunks when none remain, and settles the boss's
        /// defeat.
        /// </summary>
        private void checkBossCollisions(GameTime gameTime)
        {
            foreach (Player p in players)
            {
                if (p.active)
                {
                    if (p.checkCollision(boss))
                    {
                        p.health = -1;
                        p.notHit = false;
                        destroyPlayer(p, gameTime);
                    }

                    // Next(0, 40) returns 0 to 39, so corn is thrown for each active player on
                    // roughly one call in 40.
                    if (rand.Next(0, 40) == 1)
                    {
                        Corn cor;
                        Vector2 _pos;
                        // Corn starts at the boss's position, lowered by half the player's height.
                        // When the player is left of the boss, both velocity components are
                        // negated; the magnitudes are 3 to 5 in x and 10 to 19 in y.
                        if (p.position.X < boss.position.X)
                        {
                            _pos = new Vector2(boss.position.X, boss.position.Y + p.Height / 2);
                            cor = new Corn(cornTexture, _pos);
                            cor.Initialize(-1 * new Vector2(rand.Next(3, 6), rand.Next(10, 20)));
                        }
                        else
                        {
                            _pos = new Vector2(boss.position.X, boss.position.Y + p.Height / 2);
                            cor = new Corn(cornTexture, _pos);
                            cor.Initialize(new Vector2(rand.Next(3, 6), rand.Next(10, 20)));
                        }
                        cornBullets.Add(cor);
                    }
                    //check all players bullets
                    foreach(Bullet b in p.bullets)
                    {
                        if (b.checkCollision(boss))
                        {
                            // Damage is divided by defense plus the player count minus one, so
                            // defense 2 with two players divides by 3. The bullet is deactivated
                            // so it counts only once.
                            boss.health -= b.damage / (boss.defense + settings.numberOfPlayers - 1);
                            b.active = false;
                            Explosion e = new Explosion(explosionTexture, b.center(), 0.3f);
                            explosions.Add(e);
                        }
                    }
                    //check all player flames
                    foreach(Flame f in p.flames)
                    {
                        if (f.checkCollision(boss))
                        {
                            // Flames use a larger divisor, defense plus 2 plus the player count (6
                            // for defense 2 with two players). They are not deactivated, so they
                            // deal damage on every call while they overlap the boss.
                            boss.health -= f.damage / (boss.defense + 2 + settings.numberOfPlayers);
                        }
                    }
                }
            }

            foreach (Pig p in pigs)
            {
                if (p.checkCollision(boss))
                {
                    // Only drunk pigs react to the boss here. Each one is destroyed with an
                    // explosion and advances the boss's defense counter, while other pigs are
                    // ignored.
                    if (p.ID.Equals("drunk"))
                    {
                        p.active = false;
                        playSound(explosionSound);
                        Explosion e = new Explosion(explosionTexture, p.center(), 1);
                        explosions.Add(e);
                        // Defense rises only on even increments below the maximum; every collision
                        // steps the increment, so it takes two drunk collisions to add a point.
                        if (boss.defenseIncrement % 2 == 0 && boss.defenseIncrement != boss.MAX_DEFENSE)
                        {
                            boss.defense++;
                            boss.defenseIncrement++;
                        }
                        else
                        {
                            boss.defenseIncrement++;
                        }
                    }
                }
            }

            // While the final wave is on, an emptied pig list is refilled with two drunk pigs at x
            // 100: one with y from 100 to 299, the other from 300 to 499.
            if (pigs.Count == 0 && wave[8])
            {
                addDrunk(100, rand.Next(100, 300));
                addDrunk(100, rand.Next(300, 500));
            }

            if (boss.health <= 0)
            {
                // The 10000-point defeat bonus goes to the player returned by getLowestPlayer.
                // Clearing bossPresent stops further calls to this method.
                getLowestPlayer().score += 10000;
                bossDead = true;
                boss.active = false;
                bossPresent = false;
                playSound(explosionSound);
                Explosion e = new Explosion(explosionTexture, boss.center(), 3);
                explosions.Add(e);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            commonDraw(gameTime);
            
            // commonDraw leaves the sprite batch open, so the boss is drawn into it before End
            // closes it.
            if (bossPresent && !bossDead)
            {
                boss.Draw(spriteBatch);
            }
            spriteBatch.End();

            base.Draw(gameTime);
        }

    }
}
