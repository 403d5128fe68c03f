/*
 * Models a directional shield that absorbs damage from an energy pool, recharges slowly and
 * reports hits against an axis-aligned box. LoadContent must run before any shield is built, since
 * it fills the static texture table the constructor reads and creates the three shared particle
 * systems that Damage feeds. Update regains energy and rebuilds the box when Moved is set,
 * CheckIfHit tests the box, and Damage spends energy and picks a burst colour from what remains.
 * Draw renders nothing.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Corsair
{
    class Shields : GameEntity
    {
        /// <summary>
        /// Static and read at construction, so a change affects only shields built afterwards; with
        /// 150, each shield starts and caps at 850 + 150 = 1000 energy.
        /// </summary>
        public static float shieldadjust = 150f;

        public int energy = (int)(850f + shieldadjust);
        public int energyMax = (int)(850f + shieldadjust);
        /// <summary>
        /// Flat box at z 0 covering the sprite from position; it is rebuilt only when Moved is set,
        /// so a moved shield tests its old area until the next Update.
        /// </summary>
        BoundingBox collisionRect;

        ShieldDirection m_Direction;

        /// <summary>
        /// Starts at zero, so the first Update grants 10 energy at once, then one grant per 8
        /// seconds of game time.
        /// </summary>
        TimeSpan shieldRechage = new TimeSpan();

        public bool Moved = false;

        private static EnergyExplosionParticleSystem eexplosion;
        public static EnergyExplosionParticleSystem EParticles
        { get { return eexplosion; } }
        private static EnergyExplosionParticleSystemRed eexplosionred;
        public static EnergyExplosionParticleSystemRed EParticlesred
        { get { return eexplosionred; } }

        private static EnergyExplosionParticleSystemYellow eexplosionyellow;
        public static EnergyExplosionParticleSystemYellow EParticlesyellow
        { get { return eexplosionyellow; } }

        static Texture2D[] m_Textures;

        public Shields(ShieldDirection direction, Vector2 position)
        {
            this.position = position;

            m_Direction = direction;
            // The direction's integer value indexes the four textures loaded in LoadContent, so it
            // must be 0 to 3.
            sprite = m_Textures[(int)direction];
            energy = (int)(850f + shieldadjust);
            alive = true;
            energyMax = (int)(850f + shieldadjust);

            collisionRect = new BoundingBox(new Vector3(position.X, position.Y, 0), new Vector3(position.X + sprite.Width, position.Y + sprite.Height, 0));
        }

        public static void LoadContent(ContentManager content)
        {
            m_Textures = new Texture2D[4];
            m_Textures[0] = content.Load<Texture2D>("Textures\\shieldport");
            m_Textures[1] = content.Load<Texture2D>("Textures\\shieldstarboard");
            m_Textures[2] = content.Load<Texture2D>("Textures\\shieldaft");
            m_Textures[3] = content.Load<Texture2D>("Textures\\shieldbow");

            eexplosion = new EnergyExplosionParticleSystem(content, 40);
            eexplosionred = new EnergyExplosionParticleSystemRed(content, 40);
            eexplosionyellow = new EnergyExplosionParticleSystemYellow(content, 40);
        }

        public override void Update(GameTime time)
        {
            if (time.TotalGameTime > shieldRechage)
            {
                energy += 10;
                shieldRechage = time.TotalGameTime + TimeSpan.FromSeconds(8);
            }

            energy = MathHelper.Clamp(energy, 0, energyMax);

            if (this.Moved)
            {
                collisionRect = new BoundingBox(new Vector3(position.X, position.Y, 0), new Vector3(position.X + sprite.Width, position.Y + sprite.Height, 0));
                Moved = false;
            }

            base.Update(time);
        }

        public override bool Damage(GameEntity source, GameTime time, float damageAmount)
        {
            energy -= (int)damageAmount;
            energy = MathHelper.Clamp(energy, 0, energyMax);

            // With energyMax 1000, energy of 600 or more uses the default burst, 300 to 599
            // yellow, 1 to 299 red, and a shield drained to 0 shows no burst.
            if (energy >= energyMax * .6f)
            {
                eexplosion.AddParticles(source.position);
            }
            else if (energy >= energyMax * .3f)
            {
                eexplosionyellow.AddParticles(source.position);
            }
            else if (energy <= energyMax * .3f && energy > 0)
            {
                eexplosionred.AddParticles(source.position);
            }
            
            return true;
        }

        public bool CheckIfHit(GameEntity entity)
        {
            if (!entity.alive) return false; //Target could no longer be non-existant or alive.
            if (this == entity) return false; //Don't collide against self
            if (entity is StandardShot && ((StandardShot)entity).Owner is CapitalShip) return false; //Don't hit your own ships!
            // A drained shield reports no hits until Update recharges it.
            if (energy == 0) return false;
            
            if (collisionRect.Intersects(entity.m_Sphere))
            {
                return true;
            }
            return false;
        }

        public override void Draw(SpriteBatch spriteBatch, Rectangle? sourceRectangle, Color color)
        {
            return;
        }
    }
}
