/*
 * Runs the city level: LoadContent builds the skyline and a tiling backdrop, and Update, while the
 * screen is active, spawns timed enemy waves, then a SteelBoss, and finally ends the level. Each
 * wave fires once, recorded in the wave flags. From the 23rd wave on, bossPresent sends every
 * update through boss.Update and checkBossCollisions, which sets bossDead when the boss falls.
 * Update ends the level once bossDead is set and no pigs remain. Draw layers the boss over the
 * shared scene before closing the sprite batch.
 */
using System;
using System.Linq;
using Pigs.Enemies;
using Pigs.Weapons;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace pigs
{
    public class City : Level
    {
        /// <summary>
        /// Null until wave 23 creates it; every use sits behind bossPresent or follows that
        /// creation.
        /// </summary>
        SteelBoss boss;
        /// <summary>
        /// True from the boss's arrival until its health reaches zero; while true, Update drives
        /// the boss and its collisions each frame.
        /// </summary>
        bool bossPresent;
        /// <summary>
        /// Set once the boss is beaten; together with an empty pig list it ends the level.
        /// </summary>
        bool bossDead;

        public City(GameSettings set)
            : base(set)
		{
			TransitionOnTime = TimeSpan.FromSeconds(1.5);
			TransitionOffTime = TimeSpan.FromSeconds(0.5);
            bossPresent = false;
            bossDead = false;
            levelName = "ont";
        }

        public override void LoadContent()
        {
            // Indices 1 to 23 are used and index 0 is not; this must be allocated here because
            // Update reads it on every active frame.
            wave = new bool[50];
            loadCommonContent();

            // Background
            Texture2D backgroundTexture = content.Load<Texture2D>("levels/city/skyScraper");
            // Four skyline pieces are bottom-aligned by subtracting each texture's height from the
            // viewport height and placed at x 400, 750, 1000 and 1300, all in collidableBackground
            // rather than background.
            Scenery sky1 = new Scenery(backgroundTexture, new Vector2(400, viewport.Height - backgroundTexture.Height));
            sky1.initialize(-0.4f, false);
            collidableBackground.Add(sky1);

            backgroundTexture = content.Load<Texture2D>("levels/city/skyscraper2");
            Scenery sky2 = new Scenery(backgroundTexture, new Vector2(750, viewport.Height - backgroundTexture.Height));
            sky2.initialize(-0.4f, false);
            collidableBackground.Add(sky2);

            backgroundTexture = content.Load<Texture2D>("levels/city/skyscraper");
            Scenery sky3 = new Scenery(backgroundTexture, new Vector2(1000, viewport.Height - backgroundTexture.Height));
            sky3.initialize(-0.4f, false);
            collidableBackground.Add(sky3);

            backgroundTexture = content.Load<Texture2D>("levels/city/bridge");
            Scenery sky4 = new Scenery(backgroundTexture, new Vector2(1300, viewport.Height - backgroundTexture.Height));
            sky4.initialize(-0.4f, false);
            collidableBackground.Add(sky4);


			// Two backdrop tiles, the second starting one pixel before the first one's right edge
			// so no column is left uncovered between them; Update keeps appending pairs like this.
			Texture2D texture = content.Load<Texture2D>("levels/city/city");
			Scenery back = new Scenery(texture, new Vector2(0, 0));
			back.initialize(-0.1f, false);
            background.Add(back);

			texture = content.Load<Texture2D>("levels/city/cityFlipped");
			back = new Scenery(texture, new Vector2(texture.Width - 1, 0));
			back.initialize(-0.1f, false);

            background.Add(back);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            commonUpdate(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (IsActive)
            {

                // Each block checks its threshold independently and sets its own flag, so a wave
                // spawns on the first update after levelTime passes the threshold and never again;
                // after a long pause several overdue waves can spawn in the same update.
                if (levelTime > 3000 && !wave[1])
                {
                    // A lattice of 19 basic pigs in columns 100 px apart, alternating between rows
                    // 100/200 and rows 50/150/250, plus one suicide pig further right at x 950.
                    addBasic(50, 150);
                    addBasic(150, 100);
                    addBasic(150, 200);
                    addBasic(250, 50);
                    addBasic(250, 150);
                    addBasic(250, 250);
                    addBasic(350, 100);
                    addBasic(350, 200);
                    addBasic(450, 50);
                    addBasic(450, 150);
                    addBasic(450, 250);
                    addBasic(550, 100);
                    addBasic(550, 200);
                    addBasic(650, 50);
                    addBasic(650, 150);
                    addBasic(650, 250);
                    addBasic(750, 100);
                    addBasic(750, 200);
                    addBasic(850, 150);
                    addSuicide(950, 150);
                    wave[1] = true;
                }



                if (levelTime > 10000 && !wave[2])
                {

                    // Each bunny position is used twice, giving eight bunnies in pairs at four
                    // points.
                    addBunny(50, 400);
                    addBunny(50, 400);

                    addBunny(250, 400);
                    addBunny(250, 400);

                    addBunny(50, 200);
                    addBunny(50, 200);

                    addBunny(250, 200);
                    addBunny(250, 200);

                    wave[2] = true;
                }




                if (levelTime > 15000 && !wave[3])
                {
                    addBasic(50, 150);
                    addBasic(150, 100);
                    addBasic(150, 200);
                    addSuicide(950, 150);

                    wave[3] = true;
                }


                if (levelTime > 20000 && !wave[4])
                {
                    addBasic(50, 150);
                    addBasic(150, 100);
                    addBasic(150, 200);
                    addSuicide(950, 150);

                    wave[4] = true;
                }

                if (levelTime > 23000 && !wave[5])
                {
                    // Nine suicide pigs in a chevron: x grows by 100 per pair while the y values
                    // spread 50 further above and below 450.
                    addSuicide(50, 450);
                    addSuicide(150, 400);
                    addSuicide(150, 500);
                    addSuicide(250, 350);
                    addSuicide(250, 550);
                    addSuicide(350, 300);
                    addSuicide(350, 600);
                    addSuicide(450, 250);
                    addSuicide(450, 650);

                    wave[5] = true;
                }


                if (levelTime > 35000 && !wave[6])
                {

                    // 24 basic pigs on a 6 by 4 grid 80 px apart, covering x 0 to 400 and y 0 to
                    // 240.
                    for (int i = 0; i < 6; i++)
                        for (int j = 0; j < 4; j++)
                            addBasic(i * 80, j * 80);

                    addSuicide(450, 650);
                    wave[6] = true;
                }


                if (levelTime > 50000 && !wave[7])
                {

                    // Scenery added mid-level; it starts 10 px past the right edge of the viewport
                    // and uses the same -0.4 setting as the skyline pieces.
                    Texture2D moon = content.Load<Texture2D>("levels/city/skydome");
                    Scenery sky5 = new Scenery(moon, new Vector2(viewport.Width + 10, viewport.Height - moon.Height));
                    sky5.initialize(-0.4f, false);
                    collidableBackground.Add(sky5);
                    addNinja(50, 50);
                    addNinja(50, 350);
                    addNinja(50, 200);
                    wave[7] = true;
                }

                if (levelTime > 53000 && !wave[8])
                {

                    addSteel(100, 100);

                    wave[8] = true;
                }

                if (levelTime > 63000 && !wave[9])
                {

                    for (int i = 0; i < 6; i++)
                        for (int j = 0; j < 4; j++)
                            addBasic(i * 80, j * 80);
                    wave[9] = true;
                }


                if (levelTime > 68000 && !wave[10])
                {
                    addSuicide(450, 650);
                    wave[10] = true;
                }


                if (levelTime > 75000 && !wave[11])
                {

                    for (int i = 0; i < 6; i++)
                        for (int j = 0; j < 4; j++)
                            addBasic(i * 80, j * 80);

                    addMagic(10, 150);
                    wave[11] = true;
                }


                if (levelTime > 83000 && !wave[12])
                {
                    addBasic(80, 230);
                    addBasic(80, 330);
                    addMagic(110, 450);
                    addDrunk(100, 150);
                    addDrunk(100, 350);
                    addNinja(100, 200);
                    addNinja(100, 400);

                    wave[12] = true;
                }


                if (levelTime > 87000 && !wave[13])
                {
                    addBasic(80, 230);
                    addBasic(80, 330);
                    addMagic(110, 450);
                    addDrunk(100, 150);
                    addDrunk(100, 350);
                    addNinja(100, 200);
                    addNinja(100, 400);

                    wave[13] = true;
                }

                if (levelTime > 91000 && !wave[14])
                {
                    addBasic(80, 230);
                    addBasic(80, 330);
                    addMagic(110, 450);
                    addDrunk(100, 150);
                    addDrunk(100, 350);
                    addNinja(100, 200);
                    addNinja(100, 400);

                    wave[14] = true;
                }

                if (levelTime > 93000 && !wave[15])
                {
                    // Unlike every other scenery piece here, this one is initialized with true as
                    // its second argument and sits at a fixed y of 50 instead of being
                    // bottom-aligned.
                    Texture2D day = content.Load<Texture2D>("levels/city/goodday");
                    Scenery dayhold = new Scenery(day, new Vector2(viewport.Width + 150, 50));
                    dayhold.initialize(-0.4f, true);
                    collidableBackground.Add(dayhold);

                    Texture2D bridge = content.Load<Texture2D>("levels/city/bridge");
                    Scenery bridgehold = new Scenery(bridge, new Vector2(viewport.Width + 10, viewport.Height - bridge.Height));
                    bridgehold.initialize(-0.4f, false);
                    collidableBackground.Add(bridgehold);

                    addBunny(50, 400);
                    addBunny(50, 400);

                    addBunny(250, 400);
                    addBunny(250, 400);

                    addBunny(50, 200);
                    addBunny(50, 200);

                    addBunny(250, 200);
                    addBunny(250, 200);


                    addNinja(100, 200);
                    addNinja(100, 400);

                    wave[15] = true;
                }


                if (levelTime > 98000 && !wave[16])
                {
                    addBasic(50, 150);
                    addBasic(150, 100);
                    addBasic(150, 200);

                    addSuicide(950, 150);
                    wave[16] = true;
                }

                if (levelTime > 102000 && !wave[17])
                {
                    addBasic(50, 150);
                    addBasic(50, 100);
                    addBasic(50, 200);
                    addSuicide(950, 150);
                    wave[17] = true;
                }

                if (levelTime > 105000 && !wave[18])
                {
                    addMagic(20, 150);
                    addMagic(20, 350);
                    wave[18] = true;
                }

                if (levelTime > 106000 && !wave[19])
                {
                    addDrunk(20, 250);
                    addDrunk(20, 450);
                    wave[19] = true;
                }

                if (levelTime > 108000 && !wave[20])
                {
                    addBunny(120, 250);
                    addBunny(120, 450);
                    wave[20] = true;
                }

                if (levelTime > 109000 && !wave[21])
                {
                    addNinja(120, 250);
                    addNinja(120, 450);
                    wave[21] = true;
                }

                if (levelTime > 110000 && !wave[22])
                {
                    addLeader(120, 350);
                    addSteel(120, 450);
                    wave[22] = true;
                }

                //wait before drawing them boss
                if (levelTime > 130000 && !wave[23])
                {
                    // Only living players get the arrival rumble, a weaker but far longer one (0.2
                    // and 5000) than the 0.4 and 500 used for flame hits.
                    foreach (Player p in players)
                    {
                        if (p.alive)
                        {
                            applyRumble(p, .2f, 0f, 5000);
                        }
                    }

                    Texture2D tex = content.Load<Texture2D>("enemies/steelBoss");
                    Texture2D flameTex = content.Load<Texture2D>("weapons/fireball");
                    // The boss starts 10 px beyond the right edge at y 350; its own Update walks
                    // it left to x 400 before it starts moving vertically.
                    boss = new SteelBoss(tex, new Vector2(viewport.Width + 10, 350), this.ScreenManager.GraphicsDevice, viewport.Width, flameTex);

                    updateBackgrounds = false;
                    bossPresent = true;

                    wave[23] = true;
                }


                if (bossPresent)
                {
                    // The boss moves and fires before collisions are tested, so checks use this
                    // frame's rectangle and flames; checkBossCollisions may clear bossPresent,
                    // which stops both calls from the next frame on.
                    boss.Update();
                    checkBossCollisions(gameTime);
                }

                // Pigs still alive when the boss dies delay the end until they are cleared.
                if (bossDead && pigs.Count == 0)
                {
                    doEndGame(true);
                }
            }
            // Runs whether or not the screen is active. When the last tile's right edge is less
            // than 100 px past the viewport edge, a city and flipped pair is appended, overlapping
            // by 5 px and 1 px; with a 1280-wide viewport, an edge at 1350 is under 1380, so a new
            // tile starts at 1345.
            if (background.Last().rectangle.Right < viewport.Width + 100)
            {
                Texture2D back = content.Load<Texture2D>("levels/city/city");
                Scenery newB = new Scenery(back, new Vector2(background.Last().rectangle.Right - 5, 0));
                newB.initialize(-0.1f, false);

                background.Add(newB);

                back = content.Load<Texture2D>("levels/city/cityFlipped");
                newB = new Scenery(back, new Vector2(background.Last().rectangle.Right - 1, 0));
                newB.initialize(-0.1f, false);

                background.Add(newB);
            }

        }


        /// <summary>
        /// Resolves contacts between the boss and players, their shots and pigs, spawns
        /// reinforcements late in the fight, and handles the boss's death. Here the boss loses
        /// health only through suicide pigs, 10 per hit, so ten of them take it from its starting
        /// 100 to 0.
        /// </summary>
        private void checkBossCollisions(GameTime gameTime)
        {
            foreach (Player p in players)
            {
                // Only active players can be crushed by the boss or burned by its flames; touching
                // the boss body forces health to -1 and destroys the player outright.
                if (p.active)
                {
                    if (p.checkCollision(boss))
                    {
                        p.health = -1;
                        p.notHit = false;
                        destroyPlayer(p, gameTime);
                    }


                    foreach (Flame f in boss.flames)
                    {
                        if (f.checkCollision(p))
                        {
                            p.applyDamage(f.damage);
                            applyRumble(p, .4f, 0, 500);
                        }
                    }
                }

                // Bullets from every player, active or not, bounce off the boss instead of hurting
                // it, and player flames that reach it are switched off.
                foreach (Bullet b in p.bullets)
                {
                    if (b.checkCollision(boss))
                        b.Reflect();
                }

                // flames off player
                foreach (Flame f in p.flames)
                {
                    if (f.checkCollision(boss))
                        f.active = false;
                }
            }

            // pigs
            foreach (Pig pig in pigs)
            {
                // Every pig that touches the boss explodes and is deactivated; only the "suicide"
                // ID also costs the boss 10 health.
                if (pig.checkCollision(boss))
                {
                    if (pig.ID.Equals("suicide"))
                        boss.health -= 10;

                    pig.active = false;
                    playSound(explosionSound);
                    Explosion newExplosion = new Explosion(explosionTexture, pig.center(), 1.0f);
                    explosions.Add(newExplosion);
                }
            }

            // make more pigs
            if (pigs.Count < 3 && levelTime > 150000)
            {
                // Once levelTime passes 150000 and fewer than three pigs remain, each call adds
                // two basic pigs and one suicide pig, keeping a supply of the only pigs that
                // damage the boss.
                addBasic(100, 50);
                addBasic(100, 500);

                // rand.Next(1, 3) yields 1 or 2, so the suicide pig appears at y 500 or y 150 with
                // equal odds.
                if (rand.Next(1, 3) == 1)
                    addSuicide(150, 500);
                else
                    addSuicide(150, 150);
            }


            // Clearing bossPresent stops Update from calling this method again, so the 10000 bonus
            // goes once, to the player getLowestPlayer returns; the explosion is three times the
            // size used for pigs.
            if (boss.health <= 0)
            {
                getLowestPlayer().score += 10000;
                bossDead = true;
                boss.active = false;
                bossPresent = false;
                playSound(explosionSound);
                Explosion newExplosion = new Explosion(explosionTexture, boss.center(), 3.0f);
                explosions.Add(newExplosion);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            commonDraw(gameTime);

            // The boss and its flames are drawn after the common scene and before the batch is
            // ended here, so they appear on top; the batch must still be open when commonDraw
            // returns.
            if (bossPresent && !bossDead)
            {
                boss.Draw(spriteBatch);
            }

            spriteBatch.End();
            base.Draw(gameTime);
        }


    }
}
