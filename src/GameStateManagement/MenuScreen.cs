#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

#endregion

namespace GameStateManagement
{
    /// <summary>
    /// Base class for screens that contain a menu of options. The user can
    /// move up and down to select an entry, or cancel to back out of the screen.
    /// </summary>
    abstract class MenuScreen : GameScreen
    {
        #region Fields

        /// <summary>
        /// The order of this list is the order entries are drawn from top to bottom. It is also the
        /// index space that selectedEntry points into.
        /// </summary>
        List<MenuEntry> menuEntries = new List<MenuEntry>();

        Texture2D title;
        Texture2D select;
        Texture2D accept;
        Texture2D cancel;

        /// <summary>
        /// The highlight alpha pulses. It steps by mFadeIncrement each time mFadeDelay runs out,
        /// and the step flips sign once alpha reaches 255 or falls to 0.
        /// </summary>
        int mAlphaValue = 1;
        int mFadeIncrement = 5;
        double mFadeDelay = .025;

        /// <summary>
        /// This is an index into menuEntries and wraps at both ends in HandleInput.
        /// </summary>
        public int selectedEntry;
        string menuTitle;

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
        public MenuScreen(string menuTitle)
        {
            this.menuTitle = menuTitle;

            // Both slides take half a second, and TransitionPosition in Draw runs across this
            // span.
            TransitionOnTime = TimeSpan.FromSeconds(.5);
            TransitionOffTime = TimeSpan.FromSeconds(.5);
        }
        #endregion

        public override void LoadContent()
        {

            title = ScreenManager.Game.Content.Load<Texture2D>("MenuTextures\\title copy");
            select = ScreenManager.Game.Content.Load<Texture2D>("MenuTextures\\select");
            accept = ScreenManager.Game.Content.Load<Texture2D>("MenuTextures\\xboxControllerButtonA");
            cancel = ScreenManager.Game.Content.Load<Texture2D>("MenuTextures\\xboxControllerButtonB");
            base.LoadContent();
        }

        #region Handle Input

        /// <summary>
        /// Responds to user input, changing the selected entry and accepting
        /// or cancelling the menu.
        /// </summary>
        public override void HandleInput(InputState input)
        {

            // Move to the previous menu entry?
            if (input.IsMenuUp(ControllingPlayer, true))
            {
                // Wrap from the first entry to the last. With an empty list this leaves -1.
                selectedEntry--;

                if (selectedEntry < 0)
                    selectedEntry = menuEntries.Count - 1;
            }

            // Move to the next menu entry?
            if (input.IsMenuDown(ControllingPlayer, true))
            {
                selectedEntry++;

                // Wrap from the last entry back to the first. With an empty list this leaves 0.
                if (selectedEntry >= menuEntries.Count)
                    selectedEntry = 0;
            }
            // Select is tested before cancel, so a frame that reports both only selects.
            PlayerIndex playerIndex;

            // Accept or cancel the menu?
            if (input.IsMenuSelect(ControllingPlayer, out playerIndex, true))
            {
                OnSelectEntry(selectedEntry, playerIndex);
            }
            else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                OnCancel(playerIndex);
            }
        }


        /// <summary>
        /// Handler for when the user has chosen a menu entry.
        /// </summary>
        protected virtual void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
            // The entry raises its own Selected event, carrying the player who pressed the button.
            menuEntries[selectedEntry].OnSelectEntry(playerIndex);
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

        #endregion

        #region Update and Draw


        /// <summary>
        /// Updates the menu.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);


            // Update each nested MenuEntry object.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                // Only the focused screen highlights an entry, so a covered menu shows no
                // selection.
                bool isSelected = IsActive && (i == selectedEntry);
                menuEntries[i].Update(this, isSelected, gameTime);
            }

            // The first pulse step comes after .025 s and later steps every .035 s. Each step
            // moves alpha by 5, so one sweep is about 51 steps, roughly 1.8 s.
            mFadeDelay -= gameTime.ElapsedGameTime.TotalSeconds;

            if (mFadeDelay <= 0)
            {
                mFadeDelay = .035;
                mAlphaValue += mFadeIncrement;
                // Starting from 1, alpha runs 6, 11 … 256, flips, then falls to -4 and flips
                // again. That overshoot is why Draw clamps it.
                if (mAlphaValue >= 255 || mAlphaValue <= 0)
                    mFadeIncrement *= -1;
            }

        }


        /// <summary>
        /// Draws the menu.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            // Entries start at x 1000, y 350 in pixels and stack downward.
            Vector2 position = new Vector2(1000, 350);

            // make the menu slide into place during transitions, using a
            // power curve to make things look more interesting (this makes
            // the movement slow down as it nears the end).
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            // Halfway through a transition the offset is 0.25. The menu then sits 64 px left of
            // rest while arriving, or 128 px right while leaving.
            if (ScreenState == ScreenState.TransitionOn)
                position.X -= transitionOffset * 256;
            else
                position.X += transitionOffset * 512;

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Rectangle fullscreen = new Rectangle(0, 0, viewport.Width, viewport.Height);

            // The title image is stretched over the whole viewport first, so entries and text draw
            // on top of it.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            spriteBatch.Draw(title, fullscreen, Color.White);

            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry menuEntry = menuEntries[i];
                bool isSelected = IsActive && (i == selectedEntry);
                Vector2 size = font.MeasureString(menuEntry.Text);
                menuEntry.Draw(this, position, isSelected, gameTime);
                // The highlight is centred on the entry position, raised 5 px. Its alpha is
                // clamped to a byte because the pulse runs briefly past 0 and 255.
                if (isSelected)
                {
                    // Add animated Highlight...
                    spriteBatch.Draw(select, new Vector2(position.X, position.Y - 5), null,
                        new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValue, 0, 255)), 0, 
                        new Vector2(select.Width / 2, select.Height / 2), 1, SpriteEffects.None, 0);
                }
                // Each entry's spacing is its own height plus a 30 px gap.
                position.Y += menuEntry.GetHeight(this) + 30;
            }

            Vector2 titlePosition = new Vector2(1000, 300);
            // Setting the origin to half the measured text centres the title on titlePosition at
            // any scale.
            Vector2 titleOrigin = font.MeasureString(menuTitle) / 2.0f;
            // The title fades with the screen's TransitionAlpha, while the button hints below stay
            // fully opaque.
            Color titleColor = new Color((byte)2, (byte)131, (byte)191, TransitionAlpha);
            float titleScale = 1.25f;
            // The title rises by up to 100 px during a transition.
            titlePosition.Y -= transitionOffset * 100;
            spriteBatch.DrawString(font, menuTitle, titlePosition, titleColor, 0,
                titleOrigin, titleScale, SpriteEffects.None, 0);

            // Button icons are drawn at half size, centred on their point, with the label text
            // placed to their right.
            spriteBatch.Draw(accept, new Vector2(760, 620), null, 
                Color.White, 0, 
                new Vector2(accept.Width / 2, accept.Height / 2), .5f, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, "Accept", new Vector2(785, 612), Color.White);

            spriteBatch.Draw(cancel, new Vector2(975, 620), null, 
                Color.White, 0, 
                new Vector2(accept.Width / 2, accept.Height / 2), .5f, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, "Cancel", new Vector2(1000, 612), Color.White);

            spriteBatch.End();
        }
        #endregion
    }
}
