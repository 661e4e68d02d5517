/*
 * Pigs build on DynamicObject by adding behaviour flags and shared steering helpers. Most helpers
 * build Line probes from the pig's top-left position and test them against each Scenery rectangle.
 * They report "top", "bottom" or "none" as strings, which the other helpers compare against.
 * gohome, followSteel, avoidSuicide and avoidScenery move the pig by changing position directly,
 * or adjust speed and shouldEatSlop. The per-type update hooks here are empty defaults, and Draw
 * tints the texture with the pig's color.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Pigs.Weapons;
namespace pigs
{
    public class Pig : DynamicObject
    {
        public bool isInvincible, shouldEatSlop, isEatingSlop, escaped,hitByFlame , ghost;
        public int START_HEALTH, START_DAMAGE, VALUE;
        /// <summary>
        /// START_SPEED scales the steps in avoidScenery and caps the speed recovery in followSteel.
        /// </summary>
        public float START_SPEED;
        /// <summary>
        /// shouldGhost starts false in the constructor and is only raised by makeGhost here.
        /// </summary>
        public bool lead, buff, shouldGhost;
        /// <summary>
        /// Passed as the tint in the Draw override; White leaves the texture unchanged.
        /// </summary>
        public Color color;
        public float vertSpeed;

        /// <summary>
        /// This constructor creates the base piggy model based off the texture and position given. Most of these parameters are decided
        /// in the individual subclasses for each type of piggy
        /// </summary>
        /// <param name="texture">The texture associated with the piggy</param>
        /// <param name="position">The position top-left corner of the rectangle of the object</param>
        public Pig(Texture2D texture, Vector2 position): base ( texture,  position)
        {
            color = Color.White;
            shouldGhost = false;
        }

        /// <summary>
        /// This checks if the player can see this pig. Only obstcales are able to block a line between them.
        /// </summary>
        /// <param name="playerLocation">The player's location</param>
        /// <param name="obstacles">All the obstacles in the level</param>
        /// <returns>True if the player can see this pig</returns>
        public bool PlayerVisible(Vector2 playerLocation, List<Scenery> obstacles)
        {
            bool visible = true;
            // The sight line ends at the pig's top-left corner, not its centre, so an obstacle
            // covering only that corner is enough to report the pig as hidden.
            Line playerLine = new Line(playerLocation, position);

            // The loop does not stop at the first hit, but the result is the same: any crossing
            // obstacle gives false, and an empty list gives true.
            foreach (Scenery s in obstacles)
            {
                if (playerLine.Intersects(s.rectangle))
                {
                    visible = false;
                }
            }
            return visible;
        }

        /// <summary>
        /// This returns which side of a piggy is facing an obstacle.
        /// </summary>
        /// <param name="obstacles">The list of all the obstacles</param>
        /// <returns>A string with the position that is facing the obstacle, or "none"</returns>
        public string ObstacleVisible(List<Scenery> obstacles)
        {
            // The probe runs from the top-left corner to a point 75 px to the left and 5 px below
            // the bottom edge; for a pig at (400, 200) with height 40 it ends at (325, 245).
            Vector2 backUpper = new Vector2(this.position.X - 75, this.position.Y + texture.Height + 5);
            Line backLine = new Line(backUpper, this.position);
            foreach (Scenery s in obstacles)
            {
                // The first obstacle in list order that the probe crosses decides the answer,
                // which is taken from that obstacle's top flag.
                if (backLine.Intersects(s.rectangle))
                {
                    if (s.top)
                        return "top";
                    else
                        return "bottom";
                }
            }
            return "none";
        }

        /// <summary>
        /// This determines if there is an obstacle in the line of focus.
        /// </summary>
        /// <param name="obstacles">The list of all the obstacles in the level</param>
        /// <param name="vert">The direction to scan: "up", "down", "avoid" or "lead"</param>
        /// <param name="avoidGoal">The point to scan towards when avoiding</param>
        /// <returns>"top" if there is an obstacle above, "bottom" if there is one below, "none" otherwise.</returns>
        public string ObstacleMove(List<Scenery> obstacles, string vert, Vector2 avoidGoal)
        {

            // Each probe runs from the top-left corner to a point 8 px above the top or 8 px below
            // the bottom, reaching right by a fifth of the width or left by 15 px. For a pig at
            // (100, 50) that is 60 wide and 40 tall, the top probes end at (112, 42) and (85, 42)
            // and the bottom probes at (112, 98) and (85, 98).
            Vector2 blockTopRight = new Vector2(position.X + texture.Width / 5, position.Y - 8); //scan top of pig
            Vector2 blockTopLeft = new Vector2(position.X - 15, position.Y - 8); //scan top of pig
            Vector2 blockBottomRight = new Vector2(position.X + texture.Width / 5, position.Y + texture.Height + 8); //scan bottom of pig
            Vector2 blockBottomLeft = new Vector2(position.X - 15, position.Y + texture.Height + 8); //scan bottom of pig

            Line topLine = new Line(blockTopRight, position);
            Line topLine2 = new Line(blockTopLeft, position);
            Line bottomLine = new Line(blockBottomRight, position);
            Line bottomLine2 = new Line(blockBottomLeft, position);
            Line avoidLine = new Line(position, avoidGoal);

            // Pigs with ID "steel" probe right across their full width instead of one fifth; ID
            // must be set before this call because it is compared directly.
            if (ID.Equals("steel"))
            {
                blockTopRight = new Vector2(position.X + texture.Width, position.Y - 8); //scan top of pig
                blockTopLeft = new Vector2(position.X - 15, position.Y - 8); //scan top of pig
                blockBottomRight = new Vector2(position.X + texture.Width, position.Y + texture.Height + 8); //scan bottom of pig
                blockBottomLeft = new Vector2(position.X - 15, position.Y + texture.Height + 8); //scan bottom of pig

                topLine = new Line(blockTopRight, position);
                topLine2 = new Line(blockTopLeft, position);
                bottomLine = new Line(blockBottomRight, position);
                bottomLine2 = new Line(blockBottomLeft, position);
                avoidLine = new Line(position, avoidGoal);
            }
            // Upward scans consider only obstacles flagged top, while downward scans test every
            // obstacle.
            if (vert.Equals("up"))
            {
                foreach (Scenery s in obstacles)
                {
                    if (s.top)
                    {
                        if (topLine.Intersects(s.rectangle))
                        {
                            return "top";
                        }
                        if (topLine2.Intersects(s.rectangle))
                        {
                            return "top";
                        }
                    }
                }
            }
            else if (vert.Equals("down"))
            {
                foreach (Scenery s in obstacles)
                {
                    if (bottomLine.Intersects(s.rectangle))
                    {
                        return "bottom";
                    }
                    if (bottomLine2.Intersects(s.rectangle))
                    {
                        return "bottom";
                    }
                }
            }
            else if (vert.Equals("avoid"))
            {
                // In avoid mode the probe is a straight line to avoidGoal, and the answer is the
                // top flag of the first obstacle it crosses.
                foreach (Scenery s in obstacles)
                {
                    if (avoidLine.Intersects(s.rectangle))
                    {
                        if (s.top)
                        {
                            return "top";
                        }
                        else
                        {
                            return "bottom";
                        }
                    }

                }
            }
            else if (vert.Equals("lead"))
            {
                // Lead mode replaces the probes, including the steel widening, with longer ones
                // reaching 120 px above, 95 px below and 150 px left. For the 60 by 40 pig at
                // (100, 50) they end at (112, -70), (-50, -70), (112, 185) and (-50, 185).
                blockTopRight = new Vector2(position.X + texture.Width / 5, position.Y - 120); //scan top of pig
                blockTopLeft = new Vector2(position.X - 150, position.Y - 120); //scan top of pig
                blockBottomRight = new Vector2(position.X + texture.Width / 5, position.Y + texture.Height + 95); //scan bottom of pig
                blockBottomLeft = new Vector2(position.X - 150, position.Y + texture.Height + 95); //scan bottom of pig

                topLine = new Line(blockTopRight, position);
                topLine2 = new Line(blockTopLeft, position);
                bottomLine = new Line(blockBottomRight, position);
                bottomLine2 = new Line(blockBottomLeft, position);

                foreach (Scenery s in obstacles)
                {
                    // Here a hit by a lower probe returns "top" and a hit by an upper probe
                    // returns "bottom", and the lower pair is checked first for each obstacle.
                    if (bottomLine.Intersects(s.rectangle) || bottomLine2.Intersects(s.rectangle))
                    {
                        return "top";
                    }
                    if (topLine.Intersects(s.rectangle) || topLine2.Intersects(s.rectangle))
                    {
                        return "bottom";
                    }
                }
            }
            // Any other vert value, or no hit at all, falls through to "none".
            return "none";
        }

        /// <summary>
        /// These hooks and the update methods below are empty defaults; bunnyUpdate and ninjaUpdate
        /// return false unless overridden.
        /// </summary>
        public virtual void doAI()
        {
        }

        public virtual void pushBack()
        {
        }
        public virtual void basicUpdate(GameTime gameTime, Pig p, bool steelPig, List<Pig> pigs, List<Scenery> obstacles)
        {

        }
        public virtual bool bunnyUpdate(GameTime gameTime, List<Scenery> obstacles, List<Pig> pigs, bool leadPig, Pig p)
        {
            return false;
        }
        public virtual void drunkUpdate(GameTime gameTime)
        {
        }
        public virtual bool ninjaUpdate(GameTime gameTime, List<Bullet> bullets, List<Scenery> obstacles, List<Pig> pigs)
        {
            return false;
        }
        public virtual void magicUpdate(GameTime gameTime, List<Scenery> obstacles, List<Player> players, List<Pig> pigs, bool steelPig)
        {
        }
        public virtual void leaderUpdate(GameTime gameTime, List<Scenery> obstacles, List<Pig> pigs)
        {
        }
        public virtual void steelUpdate(GameTime gameTime, List<Scenery> obstacles, int playerY)
        {
        }
        public virtual void suiUpdate(GameTime gameTime, List<Scenery> obstacles, Vector2 pos)
        {
        }

        public bool avoidScenery(List<Scenery> obstacles)
        {
            // ObstacleVisible can run twice, once per branch, scanning the list each time. Hitting
            // a bottom obstacle moves the pig up by 1.5 times START_SPEED and left by two thirds
            // of it; with START_SPEED 3 that is 4.5 px up and 2 px left. A top obstacle gives the
            // same step downward, and true means a step was taken.
            if (ObstacleVisible(obstacles).Equals("bottom"))
            {
                this.position.Y -= (3 * this.START_SPEED) / 2;
                this.position.X -= (2 * this.START_SPEED) / 3;
                return true;
            }
            else if (ObstacleVisible(obstacles).Equals("top"))
            {
                this.position.Y += (3 * this.START_SPEED) / 2;
                this.position.X -= (2 * this.START_SPEED) / 3;
                return true;
            }
            return false;
        }
        public void makeGhost()
        {
            this.shouldGhost = true;
        }

        /// <summary>
        /// Unlike the base Draw, this passes the color field instead of White, so the texture is
        /// drawn with the pig's tint.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(texture, position, null, this.color, 0.0f, Vector2.Zero/*origin*/, 1.0f, effect, 0.0f/*depth*/);

        }

        public void gohome(List<Scenery> obstacles)
        {
            // The 5 px tolerance is larger than the 2 px step, so the pig settles instead of
            // oscillating: with startY 200, a pig at 205 steps to 203 and then stops.
            if (Math.Abs(this.position.Y - this.startY) < 5)
            {
                return;
            }
            if (this.position.Y < this.startY)
            {
                // A smaller Y is higher on screen, so the pig steps down toward startY, but only
                // when the downward probes are clear; the avoidGoal argument plays no part in this
                // mode.
                if (ObstacleMove(obstacles, "down", this.position).Equals("none"))
                {
                    this.position.Y += 2;
                }
            }
            else if (this.position.Y > this.startY)
            {
                if (ObstacleMove(obstacles, "up", this.position).Equals("none"))
                {
                    this.position.Y -= 2;
                }
            }
        }

        public void followSteel(Pig p)
        {
            // Zones are measured along X against the steel pig p. Within (p.X - 75, p.X + width],
            // this pig slows by 0.05 per call and keeps off the slop.
            if (this.position.X > (p.position.X - 75) && this.position.X <= p.position.X + p.texture.Width)
            {
                this.speed -= 0.05f;
                this.shouldEatSlop = false;
            }
            else if (this.position.X > p.position.X + p.texture.Width + 10)
            {
                //move and dont eat slop
                this.shouldEatSlop = false;
                // More than 10 px past p's right edge, the pig keeps off the slop. Within 30 px of
                // that edge, it sets speed to -0.05 whenever it is faster than p. Farther out, it
                // regains 0.1 per call up to START_SPEED. With p at X 300 and width 80, a pig at
                // 400 lies in the 30 px band.
                if (this.position.X < p.position.X + p.texture.Width + 30)
                {
                    if (this.speed > p.speed)
                    {
                        this.speed = -0.05f;
                    }
                }
                else if (this.position.X >= p.position.X + p.texture.Width + 30 && this.speed < START_SPEED)
                {
                    this.speed += 0.1f;
                }
            }
            else
            {
                // Only the other positions allow eating slop: at or beyond 75 px left of p, or
                // within 10 px past its right edge.
                this.shouldEatSlop = true;
            }
            // Once right of p.X - 50, the pig moves 2 px per call toward the vertical band from
            // p.Y to p.Y plus half of p's height.
            if (this.position.X > (p.position.X - 50))
            {
                if (this.position.Y > (p.position.Y + p.texture.Height / 2))
                {
                    this.position.Y -= 2;
                }
                else if (this.position.Y < (p.position.Y))
                {
                    this.position.Y += 2;
                }
            }
        }

        public void avoidSuicide(List<Pig> pigs, List<Scenery> obstacles)
        {
            // The inside flag makes only the first suicide pig within 150 px count, so one call
            // moves at most 5 px. Distance is measured between top-left corners, and every pig in
            // the list must have a non-null ID.
            bool inside = false;
            foreach (Pig p in pigs)
            {
                if (!inside)
                    if (p.ID.Equals("suicide"))
                    {
                        float distance = Vector2.Distance(this.position, p.position);
                        if (distance < 150)
                        {
                            inside = true;
                            // The pig steps away vertically only if the probe on that side is
                            // clear; an equal Y takes the else branch and moves up.
                            if (this.position.Y > p.position.Y)
                            {
                                if (ObstacleMove(obstacles, "down", this.position).Equals("none"))
                                {
                                    this.position.Y += 5;
                                }
                            }
                            else
                            {
                                if (ObstacleMove(obstacles, "up", this.position).Equals("none"))
                                {
                                    this.position.Y -= 5;
                                }
                            }
                        }
                    }
            }
        }
    }
}
