using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;

namespace Corsair
{
    /// <summary>
    /// A starfield generator that draws a background, a cloud layer and
    /// eight layers of stars (to produce a parallax effect).
    /// </summary>
    public class StarfieldMenu : IDisposable
    {
        #region Fields

        const int numberOfStars = 150;
        const int numberOfLayers = 8;
        /// <summary>
        /// A per-draw shift longer than this counts as a jump. The stars are then re-scattered
        /// instead of scrolled.
        /// </summary>
        const float maximumMovementPerUpdate = 128;
        const int starSize = 2;

        Rectangle starfieldRectangle;
        Vector2 lastPosition;
        Vector2 position; // store player's position
        /// <summary>
        /// Star i belongs to layer i % 8. Of the 150 stars, layers 0–5 get 19 each and layers 6–7
        /// get 18 each.
        /// </summary>
        Vector2[] stars; // an array of point locations for star field
        GraphicsDevice graphicsDevice;
        ContentManager contentManager;
        SpriteBatch spriteBatch;

        Texture2D starTexture;
        Texture2D cloudTexture;
        Effect cloudEffect;
        EffectParameter cloudEffectPosition;

        Random rand;

        // store colors for each layer of star field
        static readonly Color[] layerColors = {
            new Color(255, 255, 255, 255),
            new Color(255, 255, 255, 216),
            new Color(0, 255, 0, 192),
            new Color(255, 255, 255, 160),
            new Color(0, 60, 0, 128),
            new Color(255, 255, 255, 96),
            new Color(0, 20, 0, 64),
            new Color(255, 255, 255, 32),
        };

        // how much each layer should parallax; lower is slower
        static readonly float[] movementFactors = {
            0.9f, 0.8f, 0.7f, 0.6f,
            0.5f, 0.4f, 0.3f, 0.2f,
        };

        static readonly Color backgroundColor = new Color(0, 22, 0);

        #endregion

        #region Initialization

        /// <summary>
        /// Throws on a null device or content manager. Stars are placed at once, but textures exist
        /// only after LoadContent, so Draw must come after it.
        /// </summary>
        public StarfieldMenu(Vector2 position, GraphicsDevice graphicsDevice,
            ContentManager contentManager)
        {
            if (graphicsDevice == null)
            {
                throw new ArgumentNullException("graphicsDevice");
            }

            if (contentManager == null)
            {
                throw new ArgumentNullException("contentManager");
            }

            this.graphicsDevice = graphicsDevice;
            this.contentManager = contentManager;

            this.rand = new Random();

            // Fixed 1280x720 area, whatever the viewport size.
            this.starfieldRectangle =
                new Rectangle(0, 0, 1280, 720);

            // allocate the array of stars
            this.stars = new Vector2[numberOfStars];
            Reset(position);
        }

        public void LoadContent()
        {
            cloudTexture = contentManager.Load<Texture2D>("MenuTextures\\clouds");
            cloudEffect = contentManager.Load<Effect>("CloudsEffect");
            cloudEffectPosition = cloudEffect.Parameters["Position"];

            // create 1x1 star texture
            this.starTexture = new Texture2D(graphicsDevice, 1, 1);
            this.starTexture.SetData(new Color[] { Color.White });

            this.spriteBatch = new SpriteBatch(graphicsDevice);
        }

        /// <summary>
        /// Assets from the content manager are only dropped, because that manager owns them. The
        /// texture and batch created here are disposed.
        /// </summary>
        public void UnloadContent()
        {
            this.cloudTexture = null;
            this.cloudEffect = null;
            this.cloudEffectPosition = null;

            if (this.starTexture != null)
            {
                this.starTexture.Dispose();
                this.starTexture = null;
            }

            if (this.spriteBatch != null)
            {
                this.spriteBatch.Dispose();
                this.spriteBatch = null;
            }
        }

        /// <summary>
        /// Resets star field (uses current position)
        /// </summary>
        /// <param name="position">Position of player</param>
        public void Reset(Vector2 position)
        {
            // grab viewport dimensions
            int w, h;
            Viewport viewport = graphicsDevice.Viewport;
            w = viewport.Width;
            h = graphicsDevice.Viewport.Height;

            // reset all stars to a random position within the viewport
            for (int i = 0; i < this.stars.Length; i++)
            {
                // The upper bounds are exclusive, so every star starts inside the viewport.
                this.stars[i] = new Vector2(rand.Next(0, w), rand.Next(0, h));
            }

            // Making both equal means the next Draw measures movement from this position.
            this.lastPosition = this.position = position;
        }
        #endregion

        #region Draw
        /// <summary>
        /// Draw with reference to the specified position (usually the player position)
        /// </summary>
        /// <param name="position">Position of the player</param>
        public void Draw(Vector2 position)
        {
            // keep track of last position and current position for parallaxing stuff
            this.lastPosition = this.position;
            this.position = position;
            // Stars move against the position change. A +10 x step shifts layer 0 stars by -9 and
            // layer 7 stars by -2.
            Vector2 movement = -1 * (position - this.lastPosition);

            // define clipping region for star field as X pixels beyond the texture coordinates
            // so star drawing stuff doesn't disappear
            this.starfieldRectangle.Width = 1280;
            this.starfieldRectangle.Height = 720;

            // draw for current position and recalc star positions or reset if too far off
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque);
            // With no blending, this fill overwrites whatever was drawn before.
            spriteBatch.Draw(starTexture, this.starfieldRectangle, backgroundColor);
            spriteBatch.End();

            // Draw the clouds
            // The shader gets the current position, so the clouds follow it.
            cloudEffectPosition.SetValue(this.position);

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, cloudEffect);
            spriteBatch.Draw(this.cloudTexture, this.starfieldRectangle,
                             null, Color.White, 0, Vector2.Zero,
                             SpriteEffects.None, 1);

            spriteBatch.End();
            // For example, a movement of (100, 100) has length about 141, which is over 128. Stars
            // are re-scattered and none are drawn this frame.
            if (movement.Length() > maximumMovementPerUpdate)
            {
                Reset(position);
                return;
            }

            spriteBatch.Begin();


            for (int i = 0; i < this.stars.Length; i++)
            {
                // get parallax index for star
                int layer = i % movementFactors.Length;

                // star twinkle positions
                stars[i] += movement * movementFactors[layer];

                // check left
                if (this.stars[i].X < this.starfieldRectangle.X)
                {
                    this.stars[i].X = this.starfieldRectangle.X + this.starfieldRectangle.Width;
                    this.stars[i].Y = this.starfieldRectangle.Y +
                        this.rand.Next(this.starfieldRectangle.Height);

                }

                // check right
                if (this.stars[i].X >
                    this.starfieldRectangle.X + this.starfieldRectangle.Width)
                {
                    this.stars[i].X = this.starfieldRectangle.X;
                    this.stars[i].Y = this.starfieldRectangle.Y +
                        this.rand.Next(this.starfieldRectangle.Height);

                }

                // check top
                if (this.stars[i].Y < this.starfieldRectangle.Y)
                {
                    this.stars[i].X = this.starfieldRectangle.X +
                        this.rand.Next(this.starfieldRectangle.Width);
                    this.stars[i].Y = this.starfieldRectangle.Y +
                        this.starfieldRectangle.Height;

                }

                // check bottom
                if (this.stars[i].Y > this.starfieldRectangle.Y +
                    this.starfieldRectangle.Height)
                {
                    this.stars[i].X = this.starfieldRectangle.X +
                        this.rand.Next(this.starfieldRectangle.Width);
                    this.stars[i].Y = this.starfieldRectangle.Y;

                }


                spriteBatch.Draw(this.starTexture,
                    new Rectangle(
                         (int)this.stars[i].X,
                         (int)this.stars[i].Y,
                         starSize, starSize),
                    layerColors[layer]);
            }


            spriteBatch.End();
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposer to cleanup resources.
        /// </summary>
        ~StarfieldMenu()
        {
            // Dispose(false) releases nothing, so graphics objects are freed only by an explicit
            // Dispose.
            this.Dispose(false);
        }

        /// <summary>
        /// Call to dispose of the star field.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Handles disposing of the star field.
        /// </summary>
        /// <param name="disposing">If true, this was called from Dispose rather than the finalizer.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                lock (this)
                {
                    if (this.starTexture != null)
                    {
                        this.starTexture.Dispose();
                        this.starTexture = null;
                    }

                    if (this.spriteBatch != null)
                    {
                        this.spriteBatch.Dispose();
                        this.spriteBatch = null;
                    }
                }
            }
        }
        #endregion
    }
}
