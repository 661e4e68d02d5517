/*
 * Tests the objects that live inside a level: scenery scrolling, slop and hungry pigs, flames,
 * bombs, power-ups, corn thrown by basic pigs, and boss drawing. The class inherits PlayTests, so
 * each test plays as a lone keyboard player with sound off and gets the shared options back
 * afterwards. Most tests build a City. They advance it either through Play.Steps, which calls
 * Level.Update with ticks from Play's own clock, or by calling the level's and player's methods
 * directly inside fx.Run. Calm is handed to Steps as the per-step action, and Render draws a
 * sprite off-screen so its pixels can be checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using pigs;
using Pigs.Enemies;
using Pigs.Weapons;
using Xunit;

namespace Pigs.Tests
{
    [Collection("game")]
    public class GameObjectTests : PlayTests
    {
        public GameObjectTests(GameFixture fixture) : base(fixture) { }

        /// <summary>Keeps the level before its first wave and its player unhurt.</summary>
        static Action<GameTime> Calm(Level level) => t =>
        {
            // Both values are reset before every update, so the level clock never reaches its
            // first wave and damage from earlier steps never kills the player.
            level.levelTime = 0;
            level.players[0].health = 100;
        };

        [Fact]
        public void SceneryScrollsByItsSpeedAndIsDroppedOnceScrolledOff()
        {
            var city = Play.Show(fx, new City(fx.Settings));
            Scenery near = null, far = null;
            float nearX = 0, farX = 0;
            fx.Run(() =>
            {
                near = city.collidableBackground[0];
                far = city.background[0];
                nearX = near.position.X;
                farX = far.position.X;
            });

            Play.Steps(fx, city, 1);
            // One update moves the collidable scenery 0.4 px left and the background 0.1 px, both
            // checked to three decimal places. The collidable rectangle tracks the position
            // truncated to an int.
            Assert.Equal(nearX - 0.4f, near.position.X, 3);
            Assert.Equal((int)near.position.X, near.rectangle.X);
            Assert.Equal(farX - 0.1f, far.position.X, 3);

            fx.Run(() =>
            {
                // Each piece is set 60 px beyond its own width past the left edge, so it is wholly
                // off-screen. The next update is expected to remove it from its list.
                near.position.X = -near.Width - 60;
                far.position.X = -far.Width - 60;
            });
            Play.Steps(fx, city, 1);
            Assert.DoesNotContain(near, fx.Run(() => city.collidableBackground.ToList()));
            Assert.DoesNotContain(far, fx.Run(() => city.background.ToList()));
        }

        [Fact]
        public void ThrownSlopDrawsAHungryPigThatEatsItUp()
        {
            var city = Play.Show(fx, new City(fx.Settings));
            Slop slop = null;
            Pig pig = null;
            fx.Run(() =>
            {
                city.pigs.Clear();
                city.players[0].aimer.Position = new Vector2(900, 250);
                // fireSlops reads the level's current keyboard state, so F is set as held before
                // each call.
                city.currentKeyboardState = new KeyboardState(Keys.F);
                var t = Play.Tick(16);
                city.fireSlops(t);
                city.fireSlops(t); // F still held within the cooldown: no second slop
                slop = city.slops.Single();
                // The single hungry pig is added only after the slop exists, so its pull on that
                // pig is the only one in play.
                city.addBasic(-400, 230);
                pig = city.pigs[0];
            });

            bool ate = false;
            var calm = Calm(city);
            // Runs up to 600 updates of 16 ms, holding the level calm and recording whether the
            // pig ever eats. It stops as soon as the slop goes inactive.
            Play.Steps(fx, city, 600, 16, t => { calm(t); ate |= pig.isEatingSlop; }, () => !slop.Active);
            Assert.True(ate);
            Assert.False(slop.Active);
            Assert.False(pig.isEatingSlop);
            Assert.True(pig.active);
            // Once eaten, the slop must also be gone from the level's list, and not merely
            // inactive.
            Assert.Empty(fx.Run(() => city.slops.ToList()));
        }

        [Fact]
        public void SlopPullsOnlyHungryPigsWithinReach()
        {
            var city = Play.Show(fx, new City(fx.Settings));
            fx.Run(() =>
            {
                var at = new Vector2(700, 400);
                var slop = new Slop();
                slop.Initialize(city.slopTexture, at, at);
                // Mouths (left edge middle) 200, 350 and 200 from the slop.
                var near = new Basic_Pig(city.basicPigTexture, new Vector2(900, 380), 1);
                var far = new Basic_Pig(city.basicPigTexture, new Vector2(1050, 380), 1);
                var notHungry = new SuicidePig(city.suicidePigTexture, new Vector2(700, 180), 1);
                var pigs = new List<Pig> { near, far, notHungry };

                // Two updates move the near pig from 900 to 896, a 4 px pull. The far pig (350
                // away) does not move. The SuicidePig stays put even though it is as close as the
                // near pig.
                slop.Update(pigs, false);
                slop.Update(pigs, false);
                Assert.Equal(896, near.position.X, 3);
                Assert.Equal(1050, far.position.X);
                Assert.Equal(new Vector2(700, 180), notHungry.position);
            });
        }

        [Fact]
        public void FlamesGoOutByThemselvesAfterAShortReach()
        {
            var city = Play.Show(fx, new City(fx.Settings));
            Player p = null;
            List<Flame> flames = null;
            Vector2 start = default;
            fx.Run(() =>
            {
                city.pigs.Clear();
                p = city.players[0];
                // Fire mode 3 is the mode the "flame" power-up sets, as the theory data below
                // shows.
                p.fireMode = 3;
                p.aimer.Position = new Vector2(800, 60);
                p.fireBullet(Play.Tick(16));
                flames = p.flames.ToList();
                start = flames[0].position;
            });
            // A single fireBullet call in flame mode is expected to produce three flames.
            Assert.Equal(3, flames.Count);
            var calm = Calm(city);

            // All flames stay lit for 29 updates of 16 ms and go out on the 30th. By then the
            // first flame is 240 px from where it started, about 8 px per update.
            Play.Steps(fx, city, 29, 16, calm);
            Assert.All(flames, f => Assert.True(f.active));
            Play.Steps(fx, city, 1, 16, calm);
            Assert.All(flames, f => Assert.False(f.active));
            Assert.Equal(240, Vector2.Distance(start, flames[0].position), 1);
            // The player drops spent flames only after a few more updates, so the list is checked
            // after three extra steps.
            Play.Steps(fx, city, 3, 16, calm);
            Assert.Empty(fx.Run(() => p.flames.ToList()));
        }

        [Fact]
        public void EachBombBurstsIntoEightWhenItsOwnTimerRunsOut()
        {
            var city = Play.Show(fx, new City(fx.Settings));
            fx.Run(() =>
            {
                var p = city.players[0];
                // Bullets are cleared so that the count below holds only the pieces of the burst.
                p.bullets.Clear();
                var bombs = new[] { new Bomb(p.bombTexture, new Vector2(600, 300)), new Bomb(p.bombTexture, new Vector2(900, 300)) };
                foreach (var b in bombs)
                {
                    b.Initialize(Vector2.UnitX);
                    p.bombs.Add(b);
                }
                // Only the second bomb's timer is at zero, so one finishUpdate must burst that
                // bomb alone, into eight bullets, and leave the first one active.
                bombs[1].timer = 0;

                p.finishUpdate(Play.Tick(16));
                Assert.True(bombs[0].active);
                Assert.False(bombs[1].active);
                Assert.Equal(8, p.bullets.Count);
                Assert.All(p.bullets, b => Assert.Equal(bombs[1].center(), b.position));
            });
        }

        /// <summary>A power-up of the kind at the player; the kind comes from the milliseconds of the drop time.</summary>
        static PowerUp Drop(Level level, string kind)
        {
            var p = level.players[0];
            // Rounds Play's clock up to the next whole second and tries each of its 1000
            // millisecond offsets. The first power-up with the wanted name is returned. First
            // throws if no offset yields that kind.
            var second = TimeSpan.FromSeconds(Math.Ceiling(Play.Now.TotalSeconds));
            return Enumerable.Range(0, 1000)
                .Select(ms => new PowerUp(p.center(), level.content, new GameTime(second + TimeSpan.FromMilliseconds(ms), TimeSpan.Zero)))
                .First(u => u.name == kind);
        }

        [Theory]
        [InlineData("bacon", 110, 0, 0.15)]
        [InlineData("tri", 100, 1, 0.22)]
        [InlineData("bomb", 100, 2, 0.5)]
        [InlineData("flame", 100, 3, 0.03)]
        public void TouchingAPowerUpAppliesIt(string kind, int health, int fireMode, double shotSeconds)
        {
            var city = Play.Show(fx, new City(fx.Settings));
            var p = fx.Run(() => city.players[0]);
            fx.Run(() => city.powerups.Add(Drop(city, kind)));

            // Calm sets health to 100 before the single update. The bacon row's 110 is therefore
            // 100 plus what the pickup adds, and the other rows keep 100.
            Play.Steps(fx, city, 1, 16, Calm(city));
            Assert.Empty(fx.Run(() => city.powerups.ToList()));
            Assert.Equal(health, p.health);
            Assert.Equal(fireMode, p.fireMode);
            Assert.Equal(shotSeconds, p.minShootTime.TotalSeconds, 3);
        }

        [Fact]
        public void CornFromLeaderBuffedPigsHurtsMoreThanPlainCorn()
        {
            var city = Play.Show(fx, new City(fx.Settings));
            float plain = 0, buffed = 0;
            fx.Run(() =>
            {
                // Collidable scenery is cleared once, so both runs face the same empty field.
                city.collidableBackground.Clear();
                plain = CornHurt(city, lead: false);
                buffed = CornHurt(city, lead: true);
            });
            // Corn from pigs buffed by a leader must take exactly 3 more health than plain corn.
            Assert.Equal(plain + 3, buffed);
        }

        /// <summary>Waits for the first corn basic pigs throw, with or without a leader, and returns what it does to the player.</summary>
        static float CornHurt(Level level, bool lead)
        {
            level.pigs.Clear();
            level.cornBullets.Clear();
            // Resets the leader flag so that a leader from the earlier call does not carry over
            // into the plain run.
            level.leaderPigPresent = false;
            if (lead)
                level.addLeader(-300, 500);
            // Ten basic pigs in a column at y 50 to 410, spaced 40 apart, give the level many
            // throwers.
            for (int i = 0; i < 10; i++)
                level.addBasic(-200, 50 + i * 40);
            // Up to 500 updates of 16 ms, stopping at the first corn. If none is ever thrown,
            // cornBullets[0] below throws.
            for (int i = 0; i < 500 && level.cornBullets.Count == 0; i++)
                level.updateNonPlayers(Play.Tick(16));

            var corn = level.cornBullets[0];
            // Only the first corn is kept, so a single hit is measured.
            level.cornBullets.RemoveRange(1, level.cornBullets.Count - 1);
            var p = level.players[0];
            // With health at 100, the return value 100 - health is exactly the damage of that one
            // corn.
            p.health = 100;
            corn.position = p.position + new Vector2(30, 10);
            // The rectangle is rebuilt from the moved position with its size unchanged, because it
            // is a separate field and is not updated by the position change.
            corn.rectangle = new Rectangle((int)corn.position.X, (int)corn.position.Y, corn.rectangle.Width, corn.rectangle.Height);
            level.cornCollisions();
            return 100 - p.health;
        }

        /// <summary>Draws into an off-screen target of the screen's size and reads it back.</summary>
        static Color[] Render(Level level, Action<SpriteBatch> draw)
        {
            var gd = level.ScreenManager.GraphicsDevice;
            // The target is 1400 by 850, so the pixel at (x, y) sits at index y * 1400 + x in the
            // returned array.
            using (var target = new RenderTarget2D(gd, 1400, 850))
            {
                gd.SetRenderTarget(target);
                gd.Clear(Color.Transparent);
                level.spriteBatch.Begin();
                draw(level.spriteBatch);
                level.spriteBatch.End();
                gd.SetRenderTarget(null);
                var pixels = new Color[1400 * 850];
                target.GetData(pixels);
                return pixels;
            }
        }

        [Fact]
        public void BossesShowAHealthBarAndFlashRedOnlyOnTheFrameTheyAreHit()
        {
            var city = Play.Show(fx, new City(fx.Settings));
            fx.Run(() =>
            {
                var gd = city.ScreenManager.GraphicsDevice;
                Texture2D T(string name) => city.content.Load<Texture2D>(name);
                var at = new Vector2(600, 300);
                var steel = new SteelBoss(T("enemies/steelBoss"), at, gd, 1400, T("weapons/fireball"));
                var mountain = new MountainBoss(T("enemies/bcboss"), at, gd, 1400);
                var prairie = new PrairieBoss(T("enemies/skboss"), at, gd, 1400);
                // Each boss is paired with its own update call. MountainBoss.Update takes a slop
                // list and is given an empty one.
                var bosses = new (Pig boss, Action update)[]
                {
                    (steel, steel.Update),
                    (mountain, () => mountain.Update(new List<Slop>())),
                    (prairie, prairie.Update),
                };
                // The bar spans x 50 to 1350 at y 50 to 65; half health fills it to x 700.
                int barLeft = 57 * 1400 + 60, barRight = 57 * 1400 + 1000;

                foreach (var (boss, update) in bosses)
                {
                    update();
                    boss.health -= 50; // a hit after its update, as the levels check collisions
                    // The index of the pixel 100 px right of and below the boss's position, inside
                    // its sprite.
                    int middle = (int)(boss.position.Y + 100) * 1400 + (int)boss.position.X + 100;
                    var hit = Render(city, boss.Draw);
                    // Right after the hit, that pixel must be pure red, and the bar must still
                    // reach x 1000.
                    Assert.True(hit[middle].R > 0 && hit[middle].G == 0 && hit[middle].B == 0, boss.ID + " did not flash: " + hit[middle]);
                    Assert.Equal(Color.Green, hit[barRight]);

                    // After the next update, the pixel has green in it again, so the flash lasts a
                    // single frame. The bar still starts green at x 60 but no longer reaches x
                    // 1000.
                    update();
                    var next = Render(city, boss.Draw);
                    Assert.True(next[middle].G > 0, boss.ID + " kept flashing");
                    Assert.Equal(Color.Green, next[barLeft]);
                    Assert.Equal(Color.Black, next[barRight]);
                }
            });
        }
    }
}
