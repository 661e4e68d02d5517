using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace pigs
{
    /// <summary>
    /// Pig food a player throws at the aimer. It flies to the target and stays there, scrolling
    /// with the scenery. Once it has landed it draws in every pig whose shouldEatSlop is set and
    /// feeds the ones that reach it, shrinking until it is eaten up. Slop does the steering for
    /// the pigs in the list it is given; a boss kept out of that list (MountainBoss) steers
    /// itself and shrinks the slop on its own.
    /// </summary>
    public class Slop
    {
        public Texture2D texture;
        /// <summary>
        /// The centre of the slop; it is drawn scaled about this point.
        /// </summary>
        public Vector2 Position;
        public bool Active;
        public float scale;

        Vector2 target;
        bool landed;
        /// <summary>
        /// Pigs whose isEatingSlop this slop has set, so it can clear it again.
        /// </summary>
        List<Pig> eaters;

        /// <summary>
        /// Pixels flown toward the target per update.
        /// </summary>
        const float THROW_SPEED = 10f;
        /// <summary>
        /// Leftward drift per update while the scenery scrolls, the same as the obstacles'
        /// -0.4.
        /// </summary>
        const float SCROLL_SPEED = 0.4f;
        /// <summary>
        /// Pigs whose mouth is closer than this are drawn in, as MountainBoss does within 300.
        /// </summary>
        const float REACH = 300f;
        /// <summary>
        /// Pixels per update a pig is pulled toward the slop; more than a basic pig's own speed so
        /// it is not left behind.
        /// </summary>
        const float PULL_SPEED = 4f;
        /// <summary>
        /// A pig whose mouth is closer than this eats.
        /// </summary>
        const float EAT_RANGE = 30f;

        public Slop()
        {
        }

        /// <summary>
        /// Throws the slop from start toward target.
        /// </summary>
        /// <param name="texture">The slop texture</param>
        /// <param name="start">Where the slop leaves the player</param>
        /// <param name="target">Where it lands and stays</param>
        public void Initialize(Texture2D texture, Vector2 start, Vector2 target)
        {
            this.texture = texture;
            Position = start;
            this.target = target;
            Active = true;
            landed = false;
            scale = 1f;
            eaters = new List<Pig>();
        }

        /// <summary>
        /// A pig's mouth is the middle of its left edge, the point MountainBoss also compares
        /// with the slop.
        /// </summary>
        Vector2 mouth(Pig p)
        {
            return new Vector2(p.position.X, p.position.Y + p.Height / 2);
        }

        /// <summary>
        /// Moves the slop, draws pigs to it once it has landed and lets them eat it. Each eating pig
        /// takes 0.005 of scale a frame; below 0.01 the slop is gone.
        /// </summary>
        /// <param name="pigs">The pigs in the level</param>
        /// <param name="scroll">True while the scenery scrolls</param>
        public void Update(List<Pig> pigs, bool scroll)
        {
            // MountainBoss can eat it up outside this update, so its eaters are let go here.
            if (!Active)
            {
                finish();
                return;
            }

            if (scroll)
            {
                Position.X -= SCROLL_SPEED;
                target.X -= SCROLL_SPEED;
                // Pigs that are eating ride along with it.
                foreach (Pig p in eaters)
                {
                    p.position.X -= SCROLL_SPEED;
                }
            }

            // Gone once it has scrolled off the left edge.
            if (Position.X < -texture.Width)
            {
                finish();
                return;
            }

            if (!landed)
            {
                Vector2 toTarget = target - Position;
                if (toTarget.Length() <= THROW_SPEED)
                {
                    Position = target;
                    landed = true;
                }
                else
                {
                    toTarget.Normalize();
                    Position += toTarget * THROW_SPEED;
                }
                return;
            }

            // Lets go of pigs that died, stopped wanting slop or were moved away from it.
            for (int i = eaters.Count - 1; i >= 0; i--)
            {
                Pig p = eaters[i];
                if (!p.active || !p.shouldEatSlop || Vector2.Distance(mouth(p), Position) >= EAT_RANGE)
                {
                    p.isEatingSlop = false;
                    eaters.RemoveAt(i);
                }
            }

            // Pigs already eating (here or at another slop) are left alone.
            foreach (Pig p in pigs)
            {
                if (p.active && p.shouldEatSlop && !p.isEatingSlop)
                {
                    Vector2 toSlop = Position - mouth(p);
                    float distance = toSlop.Length();
                    if (distance < EAT_RANGE)
                    {
                        p.isEatingSlop = true;
                        eaters.Add(p);
                    }
                    else if (distance < REACH)
                    {
                        toSlop.Normalize();
                        p.position += toSlop * PULL_SPEED;
                    }
                }
            }

            scale -= .005f * eaters.Count;
            if (scale < .01f)
            {
                finish();
            }
        }

        /// <summary>
        /// Puts the slop out of play and lets its eaters go back to their own movement.
        /// </summary>
        void finish()
        {
            Active = false;
            foreach (Pig p in eaters)
            {
                p.isEatingSlop = false;
            }
            eaters.Clear();
        }

        /// <summary>
        /// Draws the slop scaled about its centre while it is in play.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            if (Active)
            {
                spriteBatch.Draw(texture, Position, null, Color.White, 0f, new Vector2(texture.Width / 2, texture.Height / 2), scale, SpriteEffects.None, 0f);
            }
        }
    }
}
