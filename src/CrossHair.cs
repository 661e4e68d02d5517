/*
 * Holds an aiming reticle's texture and screen position. The reticle moves either by the right
 * thumbstick, scaled by Speed, or by the arrow keys, a fixed Speed step per held key. It is drawn
 * unscaled with its top-left corner at Position. Initialize must run before Width, Height or Draw,
 * since they read the texture.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace pigs
{
    public class CrossHair
    {
        public float Speed;
        public Texture2D Texture;
        public Vector2 Position;

        public void Initialize(Texture2D texture, Vector2 position)
        {
            Texture = texture;
            Position = position;
            // Speed is in pixels per Update call: a full stick push or a held arrow key moves 25
            // pixels.
            Speed = 25f;
        }
        public int Width
        {
            get
            {
                return Texture.Width;
            }
        }
        public int Height
        {
            get
            {
                return Texture.Height;
            }
        }

        public void Update(GamePadState currentGamePadState)
        {
            Position.X += currentGamePadState.ThumbSticks.Right.X * Speed;
            // Subtracted because stick Y is positive when pushed up, while screen Y grows
            // downward.
            Position.Y -= currentGamePadState.ThumbSticks.Right.Y * Speed;
        }
        public void Update(KeyboardState currentKeyboardState)
        {
            if (currentKeyboardState.IsKeyDown(Keys.Left))
            {
                Position.X -= Speed;
            }
            if (currentKeyboardState.IsKeyDown(Keys.Right))
            {
                Position.X += Speed;
            }
            if (currentKeyboardState.IsKeyDown(Keys.Down))
            {
                Position.Y += Speed;
            }
            if (currentKeyboardState.IsKeyDown(Keys.Up))
            {
                Position.Y -= Speed;
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(Texture, Position, null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
        }
    }
}
