using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace pigs
{
    /// <summary>
    /// A piece of the level, backdrop or obstacle, that scrolls sideways by a fixed amount each
    /// update. Obstacles flagged top hang down from the top of the screen; the rest stand on the
    /// ground.
    /// </summary>
    public class Scenery : DynamicObject
    {
        public bool top;

        /// <summary>
        /// Creates a piece of scenery. It does not move until initialize sets its scroll speed.
        /// </summary>
        /// <param name="texture">The texture of the scenery</param>
        /// <param name="position">The top-left corner of the scenery</param>
        public Scenery(Texture2D texture, Vector2 position)
            : base(texture, position)
        {
        }

        /// <summary>
        /// Sets how far the scenery moves on X each update (negative scrolls left) and whether it
        /// hangs from the top of the screen.
        /// </summary>
        /// <param name="speed">Pixels added to X each update, e.g. -0.1 for a far backdrop</param>
        /// <param name="top">True for obstacles hanging from the top</param>
        public void initialize(float speed, bool top)
        {
            this.speed = speed;
            this.top = top;
        }

        /// <summary>
        /// Scrolls the scenery. Speeds are fractions of a pixel, so position keeps the float and
        /// the rectangle is rebuilt from it each update.
        /// </summary>
        public void Update()
        {
            position.X += speed;
            rectangle = new Rectangle((int)position.X, (int)position.Y, texture.Width, texture.Height);
        }
    }
}
