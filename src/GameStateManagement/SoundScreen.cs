/*
 * Steps the music and effects volume between 0 and 10 with left and right. On a press, HandleInput
 * changes the selected entry's level, applies it to its XACT category as level / 10, rewrites both
 * labels and then passes the input on to the base menu. Because the levels are static, a new
 * SoundScreen shows the values last set.
 */
using Microsoft.Xna.Framework;
using Corsair;

namespace GameStateManagement
{
    /// <summary>
    /// Options' Sound menu. Left and right step the volume of the XACT category on the selected
    /// entry: "Music" for the music, "Default" for the effects.
    /// </summary>
    class SoundScreen : MenuScreen
    {
        /// <summary>
        /// Levels 0 to 10, kept while the game runs.
        /// </summary>
        static int musicLevel = 10;
        static int effectsLevel = 10;

        MenuEntry musicMenuEntry;
        MenuEntry effectsMenuEntry;

        public SoundScreen()
            : base("Sound")
        {
            musicMenuEntry = new MenuEntry(string.Empty);
            effectsMenuEntry = new MenuEntry(string.Empty);
            MenuEntry backMenuEntry = new MenuEntry("Back");

            backMenuEntry.Selected += OnCancel;

            MenuEntries.Add(musicMenuEntry);
            MenuEntries.Add(effectsMenuEntry);
            MenuEntries.Add(backMenuEntry);

            SetMenuEntryText();
        }

        void SetMenuEntryText()
        {
            musicMenuEntry.Text = "Music Volume: " + musicLevel;
            effectsMenuEntry.Text = "Effects Volume: " + effectsLevel;
        }

        public override void HandleInput(InputState input)
        {
            // If left and right both register in one frame, right wins because it is tested
            // second.
            int step = 0;
            if (input.IsMenuLeft(ControllingPlayer, true))
                step = -1;
            if (input.IsMenuRight(ControllingPlayer, true))
                step = 1;

            // Entries 0 and 1 are music and effects, in the order they were added; Back at 2
            // ignores left and right.
            if (step != 0 && selectedEntry == 0)
            {
                // At level 10 a right press stays at 10; from 3 a left press gives 2, which is
                // applied as volume 0.2.
                musicLevel = MathHelper.Clamp(musicLevel + step, 0, 10);
                AudioManager.GetCategory("Music")?.SetVolume(musicLevel / 10f);
            }
            else if (step != 0 && selectedEntry == 1)
            {
                effectsLevel = MathHelper.Clamp(effectsLevel + step, 0, 10);
                AudioManager.GetCategory("Default")?.SetVolume(effectsLevel / 10f);
            }
            SetMenuEntryText();

            base.HandleInput(input);
        }
    }
}
