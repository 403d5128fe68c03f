using System.Collections.Generic;
using GameStateManagement;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework;
using System.Xml.Serialization;
using Corsair;
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace GameStateManagement
{
    public class PlayerInfo
    {
        public PlayerIndex player;
        public ShipType ship;
        
        public PlayerInfo(PlayerIndex index, ShipType type)
        {
            player = index;
            ship = type;
        }
    }

    /// <summary>
    /// One GameInfo carries the game mode and the players into the game screen.
    /// </summary>
    public class GameInfo
    {
        private List<PlayerInfo> playerInfo;
        private GameType gameMode;

        public GameInfo(GameType type) 
        {
            gameMode = type;
            playerInfo = new List<PlayerInfo>();
        }

        public void AddPlayerInfo(PlayerInfo info) 
        {
            // PlayerInfo does not override Equals, so only the same instance is skipped; two
            // separate objects with equal player and ship are both added.
            if(!playerInfo.Contains(info) ) {
                playerInfo.Add(info);
            }
        }

        public List<PlayerInfo> GetPlayerList() 
        {
            // Returns the live list, so changes by callers affect this GameInfo.
            return playerInfo;
        }

        public GameType GetGameType()
        {
            return gameMode;
        }
    }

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
