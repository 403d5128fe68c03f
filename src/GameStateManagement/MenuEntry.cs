/*
 * Represents one text item in a menu. Update eases a selection fade toward 1 while the item is
 * selected and toward 0 otherwise. Draw renders the text centred on the given position in yellow
 * or white, faded with the screen's transition. OnSelectEntry raises Selected with the index of
 * the player who chose the item.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace GameStateManagement
{
    class MenuEntry
    {
        string text;
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// The fade stays between 0 and 1. Draw does not read it.
        /// </summary>
        float selectionFade;

        public event EventHandler<PlayerIndexEventArgs> Selected;

        protected internal virtual void OnSelectEntry(PlayerIndex playerIndex)
        {
            // With no subscribers, selecting the entry does nothing.
            if (Selected != null)
                Selected(this, new PlayerIndexEventArgs(playerIndex));
        }

        public MenuEntry(string text)
        {
            this.text = text;
        }

        public virtual void Update(GameScreen screen, bool isSelected, GameTime gameTime)
        {
            // The fade moves 4 units per second, so a full fade takes 0.25 s, or about 15 frames
            // at 60 frames per second.
            float fadeSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds * 4;

            if (isSelected)
                selectionFade = Math.Min(selectionFade + fadeSpeed, 1);
            else
                selectionFade = Math.Max(selectionFade - fadeSpeed, 0);
        }

        public virtual void Draw(GameScreen screen, Vector2 position,
                         bool isSelected, GameTime gameTime)
        {
            Color color = isSelected ? Color.Yellow : Color.White;

            // Taking alpha from TransitionAlpha makes the text fade in and out with its screen.
            color = new Color(color.R, color.G, color.B, screen.TransitionAlpha);

            ScreenManager screenManager = screen.ScreenManager;

            SpriteBatch spriteBatch = screenManager.SpriteBatch;
            SpriteFont font = screenManager.Font;

            // Half the measured text size is used as the origin, which centres the text on
            // position.
            Vector2 origin = font.MeasureString(text) / 2;

            spriteBatch.DrawString(font, text, position, color, 0,
                                   origin, 1, SpriteEffects.None, 0);
        }

        public virtual int GetHeight(GameScreen screen)
        {
            // Each entry takes one line of the menu font, however long its text is.
            return screen.ScreenManager.Font.LineSpacing;
        }
    }
}
