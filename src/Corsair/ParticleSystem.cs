using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Corsair
{
    /// <summary>
    /// A pool of particles sharing one texture. Subclasses set the ranges in InitializeConstants;
    /// every effect added picks its particles' values at random within them.
    /// </summary>
    public abstract class ParticleSystem
    {
        Texture2D texture;
        Vector2 origin;

        Particle[] particles;
        /// <summary>
        /// Particles not in use, ready for AddParticles.
        /// </summary>
        Queue<Particle> freeParticles;

        protected string textureFilename;

        protected int minNumParticles;
        protected int maxNumParticles;

        protected float minInitialSpeed;
        protected float maxInitialSpeed;

        protected float minAcceleration;
        protected float maxAcceleration;

        protected float minRotationSpeed;
        protected float maxRotationSpeed;

        protected float minLifetime;
        protected float maxLifetime;

        protected float minScale;
        protected float maxScale;

        protected BlendState spriteBlendMode = BlendState.AlphaBlend;

        /// <summary>
        /// howManyEffects is how many effects can be on screen at once; the pool holds that many
        /// times maxNumParticles.
        /// </summary>
        protected ParticleSystem(ContentManager content, int howManyEffects)
        {
            InitializeConstants();

            texture = content.Load<Texture2D>(textureFilename);
            origin = new Vector2(texture.Width / 2, texture.Height / 2);

            particles = new Particle[howManyEffects * maxNumParticles];
            freeParticles = new Queue<Particle>(particles.Length);
            for (int i = 0; i < particles.Length; i++)
            {
                particles[i] = new Particle();
                freeParticles.Enqueue(particles[i]);
            }
        }

        protected abstract void InitializeConstants();

        /// <summary>
        /// Starts one effect at where. When the pool runs dry the effect gets fewer particles.
        /// </summary>
        public void AddParticles(Vector2 where)
        {
            int numParticles = Game1.rand.Next(minNumParticles, maxNumParticles);

            for (int i = 0; i < numParticles && freeParticles.Count > 0; i++)
            {
                Particle p = freeParticles.Dequeue();
                InitializeParticle(p, where);
            }
        }

        /// <summary>
        /// Sends the particle off from where in a random direction.
        /// </summary>
        protected virtual void InitializeParticle(Particle p, Vector2 where)
        {
            float angle = Game1.RandomBetween(0, MathHelper.TwoPi);
            Vector2 direction = new Vector2((float)System.Math.Cos(angle), (float)System.Math.Sin(angle));

            float velocity = Game1.RandomBetween(minInitialSpeed, maxInitialSpeed);
            float acceleration = Game1.RandomBetween(minAcceleration, maxAcceleration);
            float lifetime = Game1.RandomBetween(minLifetime, maxLifetime);
            float scale = Game1.RandomBetween(minScale, maxScale);
            float rotationSpeed = Game1.RandomBetween(minRotationSpeed, maxRotationSpeed);

            p.Initialize(where, velocity * direction, acceleration * direction, lifetime, scale, rotationSpeed);
        }

        /// <summary>
        /// Ages every live particle and frees the ones whose time is up.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;

            foreach (Particle p in particles)
            {
                if (p.Active)
                {
                    p.Update(dt);
                    if (!p.Active)
                        freeParticles.Enqueue(p);
                }
            }
        }

        /// <summary>
        /// Draws the live particles inside the viewport into a batch the caller has begun. Each
        /// fades in and out over its life and grows slightly.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, GameTime gameTime, Viewport viewport)
        {
            Rectangle area = new Rectangle(viewport.X, viewport.Y, viewport.Width, viewport.Height);

            foreach (Particle p in particles)
            {
                if (!p.Active || !area.Contains((int)p.Position.X, (int)p.Position.Y))
                    continue;

                float normalizedLifetime = p.TimeSinceStart / p.Lifetime;
                float alpha = 4 * normalizedLifetime * (1 - normalizedLifetime);
                float scale = p.Scale * (.75f + .25f * normalizedLifetime);

                spriteBatch.Draw(texture, p.Position, null, Color.White * alpha,
                    p.Rotation, origin, scale, SpriteEffects.None, 0.0f);
            }
        }

        /// <summary>
        /// Ends every effect at once.
        /// </summary>
        public void Reset()
        {
            freeParticles.Clear();
            foreach (Particle p in particles)
            {
                p.Lifetime = 0;
                p.TimeSinceStart = 0;
                freeParticles.Enqueue(p);
            }
        }
    }
}
