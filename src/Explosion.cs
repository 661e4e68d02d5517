/*
 * Plays a one-shot explosion animation from a horizontal strip of 100-pixel-wide frames, centered
 * on a point and scaled by a size factor. Update advances one frame every four calls and clears
 * active when the strip runs out. Draw cuts the current frame from the strip.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace pigs
{
    public class Explosion
    {
        Texture2D texture;
        Vector2 position;

        int animationCount, animationMax;
        int frameCount = 0, frameSkipX = 100;
        Rectangle source, rectangle;
        public Boolean active;
        float scale;

        public Explosion(Texture2D texture, Vector2 position, float size)
        {

            active = true;
            this.texture = texture;
            this.position = position;

            frameCount = 1;
            animationCount = 0;
            animationMax = 3;

            source = new Rectangle(frameSkipX * frameCount, 0, frameSkipX, this.texture.Height);

            rectangle = new Rectangle((int)position.X, (int)position.Y, texture.Width, texture.Height);
            scale = size;
        }

        public void Update()
        {
            animationCount += 1;
            // With animationMax 3 the count reaches 4 before the frame steps. Starting at frame 1
            // and stopping at 9 gives 8 frames, or 32 updates.
            if (animationCount > animationMax)
            {
                animationCount = 0;
                frameCount += 1;
            }
            if (frameCount == 9)
            {
                active = false;
            }

        }

        public void Draw(SpriteBatch spriteBatch)
        {
            source.X = frameSkipX * frameCount;
            // Subtracting half the scaled frame size centers the frame on position: at scale 1.3 a
            // 100-pixel frame shifts 65 pixels left.
            spriteBatch.Draw(texture, new Vector2(position.X - (scale*source.Width / 2), position.Y - (scale*source.Height / 2)), source, Color.White, 0f, new Vector2(0, 0), scale, SpriteEffects.None, 0f);
        }
    }
}
