/*
 * Draws the safe720 texture over the frame as a game component. DrawOrder 1000 makes it draw after
 * components with a lower draw order, so it appears on top of them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SafeArea
{
    public class SafeAreaOverlay : DrawableGameComponent
    {
        private SpriteBatch spriteBatch;
        private Texture2D texture;

        public SafeAreaOverlay(Game game)
            : base(game)
        {
            DrawOrder = 1000;
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            texture = Game.Content.Load<Texture2D>("safe720");
        }

        public override void Draw(GameTime gameTime)
        {
            Viewport viewport = GraphicsDevice.Viewport;

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            // The texture is drawn at its own size from the top-left corner and is not stretched
            // to the viewport.
            spriteBatch.Draw(texture, new Vector2(0, 0), Color.White);

            spriteBatch.End();
        }
    }
}
