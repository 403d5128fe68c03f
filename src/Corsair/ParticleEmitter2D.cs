/*
 * Draws a fading trail behind a game entity from a fixed ring of sprite particles. LoadContent
 * must run first: it loads the texture, builds the particles array and records the target's
 * starting position. Each Update moves one slot, taken in turn, to where the target was on the
 * previous update, then resizes and fades every placed particle by its distance from the target.
 * The trail therefore holds at most particleCount points, and Draw renders every particle not
 * sitting on the target's current position.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;

namespace Corsair
{
    public class ParticleEmitter2D
    {
        SpriteBatch spriteBatch;
        public Particle2D[] particles;
        public Vector2 position;
        public int particleCount;
        public Color particleColor;
        private int nextParticle;
        /// <summary>
        /// Size factor for every particle; LoadParticles also turns it into the pixel size, so 0.5
        /// gives 16 by 16.
        /// </summary>
        private float baseScale = 1.0f;
        GameEntity targetObj;
        /// <summary>
        /// Target position as of the previous Update; the next particle is placed here, so the
        /// trail lags one update behind.
        /// </summary>
        private Vector2 myLastpos;
        private string myTextureAsset;
        Game Game;

        public ParticleEmitter2D(Game game, int particleCount, string textureAsset, float scale,
            GameEntity target, SpriteBatch spritebatch)
        {
            this.Game = game;
            position = Vector2.Zero;
            this.particleCount = particleCount;
            particleColor = Color.White;
            myTextureAsset = textureAsset;
            baseScale = scale;
            targetObj = target;
            spriteBatch = spritebatch;
        }

        public void LoadContent()
        {
            Texture2D tmpTexture = Game.Content.Load<Texture2D>(myTextureAsset);
            LoadParticles(tmpTexture);
            myLastpos = targetObj.position;
        }

        public void LoadParticles(Texture2D tmpTexture)
        {
            particles = new Particle2D[particleCount];
            for (int i = 0; i < particles.Length; i++)
            {
                particles[i] = new Particle2D();
                particles[i].position = position;
                particles[i].Texture = tmpTexture;
                // Alpha starts at zero so a particle stays invisible until Update places it.
                particles[i].color = new Color(particles[i].color.R, particles[i].color.G, particles[i].color.B, (byte)0);
                particles[i].scale = baseScale;
                particles[i].width = (int)(32 * baseScale);
                particles[i].height = (int)(32 * baseScale);

            }

        }

        public void Update(GameTime gameTime)
        {
            for (int i = 0; i < particles.Length; i++)
            {
                // Only the slot at nextParticle is placed per update, and only while the last
                // position differs from the emitter's position.
                if (i == nextParticle && myLastpos != position)
                {
                    particles[i].position = myLastpos;
                    particles[i].color = particleColor;
                }
                if (particles[i].position != position)
                {
                    // Scale falls linearly with distance: 25 units away gives 0.75 and an alpha of
                    // 191 (0.75 * 255), reaching zero at 100 units.
                    particles[i].scale = 1f - Vector2.Distance(particles[i].position, targetObj.position) / 100f;
                    particles[i].color = new Color(particles[i].color.R, particles[i].color.G, particles[i].color.B, (byte)(particles[i].scale * 255));
                }
            }

            // Wraps to 0 after the last slot, so the oldest particle is reused each time.
            nextParticle = nextParticle + 1;
            if (nextParticle >= particles.Length)
            {
                nextParticle = 0;
            }

            myLastpos = targetObj.position;
        }
        public void Update(GameTime gameTime, Boolean special)
        {
            for (int i = 0; i < particles.Length; i++)
            {
                if (i == nextParticle && myLastpos != position)
                {
                    particles[i].position = myLastpos;
                particles[i].color = particleColor;
                }
                if (particles[i].position != position)
                {
                    // Same trail, but measured from the CapitalShip's ParticlePosition1, so
                    // targetObj must be a CapitalShip or the cast throws; the divisor of 150
                    // stretches the fade over 150 units.
                    particles[i].scale = 1f - Vector2.Distance(particles[i].position, (((CapitalShip)targetObj).ParticlePosition1)) / 150f;
                    // Next(127) returns 0 to 126, so alpha is scale times a random 128 to 254,
                    // making the trail flicker.
                    particles[i].color = new Color(particles[i].color.R, particles[i].color.G, particles[i].color.B, (byte)(particles[i].scale * (128 + Corsair.PathManager.random.Next(127))));

                }
            }

            nextParticle = nextParticle + 1;
            if (nextParticle >= particles.Length)
            {
                nextParticle = 0;
            }

            myLastpos = ((CapitalShip)targetObj).ParticlePosition1;
        }

        public void Reset()
        {
            for (int i = 0; i < particles.Length; i++)
            {
                // Stacks every particle on the target with zero scale; Draw skips them until
                // Update moves them away.
                particles[i].position = targetObj.position;
                particles[i].scale = 0f;
            }
            myLastpos = targetObj.position;
        }

        public void Draw(GameTime gameTime, Vector2 offset)
        {
            for (int i = 0; i < particles.Length; i++)
            {
                if (particles[i].position != targetObj.position)
                {
                    particles[i].Draw(spriteBatch, myLastpos, offset);
                }

            }
        }

        public void Draw(GameTime gameTime)
        {
            for (int i = 0; i < particles.Length; i++)
            {
                if (particles[i].position != targetObj.position)
                {
                    particles[i].Draw(spriteBatch);
                }

            }
        }
    }
}
