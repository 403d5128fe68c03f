/*
 * Drives the running game through a shared fixture to check the startup screen order, the exit
 * confirmation, the New Game path through storage, high scores and sign-in, and the safe-area
 * overlay. Work on the game thread goes through game.Do, input goes through game.Press, and tests
 * wait on screens or conditions with WaitFor and Until; private state is read by name through
 * GameFixture.Field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Corsair;
using GameStateManagement;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SafeArea;
using Xunit;

namespace Corsair.Tests
{
    /// <summary>
    /// The start, leaving, New Game and the safe area: jobs 1, 2, 3 and 18.
    /// </summary>
    [Collection("Game")]
    public class StartTests
    {
        readonly GameFixture game;

        public StartTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void TheSplashHandsOverToTheStarfieldAndMainMenu()
        {
            // IndexOf gives -1 for a missing stack, so the menu check fails if the menu never
            // appeared, and the splash must be the first stack recorded.
            int splash = game.StartupStacks.IndexOf("SplashScreen");
            int menu = game.StartupStacks.IndexOf("BackgroundScreen MainMenuScreen");

            Assert.Equal(0, splash);
            Assert.True(menu > splash);

            // The entry under the cursor is drawn in yellow.
            MainMenuScreen mainMenu = game.MainMenu();
            // Draws the first menu entry as selected into an off-screen 400x100 target, then
            // unbinds the target before reading its pixels back.
            Color[] pixels = game.Do(() =>
            {
                GraphicsDevice device = game.Game.GraphicsDevice;
                using (RenderTarget2D target = new RenderTarget2D(device, 400, 100))
                {
                    device.SetRenderTarget(target);
                    device.Clear(Color.Black);
                    game.Screens.SpriteBatch.Begin();
                    GameFixture.Field<List<MenuEntry>>(mainMenu, "menuEntries")[0].Draw(mainMenu, new Vector2(200, 50), true, new GameTime());
                    game.Screens.SpriteBatch.End();
                    device.SetRenderTarget(null);
                    Color[] data = new Color[400 * 100];
                    target.GetData(data);
                    return data;
                }
            });
            // Yellow means high red and green with little blue, so a pixel of (255, 255, 0)
            // passes.
            Assert.Contains(pixels, p => p.R > 200 && p.G > 200 && p.B < 60);
        }

        [Fact]
        public void ExitAsksFirstAndCancelReturnsToTheMenu()
        {
            game.MainMenu();
            bool exiting = false;
            // Cancelling the exit keeps the shared game alive for the other tests while still
            // recording that exit was requested.
            EventHandler<ExitingEventArgs> onExiting = (s, e) => { exiting = true; e.Cancel = true; };
            game.Do(() => game.Game.Exiting += onExiting);

            // B on the main menu opens the confirmation, B again dismisses it, and A confirms.
            game.Press(1, "B");
            MessageBoxScreen box = game.WaitFor<MessageBoxScreen>();
            Assert.StartsWith("Are you sure you want to exit Corsair?", GameFixture.Field<string>(box, "message"));
            game.Press(1, "B");
            game.WaitFor<MainMenuScreen>();
            Assert.False(exiting);

            game.Press(1, "B");
            game.WaitFor<MessageBoxScreen>();
            game.Press(1, "A");
            game.Until(() => exiting);
            // Removes the handler so later tests are not affected.
            game.Do(() => game.Game.Exiting -= onExiting);
        }

        [Fact]
        public void NewGamePicksTheStorageDeviceReadsHighScoresAndOffersSignIn()
        {
            string folder = System.IO.Path.Combine(game.DataFolder, "Corsair");
            Directory.CreateDirectory(folder);
            // Writes a one-entry score file before New Game runs, so the loaded scores can be
            // checked.
            File.WriteAllText(System.IO.Path.Combine(folder, "HighScoresCorsair.xml"),
                "<?xml version='1.0'?><HighScores><Score Name=\"Ace\" Value=\"4200\" /></HighScores>");
            // Clears storage and scores so only the New Game path can set them.
            game.Do(() => { game.Screens.Storage = null; HighScores.m_ScoresCorsair.Clear(); });
            game.MainMenu();

            game.Press(1, "A");

            MessageBoxScreen signIn = game.WaitFor<MessageBoxScreen>();
            Assert.StartsWith("Would you like to sign in your player?", GameFixture.Field<string>(signIn, "message"));
            Assert.NotNull(game.Do(() => game.Screens.Storage));
            Assert.Contains(game.Do(() => HighScores.m_ScoresCorsair.ToList()), s => s.name == "Ace" && s.score == 4200);

            game.Press(1, "B");
            game.WaitFor<NewGameScreen>();
        }

        [Fact]
        public void TheSafeAreaOverlayDrawsSafe720OverEveryScreen()
        {
            SafeAreaOverlay overlay = game.Do(() => game.Game.Components.OfType<SafeAreaOverlay>().Single());

            // A higher DrawOrder draws the overlay after the screen manager, so it sits on top.
            Assert.True(overlay.DrawOrder > game.Screens.DrawOrder);
            Assert.Equal("safe720", GameFixture.Field<Texture2D>(overlay, "texture").Name);
        }
    }
}
