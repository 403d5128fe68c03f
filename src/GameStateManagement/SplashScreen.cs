using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace GameStateManagement
{
    /// <summary>
    /// This screen shows an image and a spinning gear for at least the given delay. It then removes
    /// itself and adds the queued screens.
    /// </summary>
    internal class SplashScreen : GameScreen
    {
        private readonly ScreenManager manager;
        private bool otherScreensAreGone;

        private ContentManager content;

        private readonly GameScreen[] screensToLoad;
        private Texture2D m_SplashImage;
        private Texture2D m_Gear;
        private TimeSpan m_Delay;
        string splash;

        private DateTime delay;

        private float rotation = 0f;

        public override void LoadContent()
        {
            // The content manager is created once and reused if LoadContent runs again.
            if (content == null)
                content = new ContentManager(manager.Game.Services, "Content");
            m_SplashImage = content.Load<Texture2D>(splash);
            m_Gear = content.Load<Texture2D>("MenuTextures\\gear2");
        }

        public override void UnloadContent()
        {
            content.Unload();
        }

        /// <summary>
        /// The constructor is private, so instances come only through Load.
        /// </summary>
        private SplashScreen(ScreenManager screenManager, TimeSpan delay, string splash, GameScreen[] screensToLoad)
        {
            this.screensToLoad = screensToLoad;
            manager = screenManager;
            m_Delay = delay;
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            // The deadline uses wall-clock time, not game time.
            this.delay = DateTime.Now + delay;
            this.splash = splash;
        }

        /// <summary>
        /// Every current screen is asked to exit before the splash is added.
        /// </summary>
        public static void Load(ScreenManager screenManager, TimeSpan delay, string splash, PlayerIndex? controllingPlayer,
                                params GameScreen[] screensToLoad)
        {
            // Tell all the current screens to transition off.
            foreach (GameScreen screen in screenManager.GetScreens())
                screen.ExitScreen();

            // Add the loading screen.
            SplashScreen loadingScreen = new SplashScreen(screenManager, delay, splash, screensToLoad);
            screenManager.AddScreen(loadingScreen, controllingPlayer);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            // The gear turns a fixed amount per update, so its speed follows the update rate. At
            // 60 updates a second that is about 3.3 radians per second.
            rotation += 0.055f;

            // Both conditions must hold: the earlier screens must be gone (set in Draw) and the
            // deadline must have passed.
            if (otherScreensAreGone && DateTime.Now > delay)
            {
                ScreenManager.RemoveScreen(this);

                // Null entries are skipped, and the rest are added in array order.
                foreach (GameScreen screen in screensToLoad)
                    if (screen != null)
                        ScreenManager.AddScreen(screen, ControllingPlayer);

                // Once the load has finished, we use ResetElapsedTime to tell the game's
                // timing mechanism that we have just finished a very long frame, and that
                // it should not try to catch up.
                ScreenManager.Game.ResetElapsedTime();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // A count of 1 means only this screen is left.
            if (ScreenState == ScreenState.Active &&
                ScreenManager.GetScreens().Length == 1)
            {
                otherScreensAreGone = true;
            }

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);

            // If we are the only active screen, that means all the previous screens
            // must have finished transitioning off. We check for this in the Draw
            // method, rather than in Update, because it isn't enough just for the
            // screens to be gone: in order for the transition to look good we must
            // have actually drawn a frame without them before we perform the load.

            ScreenManager.GraphicsDevice.Clear(Color.LightGray);

            // Draw the spinning gear and the splash image.
            spriteBatch.Begin();
            
            
            // The gear spins about its own centre, 250 px left of the viewport's centre.
            spriteBatch.Draw(m_Gear, new Vector2(viewportSize.X / 2.0f - 250, viewport.Height / 2), null, Color.White,
                rotation, new Vector2(m_Gear.Width / 2, m_Gear.Height / 2), 1f, SpriteEffects.None, 0f);
            spriteBatch.Draw(m_SplashImage, new Vector2(viewportSize.X / 2.0f - m_SplashImage.Width / 2,
                viewportSize.Y / 2.0f - m_SplashImage.Height / 2), Color.White);
            spriteBatch.End();
        }
    }
}
