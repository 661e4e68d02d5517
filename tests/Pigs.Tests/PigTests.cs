/*
 * Checks enemy pig movement, bullet collisions and the mountain boss by putting a City or Mountain
 * level on screen, emptying it, placing pigs by hand and calling the level's own update steps
 * directly with a fixed tick from Play.Tick. Fly stands in for the level's update, so positions
 * after n moves are exact and can be checked against fixed numbers. State is changed and read
 * inside fx.Run. Tests that change the shared player count put it back before returning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using pigs;
using Pigs.Enemies;
using Pigs.Weapons;
using Xunit;

namespace Pigs.Tests
{
    [Collection("game")]
    public class PigTests : PlayTests
    {
        public PigTests(GameFixture fixture) : base(fixture) { }

        /// <summary>Ontario emptied of pigs and obstacles, so pigs fly in open sky.</summary>
        City OpenSky()
        {
            // Clearing pigs and collidable scenery leaves only the pigs a test adds, with nothing
            // to steer around.
            var city = Play.Show(fx, new City(fx.Settings));
            fx.Run(() =>
            {
                city.pigs.Clear();
                city.collidableBackground.Clear();
            });
            return city;
        }

        /// <summary>Moves the level's pigs n times the way its update does.</summary>
        void Fly(Level level, int n)
        {
            fx.Run(() =>
            {
                // Every call gets the same tick, so each move is the same size and results repeat
                // from run to run.
                for (int i = 0; i < n; i++)
                    level.updateNonPlayers(Play.Tick(16));
            });
        }

        [Fact]
        public void BasicPigFliesLeftAndGoesBackToItsStartHeight()
        {
            var city = OpenSky();
            var pig = fx.Run(() => { city.addBasic(-400, 300); return city.pigs[0]; });
            // The pig spawns at height 300 and is pushed down to 360; after 40 moves it must be
            // back within 5 of 300, with X at 920 to three decimals.
            fx.Run(() => pig.position.Y = 360);

            Fly(city, 40);
            Assert.Equal(920, pig.position.X, 3);
            Assert.InRange(pig.position.Y, 295, 305);
        }

        [Fact]
        public void BasicPigKeepsPaceBehindASteelPigAndEatsAgainOnceItIsGone()
        {
            var city = OpenSky();
            Pig steel = null, pig = null;
            fx.Run(() =>
            {
                city.addSteel(-700, 300);
                // The basic pig starts 140 to the right of the steel pig's spawn point, on the
                // same line.
                city.addBasic(-700 + 120 + 20, 300);
                steel = city.pigs[0];
                pig = city.pigs[1];
            });

            float minGap = float.MaxValue, gap = 0;
            fx.Run(() =>
            {
                for (int i = 0; i < 300; i++)
                {
                    city.updateNonPlayers(Play.Tick(16));
                    // Gap between the basic pig's left edge and the steel pig's right edge; over
                    // 300 moves it must stay positive and end under 60.
                    gap = pig.position.X - (steel.position.X + steel.Width);
                    minGap = System.Math.Min(minGap, gap);
                }
            });
            Assert.True(minGap > 0, "the basic pig overtook the steel pig");
            Assert.True(gap < 60, "the basic pig fell behind: " + gap);
            Assert.False(pig.shouldEatSlop);

            // Removing the steel pig frees the way: one move later the basic pig wants slop again
            // and flies faster than before.
            fx.Run(() =>
            {
                steel.active = false;
                city.removeInActive();
            });
            float speed = pig.speed;
            Fly(city, 1);
            Assert.True(pig.shouldEatSlop);
            Assert.True(pig.speed > speed);
        }

        [Fact]
        public void SuicidePigHomesOnThePlayer()
        {
            var city = OpenSky();
            var target = new Vector2(600, 700);
            var pig = fx.Run(() =>
            {
                city.players[0].position = target;
                city.addSuicide(-400, 100);
                return city.pigs[0];
            });
            // Twenty moves must bring the pig 20 × 2.5 = 50 closer to the player, to one decimal
            // place.
            float before = Vector2.Distance(pig.position, target);

            Fly(city, 20);
            Assert.Equal(before - 20 * 2.5f, Vector2.Distance(pig.position, target), 1);
        }

        [Fact]
        public void SteelPigCreepsLeftTowardThePlayersHeight()
        {
            var city = OpenSky();
            var pig = fx.Run(() => { city.addSteel(-400, 500); return city.pigs[0]; });
            // The player stays above 480, so the pig is still heading for its height when it ends
            // exactly at (980, 480).
            Assert.True(fx.Run(() => city.players[0].position.Y) < 480);

            Fly(city, 20);
            Assert.Equal(new Vector2(980, 480), pig.position);
        }

        [Fact]
        public void BulletBouncesOffASteelPigAndPushesItBack()
        {
            var city = OpenSky();
            fx.Run(() =>
            {
                city.addSteel(-400, 500);
                var pig = city.pigs[0];
                var p = city.players[0];
                // The bullet starts 5 right of and 5 below the pig's corner, flying along +X, so
                // it is already inside the pig.
                var b = new Bullet(p.bulletTexture, pig.position + new Vector2(5, 5));
                b.Initialize(Vector2.UnitX);
                Assert.Equal(new Point(b.Width + 1, 1), b.rectangle.Size); // the hit box lies along the flight
                p.bullets.Add(b);
                int score = p.score;

                // One collision pass must push the pig to X 1004, leave its health and the
                // player's score as they were and mark the bullet reflected.
                city.bulletCollisions(Play.Tick(16), p);

                Assert.Equal(1004, pig.position.X);
                Assert.Equal(pig.START_HEALTH, pig.health);
                Assert.True(b.reflected);
                Assert.Equal(score, p.score);
            });
        }

        [Fact]
        public void PigsMovingDownKeepTheirSpeedUntilTheyNearTheBottom()
        {
            var city = OpenSky();
            var pig = fx.Run(() => { city.addBasic(-400, 300); return city.pigs[0]; });
            fx.Run(() => pig.vertSpeed = 1);
            Fly(city, 1);
            Assert.Equal(1, pig.vertSpeed);

            // Within 5 of the viewport bottom, the same downward speed that was kept above must
            // drop to zero.
            fx.Run(() => pig.position.Y = city.viewport.Height - pig.Height - 5);
            Fly(city, 1);
            Assert.Equal(0, pig.vertSpeed);
        }

        [Fact]
        public void EveryPigKindHitsTwoPlayersAsHardAsThreeAndLessThanFive()
        {
            var city = OpenSky();
            // Bunny damage grows with the player count by a rule of its own, and a general's is
            // the same for any count.
            float[] Damage(int players) => fx.Run(() =>
            {
                // The player count is set before spawning and reset to 1 afterwards, so damage is
                // read for that count while the shared settings end at one player.
                fx.Settings.numberOfPlayers = players;
                city.pigs.Clear();
                foreach (var add in new Action<float, float>[] { city.addBasic, city.addSuicide, city.addDrunk, city.addMagic, city.addNinja })
                    add(0, 300);
                fx.Settings.numberOfPlayers = 1;
                return city.pigs.Select(p => p.damage).ToArray();
            });
            float[] two = Damage(2), five = Damage(5);
            Assert.Equal(Damage(3), two);
            // Pairs the two-player and five-player damage of each kind in spawn order; each
            // five-player value must be higher.
            Assert.All(two.Zip(five), d => Assert.True(d.First < d.Second));
        }

        [Fact]
        public void MagicPigNeverTeleportsIntoScenery()
        {
            var city = OpenSky();
            fx.Run(() =>
            {
                var p = city.players[0];
                city.addMagic(-400, 300);
                var pig = (Magic_Pig)city.pigs[0];
                pig.position = p.position + new Vector2(60, 0);
                pig.rectangle.Location = pig.position.ToPoint();
                var t = Play.Tick(16);
                // The first spot the pig would pick, walled off.
                var r = new Random(t.TotalGameTime.Seconds);
                var wall = new Scenery(city.slopTexture, new Vector2(r.Next(500, 1000) + 10, r.Next(30, 768) + 10));
                city.collidableBackground.Add(wall);

                pig.doAI(city.collidableBackground, city.players, t, city.pigs, false);
                Assert.True(pig.teleporting);
                // The landing box is the teleport target with the pig's own size; it must not
                // touch the wall.
                var landing = new Rectangle(pig.teleportTo.ToPoint(), pig.rectangle.Size);
                Assert.False(landing.Intersects(wall.rectangle));
            });
        }

        [Fact]
        public void ObstacleScansMeetOnlySceneryOnTheirLine()
        {
            var city = OpenSky();
            fx.Run(() =>
            {
                city.addBasic(-400, 300);
                var pig = city.pigs[0];
                // Every scan starts at (300, 400), the pig's position.
                pig.position = new Vector2(300, 400);
                // 40 x 40 blocks; none but the first stands on the scan.
                string Scan(Vector2 goal, float x, float y) =>
                    pig.ObstacleMove(new List<Scenery> { new Scenery(city.slopTexture, new Vector2(x, y)) }, "avoid", goal);
                var left = new Vector2(0, 400);
                // Heading left to (0, 400), a block at (100, 380) lies across the scan and answers
                // "bottom".
                Assert.Equal("bottom", Scan(left, 100, 380));
                Assert.Equal("none", Scan(left, 500, 380));  // beyond the scan's end, at its height
                Assert.Equal("none", Scan(left, 500, 400));  // top edge in line with the scan, beyond it
                Assert.Equal("none", Scan(new Vector2(300, 100), 500, 200)); // beside a vertical scan
            });
        }

        [Fact]
        public void MountainBossGoesToNearbySlopAndEatsItUp()
        {
            // The Mountain level supplies the content and graphics device the boss needs; the boss
            // is built directly and updated without the level.
            var level = Play.Show(fx, new Mountain(fx.Settings));
            fx.Run(() =>
            {
                var tex = level.content.Load<Texture2D>("enemies/bcboss");
                var boss = new MountainBoss(tex, new Vector2(700, 300), level.ScreenManager.GraphicsDevice, 1400);
                // The boss's mouth is at (700, 400), 140 from the slop: in reach, not yet eating.
                var slop = new Slop();
                slop.Initialize(level.slopTexture, new Vector2(560, 400), new Vector2(560, 400));
                var slops = new List<Slop> { slop };

                // The first update moves the boss half a unit left toward the slop, from 700 to
                // 699.5, without eating yet.
                boss.Update(slops);
                Assert.Equal(699.5f, boss.position.X);
                Assert.False(boss.isEatingSlop);

                int n = 0;
                bool ate = false;
                // The counter stops the loop after 1000 updates if the slop is never used up.
                while (slop.Active && n++ < 1000)
                {
                    boss.Update(slops);
                    ate |= boss.isEatingSlop;
                }
                Assert.True(ate);
                // Eating the slop must take between 200 and 400 updates.
                Assert.InRange(n, 200, 400);

                float x = boss.position.X;
                boss.Update(slops);
                Assert.False(boss.isEatingSlop);
                // With the slop gone the boss stops eating and moves 0.75 left per update.
                Assert.Equal(x - 0.75f, boss.position.X);
            });
        }
    }
}
