/*
 * Shows four identical "Play as Raider" entries and flashes a "Push Start to Join" prompt on a
 * two-second cycle. The prompt is visible for about the first second and hidden for the next.
 * Update adds up elapsed milliseconds and sets the flash flag that Draw reads.
 */
using System;
using Corsair;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace GameStateManagement
{
    class CooperativeSelectScreenCorsair : CooperativeMenuScreenCorsair
    {

        /// <summary>
        /// Milliseconds since the current flash cycle began. It is reset to zero at 2000.
        /// </summary>
        float timeAccumaltor = 0;
        bool flash = true;


        public CooperativeSelectScreenCorsair()
            : base("Co-Op Mode")
        {
            // Create our menu entries.
            MenuEntry placeShip1 = new MenuEntry("Play as Raider");
            MenuEntry placeShip2 = new MenuEntry("Play as Raider");
            MenuEntry placeShip3 = new MenuEntry("Play as Raider");
            MenuEntry placeShip4 = new MenuEntry("Play as Raider");

            // Add entries to the menu.
            MenuEntries.Add(placeShip1);
            MenuEntries.Add(placeShip2);
            MenuEntries.Add(placeShip3);
            MenuEntries.Add(placeShip4);
        }


        void MainGameMenuEntry_Selected(object sender, PlayerIndexEventArgs e)
        {
            ExitScreen();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Milliseconds is only the millisecond part of the TimeSpan, which equals the whole
            // frame time only for frames shorter than a second.
            timeAccumaltor += gameTime.ElapsedGameTime.Milliseconds;

            // At 16 ms per frame the total passes 1000 after 63 frames (1008) and hides the
            // prompt. It reaches 2000 after 125 frames, which shows the prompt again and restarts
            // the cycle.
            if (timeAccumaltor > 1000)
            {
                flash = false;
            }
            if (timeAccumaltor >= 2000)
            {
                flash = true;
                timeAccumaltor = 0;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            String message = "Push Start to Join";

            // Using half the text size as the origin centers the message on (640, 600).
            Vector2 bounds = font.MeasureString(message) / 2;

            spriteBatch.Begin();
            if (flash)
            {
                spriteBatch.DrawString(font, message,
                   new Vector2(640,
                       600), Color.White, 0, bounds, 1, SpriteEffects.None, 0);
            }
            spriteBatch.End();

            // The prompt has its own Begin/End pair before base.Draw, so anything the base class
            // draws comes after it.
            base.Draw(gameTime);
        }
    }
}
