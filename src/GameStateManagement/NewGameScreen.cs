/*
 * Shows a menu with Single Player, Multi-Player and Back. The first two open their setup screen
 * over this one, passing along the controller that chose them, and Back exits this screen.
 */
using System;
using Microsoft.Xna.Framework;

namespace GameStateManagement
{
    internal class NewGameScreen : MenuScreen
    {
        public NewGameScreen()
            : base("New Game")
        {
            MenuEntry singlePlayerGameMenuEntry = new MenuEntry("Single Player");
            MenuEntry multiPlayerGameMenuEntry = new MenuEntry("Multi-Player");
            MenuEntry mainGameMenuEntry = new MenuEntry("Back");

            // Each Selected event carries the controller that picked the entry, and the handlers
            // pass it to the screen they open as its controlling player.
            singlePlayerGameMenuEntry.Selected += SinglePlayerMenuEntrySelected;
            multiPlayerGameMenuEntry.Selected += MultiPlayerMenuEntrySelected;
            mainGameMenuEntry.Selected += MainGameMenuEntry_Selected;

            // Entries appear top to bottom in the order they are added here.
            MenuEntries.Add(singlePlayerGameMenuEntry);
            MenuEntries.Add(multiPlayerGameMenuEntry);
            MenuEntries.Add(mainGameMenuEntry);
        }


        private void SinglePlayerMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new SinglePlayerScreen(), e.PlayerIndex);
        }

        private void MultiPlayerMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new MultiplayerScreen(), e.PlayerIndex);
        }

        private void MainGameMenuEntry_Selected(object sender, PlayerIndexEventArgs e)
        {
            // Back closes only this screen, leaving whatever lies beneath it.
            ExitScreen();
        }

    }
}
