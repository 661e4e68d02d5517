/*
 * Runs the player character: it reads mouse, gamepad or keyboard input to move the player and its
 * crosshair, and fires bullets, three-way spreads, bombs or flames toward the crosshair. It also
 * owns the lists of those projectiles and their explosions. The input overloads only move and
 * fire. finishUpdate then explodes due bombs, recomputes accuracy, clamps player and crosshair to
 * the bounds from setBounds, aims the held Man sprite and steps the walk animation. updateBullets,
 * removeOldBullets, drawBullets and Draw handle the projectiles. Initialize must run first, since
 * it loads content and creates the lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Pigs.Weapons;

namespace pigs
{
    public class Player : DynamicObject
    {
        public CrossHair aimer;
        public Man man;

        public float playerSpeed;
        public Texture2D bulletTexture, flameTexture, manTexture, bombTexture, explosionTexture;
        SoundEffect laserSound;

        int animationCount, animationMax;
        /// <summary>
        /// Each walk frame is 89 pixels wide in the body texture; frameCount picks which one source
        /// shows.
        /// </summary>
        int frameCount = 0, frameSkipX = 89;
        Rectangle source;

        /// <summary>
        /// accuracy is the whole percentage of shotsFired that became pigsHit. It stays 100 until a
        /// shot is counted.
        /// </summary>
        public int score, accuracy;
        public List<Bullet> bullets;
        public List<Flame> flames;
        public List<Bomb> bombs;
        public List<Explosion> explosions;
        public int pigsHit, shotsFired;
        public Boolean visible;
        Boolean autoFire;

        /// <summary>
        /// fireMode picks the weapon in fireBullet: 0 is one bullet, 1 three bullets, 2 a bomb, 3
        /// three flames. Any other value creates nothing but still restarts the cooldown.
        /// </summary>
        public int fireMode;

        /// <summary>
        /// minShootTime is the cooldown between shots, compared against prevShootTime in total game
        /// time.
        /// </summary>
        public TimeSpan minShootTime, prevShootTime, prevSlopTime, minSlopTime;
        /// <summary>
        /// Movement bounds for player and crosshair, set only through setBounds; removeOldBullets
        /// also reads XMAX and YMAX.
        /// </summary>
        private int XMIN, XMAX, YMIN, YMAX;
        public Boolean alive;
        float damageMultiplier;
        public Boolean reset = false;
        public TimeSpan resetTimer;

        Boolean playSound;
        public Boolean notHit;

        public Player(Texture2D texture, Vector2 position)
            : base(texture, position)
        {

        }

        /// <summary>
        /// damageFactor scales every hit in applyDamage. speed multiplies the 3-pixel base step, so
        /// speed 2 moves the player 6 pixels per update.
        /// </summary>
        public void Initialize(Texture2D aimerTexture, Vector2 aimerPosition, ContentManager content, float damageFactor, float speed, Boolean sound)
        {
            laserSound = content.Load<SoundEffect>("sounds/mp5");
            bulletTexture = content.Load<Texture2D>("weapons/bullet");
            flameTexture = content.Load<Texture2D>("weapons/fireball");
            manTexture = content.Load<Texture2D>("player/man");
            bombTexture = content.Load<Texture2D>("weapons/bomb2");
            explosionTexture = content.Load<Texture2D>("weapons/explosion");
            playSound = sound;

            frameCount = 1;
            animationCount = 0;
            animationMax = 6;
            health = 100;
            playerSpeed = 3f * speed;
            damage = 100;

            score = 0;
            visible = true;

            damageMultiplier = damageFactor;

            // The first source rectangle shows frame 1, at x 89. colorMap is filled with that
            // frame's pixels so it matches what is drawn.
            source = new Rectangle(frameSkipX * frameCount, 0, frameSkipX, texture.Height);
            colorMap = new Color[source.Width * source.Height];
            texture.GetData<Color>(0, source, colorMap, 0, source.Width * source.Height);

            rectangle = new Rectangle((int)position.X, (int)position.Y, source.Width, texture.Height);

            aimer = new CrossHair();
            aimer.Initialize(aimerTexture, aimerPosition);

            man = new Man();
            man.Initialize(manTexture, new Vector2(144, 151), 25);

           
            bullets = new List<Bullet>();
            bombs = new List<Bomb>();
            flames = new List<Flame>();

            explosions = new List<Explosion>();

            minShootTime = TimeSpan.FromSeconds(.15);
            minSlopTime = TimeSpan.FromSeconds(3.5);
            // Starting at minus minSlopTime puts prevSlopTime one full interval before game time
            // zero.
            prevSlopTime = -minSlopTime;

            autoFire = false;
            fireMode = 0;

            pigsHit = 0;
            shotsFired = 0;
            accuracy = 100;

            active = true;
            alive = true;

            notHit = true;
        }

        /// <summary>
        /// Puts the crosshair's top-left corner on the cursor and fires while the left button is
        /// held; the player itself is not moved here.
        /// </summary>
        public void Update(MouseState mouse, GameTime gametime)
        {
            aimer.Position = new Vector2(mouse.X, mouse.Y);

            if (mouse.LeftButton == ButtonState.Pressed)
            {
                fireBullet(gametime);
            }


        }

        /// <summary>
        /// finishUpdate keeps whole sprites inside these edges by subtracting each sprite's width
        /// and height from the maxima.
        /// </summary>
        public void setBounds(int minX, int maxX, int minY, int maxY)
        {
            XMAX = maxX;
            XMIN = minX;
            YMAX = maxY;
            YMIN = minY;
        }

        /// <summary>
        /// The left stick moves the player by up to playerSpeed per update, with Y inverted into
        /// screen space; the right stick moves the crosshair.
        /// </summary>
        public void Update(GameTime time, GamePadState currentGamePadState, GamePadState prevGamePadState, GameSettings settings)
        {
            playSound = settings.playSound;
            position.X += currentGamePadState.ThumbSticks.Left.X * playerSpeed;
            position.Y -= currentGamePadState.ThumbSticks.Left.Y * playerSpeed;
            aimer.Update(currentGamePadState);

            //Change fire mode
            if (currentGamePadState.IsButtonDown(Buttons.X) && !prevGamePadState.IsButtonDown(Buttons.X))
            {
                // Toggling only when X goes from up to down means holding it flips autoFire once,
                // not every update.
                if (autoFire == true)
                {
                    autoFire = false;
                }
                else
                {
                    autoFire = true;
                }

            }
            // With autoFire on, fireBullet is called every update and its cooldown alone paces the
            // shots.
            if (currentGamePadState.IsButtonDown(Buttons.RightTrigger) || autoFire)
            {
                fireBullet(time);
            }
        }

        public void Update(GameTime time, KeyboardState currentKeyboardState, KeyboardState prevKeyboardState, GameSettings settings)
        {
            playSound = settings.playSound;
            // K toggles autoFire on its press edge, as X does on the gamepad.
            if (currentKeyboardState.IsKeyDown(Keys.K) && !prevKeyboardState.IsKeyDown(Keys.K))
            {

                if (autoFire == true)
                {
                    autoFire = false;
                }
                else
                {
                    autoFire = true;
                }

            }
            if (currentKeyboardState.IsKeyDown(Keys.A))
            {
                position.X -= playerSpeed;
                // A and D add to animationCount on top of UpdateAnimation's own step. If
                // finishUpdate runs once per keyboard update, holding D raises the count by 2 per
                // frame, so the walk frame changes every 4 calls instead of 7. W and S do not add.
                animationCount += 1;
            }
            if (currentKeyboardState.IsKeyDown(Keys.D))
            {
                position.X += playerSpeed;
                animationCount += 1;
            }
            if (currentKeyboardState.IsKeyDown(Keys.S))
            {
                position.Y += playerSpeed;
            }
            if (currentKeyboardState.IsKeyDown(Keys.W))
            {
                position.Y -= playerSpeed;
            }

            // The arrow keys move the crosshair while WASD moves the player.
            aimer.Update(currentKeyboardState);

            if (currentKeyboardState.IsKeyDown(Keys.Space) || autoFire)
            {
                fireBullet(time);
            }


        }

        public void finishUpdate(GameTime time)
        {
            // Bombs whose timer is at or below zero are exploded here. ExplodeBomb only marks them
            // inactive and removeOldBullets removes them later, so the bombs list is not changed
            // during this loop.
            foreach (Bomb bomb in bombs)
            {
                if (bomb.timer <= 0)
                {
                    ExplodeBomb(bomb);
                }
            }

            if (shotsFired > 0)
            {
                // Integer arithmetic: 7 hits out of 20 shots gives 700 / 20 = 35.
                accuracy = (100 * pigsHit) / shotsFired;
            }
            // This rectangle only supplies the current width and height for the clamps; it is
            // rebuilt below from the clamped position.
            rectangle = new Rectangle((int)position.X, (int)position.Y, source.Width, texture.Height);
            // Clamping keeps the whole sprite in bounds: with XMIN 0, XMAX 800 and an 89-pixel
            // body, X stays within 0 to 711.
            position.X = MathHelper.Clamp(position.X, XMIN, XMAX - rectangle.Width);
            position.Y = MathHelper.Clamp(position.Y, YMIN, YMAX - rectangle.Height);
            aimer.Position.X = MathHelper.Clamp(aimer.Position.X, XMIN, XMAX - aimer.Width);
            aimer.Position.Y = MathHelper.Clamp(aimer.Position.Y, YMIN, YMAX - aimer.Height);

            rectangle = new Rectangle((int)position.X, (int)position.Y, source.Width, source.Height);
            // The held Man is placed 44 and 51 pixels from the body's top-left corner, plus half
            // the Man texture size.
            man.Position.X = position.X + 44 + man.Texture.Width / 2;
            man.Position.Y = position.Y + 51 + man.Texture.Height / 2;

            // The aiming pivot takes the Man's X but half of Height below the player's top for Y.
            Vector2 manCenter = new Vector2(man.Position.X, (Height / 2) + position.Y);
            float deltaX = aimer.Position.X + aimer.Width / 2 - manCenter.X;
            float deltaY = aimer.Position.Y + aimer.Height / 2 - manCenter.Y;
            // Both components are divided by |deltaX| + |deltaY|, so their absolute values sum to
            // 1, and X is kept non-negative. A crosshair 30 right and 10 above gives (0.75,
            // -0.25).
            Vector2 updateDirection = new Vector2(Math.Abs(deltaX) / (Math.Abs(deltaX) + Math.Abs(deltaY)), deltaY / (Math.Abs(deltaX) + Math.Abs(deltaY)));
            // When the crosshair is left of the pivot, Y is negated and the Man flipped
            // horizontally, so the right-facing angle is mirrored. A crosshair 30 left and 10
            // above passes (0.75, 0.25).
            if (deltaX >=0)
            {
                man.Update(updateDirection);
                man.spriteeffect = SpriteEffects.None;
            }
            else
            {
                man.Update(new Vector2(updateDirection.X, -1 * updateDirection.Y));
                man.spriteeffect = SpriteEffects.FlipHorizontally;
            }
           
            UpdateAnimation();
        }


        /// <summary>
        /// Advances every bullet, flame, bomb and explosion one step; finished ones are removed in
        /// removeOldBullets.
        /// </summary>
        public void updateBullets()
        {
            foreach (Bullet bullet in bullets)
            {
                bullet.Update();
            }
            foreach (Flame flame in flames)
            {
                flame.Update();
            }
            foreach (Bomb bomb in bombs)
            {
                bomb.Update();
            }
            foreach (Explosion explosion in explosions)
            {
                explosion.Update();
            }
        }

        /// <summary>
        /// x and y give only a direction, normalised so their absolute values sum to 1: (100, 100)
        /// becomes (0.5, 0.5) and (100, 0) becomes (1, 0).
        /// </summary>
        public void bombAddBullets(int x, int y, Bomb bomb)
        {
            float deltaX = x;
            float deltaY = y;

            Vector2 direction = new Vector2(deltaX / (Math.Abs(deltaX) + Math.Abs(deltaY)), deltaY / (Math.Abs(deltaX) + Math.Abs(deltaY)));
            Bullet newBullet = new Bullet(bulletTexture, bomb.center());
            newBullet.Initialize(direction);
            bullets.Add(newBullet);
        }

        public void ExplodeBomb(Bomb bomb)
        {
            // Replaces the bomb with a 1.3-scale explosion at its center and eight bullets along
            // the four axes and four diagonals.
            Explosion exp = new Explosion(explosionTexture, bomb.center(), 1.3f);
            explosions.Add(exp);
            bombAddBullets(100, 0, bomb);
            bombAddBullets(100, 100, bomb);
            bombAddBullets(0, 100, bomb);
            bombAddBullets(-100, 100, bomb);
            bombAddBullets(-100, 0, bomb);
            bombAddBullets(-100, -100, bomb);
            bombAddBullets(0, -100, bomb);
            bombAddBullets(100, -100, bomb);
            bomb.active = false;
        }

        public void applyDamage(float d)
        {
            // Only Initialize sets notHit back to true.
            notHit = false;
            // A hit of 10 with a damage factor of 1.5 removes 15 health.
            health -= d * damageMultiplier;
        }

        public void fireBullet(GameTime time)
        {
            // A dead player cannot fire, and no cooldown time is recorded.
            if (alive)
            {
                // At most one shot per 0.15 seconds of game time, whichever fireMode is active.
                if (time.TotalGameTime - prevShootTime > minShootTime)
                {
                    // Shots leave from the Man's center, 44 right and 55 down from the body's
                    // top-left corner, plus half the Man texture.
                    Vector2 manCenter = new Vector2(position.X + 44 + man.Texture.Width / 2, position.Y + 55 + man.Texture.Height / 2);
                    float deltaX = aimer.Position.X + aimer.Width / 2 - manCenter.X;
                    float deltaY = aimer.Position.Y + aimer.Height / 2 - manCenter.Y;
                    if (fireMode == 0)
                    {
                        // Divides by |deltaX| + |deltaY| but keeps the sign of X, so the direction
                        // points from the muzzle to the crosshair center.
                        Vector2 direction = new Vector2(deltaX / (Math.Abs(deltaX) + Math.Abs(deltaY)), deltaY / (Math.Abs(deltaX) + Math.Abs(deltaY)));
                        Bullet newBullet = new Bullet(bulletTexture, manCenter);
                        newBullet.Initialize(direction);
                        bullets.Add(newBullet);
                        if (playSound) laserSound.Play();
                        shotsFired += 1;
                    }
                    else
                    {

                        if (fireMode == 1)
                        //Three bullets
                        {
                            Vector2 direction0 = new Vector2(deltaX / (Math.Abs(deltaX) + Math.Abs(deltaY)), deltaY / (Math.Abs(deltaX) + Math.Abs(deltaY)));
                            // Negating the aim angle θ makes the offsets (sin, cos) × 25 equal
                            // (-25 sin θ, 25 cos θ), which is perpendicular to the aim line.
                            double angle0 = Math.Atan2(deltaY, deltaX);
                            angle0 *= (-1);

                            // The side shots aim 25 pixels either side of the crosshair, across
                            // the aim line. Aiming straight right (θ = 0), they target 25 below
                            // and 25 above it.
                            float aimerCenter1x = aimer.Position.X + (float)(Math.Sin(angle0) * 25);
                            float aimerCenter1y = aimer.Position.Y + (float)(Math.Cos(angle0) * 25);
                            float aimerCenter2x = aimer.Position.X - (float)(Math.Sin(angle0) * 25);
                            float aimerCenter2y = aimer.Position.Y - (float)(Math.Cos(angle0) * 25);

                            float deltaX1 = aimerCenter1x + aimer.Width / 2 - manCenter.X;
                            float deltaY1 = aimerCenter1y + aimer.Height / 2 - manCenter.Y;
                            float deltaX2 = aimerCenter2x + aimer.Width / 2 - manCenter.X;
                            float deltaY2 = aimerCenter2y + aimer.Height / 2 - manCenter.Y;

                            Vector2 direction1 = new Vector2(deltaX1 / (Math.Abs(deltaX1) + Math.Abs(deltaY1)), deltaY1 / (Math.Abs(deltaX1) + Math.Abs(deltaY1)));
                            Vector2 direction2 = new Vector2(deltaX2 / (Math.Abs(deltaX2) + Math.Abs(deltaY2)), deltaY2 / (Math.Abs(deltaX2) + Math.Abs(deltaY2)));


                            Bullet newBullet0 = new Bullet(bulletTexture, manCenter);
                            Bullet newBullet1 = new Bullet(bulletTexture, manCenter);
                            Bullet newBullet2 = new Bullet(bulletTexture, manCenter);

                            newBullet0.Initialize(direction0);
                            newBullet1.Initialize(direction1);
                            newBullet2.Initialize(direction2);

                            bullets.Add(newBullet0);
                            bullets.Add(newBullet1);
                            bullets.Add(newBullet2);
                            if (playSound) laserSound.Play();
                            // A spread counts as three shots toward accuracy.
                            shotsFired += 3;
                        }
                        else
                        {
                            if (fireMode == 2)
                                //one bomb
                            {

                                Vector2 direction = new Vector2(deltaX / (Math.Abs(deltaX) + Math.Abs(deltaY)), deltaY / (Math.Abs(deltaX) + Math.Abs(deltaY)));
                                // The bomb is created at the muzzle with the aim direction, and
                                // finishUpdate explodes it once its timer reaches zero or below.
                                // It plays no sound and counts as four shots.
                                Bomb newBomb = new Bomb(bombTexture, manCenter);
                                newBomb.Initialize(direction);
                                bombs.Add(newBomb);
                                shotsFired += 4;
                            }
                            else
                            {
                                if (fireMode == 3)
                                    //Three flames
                                {
                                    // The same perpendicular 25-pixel spread as fireMode 1, but
                                    // with flames, no sound, and three shots counted.
                                    Vector2 direction0 = new Vector2(deltaX / (Math.Abs(deltaX) + Math.Abs(deltaY)), deltaY / (Math.Abs(deltaX) + Math.Abs(deltaY)));
                                    double angle0 = Math.Atan2(deltaY, deltaX);
                                    angle0 *= (-1);

                                    float aimerCenter1x = aimer.Position.X + (float)(Math.Sin(angle0) * 25);
                                    float aimerCenter1y = aimer.Position.Y + (float)(Math.Cos(angle0) * 25);
                                    float aimerCenter2x = aimer.Position.X - (float)(Math.Sin(angle0) * 25);
                                    float aimerCenter2y = aimer.Position.Y - (float)(Math.Cos(angle0) * 25);

                                    float deltaX1 = aimerCenter1x + aimer.Width / 2 - manCenter.X;
                                    float deltaY1 = aimerCenter1y + aimer.Height / 2 - manCenter.Y;
                                    float deltaX2 = aimerCenter2x + aimer.Width / 2 - manCenter.X;
                                    float deltaY2 = aimerCenter2y + aimer.Height / 2 - manCenter.Y;

                                    Vector2 direction1 = new Vector2(deltaX1 / (Math.Abs(deltaX1) + Math.Abs(deltaY1)), deltaY1 / (Math.Abs(deltaX1) + Math.Abs(deltaY1)));
                                    Vector2 direction2 = new Vector2(deltaX2 / (Math.Abs(deltaX2) + Math.Abs(deltaY2)), deltaY2 / (Math.Abs(deltaX2) + Math.Abs(deltaY2)));

                                    Flame newFlame0 = new Flame(flameTexture, manCenter);
                                    Flame newFlame1 = new Flame(flameTexture, manCenter);
                                    Flame newFlame2 = new Flame(flameTexture, manCenter);

                                    newFlame0.Initialize(direction0);
                                    newFlame1.Initialize(direction1);
                                    newFlame2.Initialize(direction2);

                                    flames.Add(newFlame0);
                                    flames.Add(newFlame1);
                                    flames.Add(newFlame2);
                                    shotsFired += 3;
                                }
                            }
                        }
                    }
                    // The cooldown restarts after any attempt that passed it, even for a fireMode
                    // that creates nothing.
                    prevShootTime = time.TotalGameTime;
                }
            }
        }

        /// <summary>
        /// Flames are drawn in Draw, not here, so both methods are needed to show every projectile.
        /// </summary>
        public void drawBullets(SpriteBatch spriteBatch)
        {
            foreach (Bullet bullet in bullets)
            {
                bullet.Draw(spriteBatch);
            }
            foreach (Bomb bomb in bombs)
            {
                bomb.Draw(spriteBatch);
            }
            foreach (Explosion exp in explosions)
            {
                exp.Draw(spriteBatch);
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (alive)
            {

                // visible hides the body and Man but not the crosshair. Once alive is false, only
                // flames are still drawn here.
                if (visible)
                {
                    spriteBatch.Draw(texture, rectangle, source, Color.White);
                    man.Draw(spriteBatch);
                }
                aimer.Draw(spriteBatch);
            }
            foreach (Flame flame in flames)
            {
                flame.Draw(spriteBatch);
            }
        }

        public void UpdateAnimation()
        {
            animationCount += 1;
            // With animationMax 6 the frame steps when the count reaches 7. Frames cycle 0 to 3,
            // so source.X runs 0, 89, 178, 267.
            if (animationCount > animationMax)
            {
                animationCount = 0;
                frameCount += 1;
                if (frameCount == 4)
                {
                    frameCount = 0;
                }
                source.X = frameSkipX * frameCount;
                // colorMap is reloaded whenever the frame changes, so it holds the pixels of the
                // frame now shown.
                colorMap = new Color[source.Width * source.Height];
                texture.GetData<Color>(0, source, colorMap, 0, source.Width * source.Height);

            }
        }

        public void removeOldBullets()
        {
            for (int i = 0; i < bullets.Count; i++)
            {
                // A bullet is dropped when inactive or outside 0 to XMAX and 0 to YMAX; the lower
                // edges are 0, not XMIN or YMIN.
                if (bullets[i].active == false || bullets[i].position.X < 0 || bullets[i].position.X > XMAX || bullets[i].position.Y < 0 || bullets[i].position.Y > YMAX)
                {
                    bullets.RemoveAt(i);
                }
            }
            for (int i = 0; i < flames.Count; i++)
            {
                if (flames[i].active == false)
                {
                    flames.RemoveAt(i);
                }
            }
            for (int i = 0; i < bombs.Count; i++)
            {
                // Bombs and explosions are removed only from the front of their lists, so a
                // finished one behind an active one stays until those ahead of it are gone.
                if (bombs.Count > 0 && bombs.First().active == false)
                {
                    bombs.RemoveAt(0);
                }
            }
            for (int i = 0; i < explosions.Count; i++)
            {
                if (explosions.Count > 0 && explosions.First().active == false)
                {
                    explosions.RemoveAt(0);
                }
            }

        }
    }
}
