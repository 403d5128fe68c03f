/*
 * Builds the Versus menu with the entries Top Gun, Decimation and Back, in that order, and
 * connects each Selected event to a handler. Both game entries call LoadingScreen.Load with a new
 * BackgroundScreen and the mode's screen, passing on the choosing player's index. Back closes this
 * menu.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace GameStateManagement
{
    class VersusMenu : MenuScreen
    {
        public VersusMenu() : base("Versus")
        {
            MenuEntry topGunMenuEntry = new MenuEntry("Top Gun");
            MenuEntry decimationMenuEntry = new MenuEntry("Decimation");
            MenuEntry backMenuEntry = new MenuEntry("Back");

            MenuEntries.Add(topGunMenuEntry);
            topGunMenuEntry.Selected += topGunMenuEntry_Selected;
            MenuEntries.Add(decimationMenuEntry);
            decimationMenuEntry.Selected += decimationMenuEntry_Selected;
            MenuEntries.Add(backMenuEntry);
            backMenuEntry.Selected += backMenuEntry_Selected;
        }

        void decimationMenuEntry_Selected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, false, e.PlayerIndex, new BackgroundScreen(), new MultiPlayerSelectScreenVS());
        }

        void topGunMenuEntry_Selected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, false, e.PlayerIndex, new BackgroundScreen(), new TopGunScreen());
        }

        void backMenuEntry_Selected(object sender, PlayerIndexEventArgs e)
        {
            ExitScreen();
        }

        /// <summary>
        /// This handler pushes the cooperative select screen straight onto the screen manager,
        /// without a loading screen.
        /// </summary>
        void corsairMenuEntry_Selected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new CooperativeSelectScreenCorsair(), e.PlayerIndex);
        }
    }
}
