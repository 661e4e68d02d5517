/*
 * Defines a projectile that flies in a straight line toward a point given at launch, animating
 * between two 30-pixel-wide frames. Initialize must run before Update or Draw, since it sets the
 * direction, damage, value, source frame and collision data. Update then moves the star 7 pixels
 * per call along the unit direction and keeps its rectangle and color map in step with the shown
 * frame.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using pigs;

namespace Pigs.Weapons
{
    public class Star : DynamicObject
    {
        public Vector2 direction;
        int frameCount = 0;
        int frameSkipX = 30;
        private int animationCount;
        private int animationMax;
        Rectangle source;


        public Star(Texture2D texture, Vector2 position)
            : base(texture, position)
        {
        }

        public void Initialize(Vector2 player, Vector2 pig)
        {
            float deltaX = player.X - pig.X;
            float deltaY = player.Y - pig.Y;

            // Normalizes the pig-to-player vector to length 1. For example, pig (100, 0) and
            // player (130, 40) give delta (30, 40), length 50 and direction (0.6, 0.8). If the two
            // points coincide, the length is 0 and both components become NaN.
            this.direction = new Vector2((float)(deltaX / (Math.Sqrt((deltaX * deltaX) + (deltaY * deltaY)))), (float)(deltaY / (Math.Sqrt((deltaX * deltaX) + (deltaY * deltaY)))));

            this.damage = 5;

            this.frameCount = 1;
            this.animationCount = 0;

            this.animationMax = 2;

            source = new Rectangle(this.frameSkipX * this.frameCount, 0, this.frameSkipX, texture.Height);
            this.colorMap = new Color[source.Width * source.Height];
            this.texture.GetData(0, source, colorMap, 0, source.Width * source.Height);

            this.rectangle = new Rectangle((int)position.X, (int)position.Y, source.Width, source.Height);

            this.value = 25;

        }

        public void Update()
        {
            // The star moves 7 pixels per call because direction has length 1.
            this.position.X += direction.X * 7;
            this.position.Y += direction.Y * 7;

            this.UpdateAnimation();

            this.rectangle = new Rectangle((int)position.X, (int)position.Y, source.Width, source.Height);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
          
            source.X = this.frameSkipX * this.frameCount;
            spriteBatch.Draw(texture, position, source, Color.White, 0f, new Vector2(0f, 0f), 1f, SpriteEffects.None, 0f);
        }

        /// <summary>
        /// Switches frame every third call and alternates between frames 0 and 1. It rereads the
        /// pixels of the new frame into colorMap, so collision checks match what Draw shows.
        /// </summary>
        public void UpdateAnimation()
        {
            animationCount++;

            if (animationCount > animationMax)
            {
                animationCount = 0;
                frameCount++;

                if (frameCount == 2)
                {
                    frameCount = 0;

                }
                source = new Rectangle(this.frameSkipX * this.frameCount, 0, this.frameSkipX, texture.Height);
                texture.GetData(0, source, colorMap, 0, source.Width * source.Height);
            }
        }
    }
}
