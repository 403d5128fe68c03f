/*
 * Offers a tutorial for each ship class, plus a Back entry. Choosing a tutorial builds a GameInfo
 * for the matching tutorial mode and adds one player made from the menu's controlling player and a
 * ship type. It then loads Game1 with that GameInfo through the loading screen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Corsair;

namespace GameStateManagement
{
    class HowToPlayMenuScreen : MenuScreen
    {
        public HowToPlayMenuScreen()
            : base("How To Play")
        {
            // Create our menu entries.
            MenuEntry corsairMenuEntry = new MenuEntry("Corsair");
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
            ExitScreen();
        }

        void decimatorMenuEntry_Selected(object sender, PlayerIndexEventArgs e)
        {
            GameInfo m_CurrentGameInfo = new GameInfo(GameType.TutorialDecimator);
            // ControllingPlayer.Value throws if the screen has no controlling player, so a player
            // must be set before this entry is chosen.
            m_CurrentGameInfo.AddPlayerInfo(new PlayerInfo(ControllingPlayer.Value, ShipType.Decimator));
            // Unlike the co-op menu loads, this passes true, no player index, and no background
            // screen.
            LoadingScreen.Load(ScreenManager, true, null,
                new Corsair.Game1(m_CurrentGameInfo));
        }

        void corsairMenuEntry_Selected(object sender, PlayerIndexEventArgs e)
        {
            GameInfo m_CurrentGameInfo = new GameInfo(GameType.TutorialCorsair);
            m_CurrentGameInfo.AddPlayerInfo(new PlayerInfo(ControllingPlayer.Value, ShipType.CorsairBlue));
            LoadingScreen.Load(ScreenManager, true, null, new Corsair.Game1(m_CurrentGameInfo));
        }
    }
}
