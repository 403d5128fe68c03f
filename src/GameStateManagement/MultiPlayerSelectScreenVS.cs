/*
 * Builds the versus ship-selection screen by filling the shared multiplayer selection base with
 * six entries and adding a blinking join prompt. The order in which the constructor adds entries
 * fixes indices 0–5. The base class uses those indices for its textures, its two navigation rows
 * and its ship mapping. Update runs a two-second blink cycle that Draw reads through the flash
 * flag.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GameStateManagement
{
    class MultiPlayerSelectScreenVS : MultiplayerMenuScreenVS
    {
        private float timeAccumaltor = 0;
        private bool flash = true;

        public MultiPlayerSelectScreenVS()
            : base("Versus Mode")
        {
            
            // Entries 0–3 form the top row and 4–5 the bottom row in the base screen, so the add
            // order below, not the labels, decides which ship each index gives.
            MenuEntry player1 = new MenuEntry("Play as Raider");
            MenuEntry player2 = new MenuEntry("Play as Raider");
            MenuEntry player3 = new MenuEntry("Play as Raider");
            MenuEntry player4 = new MenuEntry("Play as Raider");
            MenuEntry player5 = new MenuEntry("Play as Corsair");
            MenuEntry back = new MenuEntry("Return to Main Menu");
            

            back.Selected += MainGameMenuEntry_Selected;
            MenuEntries.Add(player1);
            MenuEntries.Add(player2);
            MenuEntries.Add(player3);
            MenuEntries.Add(player4);
            MenuEntries.Add(player5);
            MenuEntries.Add(back);
        }


        /// <summary>
        /// Only the back entry is wired to a handler, and it closes just this screen through
        /// ExitScreen.
        /// </summary>
        private void MainGameMenuEntry_Selected(object sender, PlayerIndexEventArgs e)
        {
            ExitScreen();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Example: once frames add up to 1016 ms the prompt hides, and at 2000 ms the counter
            // resets and the prompt shows again, so it is visible for about the first second of
            // every two.
            timeAccumaltor += gameTime.ElapsedGameTime.Milliseconds;
            if (timeAccumaltor > 1000)
            {
                flash = false;
            }
            if (timeAccumaltor >= 2000)
            {
                flash = true;
                timeAccumaltor = 0 ;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            string text = "Push Start to Join";

            Vector2 bounds = font.MeasureString(text) / 2;
            
            spriteBatch.Begin();
            if(flash)
                spriteBatch.DrawString(font, text, new Vector2(640, 600), Color.White, 0, bounds, 1f, SpriteEffects.None, 0);
            spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
