/*
 * Offers Cooperative and Versus, each of which pushes its own menu on top of this one for the
 * player who chose it, and Back, which runs OnCancel.
 */
namespace GameStateManagement
{
    /// <summary>
    /// New Game's Multi-Player menu.
    /// </summary>
    class MultiplayerScreen : MenuScreen
    {
        public MultiplayerScreen()
            : base("Multi-Player")
        {
            MenuEntry cooperativeMenuEntry = new MenuEntry("Cooperative");
            MenuEntry versusMenuEntry = new MenuEntry("Versus");
            MenuEntry backMenuEntry = new MenuEntry("Back");

            cooperativeMenuEntry.Selected += cooperativeMenuEntry_Selected;
            versusMenuEntry.Selected += versusMenuEntry_Selected;
            backMenuEntry.Selected += OnCancel;

            MenuEntries.Add(cooperativeMenuEntry);
            MenuEntries.Add(versusMenuEntry);
            MenuEntries.Add(backMenuEntry);
        }

        void cooperativeMenuEntry_Selected(object sender, PlayerIndexEventArgs e)
        {
            // AddScreen makes e.PlayerIndex the new menu's controlling player, so that menu reads
            // only the input of the player who chose it.
            ScreenManager.AddScreen(new CooperativeMenu(), e.PlayerIndex);
        }

        void versusMenuEntry_Selected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new VersusMenu(), e.PlayerIndex);
        }
    }
}
