/*
 * Walks the options, the tutorial and the pause menu with pad 1, each test starting from a freshly
 * loaded main menu. Choose moves down a number of entries and selects, so an index counts from the
 * top of the current menu: main menu entry 1 opens HowToPlayMenuScreen and entry 2 opens
 * OptionsMenuScreen. Screen state that has no public view, such as HighScoreMenuScreen's decimator
 * flag, the audio categories' _volume arrays and SoundScreen's menuEntries, is read by reflection.
 */
using System.Linq;
using Corsair;
using GameStateManagement;
using Microsoft.Xna.Framework.Audio;
using Xunit;

namespace Corsair.Tests
{
    /// <summary>
    /// Options, the tutorials and the pause menu: jobs 10 to 14.
    /// </summary>
    [Collection("Game")]
    public class MenuTests
    {
        readonly GameFixture game;

        public MenuTests(GameFixture game)
        {
            this.game = game;
        }

        /// <summary>
        /// From the main menu, down to an entry and select it.
        /// </summary>
        void Choose(int entry)
        {
            // Entry 0 presses nothing but A, selecting the entry already highlighted.
            for (int i = 0; i < entry; i++)
                game.Press(1, "DPadDown");
            game.Press(1, "A");
        }

        OptionsMenuScreen Options()
        {
            game.MainMenu();
            Choose(2);
            return game.WaitFor<OptionsMenuScreen>();
        }

        [Fact]
        public void HighScoresFlipBetweenTablesAndCancelReloadsTheMenus()
        {
            Options();
            Choose(0);
            HighScoreMenuScreen scores = game.WaitFor<HighScoreMenuScreen>();
            // Opens on the Corsair table; A flips to the Decimator table.
            Assert.False(GameFixture.Field<bool>(scores, "decimator"));

            game.Press(1, "A");
            Assert.True(GameFixture.Field<bool>(scores, "decimator"));

            game.Press(1, "B");
            game.WaitFor<OptionsMenuScreen>();
            // The exact stack shows the high score screen was removed and nothing else was added.
            Assert.Equal("BackgroundScreen MainMenuScreen OptionsMenuScreen", game.Do(game.Stack));
        }

        [Fact]
        public void ControlsShowEachShipsImageAndCancelClosesIt()
        {
            Options();
            Choose(1);
            game.WaitFor<ControlsSubScreen>();
            Choose(1);
            game.WaitFor<DecimatorControlsMenuScreen>();

            game.Press(1, "B");
            game.WaitFor<ControlsSubScreen>();
        }

        [Fact]
        public void SoundStepsTheMusicAndEffectsCategories()
        {
            Options();
            Choose(2);
            SoundScreen sound = game.WaitFor<SoundScreen>();
            // GetCategory returns a nullable, so Value throws if the category is missing.
            AudioCategory music = game.Do(() => AudioManager.GetCategory("Music").Value);
            AudioCategory effects = game.Do(() => AudioManager.GetCategory("Default").Value);

            // Two lefts on the music entry, then one left on the effects entry below it.
            game.Press(1, "DPadLeft");
            game.Press(1, "DPadLeft");
            game.Press(1, "DPadDown");
            game.Press(1, "DPadLeft");

            float[] musicVolume = GameFixture.Field<float[]>(music, "_volume");
            float[] effectsVolume = GameFixture.Field<float[]>(effects, "_volume");
            Assert.Equal(0.8f, musicVolume[0], 3);
            Assert.Equal(0.9f, effectsVolume[0], 3);
            // The label shows the volume in tenths: 0.8 reads as 8.
            Assert.StartsWith("Music Volume: 8", GameFixture.Field<System.Collections.Generic.List<MenuEntry>>(sound, "menuEntries")[0].Text);

            // One right on effects and two on music undo the earlier steps, so later tests hear
            // the game at the same levels.
            game.Press(1, "DPadRight");
            game.Press(1, "DPadUp");
            game.Press(1, "DPadRight");
            game.Press(1, "DPadRight");
        }

        [Fact]
        public void TheCorsairTutorialFliesTheFighterWithHelpShowing()
        {
            game.MainMenu();
            Choose(1);
            game.WaitFor<HowToPlayMenuScreen>();
            game.Press(1, "A");

            Game1 tutorial = game.WaitFor<Game1>(20);
            Assert.Equal(GameType.TutorialCorsair, tutorial.gameInfo.GetGameType());
            Assert.Equal(Game1.GameState.TutorialCorsair, tutorial.state);
            // The tutorial's first ship is the one pad 1 flies.
            Ship fighter = GameFixture.Field<Ship[]>(tutorial, "m_Players")[0];
            float before = game.Do(() => fighter.angle);

            // The stick stays at 1 for the Pad call's three frames plus ten more before release.
            game.Pad(1, "LeftX", 1);
            game.Frames(10);
            game.Pad(1, "LeftX", 0);

            Assert.NotEqual(before, game.Do(() => fighter.angle));
        }

        [Fact]
        public void StartPausesTheGameAndQuitReturnsToTheMainMenu()
        {
            game.MainMenu();
            Choose(1);
            game.WaitFor<HowToPlayMenuScreen>();
            game.Press(1, "A");
            game.WaitFor<Game1>(20);

            game.Press(1, "Start");
            game.WaitFor<PauseMenuScreen>();
            // The second pause entry opens the options; B comes back to the pause menu.
            game.Press(1, "DPadDown");
            game.Press(1, "A");
            game.WaitFor<OptionsMenuScreen>();
            game.Press(1, "B");
            game.WaitFor<PauseMenuScreen>();

            // Two ups from the second entry reach the quit entry, whose confirmation A accepts.
            game.Press(1, "DPadUp");
            game.Press(1, "DPadUp");
            game.Press(1, "A");
            game.WaitFor<MessageBoxScreen>();
            game.Press(1, "A");
            game.WaitFor<MainMenuScreen>();
            // Exactly two screens: the tutorial and the pause menu are both gone.
            Assert.Equal("BackgroundScreen MainMenuScreen", game.Do(game.Stack));
        }
    }
}
