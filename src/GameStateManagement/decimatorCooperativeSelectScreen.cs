/*
 * Builds a co-op selection menu with two entries and adds a blinking "Push Start to Join" prompt
 * on top of the base menu's behavior. Update advances a millisecond timer that hides the prompt
 * after one second and shows it again at two. Draw renders the prompt centered near the bottom of
 * the screen, then lets the base screen draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Corsair;

namespace GameStateManagement
{
    class decimatorCooperativeSelectScreen : decimatorCooperativeMenu
    {
        //----------------------------------------------------------------
        #region Fields

        float timeAccumaltor;
        bool flash = true;

        #endregion
        //----------------------------------------------------------------

        //----------------------------------------------------------------
        #region Initialization


        /// <summary>
        /// Constructor.
        /// </summary>
        public decimatorCooperativeSelectScreen()
            : base("Co-Op Mode")
        {
            // Create our menu entries.
            MenuEntry placeShip1 = new MenuEntry("Play as Raider");
            MenuEntry placeShip2 = new MenuEntry("Play as Raider");

            // Add entries to the menu.
            MenuEntries.Add(placeShip1);
            MenuEntries.Add(placeShip2);
        }

        void MainGameMenuEntry_Selected(object sender, PlayerIndexEventArgs e)
        {
            ExitScreen();
        }

        #endregion
        //----------------------------------------------------------------

        //----------------------------------------------------------------
        #region Update and Draw

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Milliseconds is only the millisecond part of the frame's elapsed time, which is
            // enough for an ordinary frame delta.
            timeAccumaltor += gameTime.ElapsedGameTime.Milliseconds;
            // Past 1000 ms the prompt hides, and it stays hidden until the 2000 ms reset below,
            // giving one second on and one second off.
            if (timeAccumaltor > 1000)
            {
                flash = false;
            }
            if (timeAccumaltor >= 2000)
            {
                flash = true;
                // Resetting to zero drops any time past 2000 ms, so each cycle starts fresh
                // instead of carrying the overshoot forward.
                timeAccumaltor = 0;
            }
        }
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            string text = "Push Start to Join";
            // Half the measured text size is used as the draw origin, so the string is centered on
            // the point (640, 600).
            Vector2 pos = font.MeasureString(text) / 2;

            spriteBatch.Begin();
            if (flash == true)
            {
                spriteBatch.DrawString(font, text, new Vector2(1280 / 2, 600), Color.White, 0, pos, 1, SpriteEffects.None, 0);
            }
            spriteBatch.End(); 
            // The prompt's batch ends before the base screen draws, so anything the base screen
            // draws is layered over the prompt.
            base.Draw(gameTime);
        }

        #endregion
        //----------------------------------------------------------------
    }
}
