/*
 * Sets up a small explosion particle effect from the smallexplosion2 texture, blended additively.
 * Each burst has eight to ten particles with a start speed of 10 to 50, a life of 0.3 to 0.7
 * seconds and a scale of 0.5 to 0.7, and each particle spins at up to pi over four either way.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Corsair
{
    public class SmallExplosionParticleSystem : ParticleSystem
    {
        public SmallExplosionParticleSystem(ContentManager content, int howManyEffects)
            : base(content, howManyEffects) { }

        protected override void InitializeConstants()
        {
            textureFilename = "Textures\\smallexplosion2";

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

            spriteBlendMode = BlendState.Additive;
        }

        protected override void InitializeParticle(Particle p, Vector2 where)
        {
            base.InitializeParticle(p, where);
            // The acceleration is opposite the start velocity, with size speed over lifetime, and
            // it replaces the zero acceleration range. Applied steadily, it stops each particle as
            // its life ends: speed 50 and lifetime 0.7 give about 71 against the motion.
            p.Acceleration = p.Velocity / (-p.Lifetime);
        }
    }
}
