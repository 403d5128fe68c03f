/*
 * Runs a four-pad versus ship-selection menu in which each controller joins with Start, moves its
 * own cursor over a two-row grid and locks in a ship. Per-player state lives in two parallel
 * four-slot arrays indexed by PlayerIndex: m_Players records who joined and who locked in, and
 * selectedEntris holds each cursor's entry and lock flag. HandleInput changes that state,
 * IsSelected keeps cursors off entries that others have locked, and AllPlayersReady gates the
 * match start, which builds a GameInfo through GetShipTypeFromPlayer. Update and Draw only read
 * the arrays to highlight, tint and label entries. LoadContent must run before Draw, because it
 * loads every texture Draw uses.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Corsair;

namespace GameStateManagement
{
    abstract class MultiplayerMenuScreenVS : GameScreen
    {
        #region Fields
        /// <summary>
        /// Cursor state for one controller slot: number is the entry index under the cursor (-1
        /// while nobody has joined that slot), IsSelected is the lock-in flag, and player is the
        /// pad that owns the cursor.
        /// </summary>
        struct SelectedEntries
        {
            public int number;
            public bool IsSelected;
            public PlayerIndex? player;
        };
        /// <summary>
        /// Join state for one slot: player is set once the pad with that index joins, and
        /// hasSelected mirrors the lock flag in the matching SelectedEntries slot, since the two
        /// are always set and cleared together.
        /// </summary>
        struct Players
        {
            public PlayerIndex? player;
            public bool hasSelected;
        };
        /// <summary>
        /// Both arrays have one slot per PlayerIndex, and m_Players[i].player is only ever null or
        /// (PlayerIndex)i. That lets HandleInput loop by slot number while indexing selectedEntris
        /// by the stored player and still reach the same slot.
        /// </summary>
        SelectedEntries[] selectedEntris;
        Players[] m_Players;
        int nextjoin;
        string menuTitle;
        List<MenuEntry> menuEntries = new List<MenuEntry>();
        Texture2D[] entryGraphics;
        Texture2D menuSelect;
        Texture2D accept;
        Texture2D cancel;
        #endregion

        #region Properties
        /// <summary>
        /// Subclasses add entries here in their constructors, and the list index is what cursors,
        /// textures and the ship mapping all refer to.
        /// </summary>
        protected IList<MenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }
        #endregion

        public MultiplayerMenuScreenVS(string menuTitle)
        {
            this.menuTitle = menuTitle;
            m_Players = new Players[4];
            selectedEntris = new SelectedEntries[4];
            // -1 matches no entry index, so an unjoined slot never highlights, blocks or counts as
            // a pick in IsSelected, Update, Draw or AllPlayersReady.
            for (int i = 0; i < selectedEntris.Length; i++)
            {
                selectedEntris[i].number = -1;
            }
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void LoadContent()
        {
            // Texture order must match entry order, because Draw indexes this array by entry
            // number: 0–3 are drawn as the fighter row and 4–5 as the lower row.
            entryGraphics = new Texture2D[6];
            entryGraphics[0] = ScreenManager.Game.Content.Load<Texture2D>("MenuTextures\\fighterselectred");
            entryGraphics[1] = ScreenManager.Game.Content.Load<Texture2D>("MenuTextures\\fighterselectgreen");
            entryGraphics[2] = ScreenManager.Game.Content.Load<Texture2D>("MenuTextures\\fighterselectblue");
            entryGraphics[3] = ScreenManager.Game.Content.Load<Texture2D>("MenuTextures\\fighterselectviolet");
            entryGraphics[4] = ScreenManager.Game.Content.Load<Texture2D>("MenuTextures\\decimatorselectp1a");
            entryGraphics[5] = ScreenManager.Game.Content.Load<Texture2D>("MenuTextures\\decimatorselectp2");
            menuSelect = ScreenManager.Game.Content.Load<Texture2D>("MenuTextures\\multiselect");
            accept = ScreenManager.Game.Content.Load<Texture2D>("MenuTextures\\xboxControllerButtonA");
            cancel = ScreenManager.Game.Content.Load<Texture2D>("MenuTextures\\xboxControllerButtonB");
            // The pad that opened the screen joins automatically with its cursor on entry 0; every
            // other pad joins later by pressing Start.
            if (ControllingPlayer != null)
            {
                m_Players[(int)ControllingPlayer].player = ControllingPlayer;
                selectedEntris[(int)ControllingPlayer].number = 0;
                selectedEntris[(int)ControllingPlayer].player = ControllingPlayer;
                nextjoin++;
            }
            base.LoadContent();
        }

        #region Methods
        /// <summary>
        /// Returns true when any slot has locked in the given entry. A cursor's own slot is never
        /// locked while it navigates, because movement is ignored once hasSelected is set, so in
        /// practice this reports entries taken by other players.
        /// </summary>
        private bool IsSelected(int menunumber)
        {
            for (int i = 0; i < selectedEntris.Length; i++)
            {
                if (selectedEntris[i].number == menunumber && selectedEntris[i].IsSelected)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Ready means every joined player has locked in, at least two players have joined, and the
        /// locks cover both a fighter (0–3) and a capital entry (4 and above). Example: P1 locked
        /// on 2 and P2 locked on 4 gives true, both locked on fighters gives false, and a lone
        /// player or no players gives false.
        /// </summary>
        private bool AllPlayersReady()
        {
            int hasSelected = 0;
            int numOfPlayers = 0;
            for (int i = 0; i < m_Players.Length; i++)
            {
                if (m_Players[i].player != null)
                {
                    if (!m_Players[i].hasSelected)
                        return false;
                    else
                    {
                        hasSelected++;
                        if (m_Players[i].player != null)
                            numOfPlayers++;
                    }
                }
            }
            // A match needs at least two joined players.
            if (numOfPlayers == 1)
                return false;
            if (hasSelected < numOfPlayers)
                return false;
            // decimatorPicked is set by the capital-ship entries (4 and above) and corsairPicked by
            // the fighters (3 and below).
            bool corsairPicked = false;
            bool decimatorPicked = false;
            for (int i = 0; i < selectedEntris.Length; i++)
            {
                if (selectedEntris[i].number >= 4 && selectedEntris[i].IsSelected)
                {
                    decimatorPicked = true;
                }
                if (selectedEntris[i].number <= 3 && selectedEntris[i].IsSelected)
                {
                    corsairPicked = true;
                }
            }
            if (!corsairPicked || !decimatorPicked)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Finds the slot owned by index and maps its entry to a ship; a pad with no slot keeps
        /// selection at -1, which maps to ShipType.None, as does any entry above 5. Entry 4 maps to
        /// DecimatorTwo and entry 5 to DecimatorOne.
        /// </summary>
        private ShipType GetShipTypeFromPlayer(PlayerIndex index)
        {
            int selection = -1;
            for (int i = 0; i < selectedEntris.Length; i++)
            {
                if (selectedEntris[i].player == index && selectedEntris[i].player != null)
                {
                    selection = selectedEntris[i].number;
                }
            }
            switch (selection)
            {
                case 0:
                    return ShipType.CorsairRed;
                case 1:
                    return ShipType.CorsairGreen;
                case 2:
                    return ShipType.CorsairBlue;
                case 3:
                    return ShipType.CorsairViolet;
                case 5:
                    return ShipType.DecimatorOne;
                case 4:
                    return ShipType.DecimatorTwo;
                default:
                    return ShipType.None;
            }
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;
            // Start from any pad joins it. If the pad has already joined, the whole method
            // returns, so no pad's navigation, select or cancel is read in that frame.
            if (input.IsNewButtonPress(Buttons.Start, null, out playerIndex))
            {
                for (int i = 0; i < m_Players.Length; i++)
                {
                    if (m_Players[i].player == playerIndex)
                        return;
                }
                m_Players[(int)playerIndex].player = playerIndex;
                bool hasSignedIn = false;
                // The join goes ahead whether or not the prompt is accepted; a pad that is not
                // signed in only gets the offer to sign in.
                if (Gamer.SignedInGamers.Count > 0)
                {
                    foreach (var signedGamer in Gamer.SignedInGamers)
                    {
                        if (signedGamer.PlayerIndex.Equals(playerIndex))
                        {
                            hasSignedIn = true;
                        }
                    }
                }
                if (hasSignedIn.Equals(false))
                {
                    MessageBoxScreen confirmSignInMessageBox = new MessageBoxScreen("Would you like to sign in your player?");
                    confirmSignInMessageBox.Accepted += new EventHandler<PlayerIndexEventArgs>(confirmSignInMessageBox_Accepted);
                    ScreenManager.AddScreen(confirmSignInMessageBox, playerIndex);
                }
                // A new cursor always starts on entry 0, even when another player has locked that
                // entry; the lock check further down refuses a select there.
                selectedEntris[(int)playerIndex].number = 0;
                selectedEntris[(int)playerIndex].player = playerIndex;
                this.nextjoin++;
            }
            int gamepadOrKey;
            // Only joined, unlocked players steer, each moving only its own cursor. The skip loops
            // stop at the first unlocked entry, and with four slots at most three other entries
            // can be locked, so a menu of more than three entries always has one.
            for (gamepadOrKey = 0; gamepadOrKey < m_Players.Length; gamepadOrKey++)
            {
                if (m_Players[gamepadOrKey].player != null)
                {
                    if (!m_Players[gamepadOrKey].hasSelected && input.IsMenuLeft(m_Players[gamepadOrKey].player, true))
                    {
                         // Left steps back with wrap-around and then keeps stepping past locked
                         // entries. Example with six entries: from 0 the cursor goes to 5, and if
                         // 5 is locked it lands on 4.
                         selectedEntris[(int)m_Players[gamepadOrKey].player].number--;

                        if (selectedEntris[(int)m_Players[gamepadOrKey].player].number < 0)
                        {
                            selectedEntris[(int)m_Players[gamepadOrKey].player].number = menuEntries.Count - 1;
                        }

                        while (IsSelected(selectedEntris[(int)m_Players[gamepadOrKey].player].number))
                        {
                            selectedEntris[(int)m_Players[gamepadOrKey].player].number--;

                            if (selectedEntris[(int)m_Players[gamepadOrKey].player].number < 0)
                            {
                                selectedEntris[(int)m_Players[gamepadOrKey].player].number = menuEntries.Count - 1;
                            }
                        }
                        
                    }
                    // Down only moves from the top row: entries 0 and 1 drop to 4, and entries 2
                    // and 3 drop to 5. On the bottom row the continue skips every remaining check
                    // for this player this frame, including select and cancel.
                    if (!m_Players[gamepadOrKey].hasSelected && input.IsMenuDown(m_Players[gamepadOrKey].player, true))
                    {
                        if (selectedEntris[(int)m_Players[gamepadOrKey].player].number <= 3)
                        {
                            if (selectedEntris[(int)m_Players[gamepadOrKey].player].number <= 1)
                                selectedEntris[(int)m_Players[gamepadOrKey].player].number = 4;
                            else if (selectedEntris[(int)m_Players[gamepadOrKey].player].number >= 2 && selectedEntris[(int)m_Players[gamepadOrKey].player].number < 4)
                                selectedEntris[(int)m_Players[gamepadOrKey].player].number = 5;

                            // Locked targets are skipped by stepping backward. From 2 with 5
                            // locked the cursor lands on 4, and if 4 is also locked it returns to
                            // 3 on the top row.
                            while (IsSelected(selectedEntris[(int)m_Players[gamepadOrKey].player].number))
                            {
                                selectedEntris[(int)m_Players[gamepadOrKey].player].number--;

                                if (selectedEntris[(int)m_Players[gamepadOrKey].player].number < 0)
                                {
                                    selectedEntris[(int)m_Players[gamepadOrKey].player].number = menuEntries.Count - 1;
                                }
                            }
                            
                        }
                        else
                            continue;
                    }
                    // Up mirrors Down: 4 rises to 0 and 5 to 3, and pressing Up on the top row
                    // skips the rest of this player's input this frame through continue.
                    if (!m_Players[gamepadOrKey].hasSelected && input.IsMenuUp(m_Players[gamepadOrKey].player, true))
                    {
                        if (selectedEntris[(int)m_Players[gamepadOrKey].player].number > 3)
                        {
                            if (selectedEntris[(int)m_Players[gamepadOrKey].player].number == 4)
                                selectedEntris[(int)m_Players[gamepadOrKey].player].number = 0;
                            else if (selectedEntris[(int)m_Players[gamepadOrKey].player].number == 5)
                                selectedEntris[(int)m_Players[gamepadOrKey].player].number = 3;

                            // The backward skip can wrap: from 4 with 0 locked, the cursor goes to
                            // -1 and then to the last entry, which puts it back on the bottom row.
                            while (IsSelected(selectedEntris[(int)m_Players[gamepadOrKey].player].number))
                            {
                                selectedEntris[(int)m_Players[gamepadOrKey].player].number--;

                                if (selectedEntris[(int)m_Players[gamepadOrKey].player].number < 0)
                                {
                                    selectedEntris[(int)m_Players[gamepadOrKey].player].number = menuEntries.Count - 1;
                                }
                            }
                            
                        }
                        else
                            continue;
                    }
                    if (!m_Players[gamepadOrKey].hasSelected && input.IsMenuRight(m_Players[gamepadOrKey].player, true))
                    {
                        // Right steps forward with wrap-around to 0 and skips locked entries going
                        // forward, the reverse of Left.
                        selectedEntris[(int)m_Players[gamepadOrKey].player].number++;
                        if (selectedEntris[(int)m_Players[gamepadOrKey].player].number >= menuEntries.Count)
                        {
                            selectedEntris[(int)m_Players[gamepadOrKey].player].number = 0;
                        }
                        while (IsSelected(selectedEntris[(int)m_Players[gamepadOrKey].player].number))
                        {
                            selectedEntris[(int)m_Players[gamepadOrKey].player].number++;

                            if (selectedEntris[(int)m_Players[gamepadOrKey].player].number >= menuEntries.Count)
                            {
                                selectedEntris[(int)m_Players[gamepadOrKey].player].number = 0;
                            }
                        }
                        
                    }
                    // Select is read for every joined player, locked or not, unless a continue
                    // above has skipped it. A locked player's press is how the match starts once
                    // everyone is ready.
                    if (input.IsMenuSelect(m_Players[gamepadOrKey].player, out playerIndex, false))
                    {
                        // Readiness is checked before this press locks anything, so the press that
                        // locks the last player does not start the match. Example: P1 is locked on
                        // 1 and P2 presses on 4; the check fails, then P2 locks, and the next
                        // select press from either player starts the game.
                        if (AllPlayersReady())
                        {
                            GameInfo gameInfo = new GameInfo(GameType.Versus);
                            // Each joined pad becomes a PlayerInfo with the ship its entry maps
                            // to, and the pad that pressed select is passed to the loading screen.
                            foreach (Players joined in m_Players)
                            {
                                if (joined.player != null)
                                {
                                    gameInfo.AddPlayerInfo(new PlayerInfo(joined.player.Value, GetShipTypeFromPlayer(joined.player.Value)));
                                }
                            }
                            LoadingScreen.Load(ScreenManager, true, m_Players[gamepadOrKey].player, new GameScreen[] { new Game1(gameInfo) });
                        }
                        if (!m_Players[gamepadOrKey].hasSelected)
                        {
                            // Locking is refused when another slot already has this entry locked.
                            // That can happen when this cursor joined on entry 0, or rested on an
                            // entry that another player then locked.
                            bool canSelect = true;
                            int player1 = selectedEntris[(int)m_Players[gamepadOrKey].player].number;
                            for (int j = 0; j < selectedEntris.Length; j++)
                            {
                                if (j != gamepadOrKey && selectedEntris[j].number == player1 && selectedEntris[j].IsSelected)
                                {
                                    canSelect = false;
                                    AudioManager.PlayCue("MenuWrong");
                                    break;
                                }
                            }
                            if (canSelect)
                            {
                                selectedEntris[(int)m_Players[gamepadOrKey].player].IsSelected = true;
                                AudioManager.PlayCue("MenuSelect");
                                // Locking a capital entry (4 or above) also plays one of two voice
                                // cues, each chosen with even odds from Game1.rand.
                                if (selectedEntris[(int)m_Players[gamepadOrKey].player].number >= 4)
                                {
                                    if (Game1.rand.NextDouble() >= .5)
                                        AudioManager.PlayCue("DeathToConsorteum");
                                    else
                                        AudioManager.PlayCue("ForTheeEmpire");
                                }
                                m_Players[gamepadOrKey].hasSelected = true;
                            }
                        }
                    }
                    else if (input.IsMenuCancel(m_Players[gamepadOrKey].player, out playerIndex))
                    {
                        // Cancel is only read when select was not pressed. An unlocked player's
                        // cancel leaves the screen for everyone by rebuilding the menu stack down
                        // to the versus menu, while a locked player's cancel only releases the
                        // lock and leaves the cursor where it was.
                        if (!m_Players[gamepadOrKey].hasSelected)
                        {
                            LoadingScreen.Load(ScreenManager, false, ControllingPlayer, new BackgroundScreen(), new MainMenuScreen(), new NewGameScreen(), new MultiplayerScreen(), new VersusMenu());
                        }
                        else
                        {
                            m_Players[gamepadOrKey].hasSelected = false;
                            selectedEntris[(int)m_Players[gamepadOrKey].player].IsSelected = false;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Opens one sign-in pane that allows any profile, not only online ones, and only when the
        /// Guide is not already showing.
        /// </summary>
        void confirmSignInMessageBox_Accepted(object sender, PlayerIndexEventArgs e)
        {
            if (Guide.IsVisible == false)
                Guide.ShowSignIn(1, false);
        }
        #endregion


        #region Virtual Methods


        /// <summary>
        /// entryIndex is ignored because the entry comes from the player's own cursor. The player
        /// must therefore have joined, since an unjoined slot's -1 is not a valid list index.
        /// </summary>
        protected virtual void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
            menuEntries[selectedEntris[(int)playerIndex].number].OnSelectEntry(playerIndex);
        }

        protected virtual void OnCancel(PlayerIndex playerIndex)
        {
            ExitScreen();
        }

        /// <summary>
        /// Has the event-handler signature so that OnCancel can be attached to PlayerIndexEventArgs
        /// events.
        /// </summary>
        protected void OnCancel(Object sender, PlayerIndexEventArgs e)
        {
            OnCancel(e.PlayerIndex);
        }
        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Update each nested MenuEntry object.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            // An entry counts as selected when any cursor, locked or not, rests on it and IsActive
            // is true.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                bool isSelected = false;
                for (int j = 0; j < selectedEntris.Length; j++)
                { 
                    if (i == selectedEntris[j].number && IsActive)
                        isSelected = true;
                }
                menuEntries[i].Update(this, isSelected, gameTime);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            Vector2 position = new Vector2(168f, 128f);
            // Squaring TransitionPosition eases the slide. For example, 0.5 gives an offset of
            // 0.25, which moves the row 64 px left while transitioning on, or 128 px right
            // otherwise.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);
            // make the menu slide into place during transitions, using a
            // power curve to make things look more interesting (this makes
            // the movement slow down as it nears the end).
            if (ScreenState == ScreenState.TransitionOn)
                position.X -= transitionOffset * 256;
            else
                position.X += transitionOffset * 512;
            // Draw each menu entry in turn.
            spriteBatch.Begin();
            // Each entry steps 256 px right, so at rest the fighters sit at x 168, 424, 680 and
            // 936. Entry 4 is drawn at 168 + 4×256 − 715 = 477 and entry 5 at 168 + 5×256 − 793 =
            // 655, both 250 px lower, forming a second row; entries past 5 advance the position
            // but draw nothing.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry menuEntry = menuEntries[i];
                bool isSelected = false;
                bool hasSelected = false;
                int selection = -1;
                PlayerIndex? player = null;
                // When several cursors rest on this entry, the last slot in index order decides
                // both the tint and the name label.
                for (int j = 0; j < selectedEntris.Length; j++)
                {
                    if (i == selectedEntris[j].number && IsActive)
                    {
                        selection = selectedEntris[j].number;
                        hasSelected = selectedEntris[j].IsSelected;
                        player = selectedEntris[j].player;
                        isSelected = true;
                    }
                }
                if (i <= 3)
                {

                    // A locked entry is tinted dark gray and any other entry draws untinted; all
                    // entry art is scaled to 70%.
                    if (selection == i && hasSelected!= false)
                    {
                        spriteBatch.Draw(entryGraphics[i], position, null, Color.DarkGray, 0, new Vector2(0f, 0f), (0.7f), SpriteEffects.None, 0);
                    }
                    else
                    {
                        spriteBatch.Draw(entryGraphics[i], position, null, Color.White, 0, new Vector2(0f, 0f), (0.7f), SpriteEffects.None, 0);
                    }
                    if (isSelected)
                    {
                        spriteBatch.Draw(menuSelect, position, null, Color.White, 0, new Vector2(0f, 0f), (0.7f), SpriteEffects.None, 0);
                        // The label is the owning pad's gamertag when that pad is signed in,
                        // otherwise "Player N" with N one above the index (PlayerIndex.Two gives
                        // "Player 2"), cut to ten characters.
                        string playerText = "";
                        foreach (var signedGamer in Gamer.SignedInGamers)
                        {
                            if (signedGamer.PlayerIndex == player && player != null)
                            {
                                playerText = signedGamer.Gamertag;
                            }
                        }
                        if (playerText == "" && player != null)
                        {
                            playerText = "Player " + ((int)player + 1);
                        }
                        if (playerText.Length > 10)
                        {
                            playerText = playerText.Substring(0, 10);
                        }
                        // The label is centred under the entry using the first texture's scaled
                        // width, and its y is (int)(128 × 0.7) + 185 = 274, since the transition
                        // never changes position.Y.
                        spriteBatch.DrawString(ScreenManager.Font, playerText, new Vector2((position.X) + (int)(entryGraphics[0].Width * .7f) / 2 - ScreenManager.Font.MeasureString(playerText).X / 2, (int)(position.Y * .7f) + 185), Color.Green);
                    }
                }
                else if (i == 4)
                {
                    if (selection == i && hasSelected != false)
                    {
                        spriteBatch.Draw(entryGraphics[i], new Vector2(position.X - 715, position.Y+250), null, Color.DarkGray, 0, new Vector2(0f, 0f), (0.7f), SpriteEffects.None, 0);
                    }
                    else
                    {
                        spriteBatch.Draw(entryGraphics[i], new Vector2(position.X - 715, position.Y + 250), null, Color.White, 0, new Vector2(0f, 0f), (0.7f), SpriteEffects.None, 0);
                    }
                    if (isSelected)
                    {
                        spriteBatch.Draw(menuSelect, new Vector2(position.X - 715, position.Y + 250), null, Color.White, 0, new Vector2(0f, 0f), (0.7f), SpriteEffects.None, 0);
                        string playerText = "";
                        foreach (var signedGamer in Gamer.SignedInGamers)
                        {
                            if (signedGamer.PlayerIndex == player && player != null)
                            {
                                playerText = signedGamer.Gamertag;
                            }
                        }
                        if (playerText == "" && player != null)
                        {
                            playerText = "Player " + ((int)player + 1);
                        }
                        if (playerText.Length > 10)
                        {
                            playerText = playerText.Substring(0, 10);
                        }
                        // Same label logic as the top row, shifted by the same 715 px as the entry
                        // art and placed at y 89 + 435 = 524.
                        spriteBatch.DrawString(ScreenManager.Font, playerText, new Vector2((position.X) + (int)(entryGraphics[0].Width * .7f) / 2 - ScreenManager.Font.MeasureString(playerText).X / 2 - 715, (int)(position.Y * .7f) + 435), Color.Green);
                    }
                }
                else if (i == 5)
                {
                    if (selection == i && hasSelected != false)
                    {
                        spriteBatch.Draw(entryGraphics[i], new Vector2(position.X-793, position.Y + 250), null, Color.DarkGray, 0, new Vector2(0f, 0f), (0.7f), SpriteEffects.None, 0);
                    }
                    else
                    {
                        spriteBatch.Draw(entryGraphics[i], new Vector2(position.X - 793, position.Y+250), null, Color.White, 0, new Vector2(0f, 0f), (0.7f), SpriteEffects.None, 0);
                    }
                    if (isSelected)
                    {
                        spriteBatch.Draw(menuSelect, new Vector2(position.X-793, position.Y+250), null, Color.White, 0, new Vector2(0f, 0f), (0.7f), SpriteEffects.None, 0);
                        string playerText = "";
                        foreach (var signedGamer in Gamer.SignedInGamers)
                        {
                            if (signedGamer.PlayerIndex == player && player != null)
                            {
                                playerText = signedGamer.Gamertag;
                            }
                        }
                        if (playerText == "" && player != null)
                        {
                            playerText = "Player " + ((int)player + 1);
                        }
                        if (playerText.Length > 10)
                        {
                            playerText = playerText.Substring(0, 10);
                        }
                        // As for entry 4, but shifted by 793 px to match entry 5's art.
                        spriteBatch.DrawString(ScreenManager.Font, playerText, new Vector2((position.X) + (int)(entryGraphics[0].Width * .7f) / 2 - ScreenManager.Font.MeasureString(playerText).X / 2 - 793, (int)(position.Y * .7f) + 435), Color.Green);
                    }
                }
                position.X += 256;
            }

            // Draw the menu title.
            Vector2 titlePosition = new Vector2(640, 100);
            Vector2 titleOrigin = font.MeasureString(menuTitle) / 2;
            // Title alpha follows TransitionAlpha, and the title rises by up to 100 px using the
            // same eased offset during either transition.
            Color titleColor = new Color(2, 131, 191, (int)TransitionAlpha);
            float titleScale = 1.25f;
            titlePosition.Y -= transitionOffset * 100;
            spriteBatch.DrawString(font, menuTitle, titlePosition, titleColor, 0,
                                   titleOrigin, titleScale, SpriteEffects.None, 0);
            // Button icons are centred on their points at half scale, with their labels drawn just
            // to the right.
            spriteBatch.Draw(accept, new Vector2(160, 605), null, Color.White, 0, new Vector2(accept.Width / 2, accept.Height / 2), (0.5f), SpriteEffects.None, 0);
            spriteBatch.DrawString(font, "Accept", new Vector2(185, 597), Color.White);
            spriteBatch.Draw(cancel, new Vector2(985, 605), null, Color.White, 0, new Vector2(accept.Width / 2, accept.Height / 2), (0.5f), SpriteEffects.None, 0);
            spriteBatch.DrawString(font, "Cancel", new Vector2(1010, 597), Color.White);
            spriteBatch.End();
        }

        #endregion
    }
}
