/*
 * Base for shots that carry their owner, a damage amount and an absolute expiry time: Initialize
 * places the shot on its owner, Update kills it once game time passes LifeSpan, and Touch decides
 * whether a contact deals damage.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Corsair
{
    public abstract class Projectile : GameEntity
	{
        public static bool FriendlyFire = false;


        public TimeSpan LifeSpan { get; set; }
		public GameEntity Owner { get; set; }
		public float DamageToDeal { get; set; }
		
		public abstract void Draw(SpriteBatch spriteBatch);
		
		public Projectile()
		{}

		public virtual void Initialize(GameEntity owner, Vector2 direction, GameTime time)
		{
			this.Owner = owner;
			this.position = owner.position;
			
			this.Initialize();
		}

		public override void Update(GameTime time)
		{
			// Die after our lifespan is reached
			if (time.TotalGameTime > this.LifeSpan)
			{
				this.Die(null, false);
			}

			base.Update(time);
		}

		// Remember projectiles can hit themselves, thats why we check to make sure the owner is NOT the target
		public override bool Touch(GameEntity target, GameTime time)
		{
			if (target != null && target.alive)
			{
				if (target == this.Owner)
				{
					return false;
				}

				// With FriendlyFire off, shots fired by one Ship pass through every other Ship;
				// these early returns leave the shot alive.
				if (!FriendlyFire && this.Owner is Ship && target is Ship)
				{
					return false;
				}

                if (target is Ship && ((Ship)target).invincible == true)
                {
                    return false;
                }

                Projectile proj = target as Projectile;
                if (proj != null && proj.Owner == this.Owner)
				{
					return false;
				}

				target.Damage(this, time, DamageToDeal);
				
			}
			// A null or dead target still ends the shot here, without damage.
			this.Die(target, false);
			return base.Touch(target, time);
		}
	}
}
