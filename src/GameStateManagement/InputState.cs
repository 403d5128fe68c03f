using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Corsair;

namespace GameStateManagement
{
    /// <summary>
    /// Keeps the current and the previous snapshot per player. "New press" means down now and up in
    /// the previous snapshot.
    /// </summary>
    public class InputState
    {
        /// <summary>
        /// Matches PlayerIndex.One to Four. Every array is indexed by (int)PlayerIndex.
        /// </summary>
        public const int MaxInputs = 4;

        public readonly KeyboardState[] CurrentKeyboardStates;
        public readonly GamePadState[] CurrentGamePadStates;

        public readonly KeyboardState[] LastKeyboardStates;
        public readonly GamePadState[] LastGamePadStates;

        public readonly bool[] GamePadWasConnected;

        /// <summary>
        /// Constructs a new input state.
        /// </summary>
        public InputState()
        {
            CurrentKeyboardStates = new KeyboardState[MaxInputs];
            CurrentGamePadStates = new GamePadState[MaxInputs];

            LastKeyboardStates = new KeyboardState[MaxInputs];
            LastGamePadStates = new GamePadState[MaxInputs];

            GamePadWasConnected = new bool[MaxInputs];
        }

        /// <summary>
        /// Reads the latest state of the keyboard and gamepad.
        /// </summary>
        public void Update()
        {
            for (int i = 0; i < MaxInputs; i++)
            {
                // The previous state must be copied before the new read. Reversed, Last would
                // equal Current and no press would ever count as new.
                LastKeyboardStates[i] = CurrentKeyboardStates[i];
                LastGamePadStates[i] = CurrentGamePadStates[i];

                // On the first Update, Last holds default states. A key already held at startup
                // therefore registers as a new press once.
                CurrentKeyboardStates[i] = Keyboard.GetState((PlayerIndex)i);
                CurrentGamePadStates[i] = GamePad.GetState((PlayerIndex)i);

                // Keep track of whether a gamepad has ever been
                // connected, so we can detect if it is unplugged.
                if (CurrentGamePadStates[i].IsConnected)
                {
                    // This is set but never cleared here, so it means "connected at least once".
                    GamePadWasConnected[i] = true;
                }
            }
        }

        /// <summary>
        /// Helper for checking if a key was newly pressed during this update. The
        /// controllingPlayer parameter specifies which player to read input for.
        /// If this is null, it will accept input from any player. When a keypress
        /// is detected, the output playerIndex reports which player pressed it.
        /// </summary>
        public bool IsNewKeyPress(Keys key, PlayerIndex? controllingPlayer,
                                  out PlayerIndex playerIndex)
        {
            // This is true only on the update where the key goes down. Holding it reports false
            // afterwards.
            if (controllingPlayer.HasValue)
            {
                // Read input from the specified player.
                playerIndex = controllingPlayer.Value;

                int i = (int)playerIndex;

                return (CurrentKeyboardStates[i].IsKeyDown(key) &&
                        LastKeyboardStates[i].IsKeyUp(key));
            }
            else
            {
                // Players are tried One to Four, and || stops at the first match, whose index is
                // reported. If none match, playerIndex is left as Four from the last call.
                return (IsNewKeyPress(key, PlayerIndex.One, out playerIndex) ||
                        IsNewKeyPress(key, PlayerIndex.Two, out playerIndex) ||
                        IsNewKeyPress(key, PlayerIndex.Three, out playerIndex) ||
                        IsNewKeyPress(key, PlayerIndex.Four, out playerIndex));
            }
        }

        /// <summary>
        /// Helper for checking if a button was newly pressed during this update.
        /// The controllingPlayer parameter specifies which player to read input for.
        /// If this is null, it will accept input from any player. When a button press
        /// is detected, the output playerIndex reports which player pressed it.
        /// </summary>
        public bool IsNewButtonPress(Buttons button, PlayerIndex? controllingPlayer,
                                             out PlayerIndex playerIndex)
        {
            if (controllingPlayer.HasValue)
            {
                // Read input from the specified player.
                playerIndex = controllingPlayer.Value;

                int i = (int)playerIndex;

                // Thumbstick directions are Buttons values too, so a stick push is edge-detected
                // the same way as a button.
                return (CurrentGamePadStates[i].IsButtonDown(button) &&
                        LastGamePadStates[i].IsButtonUp(button));
            }
            else
            {
                // Accept input from any player.
                return (IsNewButtonPress(button, PlayerIndex.One, out playerIndex) ||
                        IsNewButtonPress(button, PlayerIndex.Two, out playerIndex) ||
                        IsNewButtonPress(button, PlayerIndex.Three, out playerIndex) ||
                        IsNewButtonPress(button, PlayerIndex.Four, out playerIndex));
            }
        }

        /// <summary>
        /// Checks for a "menu select" input action.
        /// The controllingPlayer parameter specifies which player to read input for.
        /// If this is null, it will accept input from any player. When the action
        /// is detected, the output playerIndex reports which player pressed it.
        /// </summary>
        public bool IsMenuSelect(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex, bool sound)
        {
            bool pressed = false;
            // Checked in order Enter, Space, A. playerIndex comes from the first input that
            // matched.
            pressed = IsNewKeyPress(Keys.Enter, controllingPlayer, out playerIndex) ||
                       IsNewKeyPress(Keys.Space, controllingPlayer, out playerIndex) ||
                       IsNewButtonPress(Buttons.A, controllingPlayer, out playerIndex);

            if (pressed)
            {
                // The select cue plays only when a press happened and the caller asked for sound.
                if (sound)
                {
                    Corsair.AudioManager.PlayCue("MenuSelect");
                }
            }

            return pressed;
        }


        /// <summary>
        /// Checks for a "menu cancel" input action.
        /// The controllingPlayer parameter specifies which player to read input for.
        /// If this is null, it will accept input from any player. When the action
        /// is detected, the output playerIndex reports which player pressed it.
        /// </summary>
        public bool IsMenuCancel(PlayerIndex? controllingPlayer,
                                 out PlayerIndex playerIndex)
        {
            bool pressed = false;
            // Escape, Back and B all count as cancel.
            pressed = IsNewKeyPress(Keys.Escape, controllingPlayer, out playerIndex) ||
                   IsNewButtonPress(Buttons.Back, controllingPlayer, out playerIndex) ||
                   IsNewButtonPress(Buttons.B, controllingPlayer, out playerIndex);
            if (pressed)
            {
                // Unlike the other menu checks, cancel has no sound flag, so every detected cancel
                // plays MenuWrong.
                Corsair.AudioManager.PlayCue("MenuWrong");
            }
            return pressed;
        }

        /// <summary>
        /// Checks for a "menu up" input action.
        /// The controllingPlayer parameter specifies which player to read input for.
        /// If this is null, it will accept input from any player.
        /// </summary>
        public bool IsMenuUp(PlayerIndex? controllingPlayer, bool sound)
        {
            PlayerIndex playerIndex;
            bool pressed = false;
            // The D-pad and the left stick both count. Each direction check plays MenuMove only
            // when sound is true.
            pressed = IsNewKeyPress(Keys.Up, controllingPlayer, out playerIndex) ||
                      IsNewButtonPress(Buttons.DPadUp, controllingPlayer, out playerIndex) ||
                      IsNewButtonPress(Buttons.LeftThumbstickUp, controllingPlayer, out playerIndex);
            if (pressed)
            {
                if (sound)
                {
                    Corsair.AudioManager.PlayCue("MenuMove");
                }
            }
            return pressed;
        }

        /// <summary>
        /// Checks for a "menu left" input action.
        /// The controllingPlayer parameter specifies which player to read input for.
        /// If this is null, it will accept input from any player.
        /// </summary>
        public bool IsMenuLeft(PlayerIndex? controllingPlayer, bool sound)
        {
            PlayerIndex playerIndex;
            bool pressed = false;
            pressed = IsNewKeyPress(Keys.Left, controllingPlayer, out playerIndex) ||
                      IsNewButtonPress(Buttons.DPadLeft, controllingPlayer, out playerIndex) ||
                      IsNewButtonPress(Buttons.LeftThumbstickLeft, controllingPlayer, out playerIndex);
            if (pressed)
            {
                if (sound)
                {
                    Corsair.AudioManager.PlayCue("MenuMove");
                }
            }
            return pressed;
        }

        /// <summary>
        /// Checks for a "menu right" input action.
        /// The controllingPlayer parameter specifies which player to read input for.
        /// If this is null, it will accept input from any player.
        /// </summary>
        public bool IsMenuRight(PlayerIndex? controllingPlayer, bool sound)
        {
            PlayerIndex playerIndex;
            bool pressed = false;
            pressed = IsNewKeyPress(Keys.Right, controllingPlayer, out playerIndex) ||
                      IsNewButtonPress(Buttons.DPadRight, controllingPlayer, out playerIndex) ||
                      IsNewButtonPress(Buttons.LeftThumbstickRight, controllingPlayer, out playerIndex); ;
            if (pressed)
            {
                if (sound)
                {
                    Corsair.AudioManager.PlayCue("MenuMove");
                }
            }
            return pressed;
        }

        /// <summary>
        /// Checks for a "menu down" input action.
        /// The controllingPlayer parameter specifies which player to read input for.
        /// If this is null, it will accept input from any player.
        /// </summary>
        public bool IsMenuDown(PlayerIndex? controllingPlayer, bool sound)
        {
            PlayerIndex playerIndex;
            bool pressed = false;
            pressed = IsNewKeyPress(Keys.Down, controllingPlayer, out playerIndex) ||
                       IsNewButtonPress(Buttons.DPadDown, controllingPlayer, out playerIndex) ||
                       IsNewButtonPress(Buttons.LeftThumbstickDown, controllingPlayer, out playerIndex);
            if (pressed)
            {
                if (sound)
                {
                    Corsair.AudioManager.PlayCue("MenuMove");
                }
            }
            return pressed;
        }

        /// <summary>
        /// Checks for a "pause the game" input action.
        /// The controllingPlayer parameter specifies which player to read
        /// input for. If this is null, it will accept input from any player.
        /// </summary>
        public bool IsPauseGame(PlayerIndex? controllingPlayer)
        {
            PlayerIndex playerIndex;

            // Escape and Back also satisfy IsMenuCancel on the same update. This check plays no
            // sound.
            return (IsNewKeyPress(Keys.Escape,controllingPlayer, out playerIndex) ||
                    IsNewButtonPress(Buttons.Back, controllingPlayer, out playerIndex) ||
                    IsNewButtonPress(Buttons.Start, controllingPlayer, out playerIndex));
        }
    }
}
