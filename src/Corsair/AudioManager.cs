namespace Corsair
{
    #region Using Statements
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
     
    #endregion
 
    /// <summary>
    /// A simple, but useful AudioManager in a component, usable for all your 2D or 3D games.
    /// </summary>
    public class AudioManager : GameComponent
    {
        #region Fields
 
        // Managers
        private static AudioManager audioManager;
        /// <summary>
        /// Instances are reached only through the static audioManager, so every static method uses
        /// the one made by the last Initialize call.
        /// </summary>
        private AudioEngine audioEngine;
        private SoundBank soundBank;
        private WaveBank waveBank;
        private WaveBank musicBank;
         
        #endregion
 
        #region Initialization
        /// <summary>
        /// AudioManager constructor wich contain a try block (...catch).
        /// If his constructor function succeeds, the AudioManager is created.
        /// If the call throws an exception such as NoAudioHardwareException,
        /// the program can catch the exception, disable the class instance and continue running, 
        /// though without audio.
        /// </summary>
        /// <param name="game">The Game the component is added to.</param>
        /// <param name="settingsFile">File name of .xgs</param>
        /// <param name="waveBankFile">File name of wavebank .xwb</param>
        /// <param name="soundBankFile">File name of soundbank .xsb</param>
        private AudioManager(Game game, string settingsFile, string waveBankFile, string musicBankFile, string soundBankFile)
            : base(game)
        {
            // Only NoAudioHardwareException is caught; any other load failure propagates out of
            // Initialize.
            try 
            {
                audioEngine = new AudioEngine(settingsFile); // load your audio settings file .xgs
                // Both wave banks are loaded whole into memory.
                waveBank = new WaveBank(audioEngine, waveBankFile); // load your local wavebank .xwb
                musicBank = new WaveBank(audioEngine, musicBankFile); // load your global wavebank .xwb
                soundBank = new SoundBank(audioEngine, soundBankFile); // load your soundbank .xsb
                // One engine update right after loading; after that, Update runs it every frame.
                audioEngine.Update();
            }
            catch (NoAudioHardwareException) 
            { 
                // Class instance is disabled if no audio device is found
                audioEngine = null;
                // With these null, GetCue returns null and PlayCue does nothing, so callers of
                // GetCue must handle null.
                waveBank = null;
                soundBank = null;
            }
        }
 
        /// <summary>
        /// This method is used when creating the AudioManager to load all the audio settings
        /// and wavebank and soundbank context.
        /// </summary>
        /// <param name="game">The Game the component is added to.</param>
        /// <param name="settingsFile">File name of .xgs</param>
        /// <param name="waveBankFile">File name of wavebank .xwb</param>
        /// <param name="soundBankFile">File name of soundbank .xsb</param>
        public static void Initialize(Game game, string settingsFile, string waveBankFile, string musicBankFile, string soundBankFile)
        {
            // Calling this again replaces the static instance used by the static methods.
            audioManager = new AudioManager(game, settingsFile, waveBankFile, musicBankFile, soundBankFile);
            // With a null game the component is never registered, so the game loop never calls its
            // Update.
            if (game != null) game.Components.Add(audioManager); // Add AudioManager GameComponent in your game
        }
         
        #endregion
 
        #region Public Methods
        /// <summary>
        /// This method is used when getting the AudioCategory.
        /// </summary>
        /// <param name="cat">Soundbank Category</param>
        public static AudioCategory? GetCategory(string cat)
        {
            // Null without audio, as GetCue is, so callers must handle null.
            if (audioManager == null || audioManager.audioEngine == null)
                return null;
            return audioManager.audioEngine.GetCategory(cat);
        }

        /// <summary>
        /// This method is used when getting the audioManager's Cue.
        /// </summary>
        /// <param name="cueName">Soundbank Cue</param>
        public static Cue GetCue(string cueName) 
        { 
            // If the AudioManager is not found then dont try and play the sound!
            if (audioManager == null || audioManager.audioEngine == null || audioManager.soundBank == null || audioManager.waveBank == null)
                return null;
             
            // Play sound cues
            return audioManager.soundBank.GetCue(cueName);
        }
 
        /// <summary>
        /// This method is used when each time you want to play a .xsb (SoundBank) Sound.
        /// </summary>
        /// <param name="cueName">Soundbank name</param>
        public static void PlayCue(string cueName) 
        {
            // If the AudioManager is not found then dont try and play the sound!
            if (audioManager == null || audioManager.audioEngine == null || audioManager.soundBank == null || audioManager.waveBank == null)
                return;
 
            // Play sound cues
            audioManager.soundBank.PlayCue(cueName);
        }
         
        #endregion
 
        #region Overrides
 
        /// <summary>
        /// Allows the AudioManager to update any SoundBank cues and update the audioengine
        /// </summary>
        /// <param name="gameTime">The Game's GameTime</param>
        public override void Update(GameTime gameTime)
        {
            // Make sure device is still available
            if (audioEngine != null)
            { 
                // The engine is updated each frame only while audio hardware was found.
                audioEngine.Update();
            }
 
            base.Update(gameTime);
        }
         
        #endregion
 
        #region IDispose
 
        /// <summary>
        /// Disposing the AudioManager means getting rid of the .xsb (SoundBank) data and the actual Audioengine
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    // The banks are released before the engine they were created from.
                    if (soundBank != null)
                    {
                        soundBank.Dispose();
                        // Nulling each field makes a second Dispose skip it and makes PlayCue and
                        // GetCue return early afterwards.
                        soundBank = null;
                    }
                    if (waveBank != null)
                    {
                        waveBank.Dispose();
                        waveBank = null;
                    }
                    if (musicBank != null)
                    {
                        musicBank.Dispose();
                        musicBank = null;
                    }
                    if (audioEngine != null)
                    {
                        audioEngine.Dispose();
                        audioEngine = null;
                    }
                }
            }
            finally
            {
                // In finally, so the base component is disposed even if releasing audio throws.
                base.Dispose(disposing);
            }
        }
         
        #endregion
    }
}
