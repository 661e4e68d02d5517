using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace pigs
{
    /// <summary>
    /// Base for drawable game objects. It keeps a per-pixel colour copy of the texture so overlaps
    /// can be tested at pixel level.
    /// </summary>
    public class DynamicObject
    {
        public Texture2D texture;
        public Vector2 position; // This is the top-left corner of the texture's rectangle during drawing.
        public bool active;
        public Rectangle rectangle;
        public SpriteEffects effect;
        public Color[] colorMap;
        public float startY;
        public float health;
        public float damage;
        public int value;
        public string ID;
        public float speed;

        /// <summary>
        /// This is the constructor for a DynamicObject
        /// </summary>
        /// <param name="texture">The texture associated with the object</param>
        /// <param name="position">This is the top-left corner of the rectangle for drawing</param>
        public DynamicObject(Texture2D texture, Vector2 position)
        {

            this.texture = texture;
            this.position = position;
            active = true;
            effect = SpriteEffects.None;
            // Remembers the spawn height so subclasses can return to it.
            startY = position.Y;

            // This makes a color map for the texture
            colorMap = new Color[texture.Width * texture.Height];
            // GetData copies the whole texture once, so colorMap goes stale if the texture is
            // later replaced without rebuilding it.
            texture.GetData(colorMap);

            // Makes the context rectangle.
            this.rectangle = new Rectangle((int)position.X, (int)position.Y, texture.Width, texture.Height);
        }

        /// <summary>
        /// This updates the object.
        /// </summary>
        /// <param name="gameTime">The game time</param>
        public virtual void Update(GameTime gameTime)
        {
        }
        public virtual Color[] getColorMap()
        {
            return colorMap;
        }

        /// <summary>
        /// Replaces the drawing functionality of the render to give this object a texture.
        /// </summary>
        /// <param name="spriteBatch">The source</param>
        public virtual void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(texture, position, null, Color.White, 0.0f, Vector2.Zero, 1.0f, effect, 0.0f/*depth*/);
        }

        /// <summary>
        /// Determines if this object collides with another
        /// Note that this method will overshoot if the two sprites are on different bmps
        /// </summary>
        /// <param name="that">The dynamic object being tested against</param>
        /// <returns>TRUE if the two objects are touching outside of the null collor in either map</returns>
        public bool checkCollision(DynamicObject that)
        {
            
            // This runs through all the data. This will fail to a rounding error if there are two images that overlap
            // yet have different data mapping locations.

            // Calculate the bounds of the rectangle intersection
            int top = Math.Max(this.rectangle.Top, that.rectangle.Top);
            // If the rectangles do not overlap, bottom <= top or right <= left and the loops never
            // run, which returns false.
            int bottom = Math.Min(this.rectangle.Bottom, that.rectangle.Bottom);
            int left = Math.Max(this.rectangle.Left, that.rectangle.Left);
            int right = Math.Min(this.rectangle.Right, that.rectangle.Right);

            for (int y = top; y < bottom; y++)
            {
                for (int x = left; x < right; x++)
                {
                    // These are offsetted to accomedate their placement on the screen
                    if (this.colorMap[x - this.rectangle.Left + (y - this.rectangle.Top) * (this.rectangle.Width)].A != 0)
                    {
                        if (that.colorMap[x - that.rectangle.Left + (y - that.rectangle.Top) * (that.rectangle.Width)].A != 0)
                        {
                            return true;
                        }
                    }
                }//End for(x)
            }//End for(y)
            return false;
        }//End method checkCollision

        // The following are shortcut
        public int Width
        {
            get { return texture.Width; }
        }
        public int Height
        {
            get { return texture.Height; }
        }

        /// <summary>
        /// This method acquires the center of the object and returns the vector.
        /// </summary>
        /// <returns>The center vector of this object</returns>
        public Vector2 center()
        {
            // Centre is taken from the integer rectangle, not position, so it lags behind a moved
            // object.
            return new Vector2(this.rectangle.Center.X, this.rectangle.Center.Y);
        }

        /// <summary>
        /// This method flips a texture
        /// </summary>
        /// <param name="source">the texture to be effected</param>
        /// <param name="vertical">vertical flip flag</param>
        /// <param name="horizontal">horizontal flip flag</param>
        /// <returns>The flipped texture</returns>
        public Texture2D Flip(Texture2D source, bool vertical, bool horizontal)
        {
            // Make a texture to hold this
            Texture2D flipped_texture = new Texture2D(source.GraphicsDevice, source.Width, source.Height);
            Color[] source_data = new Color[source.Width * source.Height];
            Color[] dest_data = new Color[source_data.Length];
            source.GetData<Color>(source_data);
            int x = 0, y = 0;
            for (x = 0; x < source.Width; x++)
                for (y = 0; y < source.Height; y++)
                {
                    int source_index = 0;
                    if (horizontal)
                        source_index += source.Width - 1 - x;
                    else
                        source_index += x;
                    if (vertical)
                        source_index += (source.Height - 1 - y) * source.Width;
                    else
                        source_index += y * source.Width;
                    dest_data[x + y * source.Width] = source_data[source_index];
                }
            flipped_texture.SetData<Color>(dest_data);
            return flipped_texture;
        }
    }//End class DynamicObject
}//End namespace
