/*
 * Holds the drawable state of one 2D sprite (texture, position, rotation, scale, tint and size)
 * and draws it through a SpriteBatch. The drawn size is width and height times scale. The
 * constructor sets neither, so both stay 0 and the destination rectangle has no area until the
 * caller assigns them. Texture also starts null and must be set before either Draw overload runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace Corsair
{
    public class Particle2D
    {
        Texture2D texture;
        public Texture2D Texture
        {
            get { return texture; }
            set
            {
                texture = value;
                // The origin is in source-texture pixels and uses integer division, so a 65x33
                // texture rotates about (32, 16).
                origin = new Vector2(texture.Width / 2, texture.Height / 2);
            }
        }

        public Vector2 position;
        public float rotation;
        public float scale;
        public Color color;

        public int width;

        public int height;

        public Vector2 origin;

        public int depth;

        public Particle2D()
        {
            position = Vector2.Zero;
            rotation = 0.0f;
            scale = 1.0f;
            color = Color.White;
            origin = Vector2.Zero;
            // Setting Texture later replaces this zero origin with the texture centre.
            depth = 0;
        }

        /// <summary>
        /// The ship is drawn at position + original - offset, with each component truncated to int
        /// before the sum. For example, X 10.7 with original 100 and offset 30 gives 10 + 100 - 30
        /// = 80. The whole texture is always the source, and rotation happens about origin.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Vector2 offset, Vector2 original)
        {
            spriteBatch.Draw(texture,
                new Rectangle((int)position.X + (int)original.X - (int)offset.X,
                            (int)position.Y + (int)original.Y - (int)offset.Y,
                                (int)(width * scale),
                                (int)(height * scale)),
                                new Rectangle(0, 0, texture.Width, texture.Height),
                                color, rotation, origin, SpriteEffects.None, 0);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(texture,
                new Rectangle((int)position.X,
                            (int)position.Y,
                                (int)(width * scale),
                                (int)(height * scale)),
                                new Rectangle(0, 0, texture.Width, texture.Height),
                                color, rotation, origin, SpriteEffects.None, 0);
        }
    }
}
