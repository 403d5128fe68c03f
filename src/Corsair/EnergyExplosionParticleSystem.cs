using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Corsair
{
    /// <summary>
    /// This class's primary reason for existence is to specialize the generic
    /// ParticleSystem by setting the textureFilename, the minInitialSpeed, and so forth.
    /// However, it also makes the particles decelerate against their velocity,
    /// overriding the default InitializeParticle.
    /// </summary>
    public class EnergyExplosionParticleSystem : ParticleSystem
    {
        public EnergyExplosionParticleSystem(ContentManager content,
            int howManyEffects)
            : base(content, howManyEffects)
        {
        }


        /// <summary>
        /// Set up the constants that will govern how individual particles are initialized.
        /// You can change these around to tweak the particle system behavior.
        /// </summary>
        protected override void InitializeConstants()
        {
            textureFilename = "Textures\\energyexplode";


            // Base acceleration is zero, so InitializeParticle supplies the only acceleration.
            minInitialSpeed = 10;
            maxInitialSpeed = 50;

            minAcceleration = 0;
            maxAcceleration = 0;
            

            minLifetime = 0.3f;
            maxLifetime = 0.7f;

            minScale = 0.5f;
            maxScale = 0.7f;

            minNumParticles = 8;
            maxNumParticles = 10;

            minRotationSpeed = -MathHelper.PiOver4;
            maxRotationSpeed = MathHelper.PiOver4;

            // Additive blending makes overlapping sparks add up to brighter spots.
            spriteBlendMode = BlendState.Additive;
        }


        protected override void InitializeParticle(Particle p, Vector2 where)
        {
            // The base call sets Velocity and Lifetime first. With velocity 40 and lifetime 0.5
            // the acceleration is -80, so speed reaches zero exactly as the particle expires.
            base.InitializeParticle(p, where);

            // For fun, we'll have the explosion "implode" for this effect.  
            // The particle's acceleration is just a scaled down version of
            // its velocity, in the opposite direction.
            p.Acceleration = -p.Velocity / p.Lifetime;
        }
    }
}
