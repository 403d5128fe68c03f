/*
 * Mirror of the left shot using the right-hand texture: it leaves its owner along the owner's
 * angle at speed 22, expires six seconds after Initialize and deals 5 damage. The shared texture
 * and explosion system are static and set by LoadContent, which must run before construction
 * because the constructor copies the texture. A hit accepted by the base Touch rules plays the hit
 * cue and spawns a small explosion where the shot is.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Corsair
{
    class StandardShotRight : Projectile
    {
        public static SmallExplosionParticleSystem Particles
        {
            get { return explosion; }
        }

        private static SmallExplosionParticleSystem explosion;
        const float Speed = 22f;
        private static Texture2D m_Texture;
        public StandardShotRight()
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

            // LifeSpan is an absolute game time: fired at 10 s of game time, the shot dies once
            // game time passes 16 s.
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

        public static void LoadContent(ContentManager content)
        {
            m_Texture = content.Load<Texture2D>(@"Textures\singleshotright");
            explosion = new SmallExplosionParticleSystem(content, 40);
        }
    }
}
