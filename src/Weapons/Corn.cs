/*
 * A falling projectile that animates through an eight-frame sheet of 40-pixel-wide frames.
 * Construct it first, then call Initialize before any Update or Draw, since Initialize sets the
 * source rectangle, colour map, collision rectangle, damage and value. Each Update applies
 * gravity, moves the projectile, advances the animation and moves the rectangle.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using pigs;
namespace Pigs.Weapons
{
    public class Corn: DynamicObject
    {
        
        public Vector2 velocity;
        public int Damage;
        int animationCount;
        int animationMax;
        int frameCount = 0;
        int frameSkipX = 40;
        Rectangle source;
        public Corn(Texture2D texture,Vector2 position)
            :base(texture,position)
        {
            
        }

        public void Initialize(Vector2 Direction)
        {
           
            velocity = Direction;
            Damage = 2;
            frameCount = 1;
            animationCount = 0;
            animationMax = 3;
            source = new Rectangle(frameSkipX * frameCount, 0, frameSkipX, texture.Height);
            // colorMap holds the pixels of the current frame. UpdateAnimation refreshes it
            // whenever the frame changes, so the pixel data matches what is drawn.
            colorMap = new Color[source.Width * source.Height];
            texture.GetData(0, source, colorMap, 0, source.Width * source.Height);
           rectangle = new Rectangle((int)position.X, (int)position.Y, source.Width, source.Height);
            this.value = 10;
        }

        public void Update()
        {
            
            // Gravity adds 0.3 to Y each update. For example, a start velocity of (5, -6) reaches
            // its peak after 20 updates, while X drifts down by 0.01 each time.
            velocity.Y += .3f;
            velocity.X -= 0.01f;
            position += velocity;

            UpdateAnimation();
            rectangle = new Rectangle((int)position.X, (int)position.Y, source.Width, source.Height);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            source.X = frameSkipX * frameCount;
            spriteBatch.Draw(texture, position, source, Color.White, 0f, new Vector2(0f, 0f), 1f, SpriteEffects.None, 0f);
        }
        public void UpdateAnimation()
        {


            animationCount++;
            if (animationCount > animationMax)
            {
                animationCount = 0;
                frameCount++;
                // Frames run 0 to 7, so source.X ranges from 0 to 280.
                if (frameCount == 8)
                {
                    frameCount = 0;
                }
                source = new Rectangle(frameSkipX * frameCount, 0, frameSkipX, texture.Height);
                texture.GetData(0, source, colorMap, 0, source.Width * source.Height);
            }


        }

    }
}
