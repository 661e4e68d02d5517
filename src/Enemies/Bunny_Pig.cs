/*
 * Moves a bunny enemy that alternates short scouting legs toward random nearby points with waiting
 * periods, or follows a given pig instead of scouting. Each update first fades the sprite while
 * ghosting. A non-leading bunny is then either nudged off scenery or run through doAI, while a
 * leading one always runs doAI. After that it rebuilds its rectangle and advances a five-frame
 * animation. start, destination, count and spawn carry the scouting state between calls, memory
 * holds the step applied on a tick, and doAI returns true when the spawn countdown runs out and a
 * new lead pig is wanted.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using pigs;

namespace Pigs.Enemies
{
    class Bunny_Pig : Pig
    {

        /// <summary>
        /// End point of the current scouting leg; start (below) is where that leg began, and each
        /// scouting step covers a tenth of the gap between them.
        /// </summary>
        Vector2 destination;
        Vector2 start;


        public Random rand;

       /// <summary>
       /// Scouting steps still to take on the current leg; doAI moves toward destination only while
       /// this is above zero.
       /// </summary>
       public int count;
        /// <summary>
        /// Ticks left before doAI reports that a new lead pig should be spawned; it is counted down
        /// once per tick whenever no scouting step is taken.
        /// </summary>
        public int spawn;
        public float vert;
        public float numPlayers;
        public bool up;
        /// <summary>
        /// Displacement applied on the current tick, overwritten by whichever movement branch of
        /// doAI runs.
        /// </summary>
        public Vector2 memory;
        /// <summary>
        /// Ticks during which doAI only replays memory before real decisions begin; 1 at
        /// construction, so the first call moves one scouting step and returns.
        /// </summary>
        public int aiTimer;
        private int animationCount;
        private int animationMax;
        private Rectangle source;
        int frameCount = 0;
        /// <summary>
        /// Width in pixels of one frame on the sprite sheet; frame n starts at x = 60 * n.
        /// </summary>
        int frameSkipX = 60;

        /// <summary>
        /// Health scales with the player count: 1 player gives 1, 2 players give 2, and any other
        /// count (including 0 or 3+) gives 3.
        /// </summary>
        public Bunny_Pig(Texture2D texture, Vector2 position, float numbPlayers)
            : base(texture, position)
        {
            START_HEALTH = 1;
            START_DAMAGE = 5;
            START_SPEED = 0.5f; 
            VALUE = 15;
            shouldEatSlop = true;
            this.position = position;
            active = true;
            numPlayers = numbPlayers;
            if (numPlayers == 1)
            {
                health = START_HEALTH;
            }
            else if (numPlayers > 1 && numPlayers < 3)
            {
                health = START_HEALTH * 2;
            }
            else
            {
                health = START_HEALTH * 3;
            }
            
            // The multiplier is (numPlayers / 2 + 0.5) truncated: 1 or 2 players give 1 (damage
            // 5), 3 or 4 players give 2 (damage 10).
            damage = START_DAMAGE * ((int)((numPlayers / 2) + .5));
            speed = START_SPEED;
            vertSpeed = 0;
            vert = 0;
            value = VALUE;
            effect = SpriteEffects.None;
            ID = "bunny";
            start = new Vector2(this.position.X, this.position.Y);
            rand = new Random();
            // First leg goes 20 pixels left and a random -50 to 49 pixels vertically; Random.Next
            // excludes the upper bound.
            destination = new Vector2(this.position.X - 20, this.position.Y + rand.Next(-50, 50));
            count = 5;
            lead = false;
            buff = false;
            up = false;
            // spawn = 250 divided by the truncated multiplier: 1 or 2 players give 250 ticks, 3 or
            // 4 players give 125.
            float a = (numPlayers / 2) + .5f;
            if (a == 0)
            {
                a = 1;
            }
            else
            {
                spawn = 250 / (int)a;
            }
            memory = new Vector2(0, 0);
            // A tenth of the first leg, so ten steps of memory cover it; e.g. a destination 20
            // left and 30 down gives steps of (-2, 3).
            memory.X = (destination.X - start.X) / 10;
            memory.Y = (destination.Y - start.Y) / 10;
            aiTimer = 1;

            escaped = false;
            hitByFlame = false;
            ghost = false;

            // Initialize animation member variables
            frameCount=1;  
            animationCount = 0;
            animationMax = 1;

            // Starts on frame 1, so colorMap is filled from the pixel block at x 60 to 119, the
            // full texture height tall.
            source = new Rectangle(frameSkipX * frameCount, 0, 
                                        frameSkipX, this.texture.Height);
            rectangle = new Rectangle((int)position.X, (int)position.Y, source.Width, source.Height);
            colorMap = new Color[source.Width * source.Height];
            this.texture.GetData(0, source, colorMap, 0, source.Width * source.Height);

        }

        /// <summary>
        /// leadPig selects the follow branch, which steers relative to p; otherwise the bunny
        /// scouts, waits, and reports when its spawn countdown has expired.
        /// </summary>
        public bool doAI(List<Scenery> obstacles, List<Pig> pigs, bool leadPig, Pig p)
        {

            if (aiTimer > 0) //only update for aiTimer "ticks" up, where a "tick" is 17 ms
            {
                position += memory;
                aiTimer--;
                return false; 
            }

            // Clamped to zero so later calls skip the replay branch for good.
            aiTimer = 0;

            if (lead && !buff) //if the scouting pig, double it's stats
            {
                health *= 2;
                damage *= 2;
                // buff records that the doubling was applied, so a lead bunny is buffed only once.
                buff = true;
            }

            if (health <= 0) //make sure dead pigs become inactive
            {
                // Execution continues after this, so an inactive bunny still moves for the rest of
                // this tick.
                active = false;
            }

            avoidSuicide(pigs, obstacles); 

            // A scouting step does not return; it also falls through to the leftward drift at the
            // end, so the bunny moves both ways on that tick.
            if(count > 0 && !leadPig) //if we still have scouting steps left and are not following, move towards the destination
            {
                memory.X = (destination.X - start.X) / 10; //these are the points to move to get to the destination
                memory.Y = (destination.Y - start.Y) / 10;
                position.X += memory.X;
                position.Y += memory.Y;
                count--;
            }
            else
            {
                spawn--;
                if (spawn <= 0 && !leadPig) //if we can spawn a new lead pig, spawn it near the passed in pig
                {
                    // Two to four players get the 200-300 range; five get the shortest, 100-200.
                    if(numPlayers == 1)
                    {
                        spawn = rand.Next(300, 400); 
                    }
                    else if(numPlayers > 1 && numPlayers < 5)
                    {
                        spawn = rand.Next(200, 300);
                    }
                    else
                    {
                        spawn = rand.Next(100, 200);
                    }

                    // A buffed bunny waits half as long; e.g. a draw of 250 becomes 125.
                    if (buff)
                    {
                        spawn = spawn / 2;
                    }
                    // New leg of up to ten steps; any retries in the loop below use up steps from
                    // the same count.
                    count = 10;
                    start = position;
                    destination = position;
                    destination.X += rand.Next(-100, 100); //picks a random point to scout out next 
                    destination.Y += rand.Next(-100, 100);
                    // Each retry adds another random offset to the previous destination rather
                    // than starting over, and stops once count reaches zero even if the point is
                    // still blocked or above y = 10.
                    while ((ObstacleMove(obstacles, "avoid", destination) != "none" || destination.Y < 10) && count != 0)
                    {
                        destination.X += rand.Next(-100, 100);
                        destination.Y += rand.Next(-100, 100);
                        count--;
                    }

                    return true; //this creates the lead pig
                }
                else
                {
                    if (leadPig)
                    {
                        Vector2 mt = center();
                        Vector2 pl = p.center();

                        float xTravel = mt.X - pl.X;
                        float yTravel = mt.Y - pl.Y;

                        // Divides by |x| + |y|, so the two parts' absolute values sum to 1 and
                        // point from p toward this bunny; Atan2 then gives that direction's angle.
                        Vector2 heading = new Vector2(xTravel / (Math.Abs(xTravel) + Math.Abs(yTravel)), yTravel / (Math.Abs(xTravel) + Math.Abs(yTravel)));

                        float angleTo = (float)Math.Atan2(heading.Y, heading.X);

                        if (Vector2.Distance(mt, pl) > 125) //if not lead, follow the lead pig as it scouts out a new area to go to
                        {
                            // Beyond 125 pixels the factor -2 reverses the heading, moving 2
                            // pixels per tick toward p.
                            memory.X = (float)Math.Cos(angleTo) * (-2);
                            memory.Y = (float)Math.Sin(angleTo) * (-2);
                            position.X += memory.X;
                            position.Y += memory.Y;
                        }
                        else if (Vector2.Distance(mt, pl) < 75)
                        {
                            // Closer than 75 pixels the bunny backs away from p at 2 pixels per
                            // tick.
                            memory.X = (float)Math.Cos(angleTo) * 2;
                            memory.Y = (float)Math.Sin(angleTo) * 2;
                            position.X += memory.X;
                            position.Y += memory.Y;
                        }
                        else
                        {
                            // Between 75 and 125 pixels the heading is turned a quarter turn and
                            // the bunny moves 5 pixels sideways, circling p.
                            angleTo -= (float)Math.PI / 2;
                            memory.X = (float)Math.Cos(angleTo) * 5;
                            memory.Y = (float)Math.Sin(angleTo) * 5;
                            position.X += memory.X;
                            position.Y += memory.Y;
                        }
                        




                        // The follower's own countdown, decremented above, also triggers a spawn,
                        // with half the ranges used by a scouting bunny.
                        if (spawn <= 0)
                        {

                            if (numPlayers == 1)
                            {
                                spawn = rand.Next(300, 400) / 2;
                            }
                            else if (numPlayers > 1 && numPlayers < 5)
                            {
                                spawn = rand.Next(200, 300) / 2;
                            }
                            else
                            {
                                spawn = rand.Next(100, 200) / 2;
                            }
                            return true;
                        }
                        else
                        {
                            return false;
                        }

                    }
                }
            }
            // Reached after a scouting step or while a non-leading bunny waits: it drifts left by
            // speed and vertically by vertSpeed, which the constructor sets to 0.
            memory.X = speed;
            memory.Y = vertSpeed;
            position.X -= memory.X;
            position.Y += memory.Y;

            return false; //we did not need to spawn a new lead pig
        }

        public override bool bunnyUpdate(GameTime gameTime, List<Scenery> obstacles,
                            List<Pig> pigs, bool leadPig, Pig p)
        {

            // Alpha drops by 3 per update while above 70, so from 255 it stops at 69 after 62
            // updates.
            if (shouldGhost && color.A > 70)
            {
                color.A--;
                color.A--;
                color.A--;
            }
            bool spawnBunny = false;
            if (!leadPig)
            {
                // While avoidScenery returns true, the AI is skipped and the bunny only creeps 0.2
                // pixels left.
                if (!avoidScenery(obstacles))
                {
                    spawnBunny = doAI(obstacles, pigs, leadPig, p);
                }
                else
                {
                    position.X -= 0.2f;
                }
            }
            else
            {
                spawnBunny = doAI(obstacles, pigs, leadPig, p);
            }
            // Rebuilt every update so the rectangle follows whatever movement happened this tick.
            rectangle = new Rectangle((int)position.X, (int)position.Y, source.Width, source.Height);
            UpdateAnimation();
            return spawnBunny;
        }
        public void UpdateAnimation()
        {
            // With animationMax at 1 the frame changes on every second call, cycling through
            // frames 0 to 4.
            animationCount++;
            // Check to see if we need to change frames on the animated sprite
            // sheet
            if (animationCount > animationMax)
            {
                // Reset animation count
                animationCount = 0;

                // Move on to the next animation frame
                frameCount++;
                if (frameCount == 5)
                {
                    frameCount = 0;
                }


            }
        }

        /// <summary>
        /// Draws with color, so ghost fading shows, and always unflipped regardless of the effect
        /// field.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            // Update the source rectangle
            source.X = frameSkipX * frameCount;

            // Draw the sprite
            spriteBatch.Draw(texture, position, source, color,
                       0, new Vector2(0, 0), 1, SpriteEffects.None, 0);
        }


    }
}
