/*
 * Draws a scrolling starfield behind the menu screens. Update moves the field offset by (-3, -5)
 * each frame and gives the base class false for coveredByOtherScreen, so this screen is never
 * treated as covered. Draw hands the offset to the starfield.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Corsair;

namespace GameStateManagement
{
    class BackgroundScreen : GameScreen
    {
        ContentManager content;

        StarfieldMenu m_field;

        float starfieldx, starfieldy;

        public BackgroundScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            // The starfield loads through the game's shared Content, not this screen's own
            // manager, so UnloadContent does not release its assets.
            m_field = new StarfieldMenu(new Vector2(0f, 0f), ScreenManager.GraphicsDevice, ScreenManager.Game.Content);
            m_field.LoadContent();
        }

        public override void UnloadContent()
        {
            content.Unload();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            // False is passed in place of coveredByOtherScreen so that screens drawn over this one
            // never mark it as covered.
            base.Update(gameTime, otherScreenHasFocus, false);

            // The offset decreases without limit, and wrapping it is left to the starfield's Draw.
            starfieldx -= 3;
            starfieldy -= 5;
        }
        
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
           
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

            Rectangle fullscreen = new Rectangle(0, 0, viewport.Width, viewport.Height);

            byte fade = TransitionAlpha;

            m_field.Draw(new Vector2(starfieldx, starfieldy));
        }
    }
}
