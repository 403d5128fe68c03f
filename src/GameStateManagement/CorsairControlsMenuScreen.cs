/*
 * Shows the Corsair control layout as one full-screen picture with a B-button icon labelled
 * Cancel, and closes when the player cancels. The screen has an empty title and no menu entries;
 * LoadContent loads both textures before the base class loads its own content, and Draw needs them
 * loaded.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using GameStateManagement;

namespace GameStateManagement
{
    class CorsairControlsMenuScreen : MenuScreen
    {
        Texture2D control;
        Texture2D backbutton;

        public CorsairControlsMenuScreen()
            : base("")
        {

        }

        /// <summary>
        /// Responds to user pressing the back button.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {

            ExitScreen();
        }

        public override void LoadContent()
        {
            control = ScreenManager.Game.Content.Load<Texture2D>("MenuTextures\\corsairControl");
            backbutton = ScreenManager.Game.Content.Load<Texture2D>("MenuTextures\\xboxControllerButtonB");

            base.LoadContent();
        }

        public override void Draw(GameTime gameTime)
        {
            ScreenManager.SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            ScreenManager.SpriteBatch.Draw(control, new Vector2(0.0f, 0.0f), Color.White);
            // The icon is drawn at half scale around its own centre, so it stays centred on (975,
            // 620) whatever its pixel size, with the label just to its right.
            ScreenManager.SpriteBatch.Draw(backbutton, new Vector2(975.0f, 620.0f), null, Color.White, 0.0f,
                                            new Vector2(backbutton.Width / 2, backbutton.Height / 2), 0.5f, SpriteEffects.None, 0.0f);
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Cancel", new Vector2(1000.0f, 612.0f), Color.White);
            ScreenManager.SpriteBatch.End();
        }
    }
}
