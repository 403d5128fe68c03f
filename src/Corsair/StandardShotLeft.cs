/*
 * Fast shot drawn with its own left texture, flying along its owner's heading at a fixed speed of
 * 22 for six seconds and dealing 5 damage. LoadContent must run before the first shot is built,
 * since the constructor copies the shared static texture. Each hit that the base Touch accepts
 * plays the hit cue and spawns an explosion at the shot's position.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Corsair
{
    class StandardShotLeft : Projectile
    {
        public static SmallExplosionParticleSystem Particles
        {
            get { return explosion; }
        }

        private static SmallExplosionParticleSystem explosion;
        /// <summary>
        /// Fixed speed, so an owner angle of pi/2 gives a velocity of about (0, 22).
        /// </summary>
        const float Speed = 22f;
        private static Texture2D m_Texture;
        public StandardShotLeft()
        {
            this.sprite = m_Texture;
            this.Initialize();
        }

        public override void Initialize(GameEntity owner, Vector2 direction, GameTime time)
        {
            base.Initialize(owner, direction, time);

            this.velocity = new Vector2(
                (float)Math.Cos(owner.angle),
                (float)Math.Sin(owner.angle)) * Speed;
            this.angle = owner.angle;

            this.LifeSpan = time.TotalGameTime + TimeSpan.FromSeconds(6);
            this.DamageToDeal = 5f;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(
                spriteBatch,
                null,
                Color.White);
        }

        public static void LoadContent(ContentManager content)
        {
            m_Texture = content.Load<Texture2D>(@"Textures\singleshotleft");
            explosion = new SmallExplosionParticleSystem(content, 40);
        }

        public override bool Touch(GameEntity target, GameTime time)
        {
            if (base.Touch(target, time))
            {
            AudioManager.PlayCue("hit1");
            explosion.AddParticles(position);
            return true;
            }
            return false;
        }
    }
}
