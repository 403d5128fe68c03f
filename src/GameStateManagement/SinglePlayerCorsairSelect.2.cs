using System;
using Corsair;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace GameStateManagement
{
    /// <summary>
    /// Every entry reads "Play as Raider", and none has a Selected handler attached.
    /// </summary>
    class SinglePlayerCorsairSelect : SingleMenuScreenCorsair
    {
        public SinglePlayerCorsairSelect()
            : base("Single Player")
        {
            // Create our menu entries.
            MenuEntry MainGameMenuEntry = new MenuEntry("Play as Raider");
            MenuEntry DecimatorGameMenuEntry = new MenuEntry("Play as Raider");
            MenuEntry TopGunGameMenuEntry = new MenuEntry("Play as Raider");
            MenuEntry CoOpGameMenuEntry = new MenuEntry("Play as Raider");

            // Add entries to the menu.
            MenuEntries.Add(MainGameMenuEntry);
            MenuEntries.Add(DecimatorGameMenuEntry);
            MenuEntries.Add(TopGunGameMenuEntry);
            MenuEntries.Add(CoOpGameMenuEntry);
        }


        /// <summary>
        /// This handler is not subscribed to any entry's Selected event.
        /// </summary>
        void MainGameMenuEntry_Selected(object sender, PlayerIndexEventArgs e)
        {
            ExitScreen();
        }
    }
}
