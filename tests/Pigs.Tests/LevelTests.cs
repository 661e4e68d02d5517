/*
 * Tests levels being played, together with the helpers the level and object tests share. Play
 * keeps its own clock for the whole run and advances it with each Tick. Steps calls a level's
 * Update directly inside one fx.Run, so hundreds of updates pass without real frames. PlayTests
 * saves the shared player, input and sound options and restores them on Dispose. LevelTests also
 * resets achievements (saving them) and high scores. Boss fights are reached by marking waves done
 * and setting levelTime, and the tests then check scoring, lives, escapes, wins, losses and
 * Survival's waves.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using pigs;
using Xunit;

namespace Pigs.Tests
{
    /// <summary>Drives a level through its own Update on the game thread, faster than real frames.</summary>
    static class Play
    {
        /// <summary>
        /// The clock is static and shared by every test in the run, so game time only moves
        /// forward, even across tests and new levels.
        /// </summary>
        static TimeSpan now = TimeSpan.FromHours(1);
        public static TimeSpan Now => now;

        public static GameTime Tick(int ms)
        {
            var step = TimeSpan.FromMilliseconds(ms);
            // The clock moves before the GameTime is built, so its total time already includes
            // this step.
            now += step;
            return new GameTime(now, step);
        }

        public static T Show<T>(GameFixture fx, T screen) where T : GameScreen
        {
            fx.Show(screen);
            return screen;
        }

        /// <summary>Runs up to max updates of ms each, calling each first, until done holds; returns the count run.</summary>
        public static int Steps(GameFixture fx, Level level, int max, int ms = 100, Action<GameTime> each = null, Func<bool> done = null)
        {
            return fx.Run(() =>
            {
                // Counting from 1 makes the return value the number of updates run. For example,
                // if done holds after the first update the result is 1; if it never holds, the
                // result is max.
                for (int i = 1; i <= max; i++)
                {
                    var t = Tick(ms);
                    // The per-step action runs before Update, so anything it sets is in place for
                    // that update.
                    each?.Invoke(t);
                    level.Update(t, false, false);
                    if (done != null && done())
                        return i;
                }
                return max;
            });
        }

        public static void KillPigs(Level level)
        {
            foreach (var p in level.pigs)
                p.active = false;
        }

        /// <summary>True once a screen (an end screen or popup) sits above the level.</summary>
        public static bool Ended(Level level) => level.ScreenManager.GetScreens().Last() != level;

        public static string[] Entries(GameScreen menu)
        {
            // MenuEntries is a non-public property of MenuScreen, so it is read by reflection and
            // enumerated untyped to collect each entry's Text.
            var list = (IEnumerable)typeof(MenuScreen).GetProperty("MenuEntries", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(menu);
            return list.Cast<MenuEntry>().Select(e => e.Text).ToArray();
        }
    }

    /// <summary>
    /// Plays alone on the keyboard with sound off (with sound on, the many quick updates run
    /// many times slower), then gives the shared options back as they were.
    /// </summary>
    public abstract class PlayTests : IDisposable
    {
        protected readonly GameFixture fx;
        /// <summary>
        /// Holds numberOfPlayers, useKeyboard, useMouse and playSound, in that order.
        /// </summary>
        readonly (int, bool, bool, bool) saved;

        protected PlayTests(GameFixture fixture)
        {
            fx = fixture;
            var s = fx.Settings;
            saved = fx.Run(() => (s.numberOfPlayers, s.useKeyboard, s.useMouse, s.playSound));
            // Sets one player on the keyboard alone, with no mouse and no sound.
            fx.Run(() => (s.numberOfPlayers, s.useKeyboard, s.useMouse, s.playSound) = (1, true, false, false));
        }

        public virtual void Dispose()
        {
            var s = fx.Settings;
            fx.Run(() => (s.numberOfPlayers, s.useKeyboard, s.useMouse, s.playSound) = saved);
        }
    }

    [Collection("game")]
    public class LevelTests : PlayTests
    {
        public LevelTests(GameFixture fixture) : base(fixture) { }

        /// <summary>Also leaves the shared achievements and high scores as a fresh game has them.</summary>
        public override void Dispose()
        {
            fx.Run(() =>
            {
                // Achievements are cleared and saved, and the high-score tables are reset, so
                // later tests start as a fresh game does.
                fx.Settings.achievements.makeDefault();
                fx.Settings.achievements.saveAchievments();
                fx.Settings.hs.makeDefaultScores();
            });
            base.Dispose();
        }

        void Achievements(bool all)
        {
            fx.Run(() =>
            {
                var a = fx.Settings.achievements;
                a.makeDefault();
                // With all set, every public field of Achievments is cast to Achievment and marked
                // as earned.
                if (all)
                    foreach (var f in typeof(Achievments).GetFields())
                        ((Achievment)f.GetValue(a)).achived = true;
            });
        }

        void Choose(GameScreen menu, int downs)
        {
            // Moves the selection down the given number of entries, then chooses the entry with
            // Enter.
            for (int i = 0; i < downs; i++)
                fx.Press(menu, Keys.Down);
            fx.Press(menu, Keys.Enter);
        }

        /// <summary>
        /// The Mountain row takes the main menu's first entry and then the level menu's fourth. The
        /// DemoLevel row takes the first entry of each. The Survival row takes the main menu's
        /// second entry and skips the level menu, as its -1 says.
        /// </summary>
        [Theory]
        [InlineData(0, 3, typeof(Mountain))]
        [InlineData(0, 0, typeof(DemoLevel))]
        [InlineData(1, -1, typeof(Survival))]
        public void EachLevelStartsFromItsMenuEntryThroughTheLoadingScreen(int mainDowns, int levelDowns, Type level)
        {
            var menu = new Menu(fx.Settings);
            fx.Show(new BackgroundScreen(), menu);
            Choose(menu, mainDowns);
            if (levelDowns >= 0)
                Choose(fx.Top<LevelMenu>(), levelDowns);
            Assert.Contains(fx.Screens(), s => s is LoadingScreen);

            // Waits up to 300 frames for the loading screen to produce the level, checking after
            // each frame.
            for (int i = 0; i < 300 && !fx.Screens().Any(level.IsInstanceOfType); i++)
                fx.Frames(1);
            var screens = fx.Screens();
            Assert.IsType(level, screens.Last());
            // Once the level is up, no menu or loading screen may remain beneath it.
            Assert.DoesNotContain(screens, s => s is MenuScreen || s is LoadingScreen);
        }

        [Fact]
        public void ShootingAPigDeadScoresItsValueAndAWoundScoresNothing()
        {
            var city = Play.Show(fx, new City(fx.Settings));
            fx.Run(() =>
            {
                city.pigs.Clear();
                var p = city.players[0];
                city.addBasic(-700, 300);
                city.addBasic(-400, 300);
                Pig dead = city.pigs[0], hurt = city.pigs[1];
                // Health 2 means one bullet leaves this pig alive at 1, while the other pig dies
                // from its single bullet.
                hurt.health = 2;
                foreach (var pig in city.pigs)
                {
                    // Each bullet is placed 5 px inside its pig, so the collision pass finds both
                    // hits.
                    var b = new Pigs.Weapons.Bullet(p.bulletTexture, pig.position + new Vector2(5, 5));
                    b.Initialize(Vector2.UnitX);
                    p.bullets.Add(b);
                }
                int score = p.score;

                city.bulletCollisions(Play.Tick(16), p);

                Assert.False(dead.active);
                Assert.True(hurt.active);
                Assert.Equal(1, hurt.health);
                Assert.Equal(score + dead.value, p.score);
                // Both hits count toward pigsHit, but only the killed pig's value is added to the
                // score.
                Assert.Equal(2, p.pigsHit);
            });
        }

        [Theory]
        [InlineData("ont")]
        [InlineData("sk")]
        public void EachDeathSpendsOneOfThirtyLivesAndTheLastLosesTheLevel(string name)
        {
            Level level = name == "ont" ? new City(fx.Settings) : new Prarie(fx.Settings);
            Play.Show(fx, level);
            var p = fx.Run(() => level.players[0]);
            // Fire mode 2 is set so the death below can be seen resetting it to 0.
            fx.Run(() => p.fireMode = 2);

            // After the first death the player is still alive but inactive, with full health and
            // the basic fire mode, back at (100, 100).
            Play.Steps(fx, level, 1, each: t => p.health = -1);
            Assert.True(p.alive);
            Assert.False(p.active);
            Assert.Equal(100, p.health);
            Assert.Equal(0, p.fireMode);
            Assert.Equal(new Vector2(100, 100), p.position);

            // The first death plus the updates until the player is no longer alive gives 1 + 30 =
            // 31 deaths. The thirtieth spends the last life and the thirty-first loses the level,
            // which must put a GameOverScreen on top.
            int deaths = 1 + Play.Steps(fx, level, 40, each: t => p.health = -1, done: () => !p.alive);
            Assert.Equal(31, deaths);
            Assert.IsType<GameOverScreen>(fx.Screens().Last());
        }

        [Fact]
        public void AGeneralPigThatEscapesPastTheLeftEdgeWhileBunniesAreOutMakesRoomForANewOne()
        {
            var city = Play.Show(fx, new City(fx.Settings));
            fx.Run(() =>
            {
                city.pigs.Clear();
                city.addBunny(-700, 300);
                city.addLeader(-city.viewport.Width - 300, 300);
            });
            var leader = fx.Run(() => city.pigs.Single(p => p.ID == "leader"));

            // Sixty updates of 17 ms carry the leader out past the left edge while the bunny is
            // out.
            Play.Steps(fx, city, 60, 17);
            Assert.DoesNotContain(leader, city.pigs);
            Assert.True(leader.escaped);
            Assert.Equal(1, city.escaped);

            // A new leader can be added after the escape, and exactly one leader is then present.
            fx.Run(() => city.addLeader(0, 300));
            Assert.Single(fx.Run(() => city.pigs.Where(p => p.ID == "leader").ToList()));
        }

        [Fact]
        public void PigsThatEscapeTogetherAreEachCountedOnce()
        {
            var city = Play.Show(fx, new City(fx.Settings));
            fx.Run(() =>
            {
                city.pigs.Clear();
                city.addBasic(-700, 300);
                city.addBasic(-700, 500);
                foreach (var p in city.pigs)
                    p.position.X = -300;
                // The second pass must not count the same two pigs again, so escaped stays 2
                // rather than 4.
                city.removeInActive();
                city.removeInActive();
                Assert.Empty(city.pigs);
                Assert.Equal(2, city.escaped);
            });
        }

        /// <summary>Skips City's waves and brings its steel boss on.</summary>
        void OntarioBoss(City city)
        {
            fx.Run(() =>
            {
                // Waves 1 to 22 are marked done and the level clock is moved on. The update that
                // follows is the one that brings the boss.
                for (int i = 1; i <= 22; i++)
                    city.wave[i] = true;
                city.levelTime = 130001;
                city.pigs.Clear();
            });
            Play.Steps(fx, city, 1);
        }

        [Fact]
        public void InOntariosBossFightOnlyTouchingTheBossCostsNoHitAndTheSceneryHalts()
        {
            var city = Play.Show(fx, new City(fx.Settings));
            var p = fx.Run(() => city.players[0]);
            OntarioBoss(city);
            float x = fx.Run(() => city.collidableBackground[0].position.X);

            // Forty updates of the boss fight leave notHit set and the collidable scenery exactly
            // where it was.
            Play.Steps(fx, city, 40);
            Assert.True(p.notHit);
            Assert.Equal(x, fx.Run(() => city.collidableBackground[0].position.X));

            // Moving the player onto the boss's side of the screen is the only thing that clears
            // notHit.
            Play.Steps(fx, city, 1, each: t => p.position = new Vector2(1400, 400));
            Assert.False(p.notHit);
        }

        [Fact]
        public void OntarioIsWonWhenSuicidePigsBreakTheBossAndThePigsAreCleared()
        {
            // With every achievement already earned, no popup comes between the win and the
            // WinScreen.
            Achievements(all: true);
            var city = Play.Show(fx, new City(fx.Settings));
            OntarioBoss(city);
            fx.Run(() =>
            {
                // Ten suicide pigs are added in the boss fight. Within five updates the level must
                // end with a win.
                for (int i = 0; i < 10; i++)
                    city.addSuicide(20, 400);
            });

            Play.Steps(fx, city, 5, done: () => Play.Ended(city));
            Assert.IsType<WinScreen>(fx.Screens().Last());
        }

        /// <summary>Each step the player, kept alive, fires one volley level across at the boss's height.</summary>
        static Action<GameTime> ShootAcross(Level level, int y, int mode)
        {
            var p = level.players[0];
            return t =>
            {
                // Pigs are killed and health is restored on every step, so only the boss is hit
                // and the player survives the whole fight.
                Play.KillPigs(level);
                p.health = 100;
                p.fireMode = mode;
                p.position = new Vector2(50, y);
                p.aimer.Position = new Vector2(1300, y + 55);
                p.fireBullet(t);
            };
        }

        /// <summary>Skips Saskatchewan's waves; its next update brings the boss on.</summary>
        Prarie SaskatchewanBoss()
        {
            var sk = Play.Show(fx, new Prarie(fx.Settings));
            fx.Run(() =>
            {
                // Waves 0 to 7 are marked done, and pigs are cleared so no ordinary pig is left
                // over.
                for (int i = 0; i < 8; i++)
                    sk.wave[i] = true;
                sk.levelTime = 204001;
                sk.pigs.Clear();
            });
            return sk;
        }

        [Fact]
        public void EverySecondDrunkPigThatReachesTheSaskatchewanBossRaisesItsDefense()
        {
            var sk = SaskatchewanBoss();
            // This one update brings the boss on, so the boss field can be read afterwards.
            Play.Steps(fx, sk, 1);
            var boss = fx.Run(() => Ui.Field<Pigs.Enemies.PrairieBoss>(sk, "boss"));
            for (int i = 0; i < 4; i++)
            {
                fx.Run(() =>
                {
                    sk.pigs.Clear();
                    sk.addDrunk(0, 300);
                    // Each drunk pig starts 40 px inside the boss and must be gone after one
                    // update.
                    sk.pigs[0].position = boss.position + new Vector2(40, 40);
                });
                Play.Steps(fx, sk, 1, each: t => sk.players[0].health = 100);
                Assert.False(fx.Run(() => sk.pigs[0].active));
            }
            // Four drunk pigs reach the boss and defense ends at 5.
            Assert.Equal(5, boss.defense);
        }

        [Fact]
        public void SaskatchewanIsWonByShootingDownTheBossAndFirstShowsTheNoEscapeAchievement()
        {
            // Achievements are cleared, so the win is expected to show the no-escape popup first.
            Achievements(all: false);
            var sk = SaskatchewanBoss();

            var p = fx.Run(() => sk.players[0]);
            // With the score at zero, the later check of at least 10000 can only come from the
            // boss fight.
            fx.Run(() => p.score = 0);

            // The boss's 10000 comes as it dies; a drunk pig still out then holds the win back.
            Play.Steps(fx, sk, 600, 200, ShootAcross(sk, 380, 1), () => Ui.Field<bool>(sk, "bossDead"));
            Assert.True(p.score >= 10000);
            // Bullets are cleared so the added drunk pig is not shot. While it is out, three
            // updates must not end the level.
            fx.Run(() => { p.bullets.Clear(); sk.addDrunk(100, 150); });
            Play.Steps(fx, sk, 3, each: t => p.health = 100);
            Assert.False(Play.Ended(sk));

            // Once pigs are killed the level ends, and the no-escape achievement popup must be on
            // top, already earned.
            Play.Steps(fx, sk, 5, each: t => Play.KillPigs(sk), done: () => Play.Ended(sk));
            Assert.IsType<AcheiveWinScreen>(fx.Screens().Last());
            Assert.True(fx.Settings.achievements.skNoEscape.achived);
        }

        [Fact]
        public void BritishColumbiaIsPlayedThroughItsWavesAndWonIntoTheBcHighScores()
        {
            Achievements(all: true);
            var bc = Play.Show(fx, new Mountain(fx.Settings));
            var p = fx.Run(() => bc.players[0]);

            // Updates of 500 ms run with pigs killed and the player kept alive until wave 9
            // starts, by which time levelTime must be past 90000.
            Play.Steps(fx, bc, 400, 500, t => { Play.KillPigs(bc); p.health = 100; }, () => bc.wave[9]);
            Assert.True(bc.levelTime > 90000);
            // A score this large is placed in the table, so the check below can find it.
            fx.Run(() => p.score = 5000000);
            Play.Steps(fx, bc, 600, 200, ShootAcross(bc, 300, 0), () => Play.Ended(bc));

            var win = Assert.IsType<WinScreen>(fx.Screens().Last());
            // Enter chooses Save, which must add the score to the British Columbia table and not
            // to Ontario's.
            Assert.Contains("Save", Play.Entries(win));
            fx.Press(win, Keys.Enter);
            Assert.Contains(fx.Settings.hs.bcScore, e => e.score >= 5000000);
            Assert.DoesNotContain(fx.Settings.hs.ontScore, e => e.score >= 5000000);
        }

        [Fact]
        public void DemoIsWonOnceAllItsWavesAreClearedWithNoHighScoreToSave()
        {
            var demo = Play.Show(fx, new DemoLevel(fx.Settings));
            var p = fx.Run(() => demo.players[0]);
            // Even with a large score, the demo's win screen must offer only Main Menu, with no
            // Save entry.
            fx.Run(() => p.score = 9000000);

            Play.Steps(fx, demo, 200, 500, t => { Play.KillPigs(demo); p.health = 100; }, () => Play.Ended(demo));
            var win = Assert.IsType<WinScreen>(fx.Screens().Last());
            Assert.True(demo.levelTime > 39000);
            Assert.Equal(new[] { "Main Menu" }, Play.Entries(win));
        }

        [Fact]
        public void SurvivalSendsTheNextBiggerWaveOnlyOnceTheCurrentOneIsCleared()
        {
            var sur = Play.Show(fx, new Survival(fx.Settings));
            // Runs until the first pigs appear. Wave 1 holds 4 pigs.
            Play.Steps(fx, sur, 100, 500, done: () => sur.pigs.Count > 0);
            Assert.Equal(1, sur.CurWave);
            Assert.Equal(4, fx.Run(() => sur.pigs.Count));

            // Three more updates with those pigs still out must not advance the wave.
            Play.Steps(fx, sur, 3);
            Assert.Equal(1, sur.CurWave);

            // Once the pigs are killed, wave 2 arrives with 5 pigs.
            Play.Steps(fx, sur, 5, each: t => Play.KillPigs(sur), done: () => sur.CurWave > 1);
            Assert.Equal(2, sur.CurWave);
            Assert.Equal(5, fx.Run(() => sur.pigs.Count));
        }

        [Fact]
        public void SurvivalLostPastWave25ShowsItsAchievementThenGameOverIntoTheSurvivalHighScores()
        {
            Achievements(all: false);
            var sur = Play.Show(fx, new Survival(fx.Settings));
            var p = fx.Run(() => sur.players[0]);
            // Waves are cleared by killing pigs every update until wave 26 begins, which puts the
            // run past wave 25.
            Play.Steps(fx, sur, 200, 500, t => { Play.KillPigs(sur); p.health = 100; }, () => sur.CurWave == 26);
            Assert.Equal(26, sur.CurWave);
            fx.Run(() => p.score = 7000000);

            // Dying until the player is no longer alive must first show the wave-25 achievement
            // popup, with no GameOverScreen yet.
            Play.Steps(fx, sur, 40, each: t => p.health = -1, done: () => !p.alive);
            var screens = fx.Screens();
            var popup = Assert.IsType<AcheiveWinScreen>(screens.Last());
            Assert.DoesNotContain(screens, s => s is GameOverScreen);
            Assert.True(fx.Settings.achievements.sur25.achived);

            fx.Press(popup, Keys.Enter);
            // After the popup is dismissed, sixty frames let the GameOverScreen come up. Choosing
            // its first entry must save the score into the Survival table.
            fx.Frames(60);
            var over = Assert.IsType<GameOverScreen>(fx.Screens().Last());
            fx.Press(over, Keys.Enter);
            Assert.Contains(fx.Settings.hs.surScore, e => e.score >= 7000000);
        }

        [Fact]
        public void SurvivalEndingAtWave25ItselfEarnsNoWave25Achievement()
        {
            Achievements(all: false);
            var sur = Play.Show(fx, new Survival(fx.Settings));
            fx.Run(() =>
            {
                // Ending directly at wave 25 gives a game over, but the wave-25 achievement is
                // still not earned.
                sur.CurWave = 25;
                sur.doEndGame(false);
            });
            Assert.IsType<GameOverScreen>(fx.Screens().Last());
            Assert.False(fx.Settings.achievements.sur25.achived);
        }
    }
}
