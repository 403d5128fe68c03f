/*
 * Runs one large ship, controlled by players or by random drift, made up of a hull with four
 * turrets, four shields, nine collision spheres and two trail emitters, each placed relative to
 * the hull in the constructor. LoadContent must run before any ship is built, because the
 * constructor reads the static hull and turret textures. Each frame UpdateShip rebuilds the target
 * list and the automatic-turret stack, aims and volley-fires the turrets that no player holds,
 * then reads gamepads according to the game type to move the hull, fire and rotate manual turrets.
 * Move shifts every attached part by the hull's actual movement so they stay aligned. Damage
 * lowers health unless shielded, and at zero calls Die and starts ReSpawn, which later sets the
 * game state to ShipWin.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GameStateManagement;
#endregion

namespace Corsair
{
    /// <summary>
    /// Relies on GameEntity for position, angle, velocity, sprite, scale, alive, m_Sphere,
    /// Initialize, Draw, Update and Die.
    /// </summary>
    class CapitalShip : GameEntity
    {
        /// <summary>
        /// Exposes the explosion system shared by every ship; it is null until LoadContent has run.
        /// </summary>
        public static ExplosionParticleSystem Particles
        {
            get
            {
                return explosion;
            }
        }
        /// <summary>
        /// X and Y write position directly and do not move the turrets, shields, spheres or
        /// thruster offsets the way Move does, so setting them after construction separates the
        /// hull from its parts.
        /// </summary>
        public float X
        {
            get
            {
                return position.X;
            }
            set
            {
                position.X = value;
            }
        }
        public float Y
        {
            get
            {
                return position.Y;
            }
            set
            {
                position.Y = value;
            }
        }
        /// <summary>
        /// Changes only the hull's angle; turret positions, sphere centers and shield positions are
        /// not rotated with it.
        /// </summary>
        public float Angle
        {
            get
            {
                return angle;
            }
            set
            {
                angle = value;
            }
        }

        /// <summary>
        /// Must be called once before any CapitalShip is constructed, since the constructor uses
        /// m_Texture's width and height to place every part and gives m_TurrentTexture to each
        /// turret.
        /// </summary>
        public static void LoadContent(ContentManager content)
        {
            m_Texture = content.Load<Texture2D>("Textures\\Capital");
            m_TurrentTexture = content.Load<Texture2D>("Textures\\turrent");
            explosion = new ExplosionParticleSystem(content, 1);
        }


           /// <summary>
           /// Hold the last pad state of the first and second player, written at the end of each
           /// input branch in UpdateShip.
           /// </summary>
           public GamePadState m_PreviousState;
            public GamePadState m_PreviousState2;

        /// <summary>
        /// Both emitters are updated every frame in UpdateShip; this class's Draw does not draw
        /// them.
        /// </summary>
        public ParticleEmitter2D trail1;
        public ParticleEmitter2D trail2;
        /// <summary>
        /// Health starts at 100; Damage subtracts whole points, plays the hull-buckling cue once at
        /// 40 or less in Decimator modes and kills the ship at 0 or less.
        /// </summary>
        public int health = 100;
        public int energy = 250;
        private static ExplosionParticleSystem explosion;

        /// <summary>
        /// Nine world-space spheres that together approximate the hull for CheckIfHit; Move shifts
        /// their centers along with the hull.
        /// </summary>
        private BoundingSphere[] m_Spheres;
        public bool AI = false;

        private Game1 game;
        /// <summary>
        /// While true, Damage ignores every hit.
        /// </summary>
        public bool shielded = false;
        /// <summary>
        /// Set by the first ReSpawn call; respawntime is wall-clock time from DateTime.Now, unlike
        /// the other timers here, which use GameTime.TotalGameTime.
        /// </summary>
        private bool respawning = false;
        private DateTime respawntime;
        /// <summary>
        /// Game time one second after the latest hit; once it has passed, UpdateShip turns the
        /// rumble off.
        /// </summary>
        public TimeSpan wasShot;
        public bool accelerating = false;
        public Vector2 thrusterOffset;
        public Vector2 thursterOffset2;
        /// <summary>
        /// Earliest game time at which the automatic turrets may fire their next volley, 0.4
        /// seconds after the last one.
        /// </summary>
        private TimeSpan firedelay;
        /// <summary>
        /// Turret indices 0 to 3; selectedTurrent and selectedTurrent2 hold the indices steered by
        /// the first and second player, with -1 meaning none, and every other turret is aimed and
        /// fired automatically.
        /// </summary>
        private GameEntity[] m_Turrents;
        private int selectedTurrent = -1;
        private int selectedTurrent2 = -1;
        /// <summary>
        /// Index 0 is port, 1 starboard, 2 aft and 3 bow; UpdateShip reads entries 0 and 1 for the
        /// low-shield voice cues.
        /// </summary>
        public Shields[] m_Shields;
        /// <summary>
        /// Per-player manual fire cooldown: the next game time that player's trigger may fire, 0.2
        /// seconds after a shot.
        /// </summary>
        private TimeSpan playerdelay;
        private TimeSpan playerdelay2;

        /// <summary>
        /// Controller of each player, or null when that seat is empty; which of the two has a value
        /// decides the input branch in UpdateShip and the turret choice in the constructor.
        /// </summary>
        public PlayerIndex? m_Index;
        public PlayerIndex? m_Index2;

        /// <summary>
        /// Starts at the hull center; Move shifts it with the hull and UpdateShip raises it 10
        /// pixels every frame.
        /// </summary>
        public Vector2 ParticlePosition1;

        /// <summary>
        /// Both collections are allocated once and cleared and refilled at the start of every
        /// UpdateShip.
        /// </summary>
        private List<GameEntity> m_Targets;
        private Stack<GameEntity> m_TurrentsAvail;

        private static Texture2D m_Texture;
        private static Texture2D m_TurrentTexture;

        /// <summary>
        /// Remaining AI drift on each axis in pixels; Move walks it toward zero in 0.8-pixel steps
        /// and clamps it to at most 30 either way.
        /// </summary>
        private float xDistanceToMove = 0;
        private float yDistanceToMove = 0;

        /// <summary>
        /// True while an AI drift is in progress; it blocks new drift rolls until both distances
        /// reach zero.
        /// </summary>
        private bool m_AIMoving = false;
        /// <summary>
        /// Latches so that each voice cue plays at most once for this ship.
        /// </summary>
        private bool portVoice = false;
        private bool StarboardVoice = false;
        private bool HullBuckling = false;

        /// <summary>
        /// The hull always starts centered at (646, 360); each part offset below is measured from
        /// the hull's top-left corner, found as position minus half the sprite's width and height.
        /// </summary>
        public CapitalShip(
              PlayerIndex? player1
            , PlayerIndex? player2
            , Game1 me
            , SpriteBatch spritebatch)
        {
            m_Index = player1;
            m_Index2 = player2;
            game = me;
            alive = true;
            scale = 1.0f;
            sprite = m_Texture;
            thrusterOffset = new Vector2(598, 400);
            thursterOffset2 = new Vector2(693, 400);

            position = new Vector2(646, 360);
            Initialize();

            // Both trail emitters receive this ship and the shared sprite batch, and load their
            // texture right away.
            trail1 = new ParticleEmitter2D(game.thisGame,8,"Textures\\energyexplode",1f, this, spritebatch);
            trail1.LoadContent();
            trail2 = new ParticleEmitter2D(game.thisGame,8,"Textures\\energyexplode",1f, this, spritebatch);
            trail2.LoadContent();

            // Each sphere center is the hull corner plus a fixed offset; for example sphere 0 sits
            // 66 pixels right of and 15 pixels below the top-left corner, with radius 18.
            m_Spheres = new BoundingSphere[9];

            m_Spheres[0].Radius = 18;
            m_Spheres[0].Center = new Vector3(position.X - sprite.Width / 2 + 66, position.Y - sprite.Height / 2 + 15, 0);

            m_Spheres[1].Radius = 30;
            m_Spheres[1].Center = new Vector3(position.X - sprite.Width / 2 + 66, position.Y - sprite.Height / 2 + 60, 0);

            m_Spheres[2].Radius = 32;
            m_Spheres[2].Center = new Vector3(position.X - sprite.Width / 2 + 66, position.Y - sprite.Height / 2 + 121, 0);

            m_Spheres[3].Radius = 32;
            m_Spheres[3].Center = new Vector3(position.X - sprite.Width / 2 + 66, position.Y - sprite.Height / 2 + 183, 0);
            
            m_Spheres[4].Radius = 22;
            m_Spheres[4].Center = new Vector3(position.X - sprite.Width / 2 + 22, position.Y - sprite.Height / 2 + 169, 0);

            m_Spheres[5].Radius = 22;
            m_Spheres[5].Center = new Vector3(position.X - sprite.Width / 2 + 110, position.Y - sprite.Height / 2 + 169, 0);

            m_Spheres[6].Radius = 22;
            m_Spheres[6].Center = new Vector3(position.X - sprite.Width / 2 + 22, position.Y - sprite.Height / 2 + 192, 0);

            m_Spheres[7].Radius = 22;
            m_Spheres[7].Center = new Vector3(position.X - sprite.Width / 2 + 110, position.Y - sprite.Height / 2 + 192, 0);

            m_Spheres[8].Radius = 15;
            m_Spheres[8].Center = new Vector3(position.X - sprite.Width / 2 + 66, position.Y - sprite.Height / 2 + 230, 0);

            // All four turrets start at an angle of -Pi/2, and turret 3 is then turned to 0.
            m_Turrents = new GameEntity[4];
            for (int i = 0; i < m_Turrents.Length; i++)
            {
                m_Turrents[i] = new GameEntity();
                m_Turrents[i].sprite = m_TurrentTexture;
                m_Turrents[i].scale = 1.15f;
                m_Turrents[i].Initialize();
                m_Turrents[i].angle = -MathHelper.Pi/2;
            }

            m_Turrents[3].angle = 0;

            // Half the turret texture size is added so each turret's position is its center, while
            // the offsets 8, 99 and 54 measure to its top-left corner; turrets 0 and 1 sit level
            // on opposite sides, and 2 and 3 sit on the centerline.
            int Ycenter = m_Turrents[0].sprite.Height / 2;
            int Xcenter = m_Turrents[0].sprite.Width / 2;

            m_Turrents[0].position = new Vector2(position.X - sprite.Width / 2 + 8 + Xcenter, position.Y - sprite.Height / 2 + 152 + Ycenter);
            m_Turrents[1].position = new Vector2(position.X - sprite.Width / 2 + 99 + Xcenter, position.Y - sprite.Height / 2 + 152 + Ycenter);
            m_Turrents[2].position = new Vector2(position.X - sprite.Width / 2 + 54 + Xcenter, position.Y - sprite.Height / 2 + 98 + Ycenter);
            m_Turrents[3].position = new Vector2(position.X - sprite.Width / 2 + 54 + Xcenter, position.Y - sprite.Height / 2 + 174 + Ycenter);

            // Port sits 38 pixels left of the hull, Starboard 148 pixels right of its left edge,
            // Aft near the bottom edge and Bow 20 pixels above the top edge.
            m_Shields = new Shields[4];
            m_Shields[0] = new Shields(ShieldDirection.Port,
                new Vector2(position.X - sprite.Width / 2 - 38, position.Y - sprite.Height / 2 + 3));

            m_Shields[1] = new Shields(ShieldDirection.Starboard,
                new Vector2(position.X - sprite.Width / 2 + 148, position.Y - sprite.Height / 2 + 3));

            m_Shields[2] = new Shields(ShieldDirection.Aft,
                    new Vector2(position.X - sprite.Width / 2 - 5, position.Y + sprite.Height / 2 - 5));

            m_Shields[3] = new Shields(ShieldDirection.Bow,
                    new Vector2(position.X - sprite.Width / 2 - 5, position.Y - sprite.Height / 2 - 20));

            this.m_Targets = new List<GameEntity>();
            this.m_TurrentsAvail = new Stack<GameEntity>();

            ParticlePosition1 = position;

            //In Decimator Gametypes, we select which turrent we'll be using right away. In other games, we select them as we fire them, so the other player can use the other side.
            switch (game.gameInfo.GetGameType())
            {
                // Co-op fixes the manual turrets at 2 and 3 from the start, which leaves turrets 0
                // and 1 automatic.
                case GameType.CoOpDecimator:
                    selectedTurrent = 2;
                    selectedTurrent2 = 3; 
                    break;
                // With two players turrets 2 and 3 are manual; with one player only turret 0 is
                // manual, selectedTurrent2 stays -1, and turrets 1 to 3 are automatic.
                case GameType.Versus:
                    if (m_Index.HasValue && m_Index2.HasValue)
                    {
                        //case: both players are active
                        selectedTurrent = 2;
                        selectedTurrent2 = 3;
                    }
                    else
                    {
                        //singleplayer versus AI
                        selectedTurrent = 0;
                    }
                    break;
                // With any player present turret 0 is manual; with none both selections stay -1
                // and all four turrets are automatic.
                default:
                    if (m_Index.HasValue || m_Index2.HasValue)
                    {
                        selectedTurrent = 0; //player1 is 0
                    }
                    break;
            }


        }


        /// <summary>
        /// With an index, the right stick moves the hull up to 3 pixels per frame per axis; Y is
        /// subtracted because stick-up is positive while screen Y grows downward.
        /// </summary>
        public void Move(PlayerIndex? index)
        {
            Vector2 shift = Vector2.Zero;
            Vector2 before = position;
            if (index != null)
            {
                //We're a player and we can use the gamepad
                GamePadState gamepad = GamePad.GetState(index.Value);
                position.X += gamepad.ThumbSticks.Right.X * 3;
                position.Y -= gamepad.ThumbSticks.Right.Y * 3;

            }
            else
            {
                //possibly a player-less AI
                if (Game1.rand.Next(10000) > 9200 && !m_AIMoving)
                {
                    if (Game1.rand.NextDouble() > .65f)
                    {
                        m_AIMoving = true;
                        bool goleft = Game1.rand.NextDouble() < .5f;
                        if (goleft)
                        {
                            xDistanceToMove += -(float)Game1.rand.NextDouble() * Game1.rand.Next(30);
                        }
                        else
                            xDistanceToMove += (float)Game1.rand.NextDouble() * Game1.rand.Next(30);

                    }

                    if (Game1.rand.NextDouble() > .65f)
                    {
                        m_AIMoving = true;
                        bool goup = Game1.rand.NextDouble() < .5f;
                        if (goup)
                        {
                            yDistanceToMove += -(float)Game1.rand.NextDouble() * Game1.rand.Next(30);
                        }
                        else
                            yDistanceToMove += (float)Game1.rand.NextDouble() * Game1.rand.Next(30);
                    }
                }

                // Each frame moves 0.8 pixels toward the target, and the clamp stops the sign
                // flipping: a remaining 1.0 becomes 0.2, then -0.6, which the clamp turns to
                // exactly 0.
                if (m_AIMoving)
                {

                    if (xDistanceToMove > 0)
                    {
                        position.X += .8f;
                        xDistanceToMove -= .8f;

                        xDistanceToMove = MathHelper.Clamp(xDistanceToMove, 0, 30);
                    }
                    else if (xDistanceToMove < 0)
                    {

                        position.X -= .8f;
                        xDistanceToMove += .8f;

                        xDistanceToMove = MathHelper.Clamp(xDistanceToMove, -30, 0);
                    }

                    if (yDistanceToMove > 0)
                    {
                        position.Y += .8f;
                        yDistanceToMove -= .8f;

                        yDistanceToMove = MathHelper.Clamp(yDistanceToMove, 0, 30);
                    }
                    else if (yDistanceToMove < 0)
                    {

                        position.Y -= .8f;
                        yDistanceToMove += .8f;

                        yDistanceToMove = MathHelper.Clamp(yDistanceToMove, -30, 0);
                    }

                    // The exact float comparison works because the clamps above snap each finished
                    // distance to exactly 0.
                    if (xDistanceToMove == 0 && yDistanceToMove == 0)
                    {
                        m_AIMoving = false;
                    }
                }
            }

            //Stop us from going off the edges of our "scroll"
            if (position.X + sprite.Width / 2 >= 757 || position.X - sprite.Width / 2 <= 516)
            {
                position.X = before.X;

            }
            if (position.Y + sprite.Height / 2 >= 547 || position.Y - sprite.Height / 2 <= 202)
            {
                position.Y = before.Y;
            }

            //Move everything else the amount we moved
            shift = Vector2.Subtract(before, position);
            for (int i = 0; i < m_Turrents.Length; i++)
            {
                m_Turrents[i].position -= shift;

            }
            for (int i = 0; i < m_Shields.Length; i++)
            {
                // Every shield is flagged as moved on every call, even when shift is zero.
                m_Shields[i].Moved = true;

                m_Shields[i].position -= shift;
            }

            for (int i = 0; i < m_Spheres.Length; i++)
            {
                m_Spheres[i].Center -= new Vector3(shift, 0);
            }

            thrusterOffset -= shift;
            thursterOffset2 -= shift;

            ParticlePosition1 -= shift;
        }

        /// <summary>
        /// Always returns true, whether or not the hit is absorbed; damage is truncated to whole
        /// points, so 7.9 takes 7 health.
        /// </summary>
        public override bool Damage(GameEntity source, GameTime time, float damageAmount)
        {
            if (!shielded)
            {
                health -= (int)damageAmount;
                if (m_Index.HasValue)
                {
                    GamePad.SetVibration(m_Index.Value, .20f, 0f);
                }
                if (m_Index2.HasValue)
                {
                    GamePad.SetVibration(m_Index2.Value, .20f, 0f);
                }
                // The 0.2 hit rumble keeps running until UpdateShip sees game time pass this mark.
                wasShot = time.TotalGameTime + TimeSpan.FromSeconds(1);

                if (game.gameInfo.GetGameType() == GameType.CoOpDecimator || game.gameInfo.GetGameType() == GameType.SinglePlayerDecimator)
                {
                    // HullBuckling latches, so the cue plays only on the first hit that leaves
                    // health at 40 or less.
                    if (health <= 40 && !HullBuckling)
                    {
                        AudioManager.PlayCue("HullBuckling");
                        HullBuckling = true;
                    }
                }
                if (health <= 0)
                {
                    // ReSpawn here only starts its one-second timer; the ShipWin switch happens on
                    // a later ReSpawn call from UpdateShip's not-alive branch.
                    Die(source, false);
                    AudioManager.PlayCue("battle003");
                    explosion.AddParticles(position);
                    ReSpawn();
                    if (m_Index.HasValue)
                    {
                        GamePad.SetVibration(m_Index.Value, .9f, 0f);
                    }
                    if (m_Index2.HasValue)
                    {
                        GamePad.SetVibration(m_Index2.Value, .9f, 0f);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// The hull is drawn in every state, while turrets and shields are drawn only while alive.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Rectangle? sourceRectangle, Color color, GameTime time)
        {

            base.Draw(spriteBatch, null, color);
            if (alive)
            {
                for (int i = 0; i < m_Turrents.Length; i++)
                {
                    m_Turrents[i].Draw(spriteBatch, null, color);
                }
                for (int i = 0; i < m_Shields.Length; i++)
                {
                    m_Shields[i].Draw(spriteBatch, null, color);
                }
            }
        }

        /// <summary>
        /// Works in two phases: the first call only arms a one-second timer, and any call after
        /// that time sets the game state to ShipWin with a strong rumble.
        /// </summary>
        public void ReSpawn()
        {
            if (!respawning)
            {
                respawning = true;
                respawntime = DateTime.Now + TimeSpan.FromSeconds(1);


            }
            else if (respawning && DateTime.Now > respawntime)
            {
                if (m_Index.HasValue)
                {
                    GamePad.SetVibration(m_Index.Value, .9f, 0f);
                }
                if (m_Index2.HasValue)
                {
                    GamePad.SetVibration(m_Index2.Value, .9f, 0f);
                }
                game.state = Game1.GameState.ShipWin;
            }
        }

        /// <summary>
        /// Order matters: targets and available turrets are rebuilt before aiming, automatic fire
        /// comes before player input, and base.Update runs last, after the hull has moved.
        /// </summary>
        public void UpdateShip(GameTime time, GameEntity[] enemies)
        {
            m_Targets.Clear();
            m_TurrentsAvail.Clear();
            //Stop the rumble once it's been long enough since we were shot
            if (time.TotalGameTime > this.wasShot && !respawning)
            {
                if (m_Index.HasValue)
                {
                    GamePad.SetVibration(m_Index.Value, 0, 0);
                }
                if (m_Index2.HasValue)
                {
                    GamePad.SetVibration(m_Index2.Value, .0f, 0f);
                }
            }
            // A dead ship only advances its respawn timer; movement, firing, trails, shields and
            // the base update are all skipped.
            if (!alive)
            {
                ReSpawn();
                return;
            }
            
            //Cycle through our turrents and see which ones are available
            for (int i = 0; i < m_Turrents.Length; i++)
            {
                //Don't use the turrent manual turrents
                if (i != selectedTurrent && i != selectedTurrent2)
                    m_TurrentsAvail.Push(m_Turrents[i]);
            }
            if (enemies != null)
            {
                for (int i = 0; i < enemies.Length; i++)
                {
                    if (enemies[i] != null && enemies[i].alive)
                        m_Targets.Add(enemies[i]);
                }
            }

            //Aim the turrents at the targets if they have one
            int turrentSelector = 0;
            int availableTurrents = m_TurrentsAvail.Count;
            for (int i = 0; i < availableTurrents; i++)
            {
                if (m_Targets.Count > 0)
                {
                    GameEntity turrent = m_TurrentsAvail.Pop();
                    if (turrentSelector >= m_Targets.Count)
                        turrentSelector = PathManager.random.Next(m_Targets.Count);
                    float frontClosing = 0f;
                    // Rolls of 65 to 99, 35% of them, aim at where the target will be after 25
                    // times its velocity; the rest aim at its current position.
                    int leadRoll = PathManager.random.Next(100);

                    if (leadRoll >= 65)
                    {
                        frontClosing = 25f;
                    }

                    turrent.angle = AIBot.TurnToFace(turrent.position, m_Targets[turrentSelector].position +
                                                   m_Targets[turrentSelector].velocity * frontClosing, turrent.angle, 0.055f);
                    turrentSelector++;

                }
            }

            // Every automatic turret fires together every 0.4 seconds while any live target
            // exists, whether or not it has finished turning toward its target.
            if (m_Targets.Count > 0 && time.TotalGameTime > firedelay)
            {
                for (int i = 0; i < m_Turrents.Length; i++)
                {
                    //Don't use the turrents we're manually using
                    if(i  != selectedTurrent && i != selectedTurrent2)
                        FireShot(i, time);
                }

                firedelay = time.TotalGameTime + TimeSpan.FromSeconds(.4);
            }

            switch (game.gameInfo.GetGameType())
            {
                // Moves with the first pad, fires the selected turret when either trigger passes
                // 0.9 at most every 0.2 seconds, and lets X, B, Y and A choose turret 0, 1, 2 or
                // 3, which leaves the automatic set from the next frame on.
                case GameType.SinglePlayerDecimator:
                    if (m_Index.HasValue)
                    {
                        var id = m_Index.Value;
                        Move(m_Index);
                        var state = GamePad.GetState(id);
                        if (state.Triggers.Right > .9f || state.Triggers.Left > .9f)
                        {
                            if (time.TotalGameTime > playerdelay)
                            {
                                FireShot(selectedTurrent, time);
                                playerdelay = time.TotalGameTime + TimeSpan.FromSeconds(.2);
                            }
                        }

                        if (state.Buttons.X == ButtonState.Pressed)
                        {
                            selectedTurrent = 0;
                        }
                        if (state.Buttons.B == ButtonState.Pressed)
                        {
                            selectedTurrent = 1;
                        }
                        if (state.Buttons.Y == ButtonState.Pressed)
                        {
                            selectedTurrent = 2;
                        }
                        if (state.Buttons.A == ButtonState.Pressed)
                        {
                            selectedTurrent = 3;
                        }


                        UpdateTurrent(state, false);
                        m_PreviousState = state;
                    }
                    break;

                // Uses the same controls as the single-player Decimator mode above.
                case GameType.TutorialDecimator:
                    if (m_Index.HasValue)
                    {
                        var id = m_Index.Value;
                        Move(m_Index);
                        var state = GamePad.GetState(id);
                        if (state.Triggers.Right > .9f || state.Triggers.Left > .9f)
                        {
                            if (time.TotalGameTime > playerdelay)
                            {
                                FireShot(selectedTurrent, time);
                                playerdelay = time.TotalGameTime + TimeSpan.FromSeconds(.2);
                            }
                        }

                        if (state.Buttons.X == ButtonState.Pressed)
                        {
                            selectedTurrent = 0;
                        }
                        if (state.Buttons.B == ButtonState.Pressed)
                        {
                            selectedTurrent = 1;
                        }
                        if (state.Buttons.Y == ButtonState.Pressed)
                        {
                            selectedTurrent = 2;
                        }
                        if (state.Buttons.A == ButtonState.Pressed)
                        {
                            selectedTurrent = 3;
                        }

                        UpdateTurrent(state, false);
                        m_PreviousState = state;
                    }
                    break;
                // Only the first player moves the hull; each player fires their own turret with a
                // separate cooldown, and no buttons change the selection, so the turrets stay
                // where the constructor set them.
                case GameType.Versus:
                    //SinglePlayerVersus or 2PVersus
                    if (m_Index.HasValue && m_Index2.HasValue)
                    {
                        //2P Versus
                        //player1
                        PlayerIndex player1 = m_Index.Value;
                        PlayerIndex player2 = m_Index2.Value;
                        GamePadState state1 = GamePad.GetState(player1);
                        GamePadState state2 = GamePad.GetState(player2);

                        Move(m_Index);



                        if (state1.Triggers.Right > .9f || state1.Triggers.Left > .9f)
                        {
                            if (time.TotalGameTime > playerdelay)
                            {
                                FireShot(selectedTurrent, time);
                                playerdelay = time.TotalGameTime + TimeSpan.FromSeconds(.2);
                            }
                        }

                        if (state2.Triggers.Right > .9f || state2.Triggers.Left > .9f)
                        {
                            if (time.TotalGameTime > playerdelay2)
                            {
                                FireShot(selectedTurrent2, time);
                                playerdelay2 = time.TotalGameTime + TimeSpan.FromSeconds(.2);
                            }
                        }


                        UpdateTurrent(state1, false);
                        UpdateTurrent(state2, true);

                        m_PreviousState = state1;
                        m_PreviousState2 = state2;


                    }
                    else
                    {
                        //Single Player

                        var id = m_Index.HasValue ? m_Index.Value : m_Index2.Value;
                        Move(id);
                        var state = GamePad.GetState(id);
                        if (state.Triggers.Right > .9f || state.Triggers.Left > .9f)
                        {
                            if (time.TotalGameTime > playerdelay)
                            {
                                FireShot(selectedTurrent, time);
                                playerdelay = time.TotalGameTime + TimeSpan.FromSeconds(.2);
                            }
                        }

                        if (state.Buttons.X == ButtonState.Pressed)
                        {
                            selectedTurrent = 0;
                        }
                        if (state.Buttons.B == ButtonState.Pressed)
                        {
                            selectedTurrent = 1;
                        }
                        if (state.Buttons.Y == ButtonState.Pressed)
                        {
                            selectedTurrent = 2;
                        }
                        if (state.Buttons.A == ButtonState.Pressed)
                        {
                            selectedTurrent = 3;
                        }

                        UpdateTurrent(state, false);
                        m_PreviousState = state;
                    }

                    break;
                // Reads both indices with .Value, so this mode needs both controllers set; a
                // missing one throws InvalidOperationException.
                case GameType.CoOpDecimator:
                    //2 player only game
                    PlayerIndex player_1 = m_Index.Value;
                    PlayerIndex player_2 = m_Index2.Value;
                    GamePadState new_state1 = GamePad.GetState(player_1);
                    GamePadState new_state2 = GamePad.GetState(player_2);

                    Move(m_Index);


                    if (new_state1.Triggers.Right > .9f || new_state1.Triggers.Left > .9f)
                    {
                        if (time.TotalGameTime > playerdelay)
                        {
                            FireShot(selectedTurrent, time);
                            playerdelay = time.TotalGameTime + TimeSpan.FromSeconds(.2);
                        }
                    }

                    if (new_state2.Triggers.Right > .9f || new_state2.Triggers.Left > .9f)
                    {
                        if (time.TotalGameTime > playerdelay2)
                        {
                            FireShot(selectedTurrent2, time);
                            playerdelay2 = time.TotalGameTime + TimeSpan.FromSeconds(.2);
                        }
                    }

                    UpdateTurrent(new_state1, false);
                    UpdateTurrent(new_state2, true);

                    m_PreviousState = new_state1;
                    m_PreviousState2 = new_state2;

                    break;
                // Any other game type gets only the random AI drift, with no manual firing.
                default:
                    Move(null);
                    break;
            }

            // The point rises 10 pixels every update, and nothing here returns it to the hull.
            ParticlePosition1 = ParticlePosition1 + new Vector2(0, -10);
            trail1.Update(time,true);
            trail2.Update(time, true);

            for (int i = 0; i < m_Shields.Length; i++)
            {
                m_Shields[i].Update(time);
            }

            //Voices about damage to the port and starboard shields
            if (game.gameInfo.GetGameType() == GameType.CoOpDecimator || game.gameInfo.GetGameType() == GameType.SinglePlayerDecimator)
            {
                if (m_Shields[0].energy <= m_Shields[0].energyMax * .3f && m_Shields[0].energy > 0 && !portVoice && Game1.rand.NextDouble() >= .5f)
                {
                        AudioManager.PlayCue("Port");
                        portVoice = true;
                }
                if (m_Shields[1].energy <= m_Shields[1].energyMax * .3f && m_Shields[1].energy > 0 && !StarboardVoice && Game1.rand.NextDouble() >= .5f)
                {
                        AudioManager.PlayCue("Starboard");
                        StarboardVoice = true;
                }
            }

            base.Update(time);
        }

        /// <summary>
        /// Full left-stick deflection turns the player's turret by 0.055 radians per frame, with no
        /// limit on the angle; the flag picks whether selectedTurrent or selectedTurrent2 turns.
        /// </summary>
        public void UpdateTurrent(GamePadState state, bool secondPlayer)
        {
            if (selectedTurrent >= 0)
            {
                if(!secondPlayer)
                    m_Turrents[selectedTurrent].angle += state.ThumbSticks.Left.X * .055f;
            }
            if (selectedTurrent2 >= 0)
            {
                if(secondPlayer) //only rotate if secondPlayer has been toggled
                    m_Turrents[selectedTurrent2].angle += state.ThumbSticks.Left.X * .055f;
            }
        }

        /// <summary>
        /// Returns false if either side is dead or the entity is this ship; otherwise it reports
        /// whether any of the nine hull spheres meets the entity's single sphere.
        /// </summary>
        public bool CheckIfHit(GameEntity entity)
        {
            if (!alive || !entity.alive)
                return false;
            if (this == entity)
                return false;
            bool hitanything = false;
            for (int i = 0; i < m_Spheres.Length; i++)
            {
                if (m_Spheres[i].Intersects(entity.m_Sphere))
                    hitanything = true;
            }

            return hitanything;
        }

        /// <summary>
        /// Takes a StandardShot from the projectile pool and starts it from the chosen turret with
        /// this ship and the ship's velocity; when the pool returns null no shot appears, yet the
        /// laser cue still plays.
        /// </summary>
        public void FireShot(int selected, GameTime time)
        {
            StandardShot shot = ProjectileManager.GetProjectile(typeof(StandardShot));

            if (shot != null)
            {
                shot.Initialize(m_Turrents[selected], this, velocity, time);
            }

            AudioManager.PlayCue("laser");

        }

    }
}
