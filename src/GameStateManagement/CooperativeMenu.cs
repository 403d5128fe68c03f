/*
 * Builds the cooperative submenu with three entries. Two entries load a co-op selection screen
 * over a fresh background, and the third only closes this menu. Both loads pass false and the
 * index of the player who made the selection.
 */
using Corsair;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GameStateManagement
{
    class CooperativeMenu : MenuScreen
    {
        public CooperativeMenu()
            : base("Cooperative")
        {
            // Create our menu entries.
            MenuEntry corsairMenuEntry = new MenuEntry("Corsairs");
            MenuEntry decimatorMenuEntry = new MenuEntry("Decimator");
            MenuEntry backMenuEntry = new MenuEntry("Back");

            // Hook up menu event handlers.
            corsairMenuEntry.Selected += corsairMenuEntry_Selected;
            decimatorMenuEntry.Selected += decimatorMenuEntry_Selected;
            backMenuEntry.Selected += backMenuEntry_Selected;

            // Add entries to the menu.
            MenuEntries.Add(corsairMenuEntry);
            MenuEntries.Add(decimatorMenuEntry);
            MenuEntries.Add(backMenuEntry);
        }

        void backMenuEntry_Selected(object sender, PlayerIndexEventArgs e)
        {
            // Back closes only this screen and loads nothing.
            ExitScreen();
        }

        void decimatorMenuEntry_Selected(object sender, PlayerIndexEventArgs e)
        {
            // The Decimator choice goes to decimatorCooperativeSelectScreen, stacked above a new
            // BackgroundScreen in the same way as the Corsairs choice below.
            LoadingScreen.Load(ScreenManager, false, e.PlayerIndex,
               new BackgroundScreen(), new decimatorCooperativeSelectScreen());
        }

        void corsairMenuEntry_Selected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, false, e.PlayerIndex,
                new BackgroundScreen(), new CooperativeSelectScreenCorsair());
        }
    }
}
