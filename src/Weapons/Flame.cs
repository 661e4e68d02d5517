using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using pigs;


namespace Pigs.Weapons
{
    /// <summary>
    /// A short-lived fireball. It flies straight for a short reach and then goes out by itself.
    /// It is not used up on a hit, so it hurts on every frame it overlaps a target and its
    /// damage per frame is small.
    /// </summary>
    public class Flame : DynamicObject
    {
        /// <summary>
        /// Unit vector of travel.
        /// </summary>
        public Vector2 Direction;

        private float projectileMoveSpeed;
        /// <summary>
        /// Updates left before the flame goes out.
        /// </summary>
        private int life;

        /// <summary>
        /// Creates a new Flame Object
        /// </summary>
        /// <param name="texture">The flame texture</param>
        /// <param name="position">The top-left corner it starts at</param>
        public Flame(Texture2D texture, Vector2 position)
            : base(texture, position)
        {
        }

        /// <summary>
        /// Sets the flame going. The vector is normalised, so only its heading counts: Player
        /// passes a direction whose parts sum to 1 in size, SteelBoss a far point to its left.
        /// </summary>
        /// <param name="direction">The heading of the flame</param>
        public void Initialize(Vector2 direction)
        {
            Direction = direction;
            Direction.Normalize();

            // 8 pixels for 30 updates gives a reach of 240 pixels.
            projectileMoveSpeed = 8f;
            life = 30;
            damage = 0.02f;

            rectangle = new Rectangle((int)position.X, (int)position.Y, texture.Width, texture.Height);
        }

        /// <summary>
        /// Moves the flame and puts it out once its reach is spent.
        /// </summary>
        public void Update()
        {
            position += projectileMoveSpeed * Direction;
            rectangle = new Rectangle((int)position.X, (int)position.Y, texture.Width, texture.Height);

            life--;
            if (life <= 0)
            {
                active = false;
            }
        }
    }
}
