/*
 * Clears the current screens, waits until they have all left, then replaces itself with a queued
 * list of new screens. Load exits every screen on the manager and adds a LoadingScreen. Draw sets
 * otherScreensAreGone once this screen is active and alone, and Update then removes itself, adds
 * the queued screens and resets elapsed time. When loadingIsSlow is set, it also draws a spinning
 * gear and "Loading...", plus a purchase splash in trial mode, and holds the swap until eight
 * seconds after construction.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

using Corsair;


namespace GameStateManagement
{
    internal class LoadingScreen : GameScreen
    {
        #region Fields

        private bool loadingIsSlow;
        private bool otherScreensAreGone;

        private GameScreen[] screensToLoad;

        private Texture2D buysplash;
        private DateTime delay;

        private Texture2D m_Gear;
        private float rotation = 0;
        #endregion

        private LoadingScreen (ScreenManager screenManager, bool loadingIsSlow, GameScreen[] screensToLoad)
        {
            this.loadingIsSlow = loadingIsSlow;
            this.screensToLoad = screensToLoad;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            // The eight seconds count from construction, not from when the old screens leave, so a
            // slow load lasts at least that long overall.
            delay = DateTime.Now + TimeSpan.FromSeconds(8);
        }

        public override void LoadContent()
        {
            buysplash = ScreenManager.Game.Content.Load<Texture2D>("MenuTextures\\buyloading");
            m_Gear = ScreenManager.Game.Content.Load<Texture2D>("MenuTextures\\gear2");
        }


        public static void Load(ScreenManager screenManager, bool loadingIsSlow,
                                PlayerIndex? controllingPlayer,
                                params GameScreen[] screensToLoad)
        {
            foreach (GameScreen screen in screenManager.GetScreens())
                screen.ExitScreen();

            LoadingScreen loadingScreen = new LoadingScreen(screenManager,
                                                            loadingIsSlow,
                                                            screensToLoad);
            screenManager.AddScreen(loadingScreen, controllingPlayer);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            if (otherScreensAreGone)
            {
                // A slow load keeps this screen up until the delay passes even after the old
                // screens have left; a fast load swaps on the first update after they leave.
                if (loadingIsSlow && DateTime.Now < delay)
                {
                    return;
                }

                ScreenManager.RemoveScreen(this);

                foreach (GameScreen screen in screensToLoad)
                {
                    // Null entries in the queued list are skipped.
                    if (screen != null)
                    {
                        ScreenManager.AddScreen(screen, ControllingPlayer);
                    }
                }
                // Resets the game's elapsed time, so the time spent loading is not passed to the
                // new screens as one long frame.
                ScreenManager.Game.ResetElapsedTime();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // The gear turns 0.055 radians per drawn frame, about 3.3 radians per second at 60
            // frames.
            rotation = rotation + 0.055f;
            // The ready flag is set in Draw, so Update swaps screens only after a frame has been
            // drawn with this screen alone on the manager.
            if (ScreenState == ScreenState.Active &&
                ScreenManager.GetScreens().Length == 1)
            {
                otherScreensAreGone = true;
            }

            if (loadingIsSlow)
            {
                SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
                SpriteFont font = ScreenManager.Font;

                Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
                Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
                Vector2 textSize = font.MeasureString("Loading...");
                // Centres the text: in a 1280 by 720 viewport, text 200 wide lands at x 540.
                Vector2 textPosition = (viewportSize - textSize) / 2;

                Color color = new Color(255, 255, 255, (int)TransitionAlpha);

                spriteBatch.Begin();
                if (Guide.IsTrialMode)
                {
                    spriteBatch.Draw(buysplash, new Vector2(0, 0), Color.White);
                }
                // The gear is drawn at half size and rotates about its own centre.
                spriteBatch.Draw(m_Gear, new Vector2(1050, 600), null, Color.White, rotation, new Vector2(m_Gear.Width / 2, m_Gear.Height / 2), 0.5f, SpriteEffects.None, 0);
                spriteBatch.DrawString(font, "Loading...", textPosition, color);
                spriteBatch.End();
            }
        }
    }
}
