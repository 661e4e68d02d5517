/*
 * Moves a bomb projectile in a straight line. Initialize must follow construction to set its
 * direction, rotation, speed and collision rectangle. Each Update moves it projectileMoveSpeed
 * times Direction and lowers timer from its starting 50. Draw rotates the sprite about its centre.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Pigs.Weapons
{
    /// <summary>
    /// A bomb that travels in a set direction.
    /// </summary>
    public class Bomb : pigs.DynamicObject
    {
        public Vector2 Direction;
        public float angle;
        float projectileMoveSpeed;
        public bool reflected;
        public int timer;
        
        public Bomb(Texture2D texture, Vector2 position) : base(texture, position)
        {
            timer = 50;
        }

        public void Initialize(Vector2 direction)
        {
            Direction = direction;
            // The sprite is rotated to face its travel direction; for example, (0,1) gives π/2.
            angle = (float)Math.Atan2(direction.Y, direction.X);
            damage = 1;
            projectileMoveSpeed = 13f;
            reflected = false;

            rectangle = new Rectangle((int)position.X, (int)position.Y,
                texture.Width, texture.Height);
        }

        public void Update()
        {
            timer--;
            // Direction isn't normalised here, so its length scales the speed: (1,0) moves 13 px
            // per call.
            position += projectileMoveSpeed * Direction;
            rectangle.Offset((int)(projectileMoveSpeed * Direction.X), (int)(projectileMoveSpeed * Direction.Y));
            // The rectangle is rebuilt from the truncated position, so collisions follow the
            // actual float position.
            rectangle = new Rectangle((int)position.X, (int)position.Y,
                rectangle.Width, rectangle.Height);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(texture, position, null, Color.White, angle,
                new Vector2(texture.Width/2, texture.Height/2), 1f, SpriteEffects.None, 0f);
        }
    }
}
