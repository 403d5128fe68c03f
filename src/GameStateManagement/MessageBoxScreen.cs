/*
 * Shows a question with its key hints centred on a dark panel over the screens beneath.
 * HandleInput raises Accepted or Cancelled with the player index the input check returned, then
 * calls ExitScreen. The box fades out, and when the ScreenManager removes it, UnloadContent
 * disposes the texture that LoadContent made.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameStateManagement
{
    /// <summary>
    /// A popup asking a yes or no question. It raises Accepted or Cancelled with the player who
    /// answered, then exits.
    /// </summary>
    class MessageBoxScreen : GameScreen
    {
        string message;
        Texture2D background;

        public event EventHandler<PlayerIndexEventArgs> Accepted;
        public event EventHandler<PlayerIndexEventArgs> Cancelled;

        public MessageBoxScreen(string message)
        {
            // The hints are joined to the message, so Draw measures and centres them along with
            // it.
            this.message = message + "\nA button, Space, Enter = ok" +
                                     "\nB button, Esc = cancel";

            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            // With this nonzero off time ExitScreen only sets IsExiting, so the box fades out
            // before it is removed.
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }

        public override void LoadContent()
        {
            // A plain dark panel behind the text.
            background = new Texture2D(ScreenManager.GraphicsDevice, 1, 1);
            background.SetData(new Color[] { Color.Black });
        }

        public override void UnloadContent()
        {
            background.Dispose();
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            // Select is tested first, so if select and cancel both register in one frame the
            // answer counts as accepted.
            if (input.IsMenuSelect(ControllingPlayer, out playerIndex, true))
            {
                if (Accepted != null)
                    Accepted(this, new PlayerIndexEventArgs(playerIndex));

                ExitScreen();
            }
            else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                if (Cancelled != null)
                    Cancelled(this, new PlayerIndexEventArgs(playerIndex));

                ExitScreen();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            Vector2 textSize = font.MeasureString(message);
            // For a 1280 x 720 viewport and 400 x 100 text this is (440, 310), and the panel is
            // (408, 294) sized 464 x 132.
            Vector2 textPosition = (viewportSize - textSize) / 2;

            const int hPad = 32;
            const int vPad = 16;
            Rectangle backgroundRectangle = new Rectangle((int)textPosition.X - hPad, (int)textPosition.Y - vPad,
                                                          (int)textSize.X + hPad * 2, (int)textSize.Y + vPad * 2);

            // Fade the popup alpha during transitions.
            Color color = Color.White * (TransitionAlpha / 255f);

            spriteBatch.Begin();
            // The panel gets 80 % of the text's opacity, so the screens beneath show through it.
            spriteBatch.Draw(background, backgroundRectangle, Color.White * (TransitionAlpha / 255f * .8f));
            spriteBatch.DrawString(font, message, textPosition, color);
            spriteBatch.End();
        }
    }
}
