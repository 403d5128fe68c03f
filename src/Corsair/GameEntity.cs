using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Corsair
{
    /// <summary>
    /// Base of everything that moves, collides and draws: ships, turrets, shields and shots.
    /// </summary>
    public class GameEntity
    {
        public Vector2 position;
        public Vector2 velocity;
        public Vector2 oldposition;
        /// <summary>
        /// The sprite's middle, used as the origin when drawing.
        /// </summary>
        public Vector2 center;
        public float angle;
        public float oldangle;
        public float speed;
        public float scale = 1.0f;
        public Texture2D sprite;
        public bool alive;
        /// <summary>
        /// The collision circle, kept on position by Update.
        /// </summary>
        public BoundingSphere m_Sphere;

        /// <summary>
        /// Brings the entity back to life and fits its sphere around the sprite as scaled.
        /// </summary>
        public virtual void Initialize()
        {
            alive = true;
            float radius = 0;
            if (sprite != null)
            {
                center = new Vector2(sprite.Width / 2, sprite.Height / 2);
                radius = Math.Max(sprite.Width, sprite.Height) * scale / 2;
            }
            m_Sphere = new BoundingSphere(new Vector3(position, 0), radius);
        }

        public virtual void Update(GameTime time)
        {
            m_Sphere.Center = new Vector3(position, 0);
        }

        public virtual void Draw(SpriteBatch spriteBatch, Rectangle? sourceRectangle, Color color)
        {
            if (sprite != null && alive)
            {
                spriteBatch.Draw(sprite, position, sourceRectangle, color, angle, center, scale, SpriteEffects.None, 0);
            }
        }

        /// <summary>
        /// Called when this entity runs into target; true when the contact counts.
        /// </summary>
        public virtual bool Touch(GameEntity target, GameTime time)
        {
            return true;
        }

        /// <summary>
        /// Called when source hits this entity; true when the hit had an effect.
        /// </summary>
        public virtual bool Damage(GameEntity source, GameTime time, float damageAmount)
        {
            return false;
        }

        public virtual void Die(GameEntity source, bool silent)
        {
            alive = false;
        }

        public bool CircleCircleIntersect(GameEntity other)
        {
            return m_Sphere.Intersects(other.m_Sphere);
        }
    }
}
