using Corsair;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.GamerServices;

namespace GameStateManagement
{
    abstract class SingleMenuScreenCorsair : GameScreen
    {
        #region Fields

        /// <summary>
        /// All the Entries that havew been selected and which menu number they have
        /// </summary>
        private SelectedEntries[] selectedEntris;

        /// <summary>
        /// All four possible players who can play in this team battle
        /// </summary>
        private Players[] m_Players;

        /// <summary>
        /// Keeps track of the number of the player so I can set the next players number
        /// </summary>
        private int nextjoin;

        List<MenuEntry> menuEntries = new List<MenuEntry>();
        string menuTitle;

        /// <summary>
        /// Each players menu icon
        /// </summary>
        Texture2D[] entryGraphics;

        /// <summary>
        /// The special menyu icon that will be layed ontop of the entry
        /// </summary>
        Texture2D menuSelect;
        Texture2D accept;
        Texture2D cancel;

        /// <summary>
        /// Stores all the menu entries for this menu.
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
        public SingleMenuScreenCorsair(string menuTitle)
        {
            this.menuTitle = menuTitle;
            m_Players = new Players[4];
            selectedEntris = new SelectedEntries[4];

            for (int count = 0; count < selectedEntris.Length; count++)
            {
                // A number of -1 marks a slot with no cursor, so it matches no entry index in
                // IsSelected, Update or Draw.
                selectedEntris[count].number = -1;
            }

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        struct Players
        {
            public PlayerIndex? player;

            public bool hasSelected;
        }

        struct SelectedEntries
        {
            public int number;

            public bool IsSelected;

            public PlayerIndex? player;
        }

        /// <summary>
        /// Load graphics content for the menu.
        /// </summary>
        public override void LoadContent()
        {
            //Load in the content for the menu icons
            entryGraphics = new Texture2D[4];
            entryGraphics[0] = ScreenManager.Game.Content.Load<Texture2D>("MenuTextures\\fighterselectred");
            entryGraphics[1] = ScreenManager.Game.Content.Load<Texture2D>("MenuTextures\\fighterselectgreen");
            entryGraphics[2] = ScreenManager.Game.Content.Load<Texture2D>("MenuTextures\\fighterselectblue");
            entryGraphics[3] = ScreenManager.Game.Content.Load<Texture2D>("MenuTextures\\fighterselectviolet");
            menuSelect = ScreenManager.Game.Content.Load<Texture2D>("MenuTextures\\multiselect");
            accept = ScreenManager.Game.Content.Load<Texture2D>("MenuTextures\\xboxControllerButtonA");
            cancel = ScreenManager.Game.Content.Load<Texture2D>("MenuTextures\\xboxControllerButtonB");

            if (ControllingPlayer != null)
            {
                //If the user is on 360 then the controlling player is always player one
                //So set up the menu so hes joined in
                m_Players[(int)ControllingPlayer].player = ControllingPlayer;
                // With a controlling player already set, that player starts joined with the cursor
                // on the first fighter, so the Start press in HandleInput returns early and nobody
                // else can join.
                selectedEntris[(int)ControllingPlayer].number = 0;
                selectedEntris[(int)ControllingPlayer].player = ControllingPlayer;
                nextjoin++;//Set the next join to player 1
            }

            base.LoadContent();
        }

        /// <summary>
        /// To see if an entry has been selected
        /// </summary>
        /// <param name="menunumber"></param>
        /// <returns></returns>
        private bool IsSelected(int menunumber)
        {
            for (int count = 0; count < selectedEntris.Length; count++)
            {
                if (selectedEntris[count].number == menunumber && selectedEntris[count].IsSelected)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// To see if the Players have all readied up
        /// </summary>
        private bool AllPlayersReady()
        {
            int numPlayers = 0;
            int numJoined = 0;
            for (int count = 0; count < m_Players.Length; count++)
            {
                //If theres a player
                if (m_Players[count].player != null)
                {
                    //And they havent selected yet then we know not everyones
                    //Readied up
                    if (!m_Players[count].hasSelected)
                    {
                        return false;
                    }
                    numPlayers++;
                    if (m_Players[count].player != null)
                    {
                        numJoined++;
                    }
                }
            }

            //If we find a player that hasnt selected then we know
            //not all the players have selected so everyone is not ready
            if (numPlayers < numJoined)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Maps a player's cursor position to a fighter colour. Entry 0 is red, 1 green, 2 blue and
        /// 3 violet, matching the textures loaded in LoadContent; no cursor, or any other number,
        /// gives ShipType.None.
        /// </summary>
        private ShipType GetShipTypeFromPlayer(PlayerIndex index)
        {
            int number = -1;
            for (int i = 0; i < selectedEntris.Length; i++)
            {
                if (selectedEntris[i].player == index && selectedEntris[i].player != null)
                {
                    number = selectedEntris[i].number;
                }
            }

            switch (number)
            {
                case -1:
                    return ShipType.None;
                case 0:
                    return ShipType.CorsairRed;
                case 1:
                    return ShipType.CorsairGreen;
                case 2:
                    return ShipType.CorsairBlue;
                case 3:
                    return ShipType.CorsairViolet;
                default:
                    return ShipType.None;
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
            //If player pressses start and they havent already joined then join them in
            PlayerIndex playerIndex;
            // Start joins a player only while nobody has joined yet, so this screen never holds
            // more than one player; any later Start press returns before the per-player input
            // below runs.
            if (input.IsNewButtonPress(Buttons.Start, null, out playerIndex))
            {
                int count = 0;
                for (int i = 0; i < m_Players.Length; i++)
                {
                    if (m_Players[i].player != null)
                    {
                        count++;
                    }
                }
                if (count >= 1)
                {
                    return;
                }

                // Players, selectedEntris and the sign-in check are all indexed by the PlayerIndex
                // value, so the joining pad's slot is used rather than the next free one.
                m_Players[(int)playerIndex].player = playerIndex;
                bool hasSignedIn = false;

                if (SignedInGamer.SignedInGamers.Count > 0)
                {
                    foreach (SignedInGamer gamer in SignedInGamer.SignedInGamers)
                    {
                        if (gamer.PlayerIndex.Equals(playerIndex))
                        {
                            hasSignedIn = true;
                        }
                    }
                }

                if (hasSignedIn.Equals(false))
                {
                    MessageBoxScreen confirmSignInMessageBox;
                    confirmSignInMessageBox = new MessageBoxScreen("Would you like to sign in your player?");
                    confirmSignInMessageBox.Accepted += confirmSignInMessageBox_Accepted;
                    this.ScreenManager.AddScreen(confirmSignInMessageBox, playerIndex);
                }

                // A newly joined player's cursor starts on the first fighter, even if another
                // player has already locked that fighter in.
                selectedEntris[(int)playerIndex].number = 0;
                selectedEntris[(int)playerIndex].player = playerIndex;
                nextjoin++;
            }

            //Input for each player joined
            for (int count = 0; count < m_Players.Length; count++)
            {
                //If they are playing
                if (m_Players[count].player.HasValue)
                {
                    //And are allowed to make selections and make a left selection then select the entry on our left
                    if (!m_Players[count].hasSelected && input.IsMenuLeft(m_Players[count].player, true))
                    {
                        // Moving left from entry 0 wraps to the last entry, so with four entries
                        // the order is 0, 3, 2, 1, 0.
                        selectedEntris[((int)m_Players[count].player)].number--;
                        if (selectedEntris[((int)m_Players[count].player)].number < 0)
                        {
                            selectedEntris[((int)m_Players[count].player)].number = menuEntries.Count - 1;
                        }

                        //If the entry is taken then keep moving left
                        while (IsSelected(selectedEntris[((int)m_Players[count].player)].number))
                        {
                            selectedEntris[((int)m_Players[count].player)].number--;
                            if (selectedEntris[((int)m_Players[count].player)].number < 0)
                            {
                                selectedEntris[((int)m_Players[count].player)].number = menuEntries.Count - 1;
                            }
                        }
                    }
                    if (!m_Players[count].hasSelected && input.IsMenuRight(m_Players[count].player, true))
                    {
                        selectedEntris[(int)m_Players[count].player].number++;
                        // Moving right past the last entry wraps to 0.
                        if (selectedEntris[(int)m_Players[count].player].number >= menuEntries.Count)
                        {
                            selectedEntris[(int)m_Players[count].player].number = 0;
                        }
                        while (IsSelected(selectedEntris[(int)m_Players[count].player].number))
                        {
                            selectedEntris[((int)m_Players[count].player)].number++;
                            if (selectedEntris[((int)m_Players[count].player)].number >= menuEntries.Count)
                            {
                                selectedEntris[((int)m_Players[count].player)].number = 0;
                            }
                        }
                    }
                    // The readiness check runs before this press is applied to the player's own
                    // selection, so starting the match takes a further press after everyone has
                    // locked in.
                    if (input.IsMenuSelect(m_Players[count].player, out playerIndex, false))
                    {
                        if (AllPlayersReady())
                        {
                            GameInfo info = null;
                            // The game type is chosen by comparing the title text, so a subclass
                            // must pass exactly "Top Gun" to get that mode.
                            if (menuTitle == "Top Gun")
                            {
                                info = new GameInfo(GameType.TopGun);
                            }
                            else
                            {
                                info = new GameInfo(GameType.SinglePlayerCorsair);
                            }
                            // Only players who joined are added, each with the colour of the
                            // fighter they are on, whether or not they locked it in.
                            foreach (Players player in m_Players)
                            {
                                if (player.player != null)
                                {
                                    PlayerIndex index = (PlayerIndex)player.player;
                                    info.AddPlayerInfo(new PlayerInfo(index, GetShipTypeFromPlayer(index)));
                                }
                            }
                            const bool backgroundScreens = true;
                            LoadingScreen.Load(ScreenManager, backgroundScreens, null, new GameScreen[] { new Corsair.Game1(info) });
                        }

                        // A press on an entry already locked in by another player is refused with
                        // the "MenuWrong" cue, and the player stays free to move.
                        if (!m_Players[count].hasSelected)
                        {
                            //If the player who we are checking does not have a selected entry
                            //Then they can select their current one unless it has already been 
                            //select by someone else
                            bool canSelect = true;
                            int curSelectedEntry = selectedEntris[(int)m_Players[count].player].number;

                            for (int secondaryCount = 0; secondaryCount < selectedEntris.Length; secondaryCount++)
                            {
                                // This skips the slot whose index equals the loop count, which is
                                // also the player's own slot because both arrays use the
                                // PlayerIndex value.
                                if (secondaryCount != count && selectedEntris[secondaryCount].number == curSelectedEntry
                                    && selectedEntris[secondaryCount].IsSelected)
                                {
                                    //If we are checking a player other than the one we started with  
                                    //and theyve selected the same entry that the player were checking has selected
                                    //then we know the entry has already been taken so make can select = false;
                                    AudioManager.PlayCue("MenuWrong");
                                    canSelect = false;
                                    break;
                                }
                            }

                            if (canSelect)
                            {
                                //If the entry has not been taken then set the menu we are currently on
                                //to be selected and the player as selected
                                selectedEntris[(int)m_Players[count].player].IsSelected = true;
                                AudioManager.PlayCue("MenuSelect");
                                m_Players[count].hasSelected = true;
                            }
                        }
                    }
                    else if (input.IsMenuCancel(m_Players[count].player, out playerIndex))
                    {
                        // Cancel first releases a locked fighter; only a second cancel, with
                        // nothing locked, leaves for the menus.
                        if (m_Players[count].hasSelected)
                        {
                            m_Players[count].hasSelected = false;
                            selectedEntris[(int)m_Players[count].player].IsSelected = false;
                        }
                        else
                        {
                            // This reloads the whole menu stack, background and then three menus,
                            // instead of only closing this screen.
                            LoadingScreen.Load(ScreenManager, false, ControllingPlayer, new BackgroundScreen(), new MainMenuScreen(), new NewGameScreen(), new SinglePlayerScreen());
                        }
                    }
                }
            }
        }
        void confirmSignInMessageBox_Accepted(object sender, PlayerIndexEventArgs e)
        {
            if (!Guide.IsVisible)
            {
                // The request asks the Guide for one pane, and skipping it while the Guide is open
                // avoids calling it when another Guide screen is already showing.
                Guide.ShowSignIn(1, false);
            }
        }

        /// <summary>
        /// Handler for when the user has chosen a menu entry.
        /// </summary>
        protected virtual void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
            // The entryIndex argument is not used; the entry is taken from the given player's
            // current cursor.
            menuEntries[selectedEntris[(int)playerIndex].number].OnSelectEntry(playerIndex);
        }


        /// <summary>
        /// Handler for when the user has pressed cancel in the menu. This will just set
        /// the screen to exit.
        /// </summary>
        /// <param name="playerIndex">Player Index</param>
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


        #endregion


        #region Update and Draw

        /// <summary>
        /// Updates the animations of all menu entries.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Update each nested MenuEntry object.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                bool isSelected = false;

                for (int count = 0; count < selectedEntris.Length; count++)
                {
                    // An entry is highlighted when any player's cursor rests on it, locked or not,
                    // and only while this screen is active.
                    if (i == selectedEntris[count].number && IsActive)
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
            SpriteFont font = ScreenManager.Font;
            Vector2 position = new Vector2(168, 256);

            // Adjust the position slightly parabolically to squash menu together or 
            // separate it when it transitions on or off.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            if (ScreenState == ScreenState.TransitionOn)
            {
                // TransitionPosition runs from 1 down to 0, so squaring it eases the slide. At 0.5
                // the offset is 0.25, which moves the row 64 pixels left while coming on, or 128
                // pixels right while going off.
                position.X -= transitionOffset * 256;
            }
            else
            {
                position.X += transitionOffset * 512;
            }

            spriteBatch.Begin();

            // Draw each menu entry in turn.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry entry = menuEntries[i];
                bool isSelected = false;
                bool hasSelected = false;
                int selectedNumber = -1;
                PlayerIndex? playerselecting = null;
                for (int count = 0; count < selectedEntris.Length; count++)
                {
                    // If several cursors share an entry, the last slot in index order decides the
                    // tint and the name shown.
                    if (i == selectedEntris[count].number && IsActive)
                    {
                        selectedNumber = selectedEntris[count].number;
                        hasSelected = selectedEntris[count].IsSelected;
                        playerselecting = selectedEntris[count].player;
                        isSelected = true;
                    }
                }
                

                // Only the first four entries are drawn, since only four fighter textures exist,
                // but every entry still moves the position 256 pixels to the right.
                if (i <= 3)
                {
                    if (selectedNumber == i && hasSelected != false)
                    {
                        spriteBatch.Draw(entryGraphics[i], position, null, Color.DarkGray,
                        0, new Vector2(0, 0), 0.7f, SpriteEffects.None, 0);

                    }
                    else
                    {
                        spriteBatch.Draw(entryGraphics[i], position, null, Color.White,
                            0, new Vector2(0, 0), 0.7f, SpriteEffects.None, 0);
                    }

                    if (isSelected)
                    {
                        spriteBatch.Draw(menuSelect, position, null, Color.White,
                            0, new Vector2(0, 0), 0.7f, SpriteEffects.None, 0);

                        string gamertag = "";
                        foreach (SignedInGamer gamer in SignedInGamer.SignedInGamers)
                        {
                            if (gamer.PlayerIndex == playerselecting && playerselecting != null)
                            {
                                gamertag = gamer.Gamertag;
                            }
                        }

                        if (gamertag == "" && playerselecting != null)
                        {
                            // Without a signed-in gamer the label is the 1-based pad number, for
                            // example PlayerIndex.Two gives "Player 2".
                            gamertag = "Player " + (((int)(playerselecting))+1);
                        }
                        // The name is cut to 10 characters so it fits under a fighter drawn at 0.7
                        // scale.
                        if (gamertag.Length > 10)
                        {
                            gamertag = gamertag.Substring(0, 10);
                        }
                        // This centres the name under the scaled icon. Its height comes from the
                        // row's Y of 256, giving (int)(179.2) + 230 = 409.
                        spriteBatch.DrawString(ScreenManager.Font, gamertag, new Vector2(position.X + (int)((entryGraphics[0].Width) * 0.7f) / 2 - ScreenManager.Font.MeasureString(gamertag).X / 2,
                            (int)(position.Y * 0.7f) + 230), Color.Green);
                    }
                }

                position.X += 256;
            }

            // Draw the menu title centered on the screen
            Vector2 titlePosition = new Vector2(1280 / 2, 100);
            Vector2 titleOrigin = font.MeasureString(menuTitle) / 2;
            Color titleColor = new Color((byte)2, (byte)131, 191, (int)TransitionAlpha);
            float titleScale = 1.25f;

            titlePosition.Y -= transitionOffset * 100;

            spriteBatch.DrawString(font, menuTitle, titlePosition, titleColor, 0,
                                   titleOrigin, titleScale, SpriteEffects.None, 0);

            spriteBatch.Draw(accept, new Vector2(160, 605), null, Color.White,
                0, new Vector2(accept.Width / 2, accept.Height / 2), 0.5f, SpriteEffects.None, 0);
            spriteBatch.DrawString(ScreenManager.Font, "Accept", new Vector2(185, 597), Color.White);

            // The cancel icon's origin is taken from the accept texture, so the two icons must be
            // the same size to line up.
            spriteBatch.Draw(cancel, new Vector2(1280 - 160 - 135, 605), null, Color.White,
                0, new Vector2(accept.Width / 2, accept.Height / 2), 0.5f, SpriteEffects.None, 0);
            spriteBatch.DrawString(ScreenManager.Font, "Cancel", new Vector2(1280 - 160 - 135 + 25, 597), Color.White);

            spriteBatch.End();
        }


        #endregion
    }

    class OptionsMenuScreen : MenuScreen
    {

        public OptionsMenuScreen() : base("Options")
        {
            // Create our menu entries.
            MenuEntry controlsMenuEntry = new MenuEntry("Controls");
            MenuEntry soundMenuEntry = new MenuEntry("Sound");
            MenuEntry highScoreMenuEntry = new MenuEntry("High Scores");
            MenuEntry backMenuEntry = new MenuEntry("Back");

            // Add entries to the menu.
            MenuEntries.Add(highScoreMenuEntry);
            highScoreMenuEntry.Selected += helpMenuEntry_Selected;
            MenuEntries.Add(controlsMenuEntry);
            controlsMenuEntry.Selected += controlsMenuEntry_Selected;
            MenuEntries.Add(soundMenuEntry);
            soundMenuEntry.Selected += soundMenuEntry_Selected;
            MenuEntries.Add(backMenuEntry);
            // Selecting Back only closes this screen; the handler's name does not match what it
            // does.
            backMenuEntry.Selected += highscoreMenuEntry_Selected;
        }

        /// <summary>
        /// The paused variant lists no High Scores or Back entry, so this menu can only be left by
        /// cancelling.
        /// </summary>
        public OptionsMenuScreen(bool paused): base("Options")
        {
            // Create our menu entries.
            MenuEntry controlsMenuEntry = new MenuEntry("Controls");
            MenuEntry soundMenuEntry = new MenuEntry("Sound");
            MenuEntry backMenuEntry = new MenuEntry("Back");

            // Add entries to the menu.
            MenuEntries.Add(controlsMenuEntry);
            controlsMenuEntry.Selected += controlsMenuEntry_Selected;
            MenuEntries.Add(soundMenuEntry);
            soundMenuEntry.Selected += soundMenuEntry_Selected;
        }

        void helpMenuEntry_Selected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new HighScoreMenuScreen(), e.PlayerIndex);
        }

        void highscoreMenuEntry_Selected(object sender, PlayerIndexEventArgs e)
        {
            ExitScreen();
        }

        void soundMenuEntry_Selected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new SoundScreen(), e.PlayerIndex);
        }

        void controlsMenuEntry_Selected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new ControlsSubScreen(), e.PlayerIndex);
        }
    }
}
