using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace pigs
{
    /// <summary>
    /// A boss's health bar across the top of the screen. Its full width is the screen width less a
    /// margin of position.X on each side, and the coloured part shrinks with health over the
    /// starting health.
    /// </summary>
    public class HealthBar
    {
        /// <summary>
        /// The health given to the latest update. A boss whose health is below it in Draw was hit
        /// after its update this frame and is drawn red.
        /// </summary>
        public float oldHealth;

        Texture2D pixel;
        Color color;
        float startHealth;
        Vector2 position;
        int fullWidth;

        /// <summary>
        /// Bar height in pixels.
        /// </summary>
        const int HEIGHT = 15;

        /// <summary>
        /// Creates the bar full.
        /// </summary>
        /// <param name="color">Colour of the remaining health</param>
        /// <param name="health">The starting health, which fills the bar</param>
        /// <param name="gd">The device the 1x1 bar texture is made on</param>
        /// <param name="position">Top-left corner of the bar; its X is also the right margin</param>
        /// <param name="screenWidth">Width of the screen</param>
        public HealthBar(Color color, float health, GraphicsDevice gd, Vector2 position, int screenWidth)
        {
            this.color = color;
            startHealth = health;
            oldHealth = health;
            this.position = position;
            fullWidth = screenWidth - 2 * (int)position.X;

            // One white pixel, tinted and stretched when drawn.
            pixel = new Texture2D(gd, 1, 1);
            pixel.SetData(new Color[] { Color.White });
        }

        /// <summary>
        /// Takes the boss's health for this frame. The texture is made once, so the device is not
        /// needed again.
        /// </summary>
        /// <param name="gd">The graphics device</param>
        /// <param name="health">The boss's current health</param>
        public void update(GraphicsDevice gd, float health)
        {
            oldHealth = health;
        }

        /// <summary>
        /// Draws the bar for the health of the latest update over a black backing of full width.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            int width = (int)(fullWidth * oldHealth / startHealth);
            spriteBatch.Draw(pixel, new Rectangle((int)position.X, (int)position.Y, fullWidth, HEIGHT), Color.Black);
            spriteBatch.Draw(pixel, new Rectangle((int)position.X, (int)position.Y, width, HEIGHT), color);
        }
    }
}
