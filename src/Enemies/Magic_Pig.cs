/*
 * Defines a pig enemy that teleports away from nearby players and periodically turns the pigs
 * around it into ghosts. When it is the first magic pig in the pig list, it also herds certain
 * other pigs toward its own rows. magicUpdate is the per-frame entry point: it fades the sprite
 * when shouldGhost is set, runs the shrink-and-grow teleport animation, and otherwise calls doAI
 * unless avoidScenery returns true. doAI picks a free destination and sets teleporting, which
 * hands control back to magicUpdate until the pig lands at teleportTo. Draw reads the same
 * teleporting, scale and frameCount state to render one or two scaled copies of the current
 * 124-pixel-wide sheet frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Pigs.Weapons;
using pigs;

namespace Pigs.Enemies
{
    class Magic_Pig : Pig
    {
        /// <summary>
        /// Destination chosen by doAI; position jumps here when the teleport animation in
        /// magicUpdate completes.
        /// </summary>
        public Vector2 teleportTo;
        /// <summary>
        /// While true, magicUpdate skips doAI and runs the teleport animation, and Draw renders two
        /// copies of the sprite.
        /// </summary>
        public bool teleporting;
        /// <summary>
        /// Size of the copy drawn at teleportTo during a teleport, from 0 to 1; the copy at the old
        /// position is drawn at 1 minus this.
        /// </summary>
        private float scale;
        int frameCount = 0;
        /// <summary>
        /// Width in pixels of one animation frame in the sprite sheet; frame n starts at X = 124 *
        /// n.
        /// </summary>
        int frameSkipX = 124;
        /// <summary>
        /// Counts down once per doAI call; reaching 0 triggers the ghosting pass and a reset to
        /// 200.
        /// </summary>
        public int timer;

        public Texture2D magicPigTexture;

        /// <summary>
        /// Calls since the last frame change; the frame advances once this exceeds animationMax.
        /// </summary>
        private int animationCount;
        private int animationMax;
        Rectangle source;


        /// <summary>
        /// Health scales with player count, so 3 players give 9. Damage is 15 for one player, 20
        /// for two to four, and 30 for any other count.
        /// </summary>
        public Magic_Pig(Texture2D texture, Vector2 position, int numPlayers)
            : base(texture, position)
        {
            START_HEALTH = 3;
            START_DAMAGE = 10;
            START_SPEED = 2;
            VALUE = 200;
            this.position = position;
            this.magicPigTexture = texture;
            active = true;
            health = START_HEALTH * numPlayers;
            if (numPlayers == 1)
            {
                damage = START_DAMAGE + 5;
            }
            else if (numPlayers > 1 && numPlayers < 5)
            {
                damage = START_DAMAGE + 10;
            }
            else
            {
                damage = START_DAMAGE * 3;
            }
            
            speed = START_SPEED;
            value = VALUE;
            effect = SpriteEffects.None;
            ID = "magic";
            teleporting = false;
            scale = 1f;
            timer = 100;
            lead = false;
            buff = false;
            escaped = false;
            hitByFlame = false;
            ghost = false;
            shouldEatSlop = true;

            this.frameCount = 1;
            this.animationCount = 0;

            this.animationMax = 3;

            // Starts on frame 1: the source rectangle begins at X 124 and spans the full texture
            // height, and the collision rectangle and color map take its size.
            source = new Rectangle(this.frameSkipX * this.frameCount, 0, this.frameSkipX, this.texture.Height);
            this.rectangle = new Rectangle((int)position.X, (int)position.Y, source.Width, source.Height);
            this.colorMap = new Color[source.Width * source.Height];
            // Copies the pixels of that one frame into colorMap, which holds width times height
            // entries.
            this.texture.GetData(0, source, colorMap, 0, source.Width * source.Height);
        }

      

        /// <summary>
        /// Runs one step of behaviour. magicUpdate calls it only when not teleporting and when
        /// avoidScenery returned false, so the timer and movement advance only on those frames.
        /// </summary>
        public void doAI(List<Scenery> obstacles, List<Player> players, GameTime time, List<Pig> pigs, bool steelPigPresent)
        {

            // The lead buff is applied once, because buff stays true afterwards. Once set, buff
            // also makes each later ghosting pass add 3 health to every ghosted pig.
            if (lead && !buff)
            {
                health *= 2;
                damage *= 2;
                buff = true;
            }

            //stop pig from suiciding on oncoming pigs
            avoidSuicide(pigs, obstacles); 

            //Teleport to a location
            foreach (Player p in players)
            {
                // Trigger radius is the player width plus a fifth of the texture width plus 100
                // divided by the player count, in integer math. For example, width 60, texture
                // width 620 and 2 players give 60 + 124 + 50 = 234 pixels. Only the first player
                // found in range triggers, because of the break below.
                if (Math.Abs(Vector2.Distance(p.center(), center())) < (p.rectangle.Width + (texture.Width / 5) + (100 / players.Count)))
                {
                    //Get random position
                    Random random = new Random(time.TotalGameTime.Seconds);

                    teleporting = true;

                    // Random.Next excludes its upper bound, so X lands in 500 to 999 and Y in 30
                    // to 767.
                    teleportTo = new Vector2(random.Next(500, 1000), random.Next(30, 768));
                    
                    // The pig is moved temporarily so checkCollision tests its rectangle at the
                    // candidate spot. The loop ends once a full pass over the obstacles finds no
                    // hit; with no obstacles it ends after one pass.
                    Vector2 temp = position;
                    position = teleportTo;
                    bool noTeleportObstacle = false;
                    while (!noTeleportObstacle)
                    {
                        // The pig itself is tested at the destination; a hit picks another one.
                        noTeleportObstacle = true;
                        rectangle = new Rectangle((int)position.X, (int)position.Y, source.Width, source.Height);
                        foreach (Scenery obstacle in obstacles)
                        {
                            if (checkCollision(obstacle))
                            {
                                teleportTo = new Vector2(random.Next(500, 1000), random.Next(30,768));
                                position = teleportTo;
                                noTeleportObstacle = false;
                                break;
                            }
                        }
                    }
                    // Restoring the old position keeps the pig in place; magicUpdate moves it to
                    // teleportTo only when the grow animation finishes.
                    position = temp;
                    rectangle = new Rectangle((int)position.X, (int)position.Y, source.Width, source.Height);
                    break;
                }
            }

            

            // Fallback target for followSteel; it is replaced by the last pig with ID steel found
            // in the loop below.
            SteelPig steelPig = new SteelPig(texture, position);
            // magicOrder ends as 1 only when this is the first magic pig in the list. If another
            // magic pig comes first, magicOrder is 2 and this pig steers no one.
            int magicOrder = 0;

            foreach (Pig pig in pigs)
            {
                if (pig.ID.Equals("magic"))
                {
                    if (pig == this && magicOrder == 0)
                    {
                        magicOrder = 1;
                    }
                    else if (magicOrder == 1)
                    {
                        continue;
                    }
                    else
                    {
                        magicOrder = 2;
                    }
                }
            }

            foreach (Pig pig in pigs)
            {
                if (pig.ID.Equals("steel"))
                {
                    steelPig = (SteelPig)pig;
                }
                if (magicOrder == 1)
                {
                    if (!pig.ghost)
                    {
                        if (steelPigPresent)
                        {
                            //Space out certain pigs
                            if (pig.ID.Equals("leader") || pig.ID.Equals("ninja"))
                            {
                                // A pig more than 200 pixels left of this one loses 0.1 speed per
                                // call while its speed is above -1. It therefore bottoms out just
                                // under -1; for example, -0.95 becomes -1.05.
                                if ((this.position.X - pig.position.X) > 200 && pig.speed > -1)
                                {
                                    pig.speed -= .1f;
                                }

                                // A pig more than 100 pixels above this one (smaller Y) is nudged
                                // down 3 pixels, and one more than 100 below is nudged up. Each
                                // nudge happens only when ObstacleMove reports none for that
                                // direction.
                                if (this.position.Y - pig.position.Y > 100)
                                {
                                    if (pig.ObstacleMove(obstacles, "down", pig.position).Equals("none"))
                                    {
                                        pig.position.Y += 3;
                                    }
                                    
                                }
                                else if (this.position.Y - pig.position.Y < -100 )
                                {
                                    if (pig.ObstacleMove(obstacles, "up", pig.position).Equals("none"))
                                    {
                                        pig.position.Y -= 3;
                                    }
                                }
                            }

                        }
                        else
                        {
                            //Non-ghost pigs move at normal speed
                            if (speed < START_SPEED)
                            {
                                // This raises the magic pig's own speed by 0.1 for each steered
                                // pig, until it reaches START_SPEED.
                                speed += .1f;
                            }
                            // Without a steel pig, basic pigs are steered as well, with the same
                            // 200 and 100 pixel thresholds.
                            if ((pig.ID.Equals("leader") || pig.ID.Equals("ninja")) || pig.ID.Equals("basic"))
                            {
                                if ((this.position.X - pig.position.X) > 200 && pig.speed > -1)
                                {
                                    pig.speed -= .1f;
                                }

                                if (this.position.Y - pig.position.Y > 100)
                                {
                                    if (pig.ObstacleMove(obstacles, "down", pig.position).Equals("none"))
                                    {
                                        pig.position.Y += 3;
                                    }
                                    
                                }
                                else if (this.position.Y - pig.position.Y < -100)
                                {
                                    if (pig.ObstacleMove(obstacles, "up", pig.position).Equals("none"))
                                    {
                                        pig.position.Y -= 3;
                                    }
                                }
                            }
                        }
                    }
                }

                //Makes every Pig in range a ghost
                if (timer == 0)
                {
                    // Every pig within 300 pixels is ghosted, including this one if it is in the
                    // list, since its distance to itself is 0.
                    if (Vector2.Distance(this.position, pig.position) < 300)
                    {
                        pig.makeGhost();
                        pig.ghost = true;
                        if (buff)
                        {
                            pig.health += 3;
                        }
                    }
                }
            }


            // With a steel pig present this pig follows it; otherwise it goes back to eating slop
            // and calls gohome.
            if (steelPigPresent)
            {
                followSteel(steelPig);
            }
            else
            {
                shouldEatSlop = true;
                this.gohome(obstacles);
            }

            // The timer starts at 100, so the first pass runs on the 101st doAI call. It then
            // resets to 200 and the decrement below leaves 199, giving a pass every 200 calls.
            if (timer == 0)
            {
                timer = 200;
            }

            timer--;
            if (health <= 0)
            {
                active = false;
            }

            // Each doAI call moves the pig left by speed pixels, or right when speed is negative.
            position.X -= speed;
        }

        /// <summary>
        /// The rectangle is rebuilt and the animation advanced on every call, whichever branch
        /// runs.
        /// </summary>
        public override void magicUpdate(GameTime gameTime, List<Scenery> obstacles, List<Player> players, List<Pig> pigs, bool steelPigPresent)
        {
            if (shouldGhost)
            {
                // Alpha drops by 3 per frame while above 70, so starting from 255 it stops at 69
                // after 62 frames.
                if (color.A > 70)
                {
                    this.color.A -= 1;
                    this.color.A -= 1;
                    this.color.A -= 1;
                }
            }
           

            if (teleporting)
            {
                // A scale of exactly 1 marks the start of a teleport, so the grow restarts from 0.
                // At 0.05 per frame, the animation takes about 20 frames.
                if (scale == 1)
                    scale = 0;

                scale += .05f;
                if (scale >= 1.0)
                {
                    scale = 1f;
                    this.teleporting = false;
                    // On landing, the pig takes the destination position and doAI resumes on the
                    // next frame.
                    this.position = this.teleportTo;

                }
            }
            else
            {
                if (!this.avoidScenery(obstacles))
                    this.doAI(obstacles, players, gameTime, pigs, steelPigPresent);
            }

            this.rectangle = new Rectangle((int)position.X, (int)position.Y, source.Width, source.Height);
            this.UpdateAnimation();
        }

        /// <summary>
        /// Advances one frame every fourth call, because animationCount must exceed 3, and cycles
        /// through frames 0 to 4. Draw reads frameCount to pick the sheet region.
        /// </summary>
        public void UpdateAnimation()
        {
            animationCount++;

            if (animationCount > animationMax)
            {
                animationCount = 0;
                frameCount++;

                if (frameCount == 5)
                {
                    frameCount = 0;

                }
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (this.teleporting)
            {
                source.X = this.frameSkipX * this.frameCount;
                // During a teleport, the copy at the old position shrinks as the copy at
                // teleportTo grows, since their scales add up to 1.
                spriteBatch.Draw(texture, position, source, color, 0f, Vector2.Zero, 1f - scale, effect, 0f);
                spriteBatch.Draw(texture, teleportTo, source, color, 0f, Vector2.Zero, scale, effect, 0f);
            }
            else
            {
                source.X = this.frameSkipX * this.frameCount;
                spriteBatch.Draw(texture, position, source, color, 0f, Vector2.Zero, 1f, effect, 0f);
            }
        }
    }
}
