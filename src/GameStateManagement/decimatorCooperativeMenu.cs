/*
 * Runs a ship selection screen where up to two controllers join with Start, browse the ship
 * entries with left and right, lock a choice with select, and back out with cancel. Two arrays
 * indexed by PlayerIndex hold the shared state: one records who joined and whether they confirmed,
 * the other records which entry each player points at and whether it is locked. HandleInput
 * changes both arrays, and Update and Draw read them to highlight and darken entries. Once more
 * than one player has joined and all have confirmed, a select press builds a GameInfo from the
 * choices and loads the game.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Corsair;

namespace GameStateManagement
{
    /// <summary>
    /// Cooperative ship selection menu screen.
    /// </summary>
    internal abstract class decimatorCooperativeMenu : GameScreen
    {
        #region Players

        /// <summary>
        /// Indexed by (int)PlayerIndex. number is the entry a player points at, with -1 meaning no
        /// player, and IsSelected marks a locked choice that other players step past.
        /// </summary>
        private SelectedEntries[] selectedEntris;
        /// <summary>
        /// Also indexed by (int)PlayerIndex; a null player means that slot has not joined.
        /// </summary>
        private Players[] m_Players;
        private int nextjoin;

        #endregion

        #region Fields

        string menuTitle;
        Texture2D[] entryGraphics;
        Texture2D menuSelect;
        Texture2D accept;
        Texture2D cancel;
        private List<MenuEntry> menuEntries = new List<MenuEntry>();

        #endregion

        #region Properties

        /// <summary>
        /// Gets the list of menu entries, so derived classes can add
        /// or change the menu contents.
        /// </summary>
        protected IList<MenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }

        #endregion

        #region Initialization


        /// <summary>
        /// Constructor.
        /// </summary>
        public decimatorCooperativeMenu(string menuTitle)
        {
            this.menuTitle = menuTitle;
            m_Players = new Players[4];
            selectedEntris = new SelectedEntries[4];
            for (int i = 0; i < selectedEntris.Length; i++)
            {
                // SelectedEntries is a struct, so this writes the array element in place; -1
                // matches no entry, so unjoined slots never highlight anything in Update or Draw.
                selectedEntris[i].number = -1;
            }
                TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }


        /// <summary>
        /// Load graphics content for the selection screen.
        /// </summary>
        public override void LoadContent()
        {
            entryGraphics = new Texture2D[2];
            entryGraphics[0] = ScreenManager.Game.Content.Load<Texture2D>("MenuTextures\\decimatorselectp1a");
            entryGraphics[1] = ScreenManager.Game.Content.Load<Texture2D>("MenuTextures\\decimatorselectp2");
            menuSelect = ScreenManager.Game.Content.Load<Texture2D>("MenuTextures\\multiselect");
            accept = ScreenManager.Game.Content.Load<Texture2D>("MenuTextures\\xboxControllerButtonA");
            cancel = ScreenManager.Game.Content.Load<Texture2D>("MenuTextures\\xboxControllerButtonB");
            if (ControllingPlayer != null)
            {
                // The controller that opened this screen joins automatically on entry 0, without
                // the sign-in prompt other joiners get.
                m_Players[(int)ControllingPlayer].player = ControllingPlayer;
                selectedEntris[(int)ControllingPlayer].number = 0;
                selectedEntris[(int)ControllingPlayer].player = ControllingPlayer;
                nextjoin++;
            }
            base.LoadContent();
        }

        /// <summary>
        /// Returns true if any active player has already selected the ship with
        /// the given index.
        /// </summary>
        /// <param name="menunumber"></param>
        /// <returns></returns>
        private Boolean IsSelected(int menunumber)
        {
            for (int i = 0; i < selectedEntris.Length; i++)
            {
                // Only locked entries count; an entry another player is merely hovering over can
                // still be reached.
                if (selectedEntris[i].number == menunumber &&
                    selectedEntris[i].IsSelected == true)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true when every joined player has confirmed a selection
        /// and more than one player has joined.
        /// </summary>
        /// <returns></returns>
        private Boolean AllPlayersReady()
        {
            int numActivePlayers = 0;
            int totalNumActivePlayersFromStart = 0;
            // If only one player, host will not start the game
            for (int i = 0; i < m_Players.Length; i++)
            {
                if (m_Players[i].player != null)
                {
                    // Any joined player who has not confirmed makes the answer false at once.
                    if (!m_Players[i].hasSelected)
                        return false;
                    else 
                    {
                        numActivePlayers++;
                        if (m_Players[i].player != null)
                            totalNumActivePlayersFromStart++;
                    }
                }
            }

            // A lone confirmed player is not enough, so one player can never start this
            // cooperative mode from here.
            if (totalNumActivePlayersFromStart == 1)
                return false;
            if (numActivePlayers < totalNumActivePlayersFromStart)
                return false;
            return true;
        }

        /// <summary>
        /// Given a PlayerIndex, returns the type of ship they have selected.
        /// If playerIndex does not belong to a player controlling a ship, 
        /// will return ShipType.None.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private ShipType GetShipTypeFromPlayer(PlayerIndex index)
        {
            // Starts at -1 so a player with no matching entry falls through to ShipType.None; if
            // several slots matched, the last one would win.
            int selectedShipIndex = -1;
            for (int i = 0; i < selectedEntris.Length; i++)
            {
                if (selectedEntris[i].player == index &&
                    selectedEntris[i].player != null)
                    selectedShipIndex = selectedEntris[i].number;
            }
            // Entry 0 maps to DecimatorTwo and entry 1 to DecimatorOne; any other number gives
            // None.
            switch (selectedShipIndex)
            {
                case (0):
                    return (ShipType.DecimatorTwo);
                case (1):
                    return (ShipType.DecimatorOne);
                default:
                    return (ShipType.None);
                
            }
        }


        #endregion

        #region Handle Input


        /// <summary>
        /// Responds to user input, changing the selected entry and accepting
        /// or cancelling the menu.
        /// </summary>
       public override void HandleInput(InputState input)
        {
            // Let other players join in on the fun.
            PlayerIndex playerIndex;
            // Passing null accepts Start from any controller; playerIndex comes back as whoever
            // pressed it.
            if (input.IsNewButtonPress(Buttons.Start, null, out playerIndex))
            {
                // Limit to two players
                int numActivePlayers = 0;
                for (int numCheck = 0; numCheck < m_Players.Length;numCheck++) 
                {
                if (m_Players[numCheck].player != null)
                    numActivePlayers++;
                }
                // Joining stops once two slots are taken, even though the arrays hold four.
                if (numActivePlayers >= 2)
                    return;
                // check if the player is active
                for (int i = 0; i < m_Players.Length; i++)
                {
                    // A player who already joined and presses Start again changes nothing.
                    if (m_Players[i].player == playerIndex)
                    {
                        return;
                    }
                }
                // Allow player at index to join game
                m_Players[(int)playerIndex].player = playerIndex;
                // The sign-in prompt is only an offer; the player has already joined whether or
                // not they accept it.
                Boolean isSignedIn = false;
                foreach (SignedInGamer gamer in Gamer.SignedInGamers)
                {
                    if (gamer.PlayerIndex.Equals(playerIndex))
                        isSignedIn = true;
                }
                if (isSignedIn.Equals(false))
                {
                    MessageBoxScreen confirmSignInMessageBox = new MessageBoxScreen("Would you like to sign in your player?");
                    confirmSignInMessageBox.Accepted += new EventHandler<PlayerIndexEventArgs>(confirmSignInMessageBox_Accepted);
                    ScreenManager.AddScreen(confirmSignInMessageBox, playerIndex);
                }
                // New players start on entry 0 even if someone has locked it; their first left or
                // right press moves them past locked entries.
                selectedEntris[(int)playerIndex].number = 0;
                selectedEntris[(int)playerIndex].player = playerIndex;
                nextjoin++;
            }
            for (int i = 0; i < m_Players.Length; i++)
            {
                if (m_Players[i].player != null)
                {
                    // Move to the previous menu entry?
                    if (!m_Players[i].hasSelected)
                    {
                        // Only unconfirmed players can browse. Moving left wraps from 0 to the
                        // last entry, so with two entries 0 becomes 1, and the while loop keeps
                        // stepping past any entry another player has locked.
                        if (input.IsMenuLeft(m_Players[i].player, true))
                        {
                            selectedEntris[(int)m_Players[i].player].number--;
                            if (selectedEntris[(int)m_Players[i].player].number < 0)
                                selectedEntris[(int)m_Players[i].player].number = menuEntries.Count - 1;
                            while (IsSelected(selectedEntris[(int)m_Players[i].player].number))
                            {
                                selectedEntris[(int)m_Players[i].player].number--;
                                if (selectedEntris[(int)m_Players[i].player].number < 0)
                                    selectedEntris[(int)m_Players[i].player].number = menuEntries.Count - 1;
                            }
                        }

                        // Move to the next menu entry?
                        if (input.IsMenuRight(m_Players[i].player, true))
                        {
                            // Moving right mirrors this, wrapping from the last entry back to 0.
                            selectedEntris[(int)m_Players[i].player].number++;
                            if (selectedEntris[(int)m_Players[i].player].number >= menuEntries.Count)
                                selectedEntris[(int)m_Players[i].player].number = 0;
                            while (IsSelected(selectedEntris[(int)m_Players[i].player].number))
                            {
                                selectedEntris[(int)m_Players[i].player].number++;
                                if (selectedEntris[(int)m_Players[i].player].number >= menuEntries.Count)
                                    selectedEntris[(int)m_Players[i].player].number = 0;
                            }
                        }
                    }

                    // Accept or cancel the menu?
                    if (input.IsMenuSelect(m_Players[i].player, out playerIndex, false))
                    {
                        // The readiness check runs before this press is recorded, so after the
                        // last player confirms, another select press from any joined player is
                        // needed to start the game.
                        if (AllPlayersReady())
                        {
                            GameInfo gameInfo = new GameInfo(GameType.CoOpDecimator);
                            // Every joined slot becomes one PlayerInfo carrying the ship type its
                            // entry maps to.
                            foreach (Players playerEntree in m_Players)
                            {
                                if (playerEntree.player != null)
                                {
                                    PlayerIndex currentPlayer = (PlayerIndex)playerEntree.player;

                                    gameInfo.AddPlayerInfo(new PlayerInfo(currentPlayer, GetShipTypeFromPlayer(currentPlayer)));
                                }
                            }
                            // Start the game
                            LoadingScreen.Load(ScreenManager, true, m_Players[i].player, new Game1(gameInfo));
                        }
                        // Also reached after a start, but by then every player has confirmed, so
                        // this block is skipped.
                        if (!m_Players[i].hasSelected)
                        {
                            Boolean isOkayToPick = true;
                            int playerShip = selectedEntris[(int)m_Players[i].player].number;
                            // Rechecks that no other slot has locked the same entry; a clash plays
                            // the error cue and leaves the player unconfirmed.
                            for (int j = 0; j < selectedEntris.Length; j++)
                            {
                                if (j != i)
                                   if (selectedEntris[j].number == playerShip)
                                       if (selectedEntris[j].IsSelected == true)
                                       {
                                           AudioManager.PlayCue("MenuWrong");
                                           isOkayToPick = false;
                                           break;
                                       }
                            }
                            if (isOkayToPick)
                            {
                                selectedEntris[(int)m_Players[i].player].IsSelected = true;
                                // The selection cue always plays, followed by one of two voice
                                // lines picked with roughly even odds.
                                AudioManager.PlayCue("MenuSelect");
                                // Randomize audio meant to be played upon selection
                                if (Game1.rand.NextDouble() >= 0.5)
                                   AudioManager.PlayCue("DeathToAlvara");
                                else
                                   AudioManager.PlayCue("ForTheeEmpire");

                                m_Players[i].hasSelected = true;
                            }
                        }
                    }
                    else if (input.IsMenuCancel(m_Players[i].player, out playerIndex))
                    {
                        // Cancel first undoes a confirmation, freeing the entry for others;
                        // cancelling while unconfirmed leaves this screen entirely.
                        if (m_Players[i].hasSelected)
                        {
                            m_Players[i].hasSelected = false;
                            selectedEntris[(int)m_Players[i].player].IsSelected = false;
                        }
                        else
                        {
                            // Rebuilds the screen stack back to the cooperative menu for everyone,
                            // owned by ControllingPlayer rather than by the player who cancelled.
                            LoadingScreen.Load(ScreenManager, false, ControllingPlayer,
                            new BackgroundScreen(), new MainMenuScreen(), new NewGameScreen(), new MultiplayerScreen(),
                            new CooperativeMenu());
                        }
                    }
                }
            }
       }

        void confirmSignInMessageBox_Accepted(object sender, PlayerIndexEventArgs e)
        {
            // Opens the system sign-in with one pane and without requiring an online profile, and
            // only when the Guide isn't already on screen.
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
            // entryIndex is ignored; the entry comes from the player's current position in
            // selectedEntris.
            menuEntries[selectedEntris[(int)playerIndex].number].OnSelectEntry(playerIndex);
        }


        /// <summary>
        /// Handler for when the user has cancelled the menu.
        /// </summary>
        protected virtual void OnCancel(PlayerIndex playerIndex)
        {
            
            // Closes only this screen, unlike the cancel path in HandleInput, which loads a fresh
            // stack of screens.
            ExitScreen();
        }


        /// <summary>
        /// Helper overload makes it easy to use OnCancel as a MenuEntry event handler.
        /// </summary>
        protected void OnCancel(object sender, PlayerIndexEventArgs e)
        {
            OnCancel(e.PlayerIndex);
        }
        #endregion

        #region Update and Draw


        /// <summary>
        /// Updates each menu entry, marking the ones that a player is
        /// currently pointing at as selected.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            // The base update runs first so IsActive reflects the current focus before entries are
            // marked.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Update each nested MenuEntry object.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                bool isSelected = false;
                for (int j = 0; j < selectedEntris.Length; j++)
                {
                    // An entry counts as selected if any joined player points at it, locked or
                    // not; nothing is highlighted while the screen lacks focus.
                    if (i == selectedEntris[j].number && IsActive)
                        isSelected = true;
                    
                }
                menuEntries[i].Update(this, isSelected, gameTime);
            }
        }


        /// <summary>
        /// Draws the ship selection entries, the title and the button hints.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
// Make the menu slide into place during transitions, using a
            // power curve to make things look more exciting (this also affects
            // the alpha, which is used to fade the menu in and out).

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            Vector2 position = new Vector2(936f, 256f);
            // Squaring the transition position eases the slide; for example, at 0.5 the offset is
            // 0.25, so entries sit 64 pixels left while transitioning on, or 128 pixels right
            // otherwise.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            if (ScreenState == ScreenState.TransitionOn)
                position.X -= transitionOffset * 256;
            else
                position.X += transitionOffset * 512;

            // Draw each menu entry in turn.
            spriteBatch.Begin();

            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry menuEntry = menuEntries[i];

                Boolean isSelected = false;
                int actualSelection = -1;
                Boolean isActuallySelected = false;
                PlayerIndex? selectedPlayer = null;
                // If two players point at the same entry, the later slot's player, lock state and
                // name are the ones drawn.
                for (int j = 0; j < selectedEntris.Length; j++)
                {
                    if (i == selectedEntris[j].number && IsActive)
                    {
                        actualSelection = selectedEntris[j].number;
                        isActuallySelected = selectedEntris[j].IsSelected;
                        selectedPlayer = selectedEntris[j].player;
                        isSelected = true; ;
                    }

                }
                        // Draw a confirmed entry darkened, otherwise normally.
                        if (i == 0)
                {
                    // At rest position.X is 936, so entry 0 is drawn at x 466 and 0.7 scale; a
                    // locked entry is tinted dark gray instead of white.
                    if (actualSelection == i && isActuallySelected != false)
                        spriteBatch.Draw(entryGraphics[i], new Vector2(position.X - 470, position.Y), null, Color.DarkGray, 0, new Vector2(0, 0), 0.7f, SpriteEffects.None, 0);
                    else
                        spriteBatch.Draw(entryGraphics[i], new Vector2(position.X - 470, position.Y), null, Color.White, 0, new Vector2(0, 0), 0.7f, SpriteEffects.None, 0);
                    if (isSelected)
                    {
                        spriteBatch.Draw(menuSelect, new Vector2(position.X - 470, position.Y), null, Color.White, 0, new Vector2(0, 0), 0.7f, SpriteEffects.None, 0);
                        string gamertag = "";
                        foreach (SignedInGamer gamer in Gamer.SignedInGamers)
                        {
                            if (gamer.PlayerIndex == selectedPlayer &&
                                selectedPlayer != null)
                                gamertag = gamer.Gamertag;
                        }
                        // Without a signed-in gamer on that controller, the label falls back to
                        // "Player N", where N is the PlayerIndex plus one; any name is cut to 10
                        // characters.
                        if (gamertag == "" && selectedPlayer != null)
                            gamertag = "Player " + ((int)selectedPlayer + 1);
                        if (gamertag.Length > 10)
                            gamertag = gamertag.Substring(0, 10);
                        // Centres the name horizontally under the scaled graphic; at rest the y is
                        // (int)(256 * 0.7) + 230 = 409.
                        spriteBatch.DrawString(this.ScreenManager.Font, gamertag,
                            new Vector2(position.X + ((int)(entryGraphics[0].Width * 0.7f) / 2) - (this.ScreenManager.Font.MeasureString(gamertag).X / 2) - 470,
                            (int)(position.Y * 0.7f) + 230), Color.Green);
                    }
                }
                else if (i == 1)
                {
                    // After the first pass position.X has grown to 1192, so entry 1 lands at x
                    // 639.
                    if (actualSelection == i && isActuallySelected != false)
                        spriteBatch.Draw(entryGraphics[i], new Vector2(position.X - 553, position.Y), null, Color.DarkGray, 0, new Vector2(0, 0), 0.7f, SpriteEffects.None, 0);
                    else
                        spriteBatch.Draw(entryGraphics[i], new Vector2(position.X - 553, position.Y), null, Color.White, 0, new Vector2(0, 0), 0.7f, SpriteEffects.None, 0);
                    if (isSelected)
                    {
                        spriteBatch.Draw(menuSelect, new Vector2(position.X - 553, position.Y), null, Color.White, 0, new Vector2(0, 0), 0.7f, SpriteEffects.None, 0);
                        string gamertag = "";
                        foreach (SignedInGamer gamer in Gamer.SignedInGamers)
                        {
                            if (gamer.PlayerIndex == selectedPlayer &&
                                selectedPlayer != null)
                                gamertag = gamer.Gamertag;
                        }
                        if (gamertag == "" && selectedPlayer != null)
                            gamertag = "Player " + ((int)selectedPlayer + 1);
                        if (gamertag.Length > 10)
                            gamertag = gamertag.Substring(0, 10);
                        // Centring uses entry 0's width for this entry too.
                        spriteBatch.DrawString(this.ScreenManager.Font, gamertag,
                            new Vector2(position.X + ((int)(entryGraphics[0].Width * 0.7f) / 2) - (this.ScreenManager.Font.MeasureString(gamertag).X / 2) - 553,
                            (int)(position.Y * 0.7f) + 230), Color.Green);
                    }
                }
                // Each entry moves the base position 256 pixels; the fixed per-index offsets above
                // decide where each graphic actually lands.
                position.X += 256;
            }
            Vector2 titlePosition = new Vector2(640f, 100);
            Vector2 titleOrigin = font.MeasureString(menuTitle) / 2;
            // The title's alpha follows TransitionAlpha so it fades with the screen, and it rises
            // by up to 100 pixels during transitions.
            Color titleColor = new Color(2, 131, 191, (int)TransitionAlpha);
            float titleScale = 1.25f;

            titlePosition.Y -= transitionOffset * 100;

            spriteBatch.DrawString(font, menuTitle, titlePosition, titleColor, 0,
                                    titleOrigin, titleScale, SpriteEffects.None, 0);
            // The button hints stay in fixed screen positions at half scale and do not slide or
            // fade with the transition.
            spriteBatch.Draw(accept, new Vector2(160f, 605f), null, Color.White, 0, new Vector2(accept.Width / 2, accept.Height / 2), 0.5f, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, "Accept", new Vector2(185f, 597f), Color.White);
            spriteBatch.Draw(cancel, new Vector2(985f, 605f), null, Color.White, 0, new Vector2(accept.Width / 2, accept.Height / 2), 0.5f, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, "Cancel", new Vector2(1010, 597f), Color.White);
            spriteBatch.End();
        }
        #endregion
        /*****************
         * Private Structs
         *****************/
        private struct SelectedEntries
        {
            /// <summary>
            /// The entry this slot's player points at; -1 until a player joins the slot.
            /// </summary>
            public int number;
            public Boolean IsSelected;
            public PlayerIndex? player;
        }
        // For determining if a player had made their selection.
        private struct Players
        {
            /// <summary>
            /// Null until a controller joins this slot.
            /// </summary>
            public PlayerIndex? player;
            public Boolean hasSelected;
        }
    }
}
