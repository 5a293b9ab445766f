/*
 * A projectile that carries Tracking and HealthLeech on every instance, with the same still
 * texture and animation for every size. Speed, energy cost and sound are constants. Damage is 3
 * scaled by the bullet's DamageMultiplier, and the explosion colour is a fixed blue.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace Light_Fighters
{
    class VampireRing : Bullet
    {
        /// <summary>
        /// Kept in step by hand with the two AbilityList additions in the constructor.
        /// </summary>
        internal static List<BulletAbility> BulletAbilityList = new List<BulletAbility>()
        {
            BulletAbility.Tracking,
            BulletAbility.HealthLeech
        };

        internal VampireRing(WeaponSize size, Vector2 position, FaceDirection direction, bool isDistorted)
            : base(size, direction, Weapon.VampireRing, isDistorted)
        {
            LoadContent(size);
            SetDefaultPosition(position);

            // Adds the abilities after LoadContent and positioning, once per instance.
            AbilityList.Add(BulletAbility.Tracking);
            AbilityList.Add(BulletAbility.HealthLeech);
            ExplosionColor = Color.FromNonPremultiplied(0, 176, 255, 255);
        }

        internal void LoadContent(WeaponSize size)
        {
            // Every size gets the still texture: the ring has no animation.
            Texture = ProjectileContentManager.VampireRingTexture;
            // An animation is also assigned, the same one for every size.
            Animation = ProjectileContentManager.VampireRingAnimation;
        }

        /// <summary>
        /// A constant 10, slower than the NebulaWave's 12.
        /// </summary>
        internal override float Velocity
        {
            get
            {
                return 10;
            }
        }

        /// <summary>
        /// A constant cost of 6 energy, whatever the bullet size.
        /// </summary>
        internal override float RequiredEnergy
        {
            get
            {
                return 6;
            }
        }

        internal new static string BulletTitle
        {
            get { return "Vampire Ring"; }
        }

        internal override float Damage
        {
            get
            {
                // 3 base damage, scaled by DamageMultiplier; a multiplier of 1.5 gives 4.5.
                return 3f * DamageMultiplier;
            }
        }

        internal override SoundEffect Sound
        {
            get
            {
                return SoundContentManager.VampireRingSound;
            }
        }

    }
}
