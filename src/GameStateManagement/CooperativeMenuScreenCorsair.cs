/*
 * Runs a lobby where controllers join with Start, and each player moves a cursor along a row of
 * fighter cards and locks in a card that no other player holds. Two four-slot arrays, indexed by
 * casting the controller's PlayerIndex to int, hold per-player state: m_Players records joining
 * and lock-in, and selectedEntris records cursor position and lock. HandleInput is the only code
 * that changes this state. Update and Draw read it to highlight cards, dim locked ones and print
 * names, while IsSelected keeps locked cards out of other cursors' reach. Once every joined player
 * has locked in, and the number joined is not one, a select press builds a GameInfo from the
 * chosen cards and hands a new Game1 to LoadingScreen.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

using Corsair;

namespace GameStateManagement
{
    /// <summary>
    /// Base class for screens that contain a menu of options. The user can
    /// move left and right to select an entry, or cancel to back out of the screen.
    /// </summary>
    internal abstract class CooperativeMenuScreenCorsair : GameScreen
    {
        /// <summary>
        /// Entries run left to right, and Draw shows a card only for the first four, one per card
        /// texture.
        /// </summary>
        List<MenuEntry> menuEntries = new List<MenuEntry>();

        /// <summary>
        /// There is one slot per PlayerIndex. A number of -1 marks a controller that has not
        /// joined, and no entry index ever matches it in Update or Draw.
        /// </summary>
        SelectedEntries[] selectedEntris;

        private struct SelectedEntries
        {
            /// <summary>
            /// The index into menuEntries of the card this player's cursor rests on.
            /// </summary>
            public int number;
            /// <summary>
            /// Set once the player locks in this card; other cursors then skip it.
            /// </summary>
            public bool IsSelected;
            public PlayerIndex? player;
        }
        
        /// <summary>
        /// Join state per PlayerIndex. hasSelected mirrors IsSelected in the matching
        /// selectedEntris slot, and HandleInput sets and clears both together.
        /// </summary>
        private struct Players
        {
            public PlayerIndex? player;
            public bool hasSelected;
        }
        int nextjoin;

        /// <summary>
        /// Gets the list of menu entries, so derived classes can add
        /// or change the menu contents.
        /// </summary>
        protected IList<MenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }

        public CooperativeMenuScreenCorsair(string menuTitle)
        {
            this.menuTitle = menuTitle;

            // Both arrays have four slots, PlayerIndex One to Four, and every write indexes them
            // by the cast PlayerIndex, so slot i of each refers to the same controller.
            m_Players = new Players[4];
            selectedEntris = new SelectedEntries[4];

            for (int i = 0; i < selectedEntris.Length; i++)
            {
                selectedEntris[i].number = -1;
            }      

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        Texture2D[] entryGraphics;
        Texture2D menuSelect;

        Texture2D accept;
        Texture2D cancel;

        Players[] m_Players; 
        string menuTitle;

        public override void LoadContent()
        {
            entryGraphics = new Texture2D[4];

            // The texture order fixes each card's colour: GetShipTypeFromPlayer maps entries 0 to
            // 3 to red, green, blue and violet in this same order.
            entryGraphics[0] = ScreenManager.Game.Content.Load<Texture2D>(@"MenuTextures\fighterselectred");
            entryGraphics[1] = ScreenManager.Game.Content.Load<Texture2D>(@"MenuTextures\fighterselectgreen");
            entryGraphics[2] = ScreenManager.Game.Content.Load<Texture2D>(@"MenuTextures\fighterselectblue");
            entryGraphics[3] = ScreenManager.Game.Content.Load<Texture2D>(@"MenuTextures\fighterselectviolet");        

            menuSelect = ScreenManager.Game.Content.Load<Texture2D>(@"MenuTextures\multiselect");

            accept = ScreenManager.Game.Content.Load<Texture2D>(@"MenuTextures\xboxControllerButtonA");
            cancel = ScreenManager.Game.Content.Load<Texture2D>(@"MenuTextures\xboxControllerButtonB");

            // The controller that opened the screen joins at once with its cursor on the first
            // card; others must press Start.
            if (ControllingPlayer != null)
            {
                m_Players[(int)ControllingPlayer].player = ControllingPlayer;
                selectedEntris[(int)ControllingPlayer].number = 0;
                selectedEntris[(int)ControllingPlayer].player = ControllingPlayer;
                nextjoin++;        
            }

            base.LoadContent();
        }

        /// <summary>
        /// Responds to user input, changing the selected entry and accepting
        /// or cancelling the menu.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            // A Start press, returned with the controller that made it, joins that controller to
            // the lobby.
            if (input.IsNewButtonPress(Buttons.Start, null, out playerIndex))
            {
                for (int i = 0; i < m_Players.Length; i++)
                {
                    if (m_Players[i].player == playerIndex)
                    {
                        // A player who has already joined and presses Start ends input handling
                        // for the whole frame, so no cursor moves or presses are read until the
                        // next call.
                        return;
                    }
                }

                m_Players[(int)playerIndex].player = playerIndex;

                bool signedIn = false;

                // A controller without a signed-in gamer is shown a sign-in prompt, but it joins
                // either way, since the steps below run regardless of the answer.
                if (SignedInGamer.SignedInGamers.Count > 0)
                {
                    foreach (SignedInGamer gamer in SignedInGamer.SignedInGamers)
                    {
                        if (gamer.PlayerIndex.Equals(playerIndex))
                        {
                            signedIn = true;
                        }
                    }
                }

                if (signedIn.Equals(false))
                {
                    MessageBoxScreen confirmSignInMessageBox = new MessageBoxScreen("Would you like to sign in your player?");

                    confirmSignInMessageBox.Accepted += confirmSignInMessageBox_Accepted;
                
                    ScreenManager.AddScreen(confirmSignInMessageBox, playerIndex);
                }

                selectedEntris[(int)playerIndex].number = 0;
                selectedEntris[(int)playerIndex].player = playerIndex;

                nextjoin++;
            }

            bool open;

            for (int i = 0; i < m_Players.Length; i++)
            {
                if (m_Players[i].player != null)
                {
                    // Only players who have not locked in may move their cursor.
                    if (m_Players[i].hasSelected == false)
                    {
                        if (input.IsMenuLeft(m_Players[i].player, true))
                        {
                            // Move to the previous menu entry even is we are at 0 wrap around.

                            selectedEntris[(int)m_Players[i].player].number--;

                            // Stepping left from 0 wraps to the last entry. With four cards, 0
                            // becomes 3, and if card 3 is locked by someone, the loop below steps
                            // on to 2.
                            if (selectedEntris[(int)m_Players[i].player].number < 0)
                            {
                                selectedEntris[(int)m_Players[i].player].number = menuEntries.Count - 1;
                            }

                            // Steps past every card locked in by any player, wrapping as needed.
                            // The moving player's own slot is never counted, because it is not
                            // locked while hasSelected is false.
                            while (IsSelected(selectedEntris[(int)m_Players[i].player].number))
                            {
                                selectedEntris[(int)m_Players[i].player].number--;

                                if (selectedEntris[(int)m_Players[i].player].number < 0)
                                {
                                    selectedEntris[(int)m_Players[i].player].number = menuEntries.Count - 1;
                                }
                            }
                        }

                        if (input.IsMenuRight(m_Players[i].player, true))
                        {
                            // Move to the next menu entry even is we are the last entry and need to wrap around.

                            selectedEntris[(int)m_Players[i].player].number++;

                            // Stepping right past the last entry wraps to 0, and locked cards are
                            // then skipped just as when moving left.
                            if (selectedEntris[(int)m_Players[i].player].number >= menuEntries.Count)
                            {
                                selectedEntris[(int)m_Players[i].player].number = 0;
                            }
                               
                            while (IsSelected(selectedEntris[(int)m_Players[i].player].number)) 
                            {
                                selectedEntris[(int)m_Players[i].player].number++;

                                if (selectedEntris[(int)m_Players[i].player].number >= menuEntries.Count)
                                {
                                    selectedEntris[(int)m_Players[i].player].number = 0;
                                } 
                            }
                        
                        }
                    }

                    // Select is checked for every joined player, locked in or not; cancel is read
                    // only when select was not pressed.
                    if (input.IsMenuSelect(m_Players[i].player, out playerIndex, false))
                    {
                        // Readiness is checked before this press locks anything in. So the press
                        // that locks in the last player does not start the game; a later select
                        // press from any joined player does.
                        if (AllPlayersReady())
                        {
                            GameInfo info = null;

                            // The game type comes from the title text given to the constructor:
                            // exactly "Top Gun" starts that mode, and any other title starts co-op
                            // Corsair.
                            if (menuTitle == "Top Gun")
                            {
                                info = new GameInfo(GameType.TopGun); 
                            }
                            else
                            {
                                info = new GameInfo(GameType.CoOpCorsair);
                            }

                            // Each joined player gets a PlayerInfo whose ship comes from the card
                            // under that player's cursor.
                            foreach (Players player in m_Players)
                            {
                                if (player.player != null)
                                {
                                    PlayerIndex nextPlayer = player.player.Value;
                                    info.AddPlayerInfo(new PlayerInfo(nextPlayer, GetShipTypeFromPlayer(nextPlayer)));
                                }
                            }

                            // Exits every current screen and shows the slow loading screen with no
                            // controlling player, and Game1 follows once the old screens are gone.
                            LoadingScreen.Load(ScreenManager, true, null, new Game1(info));
                        }
                        
                        // Check if any players have currently selected this number.

                        if (m_Players[i].hasSelected == false)
                        {
                            open = true;

                            int menunumber = selectedEntris[(int)m_Players[i].player].number;

                            // Checks every other slot; because slots are indexed by PlayerIndex, p
                            // equal to i is this same player. A card held by another locked-in
                            // cursor is refused with the MenuWrong cue.
                            for (int p = 0; p < selectedEntris.Length; p++)
                            {
                                if (p != i)
                                {
                                    if (selectedEntris[p].number == menunumber && selectedEntris[p].IsSelected == true)
                                    {
                                        AudioManager.PlayCue("MenuWrong");
                                        open = false;
                                        break;
                                    }
                                }
                            }

                            if (open)
                            {
                                // Locks the card in both arrays, so IsSelected now makes other
                                // cursors skip it.
                                selectedEntris[(int)m_Players[i].player].IsSelected = true;
                                AudioManager.PlayCue("MenuSelect");
                                m_Players[i].hasSelected = true;
                            }                           
                        }
                    }
                    else if (input.IsMenuCancel(m_Players[i].player, out playerIndex))
                    {
                        // Cancel first undoes a lock-in; only a player who has not locked in
                        // leaves the lobby.
                        if (m_Players[i].hasSelected)
                        {
                            m_Players[i].hasSelected = false;
                            selectedEntris[(int)m_Players[i].player].IsSelected = false;
                        }
                        else
                        {
                            // Leaving rebuilds the whole screen stack, from the background up to
                            // CooperativeMenu, on the fast loading path.
                            LoadingScreen.Load(ScreenManager, false, ControllingPlayer, new BackgroundScreen(), new MainMenuScreen(), new NewGameScreen(), new MultiplayerScreen(), new CooperativeMenu());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True when any player's cursor rests on menunumber and that player has locked in; a
        /// cursor that is only hovering does not count.
        /// </summary>
        bool IsSelected(int menunumber)
        {
            for (int i = 0; i < selectedEntris.Length; i++)
            {
                if (selectedEntris[i].number == menunumber)
                {
                    if (selectedEntris[i].IsSelected == true)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns false as soon as a joined player has not locked in. The inner null test repeats
        /// the outer one, so playersactive ends equal to players, and the result is true when every
        /// joined player is locked in and the count joined is not one. Two locked-in players give 2
        /// and 2, so true; a lone player gives 1, so false.
        /// </summary>
        bool AllPlayersReady()
        {
            int players = 0;
            int playersactive = 0;

            for (int i = 0; i < m_Players.Length; i++)
            {
                if (m_Players[i].player != null)
                {
                    if (m_Players[i].hasSelected == false)
                    {
                        return false;
                    }

                    players++;

                    if (m_Players[i].player != null)
                    {
                        playersactive = players;
                    }
                }
            }

            if (playersactive == 1)
            {
                return false;
            }

            if (players < playersactive)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Finds the slot owned by index and maps its cursor position to a ship colour in
        /// card-texture order. A position outside 0 to 3, such as -1 when no slot matches, gives
        /// ShipType.None.
        /// </summary>
        ShipType GetShipTypeFromPlayer(PlayerIndex index)
        {
            int playerMenu = -1;

            for (int i = 0; i < selectedEntris.Length; i++)
            {
                if (selectedEntris[i].player == index)
                {
                    if (selectedEntris[i].player != null)
                    {
                        playerMenu = selectedEntris[i].number;
                    }
                }
            }

            switch (playerMenu)
            {
                case 0: return ShipType.CorsairRed;
                case 1: return ShipType.CorsairGreen;
                case 2: return ShipType.CorsairBlue;
                case 3: return ShipType.CorsairViolet;
                default: return ShipType.None;
            }
        }

        //Ask user to login.
        void confirmSignInMessageBox_Accepted(object sender, PlayerIndexEventArgs e)
        {
            // Opens the sign-in Guide only when it is not already on screen, asking for one pane
            // and allowing offline profiles.
            if (!Guide.IsVisible)
            {
                Guide.ShowSignIn(1, false);
            }
        }

        /// <summary>
        /// Handler for when the user has chosen a menu entry.
        /// </summary>
        protected virtual void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
            // entryIndex is not read; the entry is the one under this player's cursor, so the
            // player must have joined, since -1 would index outside the list.
            menuEntries[selectedEntris[(int)playerIndex].number].OnSelectEntry(playerIndex);
        }

        /// <summary>
        /// Handler for when the user has cancelled the menu.
        /// </summary>
        protected virtual void OnCancel(PlayerIndex playerIndex)
        {
            ExitScreen();
        }

        /// <summary>
        /// Helper overload makes it easy to use OnCancel as a MenuEntry event handler.
        /// </summary>
        protected void OnCancel(object sender, PlayerIndexEventArgs e)
        {
            OnCancel(e.PlayerIndex);
        }

        /// <summary>
        /// Updates the menu.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // An entry counts as selected for MenuEntry.Update when any cursor is on it and the
            // screen is active, so several cursors on one card still give a single true.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                bool isSelected = false;

                for (int j = 0; j < selectedEntris.Length; j++)
                {
                    if (i == selectedEntris[j].number && IsActive)
                    {
                        isSelected = true;
                    }
                }

                menuEntries[i].Update(this, isSelected, gameTime);
            }
        }


        /// <summary>
        /// Draws the menu.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont spriteFont = ScreenManager.Font;

            // Cards start at x 168 and step 256 to the right, so with no transition four cards sit
            // at x 168, 424, 680 and 936.
            Vector2 position = new Vector2(168, 256);

            // Squaring TransitionPosition eases the slide: during TransitionOn the row shifts up
            // to 256 pixels left, otherwise up to 512 right. A position of 0.5 gives 0.25, which
            // is a 64 pixel shift left while transitioning on.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            if (ScreenState == ScreenState.TransitionOn)
                position.X -= transitionOffset * 256;
            else
                position.X += transitionOffset * 512;

            spriteBatch.Begin();

            int selected = -1;

            // Draw each menu entry in turn.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry menuEntry = menuEntries[i];

                bool isSelected = false;
                bool hasSelected = false;

                selected = -1;
                PlayerIndex? selectedPlayer = null;

                // When several cursors share a card, the last matching slot decides the lock tint
                // and which name is shown.
                for (int j = 0; j < selectedEntris.Length; j++)
                {
                    if (i == selectedEntris[j].number && IsActive)
                    {
                        selected = selectedEntris[j].number;
                        
                        hasSelected = selectedEntris[j].IsSelected;
                        
                        selectedPlayer = selectedEntris[j].player;

                        isSelected = true;
                    }
                }

                // Only the first four entries are drawn, one per card texture, but later entries
                // still move the position along.
                if (i <= 3)
                {
                    // A card locked in by the cursor resting on it is dimmed to dark gray.
                    if (selected == i && hasSelected == true)
                    {
                        spriteBatch.Draw(entryGraphics[i], position, null, Color.DarkGray, 0, new Vector2(0, 0), 0.7f, SpriteEffects.None, 0);
                    }
                    else
                    {
                        spriteBatch.Draw(entryGraphics[i], position, null, Color.White, 0, new Vector2(0, 0), 0.7f, SpriteEffects.None, 0);
                    }

                    if (isSelected == true)
                    {
                        spriteBatch.Draw(menuSelect, position, null, Color.White, 0, new Vector2(0, 0), 0.7f, SpriteEffects.None, 0);

                        string name = "";

                        // The label is the gamertag signed in on that controller; otherwise it is
                        // "Player N", where N is the PlayerIndex value plus one, so
                        // PlayerIndex.Two shows "Player 2". Names over ten characters are cut to
                        // ten.
                        foreach (SignedInGamer gamer in Gamer.SignedInGamers)
                        {
                            if (gamer.PlayerIndex == selectedPlayer)
                            {
                                if (selectedPlayer != null)
                                {
                                    name = gamer.Gamertag;
                                }
                            }
                        }

                        if (name == "" && selectedPlayer != null)
                        {
                            name = String.Format("Player {0}", (int)selectedPlayer.Value + 1);
                        }

                        if (name.Length > 10)
                        {
                            name = name.Substring(0, 10);
                        }
                      
                        // Centres the name under the card, which is scaled to 0.7. With position.Y
                        // at 256, the text sits at y 179 + 230 = 409.
                        spriteBatch.DrawString(this.ScreenManager.Font, name, new Vector2(position.X + ((int)(entryGraphics[0].Width * 0.7f)) / 2 - ((ScreenManager.Font.MeasureString(name)).X / 2), ((int)(position.Y * 0.7f)) + 230), Color.Green);
                    }
                }

                position.X += 256;
            }

            Vector2 titlePosition = new Vector2(640, 100);
            // An origin at half the text size centres the title on x 640, and it rises by up to
            // 100 pixels during transitions and fades with TransitionAlpha.
            Vector2 titleOrigin = spriteFont.MeasureString(menuTitle) / 2;
            Color titleColor = new Color(2, 131, 191, (int)TransitionAlpha);
            float titleScale = 1.25f;

            titlePosition.Y -= transitionOffset * 100;

            spriteBatch.DrawString(spriteFont, menuTitle, titlePosition, titleColor, 0,
                                   titleOrigin, titleScale, SpriteEffects.None, 0);

            // The accept and cancel button icons are drawn at half size, centred on their points,
            // each with its label just to the right.
            spriteBatch.Draw(accept, new Vector2(160, 605), null, Color.White, 0, new Vector2(accept.Width / 2, accept.Height / 2), 0.5f, SpriteEffects.None, 0);
            spriteBatch.DrawString(spriteFont, "Accept", new Vector2(185, 597), Color.White);

            spriteBatch.Draw(cancel, new Vector2(985, 605), null, Color.White, 0, new Vector2(accept.Width / 2, accept.Height / 2), 0.5f, SpriteEffects.None, 0);
            spriteBatch.DrawString(spriteFont, "Cancel", new Vector2(1010, 597), Color.White);

            spriteBatch.End();
        }
    }
}
