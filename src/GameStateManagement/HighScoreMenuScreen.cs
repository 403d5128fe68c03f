/*
 * Shows one of two high-score tables, Corsair or Decimator, over a full-screen background image,
 * with Next and Cancel button hints. Any menu select switches the table, because OnSelectEntry
 * ignores the entry index and flips the decimator flag. Cancel loads a new background, the main
 * menu and the options menu instead of only closing this screen. Draw centers a header that slides
 * with the screen transition, then lists each score as a name column and a score column 450 pixels
 * to the right. LoadContent must run before Draw, because the three textures are loaded there.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Corsair;

namespace GameStateManagement
{
    class HighScoreMenuScreen : MenuScreen
    {
        Texture2D screen;
        Texture2D backbutton;
        Texture2D nextbutton ;
        /// <summary>
        /// When true, the Decimator table is drawn; otherwise the Corsair table is drawn. The
        /// parameterless constructor leaves this false.
        /// </summary>
        bool decimator;

        public HighScoreMenuScreen()
            : base("High Scores")
        {
        }

        public HighScoreMenuScreen(bool decimator) : base("High Scores")
        {
            this.decimator = decimator;
        }

        protected override void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
            if (!decimator)
            {
                decimator = true;
            }
            else
            {
                decimator = false;
            }
        }

        protected override void OnCancel(PlayerIndex playerIndex)
        {
            // Passes false and the cancelling player's index, and stacks the three screens in the
            // order given.
            LoadingScreen.Load(ScreenManager, false, playerIndex, new BackgroundScreen(), new MainMenuScreen(), 
                new OptionsMenuScreen() );
        }

        public override void LoadContent()
        {
            screen = ScreenManager.Game.Content.Load<Texture2D>(@"MenuTextures\highscore");
            backbutton = ScreenManager.Game.Content.Load<Texture2D>(@"MenuTextures\xboxControllerButtonB");
            nextbutton = ScreenManager.Game.Content.Load<Texture2D>(@"MenuTextures\xboxControllerButtonA");
    
            base.LoadContent();
        }

        public override void Draw(GameTime gameTime)
        {
            Vector2 pos = new Vector2(300, 200);
            Vector2 headerPos = new Vector2(640, 150);
            Vector2 origin;
            if (decimator)
            {
                // The origin is half the header measured at scale 1. Because the origin is in
                // unscaled units, the header stays centered on headerPos even when drawn at 1.25.
                origin = ScreenManager.Font.MeasureString("Decimator High Scores") / 2;
            }
            else
            {

                origin = ScreenManager.Font.MeasureString("Corsair High Scores") / 2;
            }
            

            // Tint the text a more saturated blue
            Color color = new Color(2, 131, 191, (int)TransitionAlpha);

            // Squaring eases the slide. At TransitionPosition 0.5 the offset is 0.25, which moves
            // the header up 25 pixels from y 150 to 125. At 0 the header sits at 150.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            ScreenManager.SpriteBatch.Begin();
            ScreenManager.SpriteBatch.Draw(screen, new Vector2(0, 0), Color.White);
            headerPos.Y -= transitionOffset * 100;
            if (!decimator)
            {
                ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Corsair High Scores",
                                                 headerPos, color, 0,
                                                 origin, 1.25f, SpriteEffects.None, 0);

                foreach (HighScores.HighScore highscore in HighScores.m_ScoresCorsair)
                {
                    // "{0, -15}" left-aligns the name in 15 characters and "{0, 15}" right-aligns
                    // the score. Each row steps down 50 pixels from y 200, so the fifth row is at
                    // y 400.
                    ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, String.Format("{0, -15}", highscore.name), pos, Color.White);
                    ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, String.Format("{0, 15}", highscore.score), new Vector2(pos.X + 450, pos.Y), Color.White);
                    pos.Y += 50;
                }
            }
            else
            {
                ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Decimator High Scores",
                                                 headerPos, color, 0,
                                                 origin, 1.25f, SpriteEffects.None, 0);

                foreach (HighScores.HighScore highscore in HighScores.m_ScoresDecimator)
                {
                    ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, String.Format("{0, -15}", highscore.name), pos, Color.White);
                    ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, String.Format("{0, 15}", highscore.score), new Vector2(pos.X + 450, pos.Y), Color.White);
                    pos.Y += 50;
                }
            }
            // The button icons are drawn at half size around their centers, with their labels
            // placed just to the right.
            ScreenManager.SpriteBatch.Draw(nextbutton, new Vector2(160, 620), null, Color.White, 0, new Vector2(nextbutton.Width / 2, nextbutton.Height / 2), 0.5f, SpriteEffects.None, 0);
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Next", new Vector2(195, 612), Color.White);
            ScreenManager.SpriteBatch.Draw(backbutton, new Vector2(975, 620), null, Color.White, 0, new Vector2(backbutton.Width / 2, backbutton.Height / 2), 0.5f, SpriteEffects.None, 0);
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Cancel", new Vector2(1000, 612), Color.White);
            ScreenManager.SpriteBatch.End();
            
        }
    }
}
