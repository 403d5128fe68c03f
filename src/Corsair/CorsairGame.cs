using System;
using Microsoft.Xna.Framework;
using GameStateManagement;
using SafeArea;

namespace Corsair
{
    /// <summary>
    /// The game itself: a 1280 x 720 screen whose ScreenManager runs every menu and mode, starting
    /// with the splash screen.
    /// </summary>
    public class CorsairGame : Game
    {
        GraphicsDeviceManager graphics;
        ScreenManager screenManager;

        public CorsairGame()
        {
            graphics = new GraphicsDeviceManager(this);
            // Every screen draws in 1280 x 720 coordinates.
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;

            Content.RootDirectory = "Content";

            AudioManager.Initialize(this, "Content/Audio/Corsair.xgs", "Content/Audio/Wave Bank.xwb",
                "Content/Audio/Music Bank.xwb", "Content/Audio/Sound Bank.xsb");
            ResourceManager.Initialize(this);

            screenManager = new ScreenManager(this);
            Components.Add(screenManager);
            Components.Add(new SafeAreaOverlay(this));

            SplashScreen.Load(screenManager, TimeSpan.FromSeconds(3), "MenuTextures\\splash", null,
                new BackgroundScreen(), new MainMenuScreen());
        }

    }
}
