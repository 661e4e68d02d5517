using System;
using System.Linq;
using Pigs.Enemies;
using Pigs.Weapons;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace pigs
{
    /// <summary>
    /// British Columbia: waves fired by levelTime thresholds over peaks and trees, then a boss
    /// that goes after thrown slop, fought once the last wave's pigs are cleared.
    /// </summary>
    public class Mountain : Level
    {
        MountainBoss boss;
        bool bossPresent;
        bool bossDead;

        public Mountain(GameSettings set)
            : base(set)
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
            bossPresent = false;
            bossDead = false;
            levelName = "bc";
        }

        public override void LoadContent()
        {
            // Slots 1 to 9 are used below; index 9 marks the boss wave.
            wave = new bool[10];
            loadCommonContent();

            // Peaks and trees sit on the bottom edge and scroll at -0.4 like City's buildings.
            addGround("levels/mountain/peak", 500);
            addGround("levels/mountain/tree", 880);
            addGround("levels/mountain/peak2", 1150);

            Texture2D texture = content.Load<Texture2D>("levels/mountain/mountains");
            Scenery back = new Scenery(texture, new Vector2(0, 0));
            back.initialize(-0.1f, false);
            background.Add(back);

            // One pixel short of the first tile's width so no seam shows.
            texture = content.Load<Texture2D>("levels/mountain/mountainsFlipped");
            back = new Scenery(texture, new Vector2(texture.Width - 1, 0));
            back.initialize(-0.1f, false);
            background.Add(back);
        }

        /// <summary>
        /// Adds a collidable piece standing on the bottom edge at x.
        /// </summary>
        private void addGround(string name, float x)
        {
            Texture2D tex = content.Load<Texture2D>(name);
            Scenery s = new Scenery(tex, new Vector2(x, viewport.Height - tex.Height));
            s.initialize(-0.4f, false);
            collidableBackground.Add(s);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            commonUpdate(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (IsActive)
            {
                if (levelTime > 3000 && !wave[1])
                {
                    for (int i = 0; i < 5; i++)
                        for (int j = 0; j < 3; j++)
                            addBasic(i * 100, 100 + j * 100);
                    wave[1] = true;
                }

                if (levelTime > 12000 && !wave[2])
                {
                    addBunny(50, 200);
                    addBunny(50, 200);
                    addBunny(250, 300);
                    addBunny(250, 300);
                    addSuicide(450, 150);
                    addSuicide(450, 350);
                    wave[2] = true;
                }

                if (levelTime > 22000 && !wave[3])
                {
                    // Scenery added mid-level starts past the right edge so it scrolls in.
                    addGround("levels/mountain/tree", viewport.Width + 10);
                    addGround("levels/mountain/peak", viewport.Width + 200);

                    addNinja(50, 100);
                    addNinja(50, 300);
                    for (int i = 0; i < 4; i++)
                        for (int j = 0; j < 3; j++)
                            addBasic(200 + i * 80, 80 + j * 80);
                    wave[3] = true;
                }

                if (levelTime > 34000 && !wave[4])
                {
                    addDrunk(50, 150);
                    addDrunk(50, 350);
                    addMagic(200, 250);
                    addSteel(300, 150);
                    wave[4] = true;
                }

                if (levelTime > 45000 && !wave[5])
                {
                    // An overhanging cliff hangs from the top edge, like City's goodday.
                    Texture2D cliffTex = content.Load<Texture2D>("levels/mountain/cliff");
                    Scenery cliff = new Scenery(cliffTex, new Vector2(viewport.Width + 100, SCORE_SPACE));
                    cliff.initialize(-0.4f, true);
                    collidableBackground.Add(cliff);

                    addSuicide(50, 450);
                    addSuicide(150, 400);
                    addSuicide(150, 500);
                    addSuicide(250, 350);
                    addSuicide(250, 550);
                    wave[5] = true;
                }

                if (levelTime > 55000 && !wave[6])
                {
                    addLeader(100, 300);
                    addBunny(100, 200);
                    addBunny(100, 400);
                    for (int i = 0; i < 6; i++)
                        for (int j = 0; j < 4; j++)
                            addBasic(200 + i * 80, 50 + j * 80);
                    wave[6] = true;
                }

                if (levelTime > 68000 && !wave[7])
                {
                    addGround("levels/mountain/peak2", viewport.Width + 10);

                    addMagic(20, 150);
                    addMagic(20, 350);
                    addNinja(120, 250);
                    addNinja(120, 450);
                    addDrunk(220, 200);
                    addDrunk(220, 400);
                    wave[7] = true;
                }

                if (levelTime > 78000 && !wave[8])
                {
                    addSteel(100, 100);
                    for (int i = 0; i < 6; i++)
                        for (int j = 0; j < 4; j++)
                            addBasic(200 + i * 80, 50 + j * 80);
                    addSuicide(700, 250);
                    wave[8] = true;
                }

                // The boss waits for the last wave's pigs to be cleared.
                if (levelTime > 90000 && !wave[9] && pigs.Count == 0)
                {
                    foreach (Player p in players)
                    {
                        if (p.alive)
                            applyRumble(p, .2f, 0f, 5000);
                    }

                    Texture2D tex = content.Load<Texture2D>("enemies/bcboss");
                    boss = new MountainBoss(tex, new Vector2(viewport.Width + 10, 350), this.ScreenManager.GraphicsDevice, viewport.Width);

                    // Scrolling stops for the boss fight.
                    updateBackgrounds = false;
                    bossPresent = true;
                    wave[9] = true;
                }

                if (bossPresent)
                {
                    // The boss goes after the slop thrown in this level and eats it.
                    boss.Update(slops);
                    checkBossCollisions(gameTime);
                }

                if (bossDead && pigs.Count == 0)
                {
                    doEndGame(true);
                }
            }

            // Appends another backdrop pair before the last one's right edge comes on screen.
            if (background.Last().rectangle.Right < viewport.Width + 100)
            {
                Texture2D back = content.Load<Texture2D>("levels/mountain/mountains");
                Scenery newB = new Scenery(back, new Vector2(background.Last().rectangle.Right - 1, 0));
                newB.initialize(-0.1f, false);
                background.Add(newB);

                back = content.Load<Texture2D>("levels/mountain/mountainsFlipped");
                newB = new Scenery(back, new Vector2(background.Last().rectangle.Right - 1, 0));
                newB.initialize(-0.1f, false);
                background.Add(newB);
            }
        }

        /// <summary>
        /// Touching the boss kills a player; bullets and flames wear its health down, and its
        /// death gives the bonus.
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

                    foreach (Bullet b in p.bullets)
                    {
                        if (b.checkCollision(boss))
                        {
                            // Damage is split more as players are added, as in Prarie.
                            boss.health -= b.damage / settings.numberOfPlayers;
                            b.active = false;
                            Explosion e = new Explosion(explosionTexture, b.center(), 0.3f);
                            explosions.Add(e);
                        }
                    }

                    // Flames can hit on every frame they overlap, so they take a larger divisor.
                    foreach (Flame f in p.flames)
                    {
                        if (f.checkCollision(boss))
                            boss.health -= f.damage / (2 + settings.numberOfPlayers);
                    }
                }
            }

            if (boss.health <= 0)
            {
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

            if (bossPresent && !bossDead)
            {
                boss.Draw(spriteBatch);
            }
            // Closes the batch commonDraw left open.
            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
