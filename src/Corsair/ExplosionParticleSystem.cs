/*
 * Configures a particle system for explosion bursts. InitializeConstants fills the base class's
 * tuning fields (texture, speed, lifetime, scale, particle count, spin and blending), and
 * InitializeParticle lets the base class set up each particle before replacing its acceleration so
 * that the particle slows down.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Corsair
{
    public class ExplosionParticleSystem : ParticleSystem
    {
        // standard constructor
        public ExplosionParticleSystem(ContentManager content, int howManyEffects)
            : base(content, howManyEffects)
        {
        }
        // constants determining the shape and feel of our particles
        protected override void InitializeConstants()
        {
            textureFilename = "Textures\\explosion";
            minInitialSpeed = 40; maxInitialSpeed = 500;
            minAcceleration = 0;
            maxAcceleration = 0;

            minLifetime = 0.5f;
            maxLifetime = 1.0f;

            minScale = 0.3f;
            maxScale = 1.0f;

            minNumParticles = 3;
            maxNumParticles = 8;

            minRotationSpeed = -MathHelper.PiOver4;
            maxRotationSpeed = MathHelper.PiOver4;

            // Additive blending adds overlapping particle colours together, so dense parts of a
            // burst brighten instead of covering each other.
            spriteBlendMode = BlendState.Additive;
        }

        // particles slow down to a stop over their lifetime
        protected override void InitializeParticle(Particle p, Vector2 where)
        {
            base.InitializeParticle(p, where);

            // This must follow the base call, which supplies Velocity and Lifetime. Constant
            // acceleration of minus velocity over lifetime would bring velocity to zero as the
            // lifetime ends: velocity 400 with lifetime 0.8 gives acceleration -500, and 400 - 500
            // * 0.8 = 0.
            p.Acceleration = -p.Velocity / p.Lifetime;
        }
    }
}
