/*
 * Models a gamepad-driven fighter. UpdateShip applies energy recharge, steering, thrust, braking,
 * strafing and firing. It then bounces the ship off a border set inside the viewport and updates
 * the fire trail. Any Damage, including touching a CapitalShip, destroys the ship at once and
 * starts ReSpawn, which UpdateShip calls every frame while the ship is dead until a two-second
 * wait ends. A respawned ship is invincible for three seconds, during which it cannot fire and is
 * drawn translucent and pulsing. LoadContent must run before any Ship is built, because the
 * constructor reads the static textures.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace Corsair
{
    class Ship : GameEntity
    {

        /// <summary>
        /// This is the fixed speed of a sideways strafe. It replaces velocity outright instead of
        /// adding to it.
        /// </summary>
        const float strafe = 2.3f;
        /// <summary>
        /// This is the minimum time in seconds between shots. It is static, so changing it affects
        /// every ship.
        /// </summary>
        public static float firedelay = 0.18f;

        /// <summary>
        /// One explosion system, created in LoadContent, serves all ships.
        /// </summary>
        static MediumExplosionParticleSystem explosion;

        public static MediumExplosionParticleSystem Particles { get { return explosion; } }

        public bool AI;

        public bool shielded = false;
        public int health = 100;
        public bool respawning = false;
        /// <summary>
        /// The respawn deadline is measured with DateTime.Now, in wall-clock time, unlike the
        /// game-time deadlines elsewhere in this class.
        /// </summary>
        DateTime respawntime;
        public Vector2 spawnpoint = Vector2.Zero;
        public int energy = 250;
        public int lifes = 20;
        /// <summary>
        /// This is the game time at which energy next gains 15. It starts at zero, so the first
        /// update recharges at once.
        /// </summary>
        TimeSpan EnergyRecharge;
        public bool accelerating = false;
        public float X
        {
            get { return position.X; }
            set { position.X = value; }
        }
        public float Y
        {
            get { return position.Y; }
            set { position.Y = value; }
        }
        public float Angle
        {
            get { return angle; }
            set { angle = value; }
        }

        /// <summary>
        /// This holds the pad state from the previous update, which lets firing trigger only on the
        /// frame A goes from released to pressed.
        /// </summary>
        public GamePadState m_PreviousState;
        public ParticleEmitter2D trail;
        TimeSpan playerdelay;
        public TimeSpan respawninvincibility;
        public bool invincible;

        Game game;

        /// <summary>
        /// A null index means no pad is read: the state stays a default GamePadState and no input
        /// code runs.
        /// </summary>
        public PlayerIndex? m_Index;

        /// <summary>
        /// The array is indexed by the constructor's color argument, which must be 0 to 3.
        /// </summary>
        static Texture2D[] m_Texture;

        public static void LoadContent(ContentManager content)
        {
            m_Texture = new Texture2D[4];
            m_Texture[0] = content.Load<Texture2D>("Textures\\fighter5");
            m_Texture[1] = content.Load<Texture2D>("Textures\\fighter6");
            m_Texture[2] = content.Load<Texture2D>("Textures\\fighter7");
            m_Texture[3] = content.Load<Texture2D>("Textures\\fighter8");
            explosion = new MediumExplosionParticleSystem(content, 8);
        }

        public Ship(PlayerIndex? index, Game me, SpriteBatch spritebatch, int color)
        {
            m_Index = index;
            game = me;
            alive = true;
            scale = 0.45f;
            sprite = m_Texture[color];
            Initialize();
            // The trail emitter is given this ship, and UpdateShip and ReSpawn drive it each
            // frame.
            trail = new ParticleEmitter2D(game, 12, "Textures\\fire", 0.3f, this, spritebatch);
            trail.LoadContent();
        }

        public override bool Touch(GameEntity target, GameTime time)
        {
            if (target is CapitalShip)
            {
                // A touch passes zero damage, but Damage ignores the amount, so touching a
                // CapitalShip is always lethal unless the ship is invincible.
                Damage(target, time, 0);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Any hit while not invincible destroys the ship, whatever damageAmount or health is. It
        /// returns false only when the hit is ignored because the ship is invincible.
        /// </summary>
        public override bool Damage(GameEntity source, GameTime time, float damageAmount)
        {
            if (invincible) return false;
            Die(source, false);
            AudioManager.PlayCue("battle003");
            explosion.AddParticles(position);
            // The left motor keeps rumbling until ReSpawn stops it on revival or when no lives
            // remain.
            if (!AI && m_Index.HasValue) GamePad.SetVibration(m_Index.Value, 0.9f, 0f);
            // This first call finds respawning false, so it spends a life and starts the
            // two-second timer.
            ReSpawn(time, false);
            return true;
        }

        /// <summary>
        /// The normal branch passes null as the source rectangle, so sourceRectangle only takes
        /// effect while the ship is invincible.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Rectangle? sourceRectangle, GameTime time, Color color)
        {
            if (spriteBatch != null && sprite != null && alive)
            {
                if (!invincible)
                {
                    base.Draw(spriteBatch, null, color);
                }
                else
                {
                    if (invincible == true)
                    {
                        double seconds = time.TotalGameTime.TotalSeconds;
                        // Sin(7t) + 1 runs from 0 to 2, so the drawn scale pulses by up to 0.1.
                        // For example, 0.45 varies between 0.45 and 0.55 about every 0.9 seconds
                        // (2π/7). Alpha 100 makes the ship translucent.
                        float shake = (float)System.Math.Sin(seconds * 7) + 1;
                        float s = scale + (shake * 0.05f);
                        if (spriteBatch != null && sprite != null && alive)
                        {
                            spriteBatch.Draw(sprite, new Rectangle((int)position.X, (int)position.Y,
                            (int)(sprite.Width * s),
                            (int)(sprite.Height * s)), sourceRectangle, new Color((byte)255, (byte)255, (byte)255, (byte)100), angle, center, SpriteEffects.None, 0);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ReSpawn works in two phases. When respawning is false, the call spends a life (or resets
        /// to 20 on a new level) and sets the deadline. Later calls revive the ship once the
        /// deadline has passed. With lifes 1, a death drops it to 0 and the ship still revives. The
        /// next death returns at the first check and leaves the ship dead. If respawning is already
        /// true, newLevel does not touch lifes.
        /// </summary>
        public void ReSpawn(GameTime time, bool newLevel)
        {
            if (lifes <= 0 && newLevel == false)
            {
                if (!AI && m_Index.HasValue) GamePad.SetVibration(m_Index.Value, 0f, 0f);
                return;
            }
            if (!respawning)
            {
                if (newLevel == false) {lifes--;}
                else{lifes=20;}
                respawning = true;
                respawntime = DateTime.Now + TimeSpan.FromSeconds(2);
            }
            else
            {
                if (respawning && DateTime.Now > respawntime)
                {
                    alive = true;
                    // Compared against TotalGameTime at the start of UpdateShip.
                    respawninvincibility = time.TotalGameTime + TimeSpan.FromSeconds(3);
                    invincible = true;
                    if (m_Index != null)
                    {
                        GamePad.SetVibration((PlayerIndex)m_Index, 0f, 0f);
                    }
                    health = 100;
                    energy = 250;
                    position = spawnpoint;
                    velocity = Vector2.Zero;
                    speed = 0.0f;
                    respawning = false;
                    // The collision sphere moves with the ship now, so hit tests before the next
                    // UpdateShip use the spawn point.
                    m_Sphere.Center = new Vector3(position, 0);

                    trail.Reset();
                    trail.Update(time);
                    trail.Update(time);
                }
            }
        }

        public void UpdateShip(GameTime time)
        {
            // This check runs first, even for dead ships. respawninvincibility defaults to zero,
            // so a new ship starts without invincibility.
            if (time.TotalGameTime > respawninvincibility) invincible = false;
            // A dead ship only polls ReSpawn and skips movement, input and trail updates.
            if (!alive) { ReSpawn(time, false); return; }
            if (time.TotalGameTime > EnergyRecharge)
            {
                energy+=15;
                // Energy gains 15 per second and is capped at 250, the value ReSpawn restores.
                energy = MathHelper.Clamp(energy, 0, 250);
                EnergyRecharge = time.TotalGameTime + TimeSpan.FromSeconds(1);
            }
            GamePadState currentState = new GamePadState();
            if (m_Index != null) currentState = GamePad.GetState((PlayerIndex)m_Index);
            if (!AI && m_Index != null)
            {
                // Full left-stick deflection turns the ship 0.095 radians per update.
                angle += currentState.ThumbSticks.Left.X * 0.095f;
                if (!AI) accelerating = false;
                // Each update of forward stick adds 0.18 to speed, capped at 4.8. From rest, 27
                // updates reach the cap (26 give 4.68). oldangle records the heading of the last
                // thrust.
                if (currentState.ThumbSticks.Left.Y > 0)
                {
                    accelerating = true;
                    speed += 0.18f;
                    if (speed >= 4.8f) speed = 4.8f;
                    velocity = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle)) * speed;
                    oldangle = Angle;
                }
                if (currentState.Buttons.Y == ButtonState.Pressed || currentState.ThumbSticks.Right.Y < 0)
                {
                    speed -= 0.3f;
                    if (speed <= 0f) speed = 0f;
                    // Braking slows the ship by 0.3 per update along oldangle, not along the
                    // current angle. After turning without thrust, the ship keeps sliding its old
                    // way while it slows.
                    velocity = new Vector2((float)Math.Cos(oldangle), (float)Math.Sin(oldangle)) * speed;
                }

                if (GamePad.GetState((PlayerIndex)m_Index).Buttons.X == ButtonState.Pressed || GamePad.GetState((PlayerIndex)m_Index).Triggers.Left > 0.9f)
                {
                    // A strafe sets velocity at a right angle to the heading with magnitude
                    // strafe, and speed stays as it was. The right strafe below is checked later,
                    // so it wins when both are held.
                    velocity = new Vector2((float)Math.Cos(angle - MathHelper.ToRadians(90)), (float)Math.Sin(angle - MathHelper.ToRadians(90))) * strafe;
                }
                if (GamePad.GetState((PlayerIndex)m_Index).Buttons.B == ButtonState.Pressed || GamePad.GetState((PlayerIndex)m_Index).Triggers.Right > 0.9f)
                {
                    velocity = new Vector2((float)Math.Cos(angle + MathHelper.ToRadians(90)), (float)Math.Sin(angle + MathHelper.ToRadians(90))) * strafe;
                }

                // Firing needs the ship to be vulnerable, A newly pressed this frame, and the
                // previous shot's firedelay to have elapsed.
                if (!invincible)
                {
                    if (currentState.Buttons.A == ButtonState.Pressed)
                    {
                        if (m_PreviousState.Buttons.A == ButtonState.Released && time.TotalGameTime > playerdelay)
                        {
                            FireShot(time);
                            playerdelay = time.TotalGameTime + TimeSpan.FromSeconds(firedelay);
                        }
                    }
                }
            }

            if (velocity.LengthSquared() <= 0)
            {
                velocity = Vector2.Zero;
            }
            Vector2.Clamp(velocity, new Vector2(0, 0), new Vector2(4.8f, 4.8f));
            position += velocity;

            // The playfield is inset 136 pixels left and right and 85 top and bottom, with the
            // sphere radius taken into account. On a 1280-wide viewport with radius 20, the right
            // limit is 1280 - 20 - 136 = 1124. A ship past a limit is placed on it and that
            // velocity component is reversed.
            if (position.X - m_Sphere.Radius <= 136)
            {
                position.X = m_Sphere.Radius + 136;
                velocity.X = -velocity.X;
            }
            if (position.Y - m_Sphere.Radius <= 85)
            {
                position.Y = m_Sphere.Radius + 85;
                velocity.Y = -velocity.Y;
            }
            if (position.X >= game.GraphicsDevice.Viewport.Width - m_Sphere.Radius - 136)
            {
                position.X = game.GraphicsDevice.Viewport.Width - m_Sphere.Radius - 136;
                velocity.X = -velocity.X;
            }
            if (position.Y >= game.GraphicsDevice.Viewport.Height - m_Sphere.Radius - 85)
            {
                position.Y = game.GraphicsDevice.Viewport.Height - m_Sphere.Radius - 85;
                velocity.Y = -velocity.Y;
            }
            // The state is saved after input handling so the next update can detect a fresh A
            // press.
            m_PreviousState = currentState;
            oldposition = position;
            m_Sphere.Center = new Vector3(position, 0);
            trail.Update(time);
            base.Update(time);
        }

        public bool CheckIfHit(GameEntity entity)
        {
            // A dead ship, a dead target or the ship itself never counts as a hit.
            if (!alive || !entity.alive) return false;
            if (this == entity) return false;
            return CircleCircleIntersect(entity);
        }

        public void FireShot(GameTime time)
        {
            StandardShot shot = ProjectileManager.GetProjectile(typeof(StandardShot));
            // The shot starts with the ship's velocity. When the pool has none free, no shot is
            // created, but the laser sound still plays.
            if (shot != null) { shot.Initialize(this, this.velocity, time, 3); }
            AudioManager.PlayCue("laser");
        }
    }
}
