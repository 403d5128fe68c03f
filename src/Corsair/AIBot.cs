using System;
using Microsoft.Xna.Framework;

namespace Corsair
{
    /// <summary>
    /// Flies a corsair nobody controls: it follows a flight path from its spawn corner, point by
    /// point, and fires at the capital ship whenever it faces it.
    /// </summary>
    class AIBot
    {
        /// <summary>
        /// Radians per frame, a little under a full stick's 0.095.
        /// </summary>
        const float turnSpeed = 0.08f;
        /// <summary>
        /// A point counts as caught within this many pixels.
        /// </summary>
        const float catchDistance = 40f;
        /// <summary>
        /// The bot fires when the capital ship is within this angle of its heading.
        /// </summary>
        const float fireAngle = 0.3f;

        Ship ship;
        CapitalShip target;
        Path path;
        int currentPoint;
        State state = State.Chasing;
        TimeSpan nextShot;

        public AIBot(Ship ship, CapitalShip target)
        {
            this.ship = ship;
            this.target = target;
        }

        public void Update(GameTime gameTime)
        {
            // A ship a player flies is left alone.
            if (!ship.AI)
                return;

            if (!ship.alive)
            {
                // The ship comes back at its spawn point, so it takes a new path from there.
                if (path != null)
                {
                    PathManager.FreePath(path);
                    path = null;
                }
                return;
            }

            if (path == null)
            {
                path = PathManager.GetPath(ship.spawnpoint);
                if (path == null)
                    return;
                currentPoint = 0;
                state = State.Chasing;
            }

            Vector2 goal = path.m_points[currentPoint];
            ship.angle = TurnToFace(ship.position, goal, ship.angle, turnSpeed);

            // Thrust the way a player does: 0.18 a frame up to 4.8.
            ship.accelerating = true;
            ship.speed = Math.Min(ship.speed + 0.18f, 4.8f);
            ship.velocity = new Vector2((float)Math.Cos(ship.angle), (float)Math.Sin(ship.angle)) * ship.speed;
            ship.oldangle = ship.angle;

            if (Vector2.Distance(ship.position, goal) < catchDistance)
                state = State.Caught;

            if (state == State.Caught)
            {
                currentPoint++;
                state = State.Chasing;
                if (currentPoint >= path.m_points.Count)
                {
                    PathManager.FreePath(path);
                    path = null;
                }
            }

            if (target != null && target.alive && gameTime.TotalGameTime > nextShot)
            {
                float toTarget = (float)Math.Atan2(target.position.Y - ship.position.Y, target.position.X - ship.position.X);
                if (Math.Abs(MathHelper.WrapAngle(toTarget - ship.angle)) < fireAngle)
                {
                    ship.FireShot(gameTime);
                    nextShot = gameTime.TotalGameTime + TimeSpan.FromSeconds(Ship.firedelay);
                }
            }
        }

        /// <summary>
        /// Turns currentAngle toward faceThis by at most turnSpeed, wrapped to [-pi, pi].
        /// </summary>
        public static float TurnToFace(Vector2 position, Vector2 faceThis, float currentAngle, float turnSpeed)
        {
            float desiredAngle = (float)Math.Atan2(faceThis.Y - position.Y, faceThis.X - position.X);

            float difference = MathHelper.WrapAngle(desiredAngle - currentAngle);
            difference = MathHelper.Clamp(difference, -turnSpeed, turnSpeed);

            return MathHelper.WrapAngle(currentAngle + difference);
        }
    }
}
