/*
 * A sprite drawn at a fixed position that turns to face an aim direction. Initialize must run
 * before Draw, since it sets the texture. Update turns the aim vector into an angle.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace pigs
{
    public class Man
    {

        public Texture2D Texture;

        

        public Vector2 Position;

        float rotation;

        public SpriteEffects spriteeffect;
        
        public void Initialize(Texture2D texture, Vector2 position, float rotation)
        {
            this.rotation = rotation;
            Texture = texture;
            Position = position;
            spriteeffect = SpriteEffects.None;
        }


        public void Update(Vector2 aim)
        {
            


            // Atan2(Y, X) gives radians measured from the +X axis. For example, aim (0, 1) gives
            // π/2, and a zero aim gives 0.
            rotation = (float)Math.Atan2(aim.Y, aim.X);



        }

        public void Draw(SpriteBatch spriteBatch)
        {

            // Rotation happens around the texture's centre. With integer division, an odd width
            // such as 33 puts the origin at 16.
            Vector2 origin = new Vector2((Texture.Width / 2), (Texture.Height / 2));

            spriteBatch.Draw(Texture,
                    Position,
                    null,
                    Color.White,
                    rotation,
                    origin,
                    1f,
                    spriteeffect,
                    0f);


        }

    }
}
