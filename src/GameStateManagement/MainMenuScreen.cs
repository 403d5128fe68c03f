#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Corsair;
using Microsoft.Xna.Framework.GamerServices;
#endregion

namespace GameStateManagement
{
    /// <summary>
    /// The main menu screen is the first thing displayed when the game starts up.
    /// </summary>
    class MainMenuScreen : MenuScreen
    {
        #region Fields

        /// <summary>
        /// The buy entry always exists, but it is listed only in trial mode with a signed-in Live
        /// gamer allowed to purchase. Update keeps the list in step with that.
        /// </summary>
        MenuEntry buyMenuEntry;
        MenuEntry singleGameMenuEntry;
        MenuEntry optionsMenuEntry;
        MenuEntry howToPlayMenuEntry;
        MenuEntry exitMenuEntry;

        /// <summary>
        /// Set when a storage device was asked for while the Guide was showing.
        /// </summary>
        bool deviceSelectorWanted;

        #endregion
        #region Initialization


        /// <summary>
        /// Constructor fills in the menu contents.
        /// </summary>
        public MainMenuScreen()
            : base("Main Menu")
        {
            // Create our menu entries.
            singleGameMenuEntry = new MenuEntry("New Game");
            howToPlayMenuEntry = new MenuEntry("How to Play");
            optionsMenuEntry = new MenuEntry("Options");
            exitMenuEntry = new MenuEntry("Exit");

            buyMenuEntry = new MenuEntry("Buy Now");

            // Hook up menu event handlers.
            singleGameMenuEntry.Selected += new EventHandler<PlayerIndexEventArgs>(singleGameMenuEntrySelected);
            optionsMenuEntry.Selected += OptionsMenuEntrySelected;
            howToPlayMenuEntry.Selected += howToPlayMenuEntry_Selected;
            // Exit goes through OnCancel, so it shows the same confirmation box as pressing Back.
            exitMenuEntry.Selected += OnCancel;
            buyMenuEntry.Selected += buyMenuEntry_Selected;

            // Add entries to the menu.
            MenuEntries.Add(singleGameMenuEntry);
            MenuEntries.Add(howToPlayMenuEntry);
            MenuEntries.Add(optionsMenuEntry);

           // The Contains guard stops the buy entry being added twice when several gamers qualify.
           // It sits between Options and Exit.
           if(Guide.IsTrialMode)
           foreach(SignedInGamer gamer in Gamer.SignedInGamers)
           if (gamer.IsSignedInToLive &&
                                    gamer.Privileges.AllowPurchaseContent)
           if(!MenuEntries.Contains(buyMenuEntry))
           MenuEntries.Add(buyMenuEntry);

            MenuEntries.Add(exitMenuEntry);
        }

        void howToPlayMenuEntry_Selected(object sender, PlayerIndexEventArgs e)
        {
                ScreenManager.AddScreen(new HowToPlayMenuScreen(), e.PlayerIndex);
        }

        void buyMenuEntry_Selected(object sender, PlayerIndexEventArgs e)
        {
            // Only the gamer on the controller that chose Buy Now can open the marketplace. Other
            // signed-in gamers don't count.
            if (Guide.IsTrialMode)
            {
                foreach (SignedInGamer gamer in Gamer.SignedInGamers)
                {
                    // If we are signed in, and we can purchase content, we can show the marketplace.
                    if (gamer.IsSignedInToLive &&
                         gamer.Privileges.AllowPurchaseContent &&
                         gamer.PlayerIndex == e.PlayerIndex)
                    {
                        // This launches the marketplace for purchasing the game for the player
                        // that selected Buy Now.
                        Guide.ShowMarketplace(e.PlayerIndex);
                        return;
                    }
                }
                // If we aren't signed in, we need to show the dialog first so they can sign
                // in.
                Guide.ShowSignIn(1, true);
                // The same check is repeated after the sign-in prompt is requested.
                foreach (SignedInGamer gamer in Gamer.SignedInGamers)
                {
                    // If we are signed in, and we can purchase content, we can show the marketplace.
                    if (gamer.IsSignedInToLive &&
                         gamer.Privileges.AllowPurchaseContent &&
                         gamer.PlayerIndex == e.PlayerIndex)
                    {
                        // This launches the marketplace for purchasing the game for the player
                        // that selected Buy Now.
                        Guide.ShowMarketplace(e.PlayerIndex);
                        return;
                    }
                }
            }
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // When a qualifying gamer shows up later, the list is rebuilt from scratch so Buy Now
            // keeps its place before Exit. Clearing first means repeated rebuilds for several
            // gamers leave no duplicates.
            if (Guide.IsTrialMode && !MenuEntries.Contains(buyMenuEntry))
            {
                foreach (SignedInGamer gamer in Gamer.SignedInGamers)
                {
                    if (gamer.IsSignedInToLive &&
                        gamer.Privileges.AllowPurchaseContent)
                    {
                        MenuEntries.Clear();
                        MenuEntries.Add(singleGameMenuEntry);
                        MenuEntries.Add(howToPlayMenuEntry);
                        MenuEntries.Add(optionsMenuEntry);
                        MenuEntries.Add(buyMenuEntry);
                        MenuEntries.Add(exitMenuEntry);
                    }
                }
            }

            // Drop the buy entry once no signed-in gamer can purchase.
            if (Guide.IsTrialMode && MenuEntries.Contains(buyMenuEntry))
            {
                bool hasPurchaseablePlayers = false;
                foreach (SignedInGamer gamer in Gamer.SignedInGamers)
                {
                    if (gamer.IsSignedInToLive &&
                        gamer.Privileges.AllowPurchaseContent)
                    {
                        hasPurchaseablePlayers = true;
                    }
                }
                if (!hasPurchaseablePlayers)
                    MenuEntries.Remove(buyMenuEntry);
            }
            // Drop the buy entry once the game is no longer a trial.
            if (!Guide.IsTrialMode && MenuEntries.Contains(buyMenuEntry))
            {
                MenuEntries.Remove(buyMenuEntry);
            }

            if (deviceSelectorWanted && !Guide.IsVisible)
            {
                deviceSelectorWanted = false;
                object stateObj = "GetDevice for Player One";
                Guide.BeginShowStorageDeviceSelector(GetDevice, stateObj);
            }

            // The entry list is settled before the base update runs over the entries.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        #endregion

        #region Handle Input


        /// <summary>
        /// Event handler for when the Single Game menu entry is selected.
        /// </summary>
        void singleGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // The new game screen is pushed first, so the sign-in box added below sits above it.
            ScreenManager.AddScreen(new NewGameScreen(), e.PlayerIndex);

            bool playerFound = false;
            // playerFound is set only when a signed-in gamer uses the controller that chose New
            // Game.
            if (Gamer.SignedInGamers.Count > 0)
            {
                foreach(SignedInGamer gamer in Gamer.SignedInGamers)
                {
                    if (gamer.PlayerIndex.Equals(e.PlayerIndex))
                    {
                        playerFound = true;
                    }
                }
            }

            if (playerFound.Equals(false))
            {
                MessageBoxScreen confirmSignInMessageBox =
           new MessageBoxScreen("Would you like to sign in your player?");

                confirmSignInMessageBox.Accepted += confirmSignInMessageBox_Accepted;
                ScreenManager.AddScreen(confirmSignInMessageBox, e.PlayerIndex);
            }

            // Ask for a storage device if none is connected yet.
            try
            {
                if (Guide.IsVisible &&
                    (ScreenManager.Storage == null || !ScreenManager.Storage.IsConnected))
                {
                    // The selector can't open over the Guide; Update opens it once the Guide
                    // has closed.
                    deviceSelectorWanted = true;
                }
                else if (ScreenManager.Storage == null ||
                    (ScreenManager.Storage != null && !ScreenManager.Storage.IsConnected))
                {
                    // This state object comes back as AsyncState on the result, but GetDevice does
                    // not read it.
                    object stateObj = "GetDevice for Player One";
                    Guide.BeginShowStorageDeviceSelector(GetDevice, stateObj);
                }
            }
            catch
            {
            }
        }

        void GetDevice(IAsyncResult result)
        {
            // This runs as the selector's callback. High scores are initialized only after the
            // selector result has been stored.
            ScreenManager.Storage = Guide.EndShowStorageDeviceSelector(result);

            Corsair.HighScores.Initialize(ScreenManager);
        }

        void confirmSignInMessageBox_Accepted(object sender, PlayerIndexEventArgs e)
        {
            if (!Guide.IsVisible)
            {
                // Opening a Guide panel while the Guide is already visible throws, so the sign-in
                // request is skipped then.
                Guide.ShowSignIn(1, false);
            }
        }

        void OptionsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Ask for a storage device if none is connected yet.
            try
            {
                if (Guide.IsVisible &&
                    (ScreenManager.Storage == null || !ScreenManager.Storage.IsConnected))
                {
                    // The selector can't open over the Guide; Update opens it once the Guide
                    // has closed.
                    deviceSelectorWanted = true;
                }
                else if (ScreenManager.Storage == null ||
                    (ScreenManager.Storage != null && !ScreenManager.Storage.IsConnected))
                {
                    object stateObj = "GetDevice for Player One";
                    Guide.BeginShowStorageDeviceSelector(GetDevice, stateObj);
                }
            }
            catch
            {
            }

            // The options screen is pushed whether or not a storage device was chosen.
            ScreenManager.AddScreen(new OptionsMenuScreen(), e.PlayerIndex);
        }

        #endregion
        #region Handle Input

        protected override void OnCancel(PlayerIndex playerIndex)
        {
            // On the main menu, Back asks for confirmation instead of just leaving the screen.
            const string message = "Are you sure you want to exit Corsair?";
            
            MessageBoxScreen confirmExitMessageBox = new MessageBoxScreen(message);
            
            confirmExitMessageBox.Accepted += ConfirmExitMessageBoxAccepted;

            ScreenManager.AddScreen(confirmExitMessageBox, playerIndex);
        }

        /// <summary>
        /// Event handler for when the user selects ok on the "are you sure
        /// you want to exit" message box.
        /// </summary>
        void ConfirmExitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Accepting ends the whole game, not just this screen.
            ScreenManager.Game.Exit();
        }

        #endregion
    }
}
