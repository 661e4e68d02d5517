using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using pigs;


namespace Pigs.Weapons
{
    /// <summary>
    /// You can use this class to create a bullet. Texture must be handed via the constructor.
    /// </summary>
    public class Bullet : DynamicObject
    {
        /// <summary>
        /// Movement direction; the update step scales it by the speed, so a unit vector moves the
        /// bullet exactly that many pixels.
        /// </summary>
        public Vector2 Direction;
        public SpriteEffects spriteeffect;
        public float angle;

        private float projectileMoveSpeed;
        public bool reflected;

        /// <summary>
        /// Creates a new Bullet Object
        /// </summary>
        /// <param name="texture"></param>
        /// <param name="position"></param>
        public Bullet(Texture2D texture, Vector2 position)
            : base(texture, position)
        {
        }

        /// <summary>
        /// Initializes the bullet with the passed direction
        /// </summary>
        /// <param name="direction"></param>
        public void Initialize(Vector2 direction)
        {
            // Setting the Direction of the bullet
            Direction = direction;
            spriteeffect = SpriteEffects.None;

            // Getting the Angle of the Direction
            angle = (float)Math.Atan2(direction.Y, direction.X);

            damage = 1f;
            projectileMoveSpeed = 13f;
            reflected = false;

            // Box size follows the rotation: width is |cos(angle) * texture width| + 1 and height
            // is |sin(angle) * texture height| + 1, so neither is ever zero. For direction (1, 0)
            // the angle is 0, which gives width texture width + 1 and height 1.
            this.rectangle = new Rectangle((int)position.X, (int)position.Y, Math.Abs((int)(Math.Cos(angle) * texture.Width)) + 1, Math.Abs((int)(Math.Sin(angle) * texture.Height)) + 1);
            // Every other entry keeps its default alpha of 0; only the four entries below get
            // alpha 90.
            this.colorMap = new Color[(rectangle.Width + 1) * (rectangle.Height + 1)];
            colorMap[0].A = 90;
            colorMap[colorMap.Length - 1].A = 90;
            colorMap[rectangle.Width + 1].A = 90;
            colorMap[colorMap.Length - rectangle.Width].A = 90;

        }

        /// <summary>
        /// This method is responsible for the update logic of this bullet, here it gets moved
        /// </summary>
        public void Update()
        {
            this.position += projectileMoveSpeed * Direction;
            this.rectangle.Offset((int)(projectileMoveSpeed * Direction.X), (int)(projectileMoveSpeed * Direction.Y));
            // Rebuilt from the float position each step, so the box follows position truncated to
            // whole pixels.
            this.rectangle = new Rectangle((int)position.X, (int)position.Y, rectangle.Width, rectangle.Height);
        }

        public void Reflect()
        {
            Direction = -1 * Direction;
            // Each reflection halves the speed: 13 becomes 6.5 and the bullet stays active; a
            // second reflection gives 3.25 and deactivates it.
            projectileMoveSpeed /= 2;

            if (projectileMoveSpeed < 5)
            {
                active = false;
            }

            damage /= 2;

            // Takes one step at the new speed right away, moving the bullet back off the point
            // where it was reflected.
            this.position += projectileMoveSpeed * Direction;
            this.rectangle.Offset((int)(projectileMoveSpeed * Direction.X), (int)(projectileMoveSpeed * Direction.Y));
            this.rectangle = new Rectangle((int)position.X, (int)position.Y, rectangle.Width, rectangle.Height);

            reflected = true;

            spriteeffect = SpriteEffects.FlipVertically;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // Origin at the texture centre, so the sprite rotates by angle about its middle.
            spriteBatch.Draw(texture, position, null, Color.White, angle, new Vector2(texture.Width / 2, texture.Height / 2), 1f, spriteeffect, 0f);
        }
    }
}
