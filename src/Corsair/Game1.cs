/*
 * Runs one match as a game screen. It builds the ships for the chosen game type, then steps
 * through a state machine: level setup, intro, fighting, scoring, game over and credits, before
 * loading the menus. LoadContent loads textures and static content and ends by calling
 * SetupGameType, which fills m_Players, aibots and capital and picks the first state. Update
 * advances whichever GameState is current, and Draw renders that same state, so a new state needs
 * a branch in both. HandleInput only opens the pause menu or stops rumble. LevelStartDelay, score,
 * currentLevelIndex and the life and world counters are shared across states and carry one level's
 * result into the next.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using GameStateManagement;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Audio;
namespace Corsair
{
    /// <summary>
    /// This screen implements the actual game logic.
    /// </summary>
    public class Game1 : GameScreen
    {
        /// <summary>
        /// Length in milliseconds of one clock tick. Each time the gathered frame time in timerf
        /// passes this value, Update takes one second off timerspan.
        /// </summary>
        float interval = 1000;
        private const float shieldScaleBase = 10.2f;
        private const float shieldPulseRate = 0.05f;
        private const float shieldPulseAmplitude = 0.15f;
        /// <summary>
        /// Public and static, so every user of Game1.rand and RandomBetween draws from this single
        /// sequence. Here it also picks which of the two death voice cues a corsair slot plays.
        /// </summary>
        public static Random rand = new Random();
        /// <summary>
        /// One AI driver per corsair slot, built in SetupGameType next to m_Players. It stays null
        /// in TopGun and in both tutorials, and the Fighting update checks for null before driving
        /// it.
        /// </summary>
        AIBot[] aibots;
        /// <summary>
        /// Created in LoadContent only if not already set, and emptied in UnloadContent. Unloading
        /// frees every asset loaded through it, including the static hint textures.
        /// </summary>
        ContentManager Content;
        StarfieldMenu m_Starfield;
        /// <summary>
        /// Set in the Fighting update when exactly one TopGun ship still has lives; Draw reads it
        /// to name the winner and look up a gamertag.
        /// </summary>
        PlayerIndex topgunWinnerPlayerIndex;
        /// <summary>
        /// Shows six corsair control hints in turn, one every 12 seconds of wall-clock time. Start
        /// must run before the first Update so the first deadline exists; Update advances the phase
        /// and Draw shows the matching image.
        /// </summary>
        private class CorsairTutorial
        {
            /// <summary>
            /// Hint to show: values 0 to 4 pick a specific image and 5 reaches the default case,
            /// which shows the back hint.
            /// </summary>
            private int phase;
            /// <summary>
            /// Wall-clock deadline for the next hint. It uses DateTime.Now, so time spent while the
            /// screen is inactive still counts toward it, but the phase only moves on inside an
            /// Update call.
            /// </summary>
            private DateTime textDelay;

            /// <summary>
            /// Resets to the first hint and gives it a full 12 seconds before the first change.
            /// </summary>
            public void Start()
            {
                phase = 0;
                textDelay = DateTime.Now + TimeSpan.FromSeconds(12);
            }

            /// <summary>
            /// Moves to the next hint once the deadline has passed, at most one step per call, and
            /// sets a fresh 12-second deadline. After phase 5 it wraps to 0, so the sequence runs
            /// 0, 1, 2, 3, 4, 5, 0 and repeats for as long as the tutorial lasts.
            /// </summary>
            public void Update()
            {
                if (DateTime.Now > textDelay)
                {
                    phase++;
                    textDelay = DateTime.Now + TimeSpan.FromSeconds(12);
                    if (phase > 5)
                        phase = 0;
                }
            }

            /// <summary>
            /// Opens and closes its own sprite batch, so it must be called after the screen's batch
            /// has ended. Each hint is centred on (640, 600) by using half the texture's width and
            /// height as the draw origin. The manager's font is read but nothing here draws text.
            /// </summary>
            public void Draw(SpriteBatch batch, ScreenManager mgr)
            {
                batch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                SpriteFont font = mgr.Font;

                switch (phase)
                {
                    case 0:
                      batch.Draw(Game1.move, new Vector2(640, 600), null, Color.White, 0, new Vector2(Game1.move.Width / 2, Game1.move.Height / 2), 1.0f, SpriteEffects.None, 0.0f); break;
                    case 1:
                      batch.Draw(Game1.thrust, new Vector2(640, 600), null, Color.White, 0, new Vector2(Game1.thrust.Width / 2, Game1.thrust.Height / 2), 1.0f, SpriteEffects.None, 0.0f); break;
                    case 2:
                      batch.Draw(Game1.fire, new Vector2(640, 600), null, Color.White, 0, new Vector2(Game1.fire.Width / 2, Game1.fire.Height / 2), 1.0f, SpriteEffects.None, 0.0f); break;
                    case 3:
                      batch.Draw(Game1.brake, new Vector2(640, 600), null, Color.White, 0, new Vector2(Game1.brake.Width / 2, Game1.brake.Height / 2), 1.0f, SpriteEffects.None, 0.0f); break;
                    case 4:
                      batch.Draw(Game1.strafe, new Vector2(640, 600), null, Color.White, 0, new Vector2(Game1.strafe.Width / 2, Game1.strafe.Height / 2), 1.0f, SpriteEffects.None, 0.0f); break;
                    default:
                      batch.Draw(Game1.back, new Vector2(640, 600), null, Color.White, 0, new Vector2(Game1.back.Width / 2, Game1.back.Height / 2), 1.0f, SpriteEffects.None, 0.0f); break;
                }
                batch.End();
            }
        }

        /// <summary>
        /// Same timed hint cycle as CorsairTutorial, but with five images for the capital ship
        /// controls and a wrap after phase 4.
        /// </summary>
        private class DecimatorTutorial
        {
            private int phase;
            private DateTime textDelay;

            public void Start()
            {
                phase = 0;
                textDelay = DateTime.Now + TimeSpan.FromSeconds(12);
            }

            public void Update()
            {
                if (DateTime.Now > textDelay)
                {
                    phase++;
                    textDelay = DateTime.Now + TimeSpan.FromSeconds(12);
                    // Wrapping after 4 means phases 0 to 3 pick specific images and phase 4 shows
                    // the back hint through the default case.
                    if (phase > 4)
                        phase = 0;
                }
            }

            /// <summary>
            /// Like the corsair version, it begins and ends its own batch and centres each hint on
            /// (640, 600) using half the texture size as origin.
            /// </summary>
            public void Draw(SpriteBatch batch)
            {
                batch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);


                switch (phase)
                {
                    case 0:
                      batch.Draw(Game1.rotate, new Vector2(640, 600), null, Color.White, 0, new Vector2(Game1.rotate.Width / 2, Game1.rotate.Height / 2), 1.0f, SpriteEffects.None, 0.0f); break;
                    case 1:
                      batch.Draw(Game1.turrentselect, new Vector2(640, 600), null, Color.White, 0, new Vector2(Game1.turrentselect.Width / 2, Game1.turrentselect.Height / 2), 1.0f, SpriteEffects.None, 0.0f); break;
                    case 2:
                      batch.Draw(Game1.firedec, new Vector2(640, 600), null, Color.White, 0, new Vector2(Game1.firedec.Width / 2, Game1.firedec.Height / 2), 1.0f, SpriteEffects.None, 0.0f); break;
                    case 3:
                      batch.Draw(Game1.movedec, new Vector2(640, 600), null, Color.White, 0, new Vector2(Game1.movedec.Width / 2, Game1.movedec.Height / 2), 1.0f, SpriteEffects.None, 0.0f); break;
                    default:
                      batch.Draw(Game1.back, new Vector2(640, 600), null, Color.White, 0, new Vector2(Game1.back.Width / 2, Game1.back.Height / 2), 1.0f, SpriteEffects.None, 0.0f); break;
                }
                batch.End();
            }
        }



        /// <summary>
        /// Full-screen HUD drawn at 1280 by 720 in the Fighting and tutorial views. It is drawn
        /// after the timer text in the same deferred batch, so it lands over it.
        /// </summary>
        Texture2D gui;
        Texture2D credits;
        /// <summary>
        /// Corsair ships. Every mode that reaches Fighting, except TopGun, fills exactly four
        /// slots, and the Fighting update reads slots 0 to 3 directly. TopGun sizes the array to
        /// the player count, the corsair tutorial holds one ship and the decimator tutorial leaves
        /// it null.
        /// </summary>
        Ship[] m_Players;
        /// <summary>
        /// The capital ship. ResetInitState rebuilds it each campaign level from its own player
        /// indices. It is null in the corsair tutorial, in TopGun, and in Versus when no player
        /// picked a decimator.
        /// </summary>
        CapitalShip capital;
        SpriteBatch spriteBatch;
        SpriteFont timerFont;
        /// <summary>
        /// Clock text in mm:ss form, rebuilt whenever timerspan changes and drawn in the Fighting
        /// and tutorial views.
        /// </summary>
        string timer;
        /// <summary>
        /// Starfield scroll values. x stays at 640, and y moves by the velocity (-18) on every
        /// active Update, whatever the state.
        /// </summary>
        int starfield_x, starfield_y, starfield_velocity;
        /// <summary>
        /// Current step of the match. It starts at LevelSetup here and in the constructor, and
        /// SetupGameType replaces it for the tutorials. It is public, so any object given this
        /// screen can change it.
        /// </summary>
        public GameState state = GameState.LevelSetup;
        TimeSpan starting;
        /// <summary>
        /// Time left on the level clock. Fighting counts it down one second per tick, the end
        /// checks read it, and both score formulas use its TotalSeconds as the time bonus.
        /// </summary>
        TimeSpan timerspan;
        /// <summary>
        /// Per-pad copy of the current input state, used by the multiplayer pause check. Its length
        /// also bounds the rumble-clearing loops.
        /// </summary>
        GamePadState[] gamePadStates = new GamePadState[InputState.MaxInputs];
        /// <summary>
        /// Fight music cue. It is created on the first Fighting frame and kept for the life of the
        /// screen; LevelVideo pauses it, the next Fighting frame resumes it, and UnloadContent
        /// stops it.
        /// </summary>
        Cue music = null;

        /// <summary>
        /// Every step the match can be in. Update and Draw each branch on it in one long if-else
        /// chain, so a state with no branch simply does nothing and draws a black frame.
        /// </summary>
        public enum GameState
        {
            GameOverWinCorsair,
            GameOverLoseCorsair,
            GameOverWinDecimator,
            GameOverLoseDecimator,
            VsCorsairWin,
            VsDecimatorWin,
            LevelSetup,
            LevelVideo,
            Starting,
            Fighting,
            ShipWin,
            ShipWinScore,
            CapitalWin,
            TopGunWin,
            Credits,
            TutorialCorsair,
            TutorialDecimator,
            TrialModeBuy
        }
        /// <summary>
        /// Counts down once per capital ship lost. The Decimator modes set it to 3, so three lost
        /// capital ships end the game. The Corsair modes set it to 9, so the ninth capital ship
        /// destroyed wins the game.
        /// </summary>
        int decimatorlifes = 3;

        public bool exit = false;

        /// <summary>
        /// Game type and player list chosen before the match. Setup, pausing and nearly every state
        /// branch on GetGameType.
        /// </summary>
        public GameInfo gameInfo;
        /// <summary>
        /// Set in LoadContent before SetupGameType runs, because every Ship constructor receives
        /// it.
        /// </summary>
        public Game thisGame;

        /// <summary>
        /// Minutes put on the clock by SetupGameType. Because it is 0, the clock reads 00:00 until
        /// LevelSetup loads the level's own TimerValue; Versus and TopGun never load one.
        /// </summary>
        float timervalue = 0.0f;
        /// <summary>
        /// Blink state for the Push Start to Continue prompts, driven by timeAccumaltor in Update.
        /// </summary>
        bool flash = true;
        /// <summary>
        /// Milliseconds gathered toward the next one-second clock tick; reset to 0 at each tick.
        /// </summary>
        float timerf = 0;
        /// <summary>
        /// Level list read from the XML file named by the game type. It is only created for the
        /// four campaign modes; Versus, TopGun and the tutorials skip every branch that reads it.
        /// </summary>
        Levels levels;
        Levels.Level currentLevel;
        /// <summary>
        /// Index into levels.m_Levels of the level LevelSetup will load next. It moves on after
        /// each finished level, and the replay scan resets it when it reaches the end of the list.
        /// </summary>
        int currentLevelIndex = 0;

        /// <summary>
        /// One wall-clock deadline shared by several states: the intro wait in Starting, the pause
        /// before CapitalWin acts, and the waits on the game-over and credits screens. A state that
        /// does not set it inherits the old value, which has normally passed already, so that state
        /// proceeds at once.
        /// </summary>
        DateTime LevelStartDelay;

        /// <summary>
        /// Counts down once per CapitalWin. In the Corsair modes it starts at 3 and reaching 0
        /// loses the game. In the Decimator modes it starts at 9 and reaching 0 wins the game.
        /// </summary>
        int worldstodestroy;
        /// <summary>
        /// Set once the list has run out and the replay scan has chosen a level. From then on
        /// LevelSetup no longer copies the shield and corsair modifiers from the level and keeps
        /// the last ones applied.
        /// </summary>
        bool looped;
        /// <summary>
        /// Running campaign score, added to when each level ends. Single player saves it to the
        /// high scores at game over.
        /// </summary>
        int score;

        /// <summary>
        /// Corsair life modifier taken from the last level that applied one. Every corsair starts a
        /// level with 20 plus this value.
        /// </summary>
        int lastcorsairMod = 0;
        Texture2D dotted;
        /// <summary>
        /// Background for both level score screens; the level's win splash is drawn over it.
        /// </summary>
        Texture2D corsairwin;

        /// <summary>
        /// Milliseconds into the current two-second blink cycle that drives flash.
        /// </summary>
        float timeAccumaltor = 0.0f;

        /// <summary>
        /// Makes the HyperSpace cue play at most once per level in the Decimator modes, whether the
        /// clock or the corsairs' lives trigger it. LevelSetup clears it.
        /// </summary>
        bool hyperspace = false;
        /// <summary>
        /// Once-per-level flags for the three voice cues of each corsair slot. Alpha belongs to
        /// slot 0, Beta to slot 1, Zeta to slot 2 and Omega to slot 3; LevelSetup clears all
        /// twelve.
        /// </summary>
        bool Omega50 = false;
        bool Omega70 = false;
        bool OmegaDead = false;
        bool Alpha50 = false;
        bool Alpha70 = false;
        bool AlphaDead = false;
        bool Beta50 = false;
        bool Beta70 = false;
        bool BetaDead = false;
        bool Zeta50 = false;
        bool Zeta70 = false;
        bool ZetaDead = false;

        /// <summary>
        /// Full-screen images for the four game-over states, each shown for 10 seconds before the
        /// game moves on.
        /// </summary>
        Texture2D corsairGameWin;
        Texture2D corsairGameLose;
        Texture2D decimatorGameWin;
        Texture2D decimatorGameLose;

        /// <summary>
        /// Full-screen results for Versus and TopGun. The blinking prompt, or the TopGun winner
        /// text, is drawn over them.
        /// </summary>
        Texture2D vsCorsairsWin;
        Texture2D vsDecimatorWin;
        Texture2D topgunWin;
        /// <summary>
        /// Each is created only by its own tutorial setup, so both are null outside their tutorial.
        /// </summary>
        CorsairTutorial corTut;
        DecimatorTutorial decTut;
        /// <summary>
        /// Static because the nested tutorial classes draw them through Game1 rather than through
        /// an instance. LoadContent sets them, and UnloadContent frees them along with the content
        /// manager.
        /// </summary>
        public static Texture2D move;
        public static Texture2D thrust;
        public static Texture2D fire;
        public static Texture2D strafe;
        public static Texture2D back;
        public static Texture2D brake;
        public static Texture2D firedec;
        public static Texture2D movedec;
        public static Texture2D rotate;
        public static Texture2D turrentselect;
        /// <summary>
        /// Full-screen image shown while the game waits in TrialModeBuy.
        /// </summary>
        Texture2D buymenu;
        /// <summary>
        /// Only stores the setup and the transition times. Ships, content and levels are built
        /// later, in LoadContent.
        /// </summary>
        public Game1(GameInfo info)
        {
            gameInfo = info;
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
            state = GameState.LevelSetup;
        }
        /// <summary>
        /// Returns a value from min up to but not including max by scaling NextDouble, which is
        /// below 1. For example, min 2, max 6 and a draw of 0.25 give 2 + 0.25 * 4 = 3.
        /// </summary>
        public static float RandomBetween(float min, float max)
        {
            return min + (float)rand.NextDouble() * (max - min);
        }
        /// <summary>
        /// Stops rumble on every connected pad so it does not outlast the screen, stops the fight
        /// music if it exists, then unloads all content and forces a collection.
        /// </summary>
        public override void UnloadContent()
        {
            for (int i = 0; i < gamePadStates.Length; i++)
            {
                // Reads each pad afresh because this runs outside the input pass; rumble is
                // cleared only on pads reported as connected.
                gamePadStates[i] = GamePad.GetState((PlayerIndex)i);
                if (gamePadStates[i].IsConnected)
                {
                    GamePad.SetVibration((PlayerIndex)i, 0, 0);
                }

            }
            if (music != null)
              music.Stop(AudioStopOptions.AsAuthored);

            
            // Unloading also frees the static hint textures loaded through this manager, so
            // nothing may draw them after the screen has left.
            Content.Unload();
            System.GC.Collect();
        }

        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        public override void LoadContent()
        {
            // The batch must exist before SetupGameType, which passes it to every ship and to the
            // capital ship.
            spriteBatch = new SpriteBatch(ScreenManager.Game.GraphicsDevice);
            // Stops the menu music so only this screen's cues play.
            ScreenManager.music.Stop(AudioStopOptions.AsAuthored);
            PathManager.Initialize();
            // Keeps a manager that is already set, so a repeated call reuses it rather than
            // creating a second one.
            if (Content == null)
                Content = new ContentManager(ScreenManager.Game.Services, "Content");
            Content.RootDirectory = "Content";
            thisGame = ScreenManager.Game;
            // Static content for ships, the capital ship, shields and shots is loaded before
            // SetupGameType creates any of them.
            Ship.LoadContent(Content);
            CapitalShip.LoadContent(Content);

            Shields.LoadContent(Content);
            StandardShot.LoadContent(Content);

            // Sets up the projectile manager (argument 100) before any ship can fire.
            ProjectileManager.Initialize(100);

            // starfield_y is still 0 when the starfield is built; from then on Update moves it by
            // the velocity every active frame.
            starfield_velocity = -18;
            starfield_x = 640;
            m_Starfield = new StarfieldMenu(new Vector2(starfield_x, starfield_y), ScreenManager.GraphicsDevice, Content);
            m_Starfield.LoadContent();

            // Every texture the screen draws is loaded here, so no state needs to load anything
            // later.
            gui = Content.Load<Texture2D>(@"Textures\gui");
            credits = Content.Load<Texture2D>(@"MenuTextures\credits");
            timerFont = Content.Load<SpriteFont>("timer");
            dotted = Content.Load<Texture2D>(@"MenuTextures\WinScreens\Planets\dotted");
            corsairwin = Content.Load<Texture2D>(@"MenuTextures\WinScreens\CorsairLevelWin");
            corsairGameLose = Content.Load<Texture2D>(@"MenuTextures\WinScreens\losecorsair");
            corsairGameWin = Content.Load<Texture2D>(@"MenuTextures\WinScreens\wincorsair");
            decimatorGameLose = Content.Load<Texture2D>(@"MenuTextures\WinScreens\losedecimator");
            decimatorGameWin = Content.Load<Texture2D>(@"MenuTextures\WinScreens\windecimator");
            vsCorsairsWin = Content.Load<Texture2D>(@"MenuTextures\WinScreens\vsCorsairWin");
            vsDecimatorWin = Content.Load<Texture2D>(@"MenuTextures\WinScreens\vsDecimatorWin");
            topgunWin = Content.Load<Texture2D>(@"MenuTextures\WinScreens\topgunWin");

            // The hint textures go into the static fields that CorsairTutorial and
            // DecimatorTutorial read through Game1.
            move = Content.Load<Texture2D>(@"MenuTextures\Directions\Corsair\move");
            thrust = Content.Load<Texture2D>(@"MenuTextures\Directions\Corsair\thrust");
            fire = Content.Load<Texture2D>(@"MenuTextures\Directions\Corsair\fire");
            brake = Content.Load<Texture2D>(@"MenuTextures\Directions\Corsair\brake");
            strafe = Content.Load<Texture2D>(@"MenuTextures\Directions\Corsair\strafe");
            back = Content.Load<Texture2D>(@"MenuTextures\Directions\back");
            firedec = Content.Load<Texture2D>(@"MenuTextures\Directions\Decimator\firedec");
            movedec = Content.Load<Texture2D>(@"MenuTextures\Directions\Decimator\movedec");
            rotate = Content.Load<Texture2D>(@"MenuTextures\Directions\Decimator\rotate");
            turrentselect = Content.Load<Texture2D>(@"MenuTextures\Directions\Decimator\turrentselect");
            buymenu = Content.Load<Texture2D>(@"MenuTextures\buy");


            // Must come last, because setup needs spriteBatch, thisGame and the content loaded
            // above.
            SetupGameType(gameInfo);
        }

        /// <summary>
        /// Sets up the player ship information for the ship given
        /// </summary>
        /// <param name="info"></param>
        public void SetupGameType(GameInfo info)
        {
            // Each case fills the ship, bot and capital fields, sets the shared fire delay and
            // friendly fire, and may set ControllingPlayer or the starting state. A game type not
            // listed throws.
            GameType type = info.GetGameType();
            switch (type)
            {
                case GameType.TutorialCorsair:
                    // One human ship at the top-left spawn, with no bots and no capital ship. The
                    // state goes straight to TutorialCorsair and skips level setup, so levels stay
                    // null.
                    Ship.firedelay = 0.18f;
                    corTut = new CorsairTutorial();
                    m_Players = new Ship[1];
                    ControllingPlayer = gameInfo.GetPlayerList()[0].player;
                    m_Players[0] = new Ship(gameInfo.GetPlayerList()[0].player, thisGame, spriteBatch, 0);
                    m_Players[0].spawnpoint = new Vector2(100, 100);
                    m_Players[0].position = m_Players[0].spawnpoint;
                    state = GameState.TutorialCorsair;
                    corTut.Start();
                    break;
                case GameType.TutorialDecimator:
                    // Only the capital ship is built, driven by the first listed player. m_Players
                    // stays null; HandleInput checks for that, and the tutorial branches of Update
                    // and Draw never read it.
                    ControllingPlayer = gameInfo.GetPlayerList()[0].player;
                    capital = new CapitalShip(ControllingPlayer, null, this, spriteBatch);
                    state = GameState.TutorialDecimator;
                    decTut = new DecimatorTutorial();
                    decTut.Start();
                    break;
                // Four AI corsairs fight a capital ship with no player indices. The slot matching
                // the player's ship type is then handed to that player.
                case GameType.SinglePlayerCorsair:
                    Ship.firedelay = 0.18f;
                    decimatorlifes = 9;
                    worldstodestroy = 3;
                    levels = new Levels();
                    Projectile.FriendlyFire = false;
                    // Only the first listed player is used: the break after one pass makes that
                    // player both the human ship and the controller.
                    PlayerIndex playerIndex = PlayerIndex.One;
                    ShipType shipType = ShipType.CorsairBlue;
                    foreach (PlayerInfo p in info.GetPlayerList())
                    {
                      playerIndex = p.player;
                      shipType = p.ship;
                      ControllingPlayer = p.player;
                      break;
                    }

                    levels.LoadLevels(ScreenManager.Game.Content, ScreenManager.Font, "Corsair.xml");

                    // Both null indices give the capital ship no pad, so GetStartPush and the
                    // pause check skip it.
                    capital = new CapitalShip(null, null, this, spriteBatch);
                    // Slots 0 to 3 spawn at (100,100), (1100,100), (1100,600) and (180,600), and
                    // each starts at its spawn point.
                    m_Players = new Ship[4];
                    m_Players[0] = new Ship(null, thisGame, spriteBatch, 0);
                    m_Players[0].spawnpoint = new Vector2(100, 100);
                    m_Players[0].position = m_Players[0].spawnpoint;
                    m_Players[1] = new Ship(null, thisGame, spriteBatch, 1);
                    m_Players[1].spawnpoint = new Vector2(1100, 100);
                    m_Players[1].position = m_Players[1].spawnpoint;
                    m_Players[2] = new Ship(null, thisGame, spriteBatch, 2);
                    m_Players[2].spawnpoint = new Vector2(1100, 600);
                    m_Players[2].position = m_Players[2].spawnpoint;
                    m_Players[3] = new Ship(null, thisGame, spriteBatch, 3);
                    m_Players[3].spawnpoint = new Vector2(180, 600);
                    m_Players[3].position = m_Players[3].spawnpoint;
                    // Each bot is given one ship and the capital ship, and every ship starts
                    // flagged as AI until a player takes it over below.
                    aibots = new AIBot[4];
                    aibots[0] = new AIBot(m_Players[0], capital);
                    m_Players[0].AI = true;
                    aibots[1] = new AIBot(m_Players[1], capital);
                    m_Players[1].AI = true;
                    aibots[2] = new AIBot(m_Players[2], capital);
                    m_Players[2].AI = true;
                    aibots[3] = new AIBot(m_Players[3], capital);
                    m_Players[3].AI = true;

                    // Maps ShipType value n to slot n - 1. For example, a ship type whose value is
                    // 3 takes slot 2, gets the player's pad and has its AI flag cleared; its bot
                    // object stays in aibots.
                    m_Players[((int)shipType) - 1].m_Index = playerIndex;
                    m_Players[((int)shipType) - 1].AI = false;
                    // Shrinks every ship's collision sphere by 5 units. All non-tutorial modes do
                    // the same.
                    m_Players[0].m_Sphere.Radius -= 5.0f;
                    m_Players[1].m_Sphere.Radius -= 5.0f;
                    m_Players[2].m_Sphere.Radius -= 5.0f;
                    m_Players[3].m_Sphere.Radius -= 5.0f;
                    break;

                // Same four-slot setup as single player, but every listed player takes over the
                // slot of the ship type they picked. The last player in the list ends up as
                // ControllingPlayer.
                case GameType.CoOpCorsair:
                    Ship.firedelay = 0.18f;
                    levels = new Levels();
                    levels.LoadLevels(ScreenManager.Game.Content, ScreenManager.Font, "Corsair.xml");
                    decimatorlifes = 9;
                    worldstodestroy = 3;
                    Projectile.FriendlyFire = false;
                    PlayerIndex playerIndex3 = PlayerIndex.One;
                    ShipType shipType3 = ShipType.CorsairBlue;
                    capital = new CapitalShip(null, null, this, spriteBatch);
                    m_Players = new Ship[4];
                    m_Players[0] = new Ship(null, thisGame, spriteBatch, 0);
                    m_Players[0].spawnpoint = new Vector2(100, 100);
                    m_Players[0].position = m_Players[0].spawnpoint;
                    m_Players[1] = new Ship(null, thisGame, spriteBatch, 1);
                    m_Players[1].spawnpoint = new Vector2(1100, 100);
                    m_Players[1].position = m_Players[1].spawnpoint;
                    m_Players[2] = new Ship(null, thisGame, spriteBatch, 2);
                    m_Players[2].spawnpoint = new Vector2(1100, 600);
                    m_Players[2].position = m_Players[2].spawnpoint;
                    m_Players[3] = new Ship(null, thisGame, spriteBatch, 3);
                    m_Players[3].spawnpoint = new Vector2(180, 600);
                    m_Players[3].position = m_Players[3].spawnpoint;
                    aibots = new AIBot[4];
                    aibots[0] = new AIBot(m_Players[0], capital);
                    m_Players[0].AI = true;
                    aibots[1] = new AIBot(m_Players[1], capital);
                    m_Players[1].AI = true;
                    aibots[2] = new AIBot(m_Players[2], capital);
                    m_Players[2].AI = true;
                    aibots[3] = new AIBot(m_Players[3], capital);
                    m_Players[3].AI = true;
                    //Reset the players bounding spheres
                    m_Players[0].m_Sphere.Radius -= 5.0f;
                    m_Players[1].m_Sphere.Radius -= 5.0f;
                    m_Players[2].m_Sphere.Radius -= 5.0f;
                    m_Players[3].m_Sphere.Radius -= 5.0f;
                    // Two players with the same ship type would land in one slot, and the later
                    // entry in the list would keep the pad.
                    foreach (PlayerInfo p3 in info.GetPlayerList())
                    {
                        playerIndex3 = p3.player;
                        ControllingPlayer = p3.player;
                        shipType3 = p3.ship;
                        m_Players[((int)shipType3) - 1].m_Index = playerIndex3;
                        m_Players[((int)shipType3) - 1].AI = false;
                    }
                    break;
                // The human flies the capital ship as its first index, and all four corsairs stay
                // AI. There are 3 decimator lives and 9 worlds to clear.
                case GameType.SinglePlayerDecimator:
                    Ship.firedelay = 0.18f;
                    levels = new Levels();
                    levels.LoadLevels(ScreenManager.Game.Content, ScreenManager.Font, "Decimator.xml");
                    Projectile.FriendlyFire = false;
                    decimatorlifes = 3;
                    worldstodestroy = 9;
                    PlayerIndex playerIndex4 = PlayerIndex.One;
                    ShipType shiptype4 = ShipType.CorsairBlue;
                    // Only the first listed player is read; the break stops after one pass.
                    foreach (PlayerInfo j in info.GetPlayerList())
                    {
                      playerIndex4 = j.player;
                      shiptype4 = j.ship;
                      break;
                    }

                    
                    capital = new CapitalShip(playerIndex4, null, this, spriteBatch);
                    m_Players = new Ship[4];
                    m_Players[0] = new Ship(null, thisGame, spriteBatch, 0);
                    m_Players[0].spawnpoint = new Vector2(100, 100);
                    m_Players[0].position = m_Players[0].spawnpoint;
                    m_Players[1] = new Ship(null, thisGame, spriteBatch, 1);
                    m_Players[1].spawnpoint = new Vector2(1100, 100);
                    m_Players[1].position = m_Players[1].spawnpoint;
                    m_Players[2] = new Ship(null, thisGame, spriteBatch, 2);
                    m_Players[2].spawnpoint = new Vector2(1100, 600);
                    m_Players[2].position = m_Players[2].spawnpoint;
                    m_Players[3] = new Ship(null, thisGame, spriteBatch, 3);
                    m_Players[3].spawnpoint = new Vector2(180, 600);
                    m_Players[3].position = m_Players[3].spawnpoint;
                    aibots = new AIBot[4];
                    aibots[0] = new AIBot(m_Players[0], capital);
                    m_Players[0].AI = true;
                    aibots[1] = new AIBot(m_Players[1], capital);
                    m_Players[1].AI = true;
                    aibots[2] = new AIBot(m_Players[2], capital);
                    m_Players[2].AI = true;
                    aibots[3] = new AIBot(m_Players[3], capital);
                    m_Players[3].AI = true;

                    m_Players[0].m_Sphere.Radius -= 5.0f;
                    m_Players[1].m_Sphere.Radius -= 5.0f;
                    m_Players[2].m_Sphere.Radius -= 5.0f;
                    m_Players[3].m_Sphere.Radius -= 5.0f;
                    //NOTE: no need to find controlling player here
                    break;
                // Up to two players share the capital ship. The one who picked DecimatorOne
                // becomes its first index and the other its second; every corsair stays AI.
                case GameType.CoOpDecimator:
                    Ship.firedelay = 0.18f;
                    levels = new Levels();
                    levels.LoadLevels(ScreenManager.Game.Content, ScreenManager.Font, "Decimator.xml");
                    decimatorlifes = 3;
                    worldstodestroy = 9;
                    Projectile.FriendlyFire = false;
                    // Sized for two entries, so the player list in this mode must hold no more
                    // than two players.
                    PlayerIndex[] decPlayerIndexes = new PlayerIndex[2];
                    ShipType[] decPlayerShipTypes = new ShipType[2];

                    int decPlayerCount = 0;
                    foreach (PlayerInfo p in info.GetPlayerList())
                    {
                        decPlayerIndexes[decPlayerCount] = p.player;
                        ControllingPlayer = p.player;
                        decPlayerShipTypes[decPlayerCount] = p.ship;
                        decPlayerCount++;
                    }
                    // If the first player did not pick DecimatorOne, the two indices are passed in
                    // swapped order, so the DecimatorOne player is the first index either way.
                    if (decPlayerShipTypes[0] == ShipType.DecimatorOne)
                    {
                      capital = new CapitalShip(decPlayerIndexes[0], decPlayerIndexes[1], this, spriteBatch);
                    }
                    else
                    {
                      capital = new CapitalShip(decPlayerIndexes[1], decPlayerIndexes[0], this, spriteBatch);
                    }
                    m_Players = new Ship[4];
                    m_Players[0] = new Ship(null, thisGame, spriteBatch, 0);
                    m_Players[0].spawnpoint = new Vector2(100, 100);
                    m_Players[0].position = m_Players[0].spawnpoint;
                    m_Players[1] = new Ship(null, thisGame, spriteBatch, 1);
                    m_Players[1].spawnpoint = new Vector2(1100, 100);
                    m_Players[1].position = m_Players[1].spawnpoint;
                    m_Players[2] = new Ship(null, thisGame, spriteBatch, 2);
                    m_Players[2].spawnpoint = new Vector2(1100, 600);
                    m_Players[2].position = m_Players[2].spawnpoint;
                    m_Players[3] = new Ship(null, thisGame, spriteBatch, 3);
                    m_Players[3].spawnpoint = new Vector2(180, 600);
                    m_Players[3].position = m_Players[3].spawnpoint;
                    aibots = new AIBot[4];
                    aibots[0] = new AIBot(m_Players[0], capital);
                    m_Players[0].AI = true;
                    aibots[1] = new AIBot(m_Players[1], capital);
                    m_Players[1].AI = true;
                    aibots[2] = new AIBot(m_Players[2], capital);
                    m_Players[2].AI = true;
                    aibots[3] = new AIBot(m_Players[3], capital);
                    m_Players[3].AI = true;

                    m_Players[0].m_Sphere.Radius -= 5.0f;
                    m_Players[1].m_Sphere.Radius -= 5.0f;
                    m_Players[2].m_Sphere.Radius -= 5.0f;
                    m_Players[3].m_Sphere.Radius -= 5.0f;
                    break;
                // Human decimator players share the capital ship and human corsair players take
                // their slots. Any corsair slot nobody picked stays AI.
                case GameType.Versus:
                    Ship.firedelay = 0.18f;
                    Projectile.FriendlyFire = false;
                    // Nullable, so an unfilled entry means no player. Only decimator picks are
                    // stored, packed from index 0 in list order.
                    PlayerIndex?[] vsPlayerIndexes = new PlayerIndex?[2];
                    ShipType[] vsPlayerShipTypes = new ShipType[2];

                    int vsPlayerCount = 0;
                    foreach (PlayerInfo p in info.GetPlayerList())
                    {
                        if (p.ship == ShipType.DecimatorOne || p.ship == ShipType.DecimatorTwo)
                        {
                            vsPlayerIndexes[vsPlayerCount] = p.player;
                            vsPlayerShipTypes[vsPlayerCount] = p.ship;
                            vsPlayerCount++;

                        }
                    }
                    // With two decimator players, the DecimatorOne pick becomes the first index.
                    // With one, the pick decides whether that player is the first or second index;
                    // for example, a lone DecimatorTwo player gives (null, that index). With none,
                    // no branch matches and capital stays null, which the Fighting update and Draw
                    // check before using it.
                    if (vsPlayerIndexes[0].HasValue &&
                      vsPlayerShipTypes[0] == ShipType.DecimatorOne
                      && vsPlayerIndexes[1].HasValue)
                    {
                        capital = new CapitalShip(vsPlayerIndexes[0], vsPlayerIndexes[1], this, spriteBatch);
                    }
                    else if (vsPlayerIndexes[0].HasValue && vsPlayerIndexes[1].HasValue)
                    {
                        capital = new CapitalShip(vsPlayerIndexes[1], vsPlayerIndexes[0], this, spriteBatch);
                    }
                    else if (vsPlayerIndexes[0].HasValue && vsPlayerShipTypes[0] == ShipType.DecimatorOne)
                    {
                        capital = new CapitalShip(vsPlayerIndexes[0], null, this, spriteBatch);
                    }
                    else if (vsPlayerIndexes[1].HasValue && vsPlayerShipTypes[1] == ShipType.DecimatorOne)
                    {
                        capital = new CapitalShip(vsPlayerIndexes[1], null, this, spriteBatch);
                    }
                    else if (vsPlayerIndexes[0].HasValue && vsPlayerShipTypes[0] == ShipType.DecimatorTwo)
                    {
                        capital = new CapitalShip(null, vsPlayerIndexes[0], this, spriteBatch);
                    }
                    else if (vsPlayerIndexes[1].HasValue && vsPlayerShipTypes[1] == ShipType.DecimatorTwo)
                    {
                        capital = new CapitalShip(null, vsPlayerIndexes[1], this, spriteBatch);
                    }
                    m_Players = new Ship[4];
                    m_Players[0] = new Ship(null, thisGame, spriteBatch, 0);
                    m_Players[0].spawnpoint = new Vector2(100, 100);
                    m_Players[0].position = m_Players[0].spawnpoint;
                    m_Players[1] = new Ship(null, thisGame, spriteBatch, 1);
                    m_Players[1].spawnpoint = new Vector2(1100, 100);
                    m_Players[1].position = m_Players[1].spawnpoint;
                    m_Players[2] = new Ship(null, thisGame, spriteBatch, 2);
                    m_Players[2].spawnpoint = new Vector2(1100, 600);
                    m_Players[2].position = m_Players[2].spawnpoint;
                    m_Players[3] = new Ship(null, thisGame, spriteBatch, 3);
                    m_Players[3].spawnpoint = new Vector2(180, 600);
                    m_Players[3].position = m_Players[3].spawnpoint;
                    aibots = new AIBot[4];
                    aibots[0] = new AIBot(m_Players[0], capital);
                    m_Players[0].AI = true;
                    aibots[1] = new AIBot(m_Players[1], capital);
                    m_Players[1].AI = true;
                    aibots[2] = new AIBot(m_Players[2], capital);
                    m_Players[2].AI = true;
                    aibots[3] = new AIBot(m_Players[3], capital);
                    m_Players[3].AI = true;
                    //Reset the players bounding spheres
                    m_Players[0].m_Sphere.Radius -= 5.0f;
                    m_Players[1].m_Sphere.Radius -= 5.0f;
                    m_Players[2].m_Sphere.Radius -= 5.0f;
                    m_Players[3].m_Sphere.Radius -= 5.0f;
                    // ShipType values below 5 are the corsair picks and go to slot value minus 1;
                    // the decimator picks were handled above.
                    foreach (PlayerInfo pi in info.GetPlayerList())
                    {
                        PlayerIndex pIndex = pi.player;
                        ShipType sType = pi.ship;
                        if ((int)sType < 5)
                        {
                            m_Players[((int)sType) - 1].m_Index = pIndex;
                            m_Players[((int)sType) - 1].AI = false;
                        }
                    }
                    //NOTE: in Versus mode we dont need to find the controlling player
                    break;
                case GameType.TopGun:
                    //Kind of a free for all where you can shoot each other
                    Ship.firedelay = 0.28f;
                    //Set friendly fire
                    Projectile.FriendlyFire = true;
                    // Every player flies the corsair they picked, with no bots and no capital
                    // ship. A ship's number is its ShipType value minus 1, and its spawn point
                    // follows its colour.
                    PlayerIndex playerIndex2 = PlayerIndex.One;
                    ShipType shipType2 = ShipType.CorsairBlue;
                    // Sized to the player count, so slots fill in list order rather than by ship
                    // type. The Fighting update therefore avoids fixed slot numbers in TopGun.
                    m_Players = new Ship[gameInfo.GetPlayerList().Count];
                    int j2 = 0;
                    foreach (PlayerInfo p in info.GetPlayerList())
                    {
                        playerIndex2 = p.player;
                        shipType2 = p.ship;
                        m_Players[j2] = new Ship(playerIndex2, thisGame, spriteBatch, ((int)shipType2) - 1);
                        //Reset the bounding sphere
                        m_Players[j2].m_Sphere.Radius -= 5.0f;
                        // A ship type outside the four corsair colours leaves the spawn point and
                        // position unset.
                        switch (shipType2)
                        {

                            case ShipType.CorsairBlue:
                                m_Players[j2].spawnpoint = new Vector2(100, 100);
                                m_Players[j2].position = m_Players[j2].spawnpoint;
                                break;
                            case ShipType.CorsairGreen:
                                m_Players[j2].spawnpoint = new Vector2(1100, 100);
                                m_Players[j2].position = m_Players[j2].spawnpoint;
                                break;
                            case ShipType.CorsairRed:
                                m_Players[j2].spawnpoint = new Vector2(1100, 600);
                                m_Players[j2].position = m_Players[j2].spawnpoint;
                                break;
                            case ShipType.CorsairViolet:
                                m_Players[j2].spawnpoint = new Vector2(180, 600);
                                m_Players[j2].position = m_Players[j2].spawnpoint;
                                break;
                        }
                        j2++;
                    }
                    //NOTE: for topgun mode no need to find players here
                    break;
                // Any other game type throws before the clock is set.
                default:
                    throw new Exception();
            }

            //used to set the timer
            timerspan = TimeSpan.FromMinutes(timervalue);
            // timervalue is 0, so the clock starts at 00:00. The format uses the Minutes and
            // Seconds components; for example, 2 minutes 5 seconds shows 02:05, and a span of an
            // hour or more would drop the hours.
            timer = string.Format("{0:D2}:{1:D2}", timerspan.Minutes, timerspan.Seconds);

            //delay starting until a few seconds
            starting = TimeSpan.FromSeconds(10);
            // Collects the garbage left over from setup before play starts.
            System.GC.Collect();
        }

        /// <summary>
        /// Handle input for this game
        /// </summary>
        /// <param name="input"></param>
        public override void HandleInput(InputState input)
        {
            // A null input state throws at once.
            if (input == null)
                throw new ArgumentNullException("input");
            
            // Both arrays are indexed by pad number and start all false, so a pad that is never
            // read counts as neither paused nor unplugged.
            bool[] gamePadDisconnected = new bool[InputState.MaxInputs]; //Used for pausing
            bool[] pauseButtonDown = new bool[InputState.MaxInputs]; //Used for Pausing
            
            // Pause is checked only while ships are in play. Video, score, buy and game-over
            // states ignore the pause button and unplugged pads.
            if(state== GameState.Fighting || state== GameState.TutorialCorsair || state== GameState.TutorialDecimator)
            {
                //If single player we only need to listen to that player...anyone else can press start and mess this up!
              if (gameInfo.GetGameType() == GameType.SinglePlayerCorsair ||
                gameInfo.GetGameType() == GameType.SinglePlayerDecimator ||
                gameInfo.GetGameType() == GameType.TutorialCorsair ||
                gameInfo.GetGameType() == GameType.TutorialDecimator)
              {
                // In the one-player modes and tutorials only the controlling pad is read, and it
                // counts as unplugged whenever it is not connected.
                gamePadDisconnected[(int)ControllingPlayer] = !input.CurrentGamePadStates[(int)ControllingPlayer].IsConnected;
                pauseButtonDown[(int)ControllingPlayer] = input.IsPauseGame(ControllingPlayer);
              }
              else //GameMode is a multiplayer Mode
              {
                // In multiplayer a pad counts as unplugged only if it was connected on the
                // previous read. Pads that were never plugged in do not pause the game.
                for (int i = 0; i < input.CurrentGamePadStates.Length; i++)
                {
                  gamePadStates[i] = input.CurrentGamePadStates[i];
                  gamePadDisconnected[i] = !gamePadStates[i].IsConnected && input.GamePadWasConnected[i];
                  pauseButtonDown[i] = input.IsPauseGame((PlayerIndex)i);
                }
              }

                // For the first human ship whose pad paused or dropped, rumble stops on every pad
                // and the pause menu opens; the break ends the scan of ships there. AI ships have
                // no index and are skipped.
                if (m_Players != null)
                {
                    for (int j = 0; j < m_Players.Length; j++)
                    {
                        if (m_Players[j].m_Index != null)
                        {
                            if (pauseButtonDown[(int)m_Players[j].m_Index] || gamePadDisconnected[(int)m_Players[j].m_Index])
                            {
                                for (int i = 0; i < InputState.MaxInputs; i++)
                                {
                                    GamePad.SetVibration((PlayerIndex)i, 0.0f, 0.0f);
                                }
                            ScreenManager.AddScreen(new PauseMenuScreen(), null);
                                break;
                            }
                        }
                    }
                }

                // The capital ship's first and second pads are checked the same way, each
                // separately and after the ships.
                if (capital != null)
                {
                    if (capital.m_Index != null)
                    {
                        if (pauseButtonDown[(int)capital.m_Index] || gamePadDisconnected[(int)capital.m_Index])
                        {
                            for (int i = 0; i < InputState.MaxInputs; i++)
                            {
                                GamePad.SetVibration((PlayerIndex)i, 0.0f, 0.0f);
                            }
                            ScreenManager.AddScreen(new PauseMenuScreen(), null);

                        }
                    }
                    if (capital.m_Index2 != null)
                    {
                        if (pauseButtonDown[(int)capital.m_Index2] || gamePadDisconnected[(int)capital.m_Index2])
                        {
                            for (int i = 0; i < InputState.MaxInputs; i++)
                            {
                                GamePad.SetVibration((PlayerIndex)i, 0.0f, 0.0f);
                            }
                            ScreenManager.AddScreen(new PauseMenuScreen(), null);

                        }
                    }
                }
            }
            // On the level result states rumble is cleared on every input pass, so no vibration
            // carries over from the fight.
            if (state == GameState.CapitalWin)
            {
                for (int i = 0; i < gamePadStates.Length; i++)
                {
                    GamePad.SetVibration((PlayerIndex)i, 0.0f, 0.0f);
                }
            }
            if (state == GameState.ShipWin)
            {
                for (int i = 0; i < gamePadStates.Length; i++)
                {
                    GamePad.SetVibration((PlayerIndex)i, 0.0f, 0.0f);
                }
            }
        }

        /// <summary>
        /// Used to determine winner
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // The base call runs the screen transition. Everything below runs only while the
            // screen is active, so a pause menu on top freezes the match, the clock and the
            // starfield.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (IsActive)
            {

                //Starfield updates
                starfield_y += starfield_velocity;

                // Blink cycle: flash is on for the first second and off for the second, then the
                // cycle restarts. Milliseconds is the millisecond part of the frame time, which
                // equals the whole frame time for frames under a second.
                timeAccumaltor += gameTime.ElapsedGameTime.Milliseconds;
                if (timeAccumaltor > 1000)
                {
                    flash = false;
                }
                if (timeAccumaltor >= 2000)
                {
                    flash = true;
                    timeAccumaltor = 0f;
                }

                //This keeps the intro sounds from starting before the pause screen is put up by way of the VIDEO!!!
                if (ScreenManager.music.IsPlaying)
                {
                    // Checked every active frame, so the menu music is stopped again whenever it
                    // is found playing.
                    ScreenManager.music.Stop(AudioStopOptions.AsAuthored);
                }

                //Main game
                if (state == GameState.Fighting)
                {
                    // A cue paused during the level video resumes when the next fight starts.
                    if (music != null)
                        if (music.IsPaused)
                            music.Resume();

                    // The fight cue is fetched and started once, on the first Fighting frame, and
                    // reused afterwards.
                    if (music == null)
                    {
                        music = AudioManager.GetCue("Milan Cizek Meteor");
                        music.Play();
                    }

                    // Voice cues for the Corsair modes. Each slot plays one cue below 10 lives,
                    // one below 6, and one of two at random on reaching 0, each at most once per
                    // level. With 20 starting lives, falling to 9 plays the first cue.
                    if (gameInfo.GetGameType() == GameType.CoOpCorsair
                        || gameInfo.GetGameType() == GameType.SinglePlayerCorsair)
                    {
                        if (m_Players[0].lifes < 10 && Alpha50 == false)
                        {
                            AudioManager.PlayCue("AS50P");
                            Alpha50 = true;
                        }
                        if (m_Players[0].lifes < 6 && Alpha70 == false)
                        {
                            AudioManager.PlayCue("AS70P");
                            Alpha70 = true;
                        }
                        if (m_Players[0].lifes == 0 && AlphaDead == false)
                        {
                            // Half the time each: draws of 0.5 or more pick the first death cue.
                            if (rand.NextDouble() >= .5)
                            {
                                AudioManager.PlayCue("ASNoOneLeft");
                            }
                            else
                            {
                                AudioManager.PlayCue("ASObliterated");
                            }
                            AlphaDead = true;
                        }
                        if (m_Players[1].lifes < 10 && Beta50 == false)
                        {
                            AudioManager.PlayCue("BS50P");
                            Beta50 = true;
                        }
                        if (m_Players[1].lifes < 6 && Beta70 == false)
                        {
                            AudioManager.PlayCue("BS70P");
                            Beta70 = true;
                        }
                        if (m_Players[1].lifes == 0 && BetaDead == false)
                        {
                            if (rand.NextDouble() >= .5)
                            {
                                AudioManager.PlayCue("BSNoOneLeft");
                            }
                            else
                            {
                                AudioManager.PlayCue("BSObliterated");
                            }
                            BetaDead = true;
                        }
                        if (m_Players[2].lifes < 10 && Zeta50 == false)
                        {
                            AudioManager.PlayCue("ZS50P");
                            Zeta50 = true;
                        }
                        if (m_Players[2].lifes < 6 && Zeta70 == false)
                        {
                            AudioManager.PlayCue("ZS70P");
                            Zeta70 = true;
                        }
                        if (m_Players[2].lifes == 0 && ZetaDead == false)
                        {
                            if (rand.NextDouble() >= .5)
                            {
                                AudioManager.PlayCue("ZSNoOneLeft");
                            }
                            else
                            {
                                AudioManager.PlayCue("ZSObliterated");
                            }
                            ZetaDead = true;
                        }
                        if (m_Players[3].lifes < 10 && Omega50 == false)
                        {
                            AudioManager.PlayCue("OS50P");
                            Omega50 = true;
                        }
                        if (m_Players[3].lifes < 6 && Omega70 == false)
                        {
                            AudioManager.PlayCue("OS70P");
                            Omega70 = true;
                        }
                        if (m_Players[3].lifes == 0 && OmegaDead == false)
                        {
                            if (rand.NextDouble() >= .5)
                            {
                                AudioManager.PlayCue("OSNoOneLeft");
                            }
                            else
                            {
                                AudioManager.PlayCue("OSObliterated");
                            }
                            OmegaDead = true;
                        }
                    }

                    //AI update
                    if (aibots != null)
                        for (int i = 0; i < aibots.Length; i++)
                            if (aibots[i] != null)
                                aibots[i].Update(gameTime);

                    //Ship Update
                    for (int j = 0; j < m_Players.Length; j++)
                        m_Players[j].UpdateShip(gameTime);

                    //Collisions
                    foreach (StandardShot proj in ProjectileManager.GetCollection())
                    {
                        // For each shot, the first capital shield that reports a hit is touched
                        // and the remaining shields are skipped. The hull and then every corsair
                        // are tested regardless of the shield result, so one shot can touch
                        // several targets in a frame if it stays active.
                        if (capital != null)
                        {
                            for (int i = 0; i < capital.m_Shields.Length; i++)
                            {
                                if (capital.m_Shields[i].CheckIfHit(proj))
                                {
                                    proj.Touch(capital.m_Shields[i], gameTime);
                                    break;
                                }

                            }

                            if (capital.CheckIfHit(proj))
                            {
                                proj.Touch(capital, gameTime);

                            }
                        }
                        for (int j = 0; j < m_Players.Length; j++)
                        {
                            if (m_Players[j].CheckIfHit(proj))
                            {
                                proj.Touch(m_Players[j], gameTime);

                            }

                        }

                    }

                    // Ship-against-capital contact is tested only for live ships, after every shot
                    // has been tested. The capital ship then updates with the full ship list.
                    for (int j = 0; j < m_Players.Length; j++)
                    {
                        if (capital != null)
                            if (m_Players[j] != null)
                                if (m_Players[j].alive)
                                    if (capital.CheckIfHit(m_Players[j]))
                                    {
                                        m_Players[j].Touch(capital, gameTime);

                                    }
                    }
                    if (capital != null)
                    {
                        capital.UpdateShip(gameTime, m_Players);
                    }
                    //End Collisions
                    //Particle updates
                    Ship.Particles.Update(gameTime);
                    // Capital and shield particle systems update only when a capital ship exists,
                    // matching the checks in Draw.
                    if (capital != null)
                        CapitalShip.Particles.Update(gameTime);
                    StandardShot.Particles.Update(gameTime);
                    StandardShot.EParticles.Update(gameTime);
                    if (capital != null)
                    {
                        Shields.EParticles.Update(gameTime);
                        Shields.EParticlesred.Update(gameTime);
                        Shields.EParticlesyellow.Update(gameTime);
                    }
                    ProjectileManager.Update(gameTime);

                    //used to update the timer
                    timerf += (float)gameTime.ElapsedGameTime.TotalMilliseconds;

                    // Once more than a second of frame time has gathered, the clock loses one
                    // second and timerf restarts at 0, dropping the extra. For example, 60 frames
                    // of 16.67 ms gather 1000.2 ms, tick once and lose 0.2 ms, so the clock runs
                    // slightly slower than real time. At 00:00 it stops.
                    if (timerf > interval)
                    {

                        if (timerspan.Minutes > 0 || timerspan.Seconds > 0)
                        {
                            timerspan -= TimeSpan.FromSeconds(1);
                            timer = string.Format("{0:D2}:{1:D2}", timerspan.Minutes, timerspan.Seconds);
                            // In the Decimator modes HyperSpace plays when the clock shows exactly
                            // 00:10, unless the lives check has already played it this level.
                            if (gameInfo.GetGameType() == GameType.CoOpDecimator || gameInfo.GetGameType() == GameType.SinglePlayerDecimator)
                                if (timerspan.Minutes == 0 && timerspan.Seconds == 10 && hyperspace == false)
                                {
                                    AudioManager.PlayCue("HyperSpace");
                                    hyperspace = true;
                                }
                        }
                        timerf= 0;

                    }



                    // Campaign and Versus end checks. Every mode that reaches this code builds
                    // four ships, so the fixed slots 0 to 3 are valid.
                    if (gameInfo.GetGameType() != GameType.TopGun)
                    {
                        int count = 0;
                        //lets check our players lifes and see if there
                        //are any left
                        for (int index = 0; index < m_Players.Length; index++)
                            count += m_Players[index].lifes;

                        // HyperSpace also plays once the four corsairs' lives together fall below
                        // 10; for example 3 + 3 + 2 + 1 = 9 triggers it.
                        if (gameInfo.GetGameType() == GameType.CoOpDecimator || gameInfo.GetGameType() == GameType.SinglePlayerDecimator)
                            if (count < 10 && hyperspace == false)
                            {
                                AudioManager.PlayCue("HyperSpace");
                                hyperspace = true;
                            }

                        //now lets check our flags
                        if (m_Players[0].lifes <= 0 &&
                        m_Players[1].lifes <= 0 &&
                        m_Players[2].lifes <= 0 &&
                        m_Players[3].lifes <= 0)
                        { //this causes our ships to lose
                            // All four corsairs out of lives ends the fight through LevelVideo,
                            // which leads to CapitalWin: a lost world in the Corsair modes, a
                            // cleared world in the Decimator modes and the decimator result in
                            // Versus.
                            state = GameState.LevelVideo;
                        }
                        //Fall through for all but TopGun
                        if ((gameInfo.GetGameType() != GameType.TopGun) && gameInfo.GetGameType() != GameType.Versus)
                        {
                            // Versus is left out because its clock is never loaded and reads 00:00
                            // from the first frame, so this check would end every Versus fight at
                            // once.
                            if (timerspan.Minutes <= 0 && timerspan.Seconds <= 0)
                            { //This causes the ships to lose.....all but topgun
                                state = GameState.LevelVideo;
                            }
                        }
                    }
                    if (gameInfo.GetGameType() == GameType.TopGun)
                    {
                        // Counts ships with lives left and remembers the last one found. Exactly
                        // one survivor wins; for example, lives 0, 4, 0 give alive 1 and index 1.
                        int alive = 0;
                        int index = 0;
                        for (int i = 0; i < m_Players.Length; i++)
                            if (m_Players[i].lifes > 0)
                            {
                                alive++;
                                index = i;
                            }
                        if (alive == 1)
                        {
                            // TopGun ships are built with their player's pad index, so the cast
                            // has a value to read.
                            topgunWinnerPlayerIndex = (PlayerIndex)m_Players[index].m_Index;
                            state = GameState.TopGunWin;
                        }

                    }

                }
                else if(state== GameState.TutorialCorsair)
                {
                    // The corsair tutorial updates only its ship, the shots and the hint cycle. No
                    // collisions, clock or end checks run, and the state never changes.
                    m_Players[0].UpdateShip(gameTime);
                    ProjectileManager.Update(gameTime);
                    corTut.Update();
                }
                else if(state== GameState.TutorialDecimator)
                {
                    // The decimator tutorial updates the capital ship with no ship list, then its
                    // particles, the shots and the hint cycle.
                    capital.Update(gameTime);
                    capital.UpdateShip(gameTime, null);
                    if (capital != null)
                        CapitalShip.Particles.Update(gameTime);
                    ProjectileManager.Update(gameTime);
                    decTut.Update();
                }
                else if (state == GameState.Starting)
                {
                    // Versus and TopGun have no level, so they only wait on the deadline.
                    // LevelStartDelay is still the minimum DateTime for them, so they move on at
                    // once.
                    if (gameInfo.GetGameType() != GameType.TopGun && gameInfo.GetGameType() != GameType.Versus)
                    {
                        currentLevel.Video.UpdateTeleType(gameTime);
                    }

                    if (DateTime.Now > LevelStartDelay)
                    {
                        // In trial mode every level start detours through the buy screen; the
                        // return skips the rest of this frame.
                        if (Guide.IsTrialMode)
                        {
                          state = GameState.TrialModeBuy;
                          return;
                        }
                        else
                        {
                          state = GameState.Fighting;
                        }
                    }

                }
                else if(state == GameState.TrialModeBuy)
                {
                    // An A press on any human pad leaves the offer and starts the fight; the X
                    // check below still runs in the same frame.
                    if (GetAButtonPush())
                        state = GameState.Fighting;
                  // X opens the marketplace for the signed-in gamer on that pad if they are on
                  // Live and allowed to buy content. If no such gamer is found, the sign-in guide
                  // opens and the gamers are checked again.
                  PlayerIndex? index = GetXButtonPush();
                  if (index != null)
                  {
                    foreach (SignedInGamer player in Gamer.SignedInGamers)
                    {
                      if (player.IsSignedInToLive && player.Privileges.AllowPurchaseContent)
                      {
                        if (player.PlayerIndex == (PlayerIndex)index)
                        {
                          if (!Guide.IsVisible)
                          {
                            Guide.ShowMarketplace((PlayerIndex)index);
                          }
                          return;
                        }
                      }
                    }
                    // Asks for one sign-in pane limited to online profiles. Nothing new opens
                    // while the guide is already showing.
                    if (!Guide.IsVisible)
                    {
                      Guide.ShowSignIn(1, true);
                    }
                    // The second scan opens the marketplace if a qualifying gamer is already on
                    // that pad by now; otherwise a later X press repeats the whole lookup.
                    foreach (SignedInGamer player in Gamer.SignedInGamers)
                    {
                      if (player.IsSignedInToLive && player.Privileges.AllowPurchaseContent)
                      {
                        if (player.PlayerIndex == (PlayerIndex)index)
                        {
                          if (!Guide.IsVisible)
                          {
                            Guide.ShowMarketplace((PlayerIndex)index);
                          }
                          return;
                        }
                      }
                    }
                  }
                }
                else if (state == GameState.LevelSetup)
                {
                    // Clears rumble left over from the previous level or from the menus.
                    for (int i = 0; i < InputState.MaxInputs; i++)
                    {
                        GamePad.SetVibration((PlayerIndex)i, 0.0f, 0.0f);
                    }
                    // Only the campaign modes load a level; Versus and TopGun fall through to the
                    // collect and go straight to Starting.
                    if (gameInfo.GetGameType() != GameType.Versus && gameInfo.GetGameType() != GameType.TopGun)
                    {
                        // The intro splash and teletype show for 6 seconds before the fight or the
                        // buy screen.
                        LevelStartDelay = DateTime.Now + TimeSpan.FromSeconds(6.0);
                        currentLevel = levels.m_Levels[currentLevelIndex];
                        // Modifiers are read from the level only until the list has been looped;
                        // after that the last applied shield and corsair values stay in force.
                        if (!looped)
                        {
                        
                            // Stored in a static Shields field, so it applies to every shield
                            // built from here on.
                            Shields.shieldadjust = currentLevel.ShieldModifer;
                        
                            lastcorsairMod = currentLevel.CorsairMod;
                        }
                        // Respawns the ships, rebuilds the capital ship and clears shots and
                        // particles before lives and the clock are set for the new level.
                        ResetInitState(gameTime);
                        // Each corsair starts with 20 plus the modifier; for example, a modifier
                        // of 5 gives 25 lives each, or 100 across four ships.
                        for (int i = 0; i < m_Players.Length; i++)
                            m_Players[i].lifes = 20 + lastcorsairMod;
                        timerspan = TimeSpan.FromMinutes(currentLevel.TimerValue);
                        timer = string.Format("{0:D2}:{1:D2}", timerspan.Minutes, timerspan.Seconds);
                        hyperspace = false;


                        // Voice cue flags restart, so every slot can announce its losses again
                        // this level.
                        Alpha50 = false;
                        Alpha70 = false;
                        AlphaDead = false;
                        Beta50 = false;
                        Beta70 = false;
                        BetaDead = false;
                        Zeta50 = false;
                        Zeta70 = false;
                        ZetaDead = false;
                        OmegaDead = false;
                        Omega50 = false;
                        Omega70 = false;

                    }
                    // Collects before play, then the intro begins.
                    System.GC.Collect();
                    state = GameState.Starting;

                }
                
                else if (state == GameState.LevelVideo)
                {
                    // Campaign modes play the level's video before scoring, and Update returns
                    // early every frame until the video has completed.
                    if (gameInfo.GetGameType() != GameType.TopGun && gameInfo.GetGameType() != GameType.Versus)
                    {
                        //Play the level video with the music paused
                        music.Pause();
                        currentLevel.Video.Update(gameTime);
                        // Playing is switched on only while the video is neither playing nor done,
                        // so it is started once.
                        if (!currentLevel.Video.Playing && !currentLevel.Video.HasCompleted)
                            currentLevel.Video.Playing = true;//Only happens once
                        if (!currentLevel.Video.HasCompleted)//Makes the video more interactive
                            return;
                        // The Decimator modes score the level here. For example, a modifier of 0
                        // means 80 corsair lives; with 50 left that is 30 destroyed for 15000, 12
                        // seconds left adds 1200, and the fixed 10000 makes 26200. The time bonus
                        // is cut to an int.
                        if (gameInfo.GetGameType() == GameType.CoOpDecimator || gameInfo.GetGameType() == GameType.SinglePlayerDecimator)
                        {
                            int corsairs = 0;
                            int corsairsDestroyed = (20 + currentLevel.CorsairMod) * 4;
                            double time = timerspan.TotalSeconds;
                            foreach (Ship s in m_Players)
                            {
                                corsairs += s.lifes;
                            }
                            corsairsDestroyed -= corsairs;
                            score += (corsairsDestroyed * 500) + ((int)(time * 100) + 10000);
                        }
                        // The index moves on before CapitalWin, whose end-of-list check compares
                        // it to the count. LevelStartDelay was last set for the intro and has
                        // already passed, so CapitalWin acts on its first frame.
                        currentLevelIndex++;
                        state = GameState.CapitalWin;
                    }
                    else
                    {
                        // Versus: the capital side has won. A 3-second pause is set before
                        // CapitalWin shows the decimator result.
                        if (gameInfo.GetGameType() == GameType.Versus)//Ships Win
                        {
                            LevelStartDelay = DateTime.Now + TimeSpan.FromSeconds(3.0);
                            state = GameState.CapitalWin;
                        }
                    }

                }
                else if (state == GameState.CapitalWin)
                {
                    // Waits for the deadline, then settles the level by game type. The Decimator
                    // cases also wait for Start.
                    if (DateTime.Now > LevelStartDelay)
                    {
                        switch (gameInfo.GetGameType())
                        {
                            // A capital win in the Corsair modes costs one world; after the third,
                            // the lose screen shows for 10 seconds.
                            case GameType.SinglePlayerCorsair:
                                // Marks the level just played as not won, so the replay scan below
                                // counts it among the levels not won.
                                currentLevel.Won = false;
                                int notWon = 0;
                                worldstodestroy--;
                                if (worldstodestroy <= 0)
                                {
                                    LevelStartDelay = DateTime.Now + TimeSpan.FromSeconds(10.0);
                                    state = GameState.GameOverLoseCorsair;
                                    break;
                                }
                                // After the last level the list is scanned for a replay index,
                                // then LevelSetup loads it; otherwise LevelSetup loads the next
                                // level in order.
                                if (currentLevelIndex == levels.m_Levels.Count)
                                {
                                    // Example: with Won flags false, true, false the scan sets
                                    // currentLevelIndex to 1 at the second entry and sets looped;
                                    // the third entry only raises notWon to 2.
                                    foreach (Levels.Level l in levels.m_Levels)
                                    {
                                        if (!l.Won)
                                        {
                                            notWon++;
                                        }
                                        else
                                        {
                                            // notWon counts only levels that are not won and
                                            // were seen earlier in the scan. The resulting index
                                            // therefore depends on the order of levels in the
                                            // list.
                                            currentLevelIndex = notWon;
                                            looped = true;
                                        }

                                    }
                                    state = GameState.LevelSetup;
                                }
                                else
                                {
                                    state = GameState.LevelSetup;
                                }

                                break;
                            // Same resolution as single-player Corsair: one world lost, game over
                            // at 0, otherwise the next or replay level.
                            case GameType.CoOpCorsair:
                                currentLevel.Won = false;
                                int notWon2 = 0;
                                worldstodestroy--;
                                if (worldstodestroy <= 0)
                                {
                                    LevelStartDelay = DateTime.Now + TimeSpan.FromSeconds(10.0);
                                    state = GameState.GameOverLoseCorsair;
                                    break;
                                }
                                if (currentLevelIndex == levels.m_Levels.Count)
                                {
                                    foreach (Levels.Level l in levels.m_Levels)
                                    {
                                        if (!l.Won)
                                        {
                                            notWon2++;
                                        }
                                        else
                                        {
                                            currentLevelIndex = notWon2;
                                            looped = true;
                                        }
                                    }
                                    state = GameState.LevelSetup;
                                }
                                else
                                {
                                    state = GameState.LevelSetup;
                                }
                                break;
                            // Decimator modes: on Start the level counts as one world cleared, and
                            // after the ninth the win screen shows for 10 seconds.
                            case GameType.CoOpDecimator:
                                if (GetStartPush())
                                {
                                    currentLevel.Won = false;
                                    int notWon3 = 0;
                                    worldstodestroy--;
                                    if (worldstodestroy <= 0)
                                    {
                                        LevelStartDelay = DateTime.Now + TimeSpan.FromSeconds(10.0);
                                        state = GameState.GameOverWinDecimator;
                                        break;
                                    }
                                    if (currentLevelIndex == levels.m_Levels.Count)
                                    {
                                        foreach (Levels.Level l in levels.m_Levels)
                                        {
                                            if (!l.Won)
                                            {
                                                notWon3++;
                                            }
                                            else
                                            {
                                                currentLevelIndex = notWon3;
                                                looped = true;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        state = GameState.LevelSetup;
                                    }
                                }
                                break;
                            case GameType.SinglePlayerDecimator:
                                if (GetStartPush())
                                {
                                    currentLevel.Won = false;
                                    int notWon4 = 0;
                                    worldstodestroy--;
                                    if (worldstodestroy <= 0)
                                    {
                                        LevelStartDelay = DateTime.Now + TimeSpan.FromSeconds(10.0);
                                        state = GameState.GameOverWinDecimator;
                                        break;
                                    }
                                    if (currentLevelIndex == levels.m_Levels.Count)
                                    {
                                        foreach (Levels.Level l in levels.m_Levels)
                                        {
                                            if (!l.Won)
                                            {
                                                notWon4++;
                                            }
                                            else
                                            {
                                                currentLevelIndex = notWon4;
                                                looped = true;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        state = GameState.LevelSetup;
                                    }
                                }
                                break;
                            // Versus: the capital side won, so the decimator result screen
                            // follows.
                            case GameType.Versus:
                                state = GameState.VsDecimatorWin;
                                break;
                            default:
                                break;
                        }

                    }

                }
                else if (state == GameState.ShipWin)
                {
                    // A campaign level won by the corsairs: move to the next level or pick a
                    // replay index, then score and show ShipWinScore.
                    if (gameInfo.GetGameType() != GameType.Versus && gameInfo.GetGameType() != GameType.TopGun)
                    {
                        currentLevelIndex++;
                        int notWon = 0;
                        if (currentLevelIndex == levels.m_Levels.Count)
                        {
                            foreach (Levels.Level l in levels.m_Levels)
                            {
                                if (!l.Won)
                                {
                                    notWon++;
                                }
                                else
                                {
                                    currentLevelIndex = notWon;
                                    looped = true;
                                }
                            }
                        }
                        // The Corsair modes score here: 500 per life left, 100 per second left
                        // (cut to an int) and 10000. For example, 30 lives and 45 seconds give
                        // 15000 + 4500 + 10000 = 29500.
                        if (gameInfo.GetGameType() == GameType.SinglePlayerCorsair ||
                                    gameInfo.GetGameType() == GameType.CoOpCorsair)
                        {
                            int corsairs = 0;
                            double time = timerspan.TotalSeconds;
                            foreach (Ship s in m_Players)
                            {
                                corsairs += s.lifes;
                            }
                            corsairs *= 500;
                            score += corsairs + (int)(time * 100) + 10000;

                        }
                        LevelStartDelay = DateTime.Now + TimeSpan.FromSeconds(10.0);
                        state = GameState.ShipWinScore;

                    }
                    // Versus: the corsairs won.
                    if (gameInfo.GetGameType() == GameType.Versus)
                    {
                        state = GameState.VsCorsairWin;
                    }


                }
                else if (state == GameState.ShipWinScore)
                {
                    // The Decimator modes take a capital life at once and move on without waiting
                    // for input; the third loss shows the lose screen for 10 seconds.
                    switch (gameInfo.GetGameType())
                    {
                        case GameType.SinglePlayerDecimator:
                            decimatorlifes--;
                            if (decimatorlifes <= 0)
                            {
                                LevelStartDelay = DateTime.Now + TimeSpan.FromSeconds(10.0);
                                state = GameState.GameOverLoseDecimator;
                            }
                            else
                                state = GameState.LevelSetup;
                            break;
                        case GameType.CoOpDecimator:
                            decimatorlifes--;
                            if (decimatorlifes <= 0)
                            {
                                LevelStartDelay = DateTime.Now + TimeSpan.FromSeconds(10.0);
                                state = GameState.GameOverLoseDecimator;
                            }
                            else
                                state = GameState.LevelSetup;
                            break;
                        case GameType.Versus:
                            //There are no more capitals
                            state = GameState.VsCorsairWin;
                            break;
                        default:
                            break;

                    }
                    // The Corsair modes wait on the score screen for Start, then count one more
                    // capital ship destroyed; the ninth ends the game on the win screen.
                    if (GetStartPush())
                        switch (gameInfo.GetGameType())
                        {
                            case GameType.SinglePlayerDecimator:
                                break;
                            case GameType.SinglePlayerCorsair:
                                decimatorlifes--;
                                if (decimatorlifes <= 0)
                                {
                                    LevelStartDelay = DateTime.Now + TimeSpan.FromSeconds(10.0);
                                    state = GameState.GameOverWinCorsair;
                                }
                                else
                                    state = GameState.LevelSetup;
                                break;
                            case GameType.CoOpCorsair:
                                decimatorlifes--;
                                if (decimatorlifes <= 0)
                                {
                                    LevelStartDelay = DateTime.Now + TimeSpan.FromSeconds(10.0);
                                    state = GameState.GameOverWinCorsair;
                                }
                                else
                                    state = GameState.LevelSetup;
                                break;
                            default:
                                break;

                        }
                }
                else if (state == GameState.TopGunWin)
                {
                    // Start on any TopGun pad returns to the main menu.
                    if (GetStartPush())
                    {
                        LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(), new MainMenuScreen());
                    }
                }
                else if (state == GameState.GameOverWinCorsair)
                {
                    // After the 10-second win screen, the controlling player's gamertag is looked
                    // up, with Unknown as the fallback. In single player it is saved with the
                    // score, then 8 seconds of credits follow.
                    if (DateTime.Now > LevelStartDelay)
                    {
                        string p = "Unknown";
                        foreach (SignedInGamer player in Gamer.SignedInGamers)
                        {
                            if (player.PlayerIndex == ControllingPlayer)
                            {
                                p = player.Gamertag;
                                break;
                            }
                        }
                        if (gameInfo.GetGameType() == GameType.SinglePlayerCorsair)
                        {
                            HighScores.AddScore(p, score, true);
                        }
                        state = GameState.Credits; LevelStartDelay = DateTime.Now + TimeSpan.FromSeconds(8.0);


                    }
                }
                else if (state == GameState.GameOverLoseCorsair)
                {
                    // Losing skips the credits: single player saves the score and opens the high
                    // score screen, and the other modes go to the main menu.
                    if (DateTime.Now > LevelStartDelay)
                    {
                        string p = "Unknown";
                        foreach (SignedInGamer player in Gamer.SignedInGamers)
                        {
                            if (player.PlayerIndex == ControllingPlayer)
                            {
                                p = player.Gamertag;
                                break;
                            }
                        }
                        if (gameInfo.GetGameType() == GameType.SinglePlayerCorsair)
                        {
                            HighScores.AddScore(p, score, true);
                            LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(), new HighScoreMenuScreen());

                        }
                        else
                            LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(), new MainMenuScreen());

                    }

                }
                else if (state == GameState.GameOverWinDecimator)
                {
                    if (DateTime.Now > LevelStartDelay)
                    {
                        string p = "Unknown";
                        foreach (SignedInGamer player in Gamer.SignedInGamers)
                        {
                            if (player.PlayerIndex == ControllingPlayer)
                            {
                                p = player.Gamertag;
                                break;
                            }
                        }
                        if (gameInfo.GetGameType() == GameType.SinglePlayerDecimator)
                        {
                            // The Corsair calls pass true and the Decimator calls pass false; the
                            // Decimator high score screen is likewise opened with true.
                            HighScores.AddScore(p, score, false);
                        }
                        state = GameState.Credits; LevelStartDelay = DateTime.Now + TimeSpan.FromSeconds(8.0);
                    }
                }
                else if (state == GameState.GameOverLoseDecimator)
                {
                    if (DateTime.Now > LevelStartDelay)
                    {
                        string p = "Unknown";
                        foreach (SignedInGamer player in Gamer.SignedInGamers)
                        {
                            if (player.PlayerIndex == ControllingPlayer)
                            {
                                p = player.Gamertag;
                                break;
                            }
                        }
                        if (gameInfo.GetGameType() == GameType.SinglePlayerDecimator)
                        {
                            HighScores.AddScore(p, score, false);
                            LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(), new HighScoreMenuScreen(true));

                        }
                        else
                            LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(), new MainMenuScreen());
                    }
                }
                else if (state == GameState.VsCorsairWin)
                {
                    // Start on any human pad, corsair or capital, returns to the main menu.
                    if (GetStartPush())
                        LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(), new MainMenuScreen());
                }
                else if (state == GameState.VsDecimatorWin)
                {
                    if (GetStartPush())
                        LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(), new MainMenuScreen());
                }


                else if (state == GameState.Credits)
                {
                    // After 8 seconds of credits, single player opens its own high score screen
                    // and the co-op modes open the main menu.
                    if (DateTime.Now > LevelStartDelay)
                    {
                        if (gameInfo.GetGameType() == GameType.SinglePlayerCorsair)
                        {
                            LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(), new HighScoreMenuScreen());

                        }
                        else if (gameInfo.GetGameType() == GameType.SinglePlayerDecimator)
                        {
                            LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(), new HighScoreMenuScreen(true));
                        }
                        else
                            LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(), new MainMenuScreen());
                    }
                }
            }
        }

        /// <summary>
        /// Used when game restarts at a new level
        /// </summary>
        /// <param name="time"></param>
        public void ResetInitState(GameTime time)
        {
            // Each ship has respawning cleared before ReSpawn and is then marked not alive. The
            // capital ship is rebuilt with its own player indices, so capital must already exist;
            // every campaign mode creates it in SetupGameType.
            for (int i = 0; i < m_Players.Length; i++)
            {
                m_Players[i].respawning = false;
                m_Players[i].ReSpawn(time, true);
                m_Players[i].alive = false;
            }
            capital = new CapitalShip(capital.m_Index, capital.m_Index2, this, spriteBatch);
            // Drops every live shot and resets each particle system that exists, so nothing from
            // the last level shows in the next.
            ProjectileManager.GetCollection().Clear();
            if (StandardShot.EParticles != null)
                StandardShot.EParticles.Reset();
            if (StandardShot.Particles != null)
                StandardShot.Particles.Reset();
            if (StandardShotLeft.Particles != null)
              StandardShotLeft.Particles.Reset();
            if (StandardShotRight.Particles != null)
              StandardShotRight.Particles.Reset();
            if (Ship.Particles != null)
                Ship.Particles.Reset();
            if (CapitalShip.Particles != null)
                CapitalShip.Particles.Reset();
            if (Shields.EParticles != null)
                Shields.EParticles.Reset();
            if (Shields.EParticlesred != null)
                Shields.EParticlesred.Reset();
            if (Shields.EParticlesyellow != null)
                Shields.EParticlesyellow.Reset();
        }

        /// <summary>
        /// Draw function for the game
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Draw(GameTime gameTime)
        {
            // Clears to black first, so a state with nothing to draw shows a black frame. Examples
            // are Starting in Versus and TopGun, and CapitalWin in the Corsair modes.
            ScreenManager.GraphicsDevice.Clear(Color.Black);
            if (state == GameState.Fighting)
            {

              
              // The starfield draws first, at the position Update scrolls.
              m_Starfield.Draw(new Vector2(starfield_x, starfield_y));

                //Trail creation
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
                // Engine trails go in an additive batch before the HUD, so they sit under
                // everything else. Only accelerating, live ships leave one, and the capital ship's
                // two trails use its thruster offsets.
                for (int i = 0; i < m_Players.Length; i++)
                {
                    if (m_Players[i].accelerating && m_Players[i].alive)
                    {
                        m_Players[i].trail.Draw(gameTime);
                    }
                }
                if (capital != null)
                if (capital.alive)
                {
                    capital.trail1.Draw(gameTime, capital.thrusterOffset);
                    capital.trail2.Draw(gameTime, capital.thursterOffset2);
                }

                spriteBatch.End();

                //END Starfield

                //Load our Gui
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

                //Load our timer
                spriteBatch.DrawString(timerFont, timer, new Vector2(607, 71), Color.DarkGreen);

                //Load Gui
                //Draw the GUI/HUD
                
                spriteBatch.Draw(gui, new Rectangle(0, 0, 1280, 720), Color.White);
                //End Gui

                
                //Draw the ships if alive
                for (int i = 0; i < m_Players.Length; i++)
                    m_Players[i].Draw(spriteBatch, null, gameTime, Color.White);

                //End Draw ships

                //Draw CapitalShip:if alive
                if (capital != null)
                {
                    capital.Draw(spriteBatch, null, Color.White, gameTime);
            
                }


                //Draw projectiles
                ProjectileManager.DrawProjectiles(spriteBatch, ScreenManager.Game.GraphicsDevice.Viewport);
                // The batch closes after the shots. In deferred mode its sprites are layered in
                // call order: timer text, then the GUI over it, then ships, the capital ship and
                // shots on top.
                spriteBatch.End();
                //End Draw Projectiles
               
                //Draw all sparks in the game
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
                //draw the sparks
                StandardShot.Particles.Draw(spriteBatch, gameTime, ScreenManager.Game.GraphicsDevice.Viewport);

                //draw the explosins
                StandardShot.EParticles.Draw(spriteBatch, gameTime, ScreenManager.Game.GraphicsDevice.Viewport);
                //Draw shield explosinos
                if (capital != null)
                {
                    // Shield explosions draw only when a capital ship exists, matching their
                    // updates.
                    Shields.EParticles.Draw(spriteBatch, gameTime, ScreenManager.Game.GraphicsDevice.Viewport);
                    Shields.EParticlesred.Draw(spriteBatch, gameTime, ScreenManager.Game.GraphicsDevice.Viewport);
                    Shields.EParticlesyellow.Draw(spriteBatch, gameTime, ScreenManager.Game.GraphicsDevice.Viewport);
                }
                //Draw the ship explosions
                Ship.Particles.Draw(spriteBatch, gameTime, ScreenManager.Game.GraphicsDevice.Viewport);
                //Draw the capital ship explosions
                if (capital != null)
                {
                    CapitalShip.Particles.Draw(spriteBatch, gameTime, ScreenManager.Game.GraphicsDevice.Viewport);
                }
                spriteBatch.End();
                //End Draw particles

            }
            else if(state== GameState.TutorialCorsair)
            {
                // The corsair tutorial draws the same layers as a fight, without the capital ship
                // or particles. It then draws its hint in a batch of its own.
                m_Starfield.Draw(new Vector2(starfield_x, starfield_y));

                //Trail creation
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
                for (int i = 0; i < m_Players.Length; i++)
                {
                    if (m_Players[i].accelerating && m_Players[i].alive)
                    {
                        m_Players[i].trail.Draw(gameTime);
                    }
                }

                spriteBatch.End();

                //END Starfield

                //Load our Gui
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

                //Load our timer
                spriteBatch.DrawString(timerFont, timer, new Vector2(607, 71), Color.DarkGreen);

                //Load Gui
                //Draw the GUI/HUD
                spriteBatch.Draw(gui, new Rectangle(0, 0, 1280, 720), Color.White);
                //End Gui

                //Draw the ships if alive
                for (int i = 0; i < m_Players.Length; i++)
                    m_Players[i].Draw(spriteBatch, null, gameTime, Color.White);
                //End Draw ships

                //Draw projectiles
                ProjectileManager.DrawProjectiles(spriteBatch, ScreenManager.Game.GraphicsDevice.Viewport);
                spriteBatch.End();
                //End Draw Projectiles

                //Draw Tutorial Text
                corTut.Draw(spriteBatch, ScreenManager);
            }
            else if(state== GameState.TutorialDecimator)
            {
                // The decimator tutorial draws only the capital ship's trails, hull and shots,
                // then its hint.
                m_Starfield.Draw(new Vector2(starfield_x, starfield_y));

                //Trail creation
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
                if (capital != null)
                if (capital.alive)
                {
                    capital.trail1.Draw(gameTime, capital.thrusterOffset);
                    capital.trail2.Draw(gameTime, capital.thursterOffset2);
                }

                spriteBatch.End();

                //END Starfield

                //Load our Gui
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

                //Load our timer
                spriteBatch.DrawString(timerFont, timer, new Vector2(607, 71), Color.DarkGreen);

                //Load Gui
                //Draw the GUI/HUD
                spriteBatch.Draw(gui, new Rectangle(0, 0, 1280, 720), Color.White);
                //End Gui

                if (capital != null)
                {
                    capital.Draw(spriteBatch, null, Color.White, gameTime);
             
                }


                //Draw projectiles
                ProjectileManager.DrawProjectiles(spriteBatch, ScreenManager.Game.GraphicsDevice.Viewport);
                spriteBatch.End();
                //End Draw Projectiles
                //Draw Tutorial text
                decTut.Draw(spriteBatch);
            }
            else if (state == GameState.Starting)
            {

                // Intro screen for campaign levels: the level splash with the teletype text over
                // it.
                if (gameInfo.GetGameType() != GameType.TopGun && gameInfo.GetGameType() != GameType.Versus)
                {
                    spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                    spriteBatch.Draw(currentLevel.LevelSplash, new Vector2(0, 0), Color.White);
                    currentLevel.Video.DrawTeleType(spriteBatch);
                    spriteBatch.End();
                }
            }
            else if (state == GameState.GameOverLoseCorsair)
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                spriteBatch.Draw(corsairGameLose, new Vector2(0, 0), Color.White);
                spriteBatch.End();
            }
            else if (state == GameState.GameOverWinCorsair)
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                spriteBatch.Draw(corsairGameWin, new Vector2(0, 0), Color.White);
                spriteBatch.End();
            }
            else if (state == GameState.GameOverWinDecimator)
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                spriteBatch.Draw(decimatorGameWin, new Vector2(0, 0), Color.White);
                spriteBatch.End();
            }
            else if (state == GameState.GameOverLoseDecimator)
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                spriteBatch.Draw(decimatorGameLose, new Vector2(0, 0), Color.White);
                spriteBatch.End();
            }
            else if (state == GameState.LevelVideo)
            {
                if (gameInfo.GetGameType() != GameType.TopGun && gameInfo.GetGameType() != GameType.Versus)
                {
                    spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                    // The level video is stretched to the full 1280 by 720 screen.
                    currentLevel.Video.DrawVideo(spriteBatch, new Rectangle(0, 0, 1280, 720));
                    spriteBatch.End();
                }
            }
            else if (state == GameState.Credits)
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                spriteBatch.Draw(credits, new Vector2(0, 0), Color.White);
                spriteBatch.End();
            }

            else if (state == GameState.CapitalWin)
            {

                // Recomputes the Decimator breakdown that LevelVideo already added to score, so
                // the lines shown agree with the total. Only the Decimator modes draw anything in
                // this state.
                if ((gameInfo.GetGameType() == GameType.SinglePlayerDecimator) || gameInfo.GetGameType() == GameType.CoOpDecimator)
                {
                    int corsairs = 0, corsairsDestroyed = (20 + currentLevel.CorsairMod) * 4;
                    double time = timerspan.TotalSeconds;
                    foreach (Ship s in m_Players)
                    {
                        corsairs += s.lifes;
                    }
                    corsairsDestroyed -= corsairs;
                    spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                    spriteBatch.Draw(corsairwin, new Vector2(0, 0), Color.White);
                    // Two levels, picked by video name, place their win splash at x 0 instead of
                    // 133. Every splash is drawn with alpha 0.72 over the background.
                    if (currentLevel.VideoName != "S18" && currentLevel.VideoName != "Altair III")
                        spriteBatch.Draw(currentLevel.LevelWinSplash, new Vector2(133, 73), new Color(255, 255, 255, .72f));
                    else
                        spriteBatch.Draw(currentLevel.LevelWinSplash, new Vector2(0, 73), new Color(255, 255, 255, .72f));
                    // Each score line is right-aligned to x 1145 by subtracting its measured width
                    // from that edge.
                    spriteBatch.DrawString(timerFont, string.Format("Corsairs Destroyed {0} x 500 = {1}", corsairsDestroyed,
                        (corsairsDestroyed * 500)), new Vector2(1145 - (timerFont.MeasureString(string.Format("Corsairs Destroyed {0} x 500 = {1}", corsairsDestroyed,
                        (corsairsDestroyed * 500))).X), 156), Color.White);
                    // The time bonus is shown as the full double product, while the score added
                    // only its int part.
                    spriteBatch.DrawString(timerFont, string.Format("Time Bonus {0} x 100 = {1}", time, (time * 100)),
                        new Vector2(1145 - (timerFont.MeasureString(string.Format("Time Bonus {0} x 100 = {1}", time, (time * 100))).X), 201), Color.White);
                    spriteBatch.DrawString(timerFont, string.Format("{0} Destroyed = 10000",
                        currentLevel.VideoName),
                        new Vector2(1145 - (timerFont.MeasureString(string.Format("{0} Destroyed = 10000",
                        currentLevel.VideoName)).X), 241), Color.White);
                    spriteBatch.DrawString(timerFont, string.Format("Total Score = {0}", score),
                        new Vector2(1145 - (timerFont.MeasureString(string.Format("Total Score = {0}", score)).X), 282), Color.White);
                    SpriteFont sf = this.ScreenManager.Font;
                    // Half the measured size is used as the origin, so the prompt is centred on
                    // (640, 600); it appears only while flash is on.
                    Vector2 pos = sf.MeasureString("Push Start to Continue")/2;
                    if (flash)
                        spriteBatch.DrawString(sf, "Push Start to Continue", new Vector2(640,600), Color.White,0f,pos,1f,SpriteEffects.None,0);
                    spriteBatch.End();

                }
            }
            else if (state == GameState.ShipWinScore)
            {
                // Corsair breakdown matching the score added in ShipWin. The Decimator modes leave
                // this state in the same Update, so they draw nothing here.
                if (gameInfo.GetGameType() != GameType.SinglePlayerDecimator && gameInfo.GetGameType() != GameType.CoOpDecimator)
                {
                    int corsairs = 0;
                    double time = timerspan.TotalSeconds;
                    foreach (Ship s in m_Players)
                    {
                        corsairs += s.lifes;
                    }
                    spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                    spriteBatch.Draw(corsairwin, new Vector2(0, 0), Color.White);
                    if (currentLevel.VideoName != "S18" && currentLevel.VideoName != "Altair III")
                        spriteBatch.Draw(currentLevel.LevelWinSplash, new Vector2(133, 73), new Color(255, 255, 255, .72f));
                    else
                        spriteBatch.Draw(currentLevel.LevelWinSplash, new Vector2(0, 73), new Color(255, 255, 255, .72f));
                    spriteBatch.DrawString(timerFont, string.Format("Corsair Bonus {0} x 500 = {1}", corsairs,
                        (corsairs * 500)), new Vector2(1145 - (timerFont.MeasureString(string.Format("Corsair Bonus {0} x 500 = {1}", corsairs,
                        (corsairs * 500))).X), 156), Color.White);
                    spriteBatch.DrawString(timerFont, string.Format("Time Bonus {0} x 100 = {1}", time, (time * 100)),
                        new Vector2(1145 - (timerFont.MeasureString(string.Format("Time Bonus {0} x 100 = {1}", time, (time * 100))).X), 201), Color.White);
                    spriteBatch.DrawString(timerFont, string.Format("{0} Defended = 10000",
                        currentLevel.VideoName),
                        new Vector2(1145 - (timerFont.MeasureString(string.Format("{0} Defended = 10000",
                        currentLevel.VideoName)).X), 241), Color.White);
                    spriteBatch.DrawString(timerFont, string.Format("Total Score = {0}", score),
                        new Vector2(1145 - (timerFont.MeasureString(string.Format("Total Score = {0}", score)).X), 282), Color.White);
                    SpriteFont sf = this.ScreenManager.Font;
                    Vector2 pos = sf.MeasureString("Push Start to Continue") / 2;
                    if (flash)
                        spriteBatch.DrawString(sf, "Push Start to Continue", new Vector2(640, 600), Color.White, 0f, pos, 1f, SpriteEffects.None, 0);
                    spriteBatch.End();


                }
            }
            else if (state == GameState.TrialModeBuy)
            {
              // Default batch settings are enough for one opaque full-screen image.
              spriteBatch.Begin();
              spriteBatch.Draw(buymenu, new Vector2(0, 0), Color.White);
              spriteBatch.End();
            }
            else if (state == GameState.TopGunWin)
            {
                // Takes the lives of the last ship in the array that still has any, which is the
                // winner's when exactly one survives.
                int lifesLeft = 0;
                for (int index = 0; index < m_Players.Length; index++)
                    if (m_Players[index] != null)
                        if (m_Players[index].lifes > 0)
                            lifesLeft = m_Players[index].lifes;
                // The default name uses the pad number counted from 1; a signed-in gamer on the
                // winning pad replaces it with their gamertag.
                string pName = string.Format("Player {0}", (int)topgunWinnerPlayerIndex + 1);
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                foreach (SignedInGamer player in Gamer.SignedInGamers)
                {
                    if (player.PlayerIndex == topgunWinnerPlayerIndex)
                    {
                        pName = player.Gamertag;
                        break;
                    }
                }
                // Rank by lives left: up to 8 is Private, 9 to 12 Captain, 13 to 17 Major and
                // above 17 Admiral. For example, 13 lives gives Major.
                string rank = "Private";
                if (lifesLeft > 8)
                    rank = "Captain";
                if (lifesLeft > 12)
                    rank = "Major";
                if (lifesLeft > 17)
                    rank = "Admiral";
                spriteBatch.Draw(topgunWin, new Vector2(0, 0), Color.White);
                spriteBatch.DrawString(timerFont, pName + " Wins!", new Vector2(500, 200), Color.White);
                spriteBatch.DrawString(timerFont, string.Format("Lifes Remaining: {0}", lifesLeft), new Vector2(500, 250), Color.White);
                spriteBatch.DrawString(timerFont, string.Format("Ranking: {0}", rank), new Vector2(500, 300), Color.White);
                SpriteFont sf = this.ScreenManager.Font;
                Vector2 pos = sf.MeasureString("Push Start to Continue") / 2;
                if (flash)
                    spriteBatch.DrawString(sf, "Push Start to Continue", new Vector2(640, 600), Color.White, 0f, pos, 1f, SpriteEffects.None, 0);
                spriteBatch.End();
            }
            else if (state == GameState.VsCorsairWin)
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

                spriteBatch.Draw(vsCorsairsWin, new Vector2(0, 0), Color.White);

                SpriteFont sf = this.ScreenManager.Font;
                Vector2 pos = sf.MeasureString("Push Start to Continue") / 2;
                if (flash)
                    spriteBatch.DrawString(sf, "Push Start to Continue", new Vector2(640, 600), Color.White, 0f, pos, 1f, SpriteEffects.None, 0);
                spriteBatch.End();

            }
            else if (state == GameState.VsDecimatorWin)
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

                spriteBatch.Draw(vsDecimatorWin, new Vector2(0, 0), Color.White);
                SpriteFont sf = this.ScreenManager.Font;
                Vector2 pos = sf.MeasureString("Push Start to Continue") / 2;
                if (flash)
                    spriteBatch.DrawString(sf, "Push Start to Continue", new Vector2(640, 600), Color.White, 0f, pos, 1f, SpriteEffects.None, 0);
                spriteBatch.End();
            }



            // The base draw runs after this screen's own drawing.
            base.Draw(gameTime);
        }

        /// <summary>
        /// Checks for the controlling player to press start on stuff
        /// </summary>
        /// <returns></returns>
        public bool GetStartPush()
        {
            // Polls the pads directly rather than the input state, so Start counts on every frame
            // it is held, not just the frame it goes down. AI ships have no index and are skipped.
            for (int i = 0; i < m_Players.Length; i++)
            {
                if (m_Players[i].m_Index != null)
                {
                    GamePadState gps = GamePad.GetState((PlayerIndex)m_Players[i].m_Index);
                    GamePadButtons buttons = gps.Buttons;
                    if (buttons.Start == ButtonState.Pressed)
                        return true;
                }
            }
            // Then the capital ship's first and second pads, whichever are set.
            if (capital != null)
            {
                if (capital.m_Index != null)
                {
                    GamePadState gps = GamePad.GetState((PlayerIndex)capital.m_Index);
                    GamePadButtons buttons = gps.Buttons;
                    if (buttons.Start == ButtonState.Pressed)
                        return true;
                }
                if (capital.m_Index2 != null)
                {
                    GamePadState gps = GamePad.GetState((PlayerIndex)capital.m_Index2);
                    GamePadButtons buttons = gps.Buttons;
                    if (buttons.Start == ButtonState.Pressed)
                        return true;
                }

            }
            // False when no human pad, ship or capital, is pressing Start.
            return false;




        }
        /// <summary>
        /// Same direct polling as GetStartPush, for the A button; the buy screen uses it to start
        /// the fight.
        /// </summary>
        public bool GetAButtonPush()
        {
            for (int i = 0; i < m_Players.Length; i++)
            {
              if (m_Players[i].m_Index != null)
              {
                GamePadState gps = GamePad.GetState((PlayerIndex)m_Players[i].m_Index);
                GamePadButtons buttons = gps.Buttons;
                if (buttons.A == ButtonState.Pressed)
                  return true;
              }
            }
            if (capital != null)
            {
              if (capital.m_Index != null)
              {
                GamePadState gps = GamePad.GetState((PlayerIndex)capital.m_Index);
                GamePadButtons buttons = gps.Buttons;
                if (buttons.A == ButtonState.Pressed)
                  return true;
              }
              if (capital.m_Index2 != null)
              {
                GamePadState gps = GamePad.GetState((PlayerIndex)capital.m_Index2);
                GamePadButtons buttons = gps.Buttons;
                if (buttons.A == ButtonState.Pressed)
                  return true;
              }

            }
            return false;




        }

        /// <summary>
        /// Returns the pad index of the first human found holding X, checking corsairs first and
        /// then the capital ship's pads, or null if none is.
        /// </summary>
        public PlayerIndex? GetXButtonPush()
        {
          for (int i = 0; i < m_Players.Length; i++)
          {
            if (m_Players[i].m_Index != null)
            {
              GamePadState gps = GamePad.GetState((PlayerIndex)m_Players[i].m_Index);
              GamePadButtons buttons = gps.Buttons;
              if (buttons.X == ButtonState.Pressed)
                return m_Players[i].m_Index;

            }
          }
          if (capital != null)
          {
            if (capital.m_Index != null)
            {
              GamePadState gps = GamePad.GetState((PlayerIndex)capital.m_Index);
              GamePadButtons buttons = gps.Buttons;
              if (buttons.X == ButtonState.Pressed)
                return capital.m_Index;

            }
            if (capital.m_Index2 != null)
            {
              GamePadState gps = GamePad.GetState((PlayerIndex)capital.m_Index2);
              GamePadButtons buttons = gps.Buttons;
              if (buttons.X == ButtonState.Pressed)
                return capital.m_Index2;

            }

          }
          return null;




        }
    }
}
