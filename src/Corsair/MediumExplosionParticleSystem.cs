/*
 * Sets up the shared particle system for medium explosions: 10 to 15 additively blended particles
 * per effect, initial speeds of 10 to 120, lifetimes of 0.3 to 0.7 seconds and spin of at most π/4
 * per second either way.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Corsair
{
    public class MediumExplosionParticleSystem : ParticleSystem
    {
        public MediumExplosionParticleSystem(ContentManager content,
            int howManyEffects) : base(content, howManyEffects) { }

        protected override void InitializeConstants()
        {
            textureFilename = "Textures\\explosion";

            minInitialSpeed = .1f * 100.0f;
            maxInitialSpeed = 1.2f * 100.0f;


            minAcceleration = 0.0f; 
            maxAcceleration = 0.0f; 

            minLifetime = 0.3f;
            maxLifetime = 0.7f;

            minScale = 0.1f;
            maxScale = 0.3f;

            minNumParticles = 10;
            maxNumParticles = 15;

            minRotationSpeed = -MathHelper.PiOver4;
            maxRotationSpeed = MathHelper.PiOver4;

            // use additive blending
            spriteBlendMode = BlendState.Additive;
        }

        protected override void InitializeParticle(Particle p, Vector2 where) 
        {
            base.InitializeParticle(p, where);
            // This constant acceleration cancels the launch velocity exactly over the lifetime, so
            // each particle slows evenly to rest; speed 60 with lifetime 0.5 gives a deceleration
            // of 120.
            p.Acceleration = -p.Velocity / p.Lifetime;
        }

    }
}
