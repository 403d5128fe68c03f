/*
 * Shows a join screen with four identical Raider entries on the cooperative Corsair menu base and
 * a blinking prompt to press Start. Update advances a millisecond timer that drives the blink, and
 * Draw renders the prompt before the base menu draws.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace GameStateManagement
{
    class TopGunScreen : CooperativeMenuScreenCorsair
    {
        float timeAccumaltor = 0;
        bool flash = true;

        public TopGunScreen()
            : base("Top Gun")
        {

            MenuEntry placeShip1 = new MenuEntry("Play as Raider");
            MenuEntry placeShip2 = new MenuEntry("Play as Raider");
            MenuEntry placeShip3 = new MenuEntry("Play as Raider");
            MenuEntry placeShip4 = new MenuEntry("Play as Raider");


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

            // ElapsedGameTime.Milliseconds is the millisecond part of the frame time, equal to the
            // whole frame time for frames under a second. The prompt shows up to 1000 ms, hides
            // until 2000 ms, then the cycle restarts.
            timeAccumaltor += gameTime.ElapsedGameTime.Milliseconds;

            if (timeAccumaltor > 1000.0f)
            {
                flash = false;
            }

            if (timeAccumaltor >= 2000.0f)
            {
                flash = true;
                timeAccumaltor = 0.0f;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch myBatch = ScreenManager.SpriteBatch;
            SpriteFont myFont = ScreenManager.Font;

            string startText = "Push Start to Join";
            // Using half the measured size as origin centres the text on (640, 600).
            Vector2 startOrigin = myFont.MeasureString(startText) / 2;

            myBatch.Begin();
            if(flash)
                myBatch.DrawString(myFont, startText, new Vector2(640,600), Color.White, 0.0f, startOrigin, 1.0f, SpriteEffects.None, 0.0f);
            myBatch.End();

            base.Draw(gameTime);
        }

    }
}
