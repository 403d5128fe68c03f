/*
 * Basic shot whose textures and explosion systems are static, shared by every instance and set by
 * LoadContent, which must run before any shot is constructed because the constructor reads the
 * texture. Three Initialize overloads aim the shot along its owner's angle at a speed chosen by
 * owner type, give it six seconds of life and set its damage; Touch adds a sound and an explosion
 * to the base hit rules.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Corsair
{
    class StandardShot : Projectile
    {
        public static SmallExplosionParticleSystem Particles
        {
            get { return explosion; }
        }

        public static EnergyExplosionParticleSystem EParticles
        {
            get { return eexplosion; }
        }

        private static SmallExplosionParticleSystem explosion;
        private static EnergyExplosionParticleSystem eexplosion;
        /// <summary>
        /// Per-instance speed: 8 when a Ship fires through the overloads below, otherwise 6.2; the
        /// override Initialize keeps whatever value is already set.
        /// </summary>
        float Speed = 6.2f;
        private static Texture2D m_Texture;
        private static Texture2D m_Texture2; // for bosses
        public StandardShot()
        {
            this.sprite = m_Texture;
            this.Initialize();
        }

        public override void Initialize(GameEntity owner, Vector2 direction, GameTime time)
        {
            base.Initialize(owner, direction, time);

            // Unit heading times speed: angle 0 with speed 8 gives a velocity of (8, 0).
            this.velocity = new Vector2(
                (float)Math.Cos(owner.angle),
                (float)Math.Sin(owner.angle)) * Speed;
            this.angle = owner.angle;

            this.LifeSpan = time.TotalGameTime + TimeSpan.FromSeconds(6);
            this.DamageToDeal = 5f;
        }

        public void Initialize(GameEntity owner, Vector2 direction, GameTime time, int damage)
        {
            if (owner is Ship)
            {
                Speed = 8f;
            }
            else
            {
                Speed = 6.2f;
            }

            // Resets the sprite so a shot that earlier received the boss texture is drawn as a
            // standard shot again.
            this.sprite = m_Texture;
            base.Initialize(owner, direction, time);

            this.velocity = new Vector2(
                (float)Math.Cos(owner.angle),
                (float)Math.Sin(owner.angle)) * Speed;
            this.angle = owner.angle;

            this.LifeSpan = time.TotalGameTime + TimeSpan.FromSeconds(6);
            this.DamageToDeal = damage;
        }

        public void Initialize(GameEntity owner, GameEntity parent, Vector2 direction, GameTime time)
        {
            if (parent is CapitalShip)
            {
                this.sprite = m_Texture2;
            }
            if (owner is Ship)
            {
                Speed = 8f;
            }
            else
            {
                Speed = 6.2f;
            }
            // The parent becomes Owner, so self-hit and friendly-fire checks use it, while
            // position and heading below come from owner, replacing the parent position the base
            // set.
            base.Initialize(parent, direction, time);

            this.velocity = new Vector2(
                (float)Math.Cos(owner.angle),
                (float)Math.Sin(owner.angle)) * Speed;
            this.position = owner.position;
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
            m_Texture = content.Load<Texture2D>(@"Textures\standardshot");

            m_Texture2 = content.Load<Texture2D>(@"Textures\standardshot2");
            explosion = new SmallExplosionParticleSystem(content, 40);
            eexplosion = new EnergyExplosionParticleSystem(content, 40);
        }

        public override bool Touch(GameEntity target, GameTime time)
        {
            if (base.Touch(target, time))
            {
                AudioManager.PlayCue("hit1");
                // Shields get the sound but no explosion.
                if (target is Shields)
                {
                    return true;
                }
                explosion.AddParticles(position);
                return true;
            }
            return false;
        }
    }
}
