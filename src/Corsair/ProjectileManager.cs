/*
 * Keeps a static pool of StandardShot objects. The shots are made up front, moved and updated each
 * frame while alive, and drawn when on screen. Initialize must run before any other static member,
 * because each of them reads the private instance it creates. GetProjectile hands out a dead shot
 * of the exact requested type, or adds a new one to the list, which only ever grows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace Corsair
{
    class ProjectileManager
    {
        /// <summary>
        /// Counts shots that GetProjectile had to create because the pool held no dead shot of the
        /// requested type.
        /// </summary>
        public static int newed = 0;
        public static int recycled = 0;

        private static ProjectileManager projectileManager;

        private List<StandardShot> projectiles;

        public static List<StandardShot> GetCollection()
        {
            return projectileManager.projectiles;
        }

        public static void Initialize(int amount )
        {
            projectileManager = new ProjectileManager(amount);
        }

        private ProjectileManager( int amount )
        {
            projectiles = new List<StandardShot>( amount );

            for (int i = 0; i < projectiles.Capacity; i++)
            {
                StandardShot shot = new StandardShot();
                projectiles.Add(shot);
            }
        }

        public static void Update( GameTime time )
        {
            foreach( StandardShot Shot in projectileManager.projectiles )
            {
                if (Shot.alive)
                {
                    // Velocity is added once per call, not scaled by elapsed time, before the
                    // shot's own Update runs.
                    Shot.position += Shot.velocity;

                    Shot.Update( time );
                }
            }
        }

        public static StandardShot GetProjectile( Type required )
        {
            foreach (StandardShot shot in projectileManager.projectiles)
            {
                // Matching uses the exact runtime type, so a dead subclass shot never answers a
                // request for another type.
                if (!shot.alive && shot.GetType() == required)
                {
                    recycled++;
                    return shot;
                }
            }

            // required must be StandardShot or a subclass with a parameterless constructor, or
            // creation or the cast throws.
            StandardShot newProjectile = (StandardShot)Activator.CreateInstance( required );

            projectileManager.projectiles.Add(newProjectile);

            newed++;

            return newProjectile;
        }

        public static void DrawProjectiles(SpriteBatch spritebatch, Viewport view)
        {
            Rectangle area = new Rectangle(view.X, view.Y, view.Width, view.Height);

            foreach (StandardShot shot in projectileManager.projectiles)
            {
                if (shot != null && shot.alive)
                {
                    Vector3 shotPos = new Vector3(shot.position.X, shot.position.Y, 0);

                    // The position is truncated to ints and tested against the viewport rectangle,
                    // so shots outside it are not drawn.
                    if (area.Contains((int)shotPos.X, (int)shotPos.Y))
                    {
                        shot.Draw(spritebatch);
                    }
                }
            }
        }
    }

}
