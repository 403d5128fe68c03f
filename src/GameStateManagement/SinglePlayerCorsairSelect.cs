using System.Collections.Generic;
using GameStateManagement;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework;
using System.Xml.Serialization;
using Corsair;
using System;
using Microsoft.Xna.Framework.Graphics;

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
}
