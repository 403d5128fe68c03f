/*
 * Holds the setup handed to a new game, a game mode and the chosen ship for each controller, and a
 * menu screen offering four ship entries.
 */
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
    /// Game mode plus one PlayerInfo per player; menu screens build it and pass it to the game when
    /// it starts.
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
            // Contains compares PlayerInfo by reference, since it defines no equality, so only the
            // very same object is skipped; two separate entries for the same controller are both
            // added.
            if(!playerInfo.Contains(info) ) {
                playerInfo.Add(info);
            }
        }

        public List<PlayerInfo> GetPlayerList() 
        {
            // Returns the live list, so changes made by the caller alter this GameInfo.
            return playerInfo;
        }

        public GameType GetGameType()
        {
            return gameMode;
        }
    }

    class SinglePlayerCorsairSelect : SingleMenuScreenCorsair
    {
        public SinglePlayerCorsairSelect()
            : base("Single Player")
        {
            // Create our menu entries.
            MenuEntry placeShip1 = new MenuEntry("Play as Raider");
            MenuEntry placeShip2 = new MenuEntry("Play as Raider");
            MenuEntry placeShip3 = new MenuEntry("Play as Raider");
            MenuEntry placeShip4 = new MenuEntry("Play as Raider");

            // Add entries to the menu.
            MenuEntries.Add(placeShip1);
            MenuEntries.Add(placeShip2);
            MenuEntries.Add(placeShip3);
            MenuEntries.Add(placeShip4);
        }


        void MainGameMenuEntry_Selected(object sender, PlayerIndexEventArgs e)
        {
            ExitScreen();
        }
    }
}
