using System;
using GameStateManagement;

namespace GameStateManagement {
/// <summary>
	/// Single player menu for choosing which ship to play.
	/// </summary>
	internal class SinglePlayerScreen : MenuScreen {
		/// <summary>
		/// "Corsair" opens the ship selection screen, while "Decimator" starts a game at once
		/// with a fixed Decimator ship.
		/// </summary>
		public SinglePlayerScreen()
			: base("Single Player") {
			
			MenuEntry corsairGameMenuEntry = new MenuEntry("Corsair");
            MenuEntry decimatorGameMenuEntry = new MenuEntry("Decimator");
			MenuEntry mainGameMenuEntry = new MenuEntry("Back");


			corsairGameMenuEntry.Selected += CorsairGameMenuEntrySelected;
			decimatorGameMenuEntry.Selected += DecimatorGameMenuEntrySelected;
			mainGameMenuEntry.Selected += MainGameMenuEntry_Selected;

			// Entries appear in the menu in the order they are added here.
			MenuEntries.Add(corsairGameMenuEntry);
			MenuEntries.Add(decimatorGameMenuEntry);
			MenuEntries.Add(mainGameMenuEntry);
		}

		private void CorsairGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
		{
            LoadingScreen.Load(ScreenManager, false, e.PlayerIndex, new BackgroundScreen(), new SinglePlayerCorsairSelect());
		}

		private void DecimatorGameMenuEntrySelected(object sender, PlayerIndexEventArgs e) {
			GameInfo gameInfo = new GameInfo(GameType.SinglePlayerDecimator);
			PlayerInfo playerInfo = new PlayerInfo(e.PlayerIndex, ShipType.Decimator);
			// Game1 is built from gameInfo, so the player must be added before the screen is
			// created.
			gameInfo.AddPlayerInfo(playerInfo);
			LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new Corsair.Game1(gameInfo));
		}

		private void MainGameMenuEntry_Selected(object sender, PlayerIndexEventArgs e) {
			// Back closes only this menu and returns to the screen beneath it.
			ExitScreen();
		}
	}
}
