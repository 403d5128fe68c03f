/*
 * Sets up a red energy-burst particle effect that loads the energyexplodered texture and blends
 * additively. Each burst has eight to ten particles with a start speed of 10 to 50, a life of 0.3
 * to 0.7 seconds, a scale of 0.5 to 0.7, and a rotation speed between minus and plus pi over four.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Corsair
{
    public class EnergyExplosionParticleSystemRed : ParticleSystem
    {
        public EnergyExplosionParticleSystemRed(ContentManager content, int howManyEffects)
            : base(content, howManyEffects) { }

        protected override void InitializeConstants()
        {
            textureFilename = "Textures\\energyexplodered";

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
            // This overrides the zero acceleration range set above. The acceleration points
            // against the start velocity, with size speed divided by lifetime, so applied steadily
            // it brings the particle to rest just as it expires. For example, speed 30 with
            // lifetime 0.5 gives 60 against the motion.
            p.Acceleration = p.Velocity / (-p.Lifetime);
        }
    }
}
