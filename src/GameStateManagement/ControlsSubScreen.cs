namespace GameStateManagement
{
    /// <summary>
    /// The controls screen is brought up over the top of the menu
    /// screen, and lets the user pick which ship's controls to view.
    /// </summary>
    class ControlsSubScreen : MenuScreen
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ControlsSubScreen()
            : base("Controls")
        {
            // Create our menu entries.
            MenuEntry corsairMenuEntry = new MenuEntry("Corsair");
            // Entries are listed and navigated in the order they are added, so Back stays last.
            MenuEntry decimatorMenuEntry = new MenuEntry("Decimator");
            MenuEntry backMenuEntry = new MenuEntry("Back");

            // Add entries to the menu.
            MenuEntries.Add(corsairMenuEntry);
            MenuEntries.Add(decimatorMenuEntry);
            MenuEntries.Add(backMenuEntry);

            // Hook up menu event handlers.
            backMenuEntry.Selected += backMenuEntry_Selected;
            corsairMenuEntry.Selected += corsairMenuEntry_Selected;
            decimatorMenuEntry.Selected += decimatorMenuEntry_Selected;
        }

        /// <summary>
        /// Passing the selecting player's index makes that player the controlling player of the
        /// controls screen that opens.
        /// </summary>
        void decimatorMenuEntry_Selected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new DecimatorControlsMenuScreen(), e.PlayerIndex);
        }

        void corsairMenuEntry_Selected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new CorsairControlsMenuScreen(), e.PlayerIndex);
        }

        /// <summary>
        /// Event handler for when the Back menu entry is selected.
        /// </summary>
        void backMenuEntry_Selected(object sender, PlayerIndexEventArgs e)
        {
            // Closes only this screen, which reveals the menu screen it was brought up over.
            ExitScreen();
        }
    }
}
