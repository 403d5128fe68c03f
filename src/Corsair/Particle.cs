/*
 * Holds the motion state of a single particle: position, velocity and acceleration vectors, a
 * scale, and a rotation that turns at a fixed speed. Initialize resets a particle for reuse and
 * gives it a random starting angle. Update then advances it once per frame by a time step. Active
 * reports whether it is still within its lifetime.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace Corsair
{
    public class Particle
    {
        public Particle() { }

        #region Fields
        public Vector2 Position = new Vector2(0, 0);
        public Vector2 Velocity = new Vector2(0, 0);
        public Vector2 Acceleration = new Vector2(0, 0);

        private float lifetime = 0;
        private float timeSinceStart = 0;
        private float scale = 0;
        private float rotation = 0;
        private float rotationSpeed = 0;

        #endregion
        #region Properties 

        public float Lifetime
        {   
            get { return lifetime; } 
            set { lifetime = value; }
        }

        public float TimeSinceStart
        {
            get { return timeSinceStart; }
            set { timeSinceStart = value; }
        }

        public float Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }
        public float RotationSpeed
        {
            get { return rotationSpeed; }
            set { rotationSpeed = value; }
        }
        /// <summary>
        /// Stays true only while the elapsed time is below Lifetime, so a lifetime of 0 gives a
        /// particle that is inactive from the start.
        /// </summary>
        public bool Active
        {
            get { return TimeSinceStart < Lifetime; }
        }
        #endregion

        #region Methods
        public void Initialize(Vector2 position, Vector2 velocity, Vector2 acceleration, float lifetime, float scale, float rotationSpeed)
        {
            Position = position;
            Velocity = velocity;
            Acceleration = acceleration;
            Lifetime = lifetime;
            Scale = scale;
            RotationSpeed = rotationSpeed;
            
            //Reset time since start of the particle
            TimeSinceStart = 0.0f;

            //Get a random rotation between 0 (0 degrees) and 2PI (360 degrees)
            Rotation = Game1.RandomBetween(0, MathHelper.TwoPi);
        }
        //Update method
        public void Update(float dt)
        {
            // Velocity is updated before position, so the move uses the new velocity. For example,
            // with velocity (0,0), acceleration (0,10) and dt 0.5, velocity becomes (0,5) and
            // position moves 2.5 down.
            Velocity += Acceleration * dt;
            Position += Velocity * dt;
            Rotation += RotationSpeed * dt;
            TimeSinceStart += dt;
        }
        #endregion //Methods

    }//CLASS

}//NAMESPACE
