/*
 * Defines the Energy Cyclone projectile as a Bullet whose art, speed, energy cost, damage and
 * sound depend on its WeaponSize grade. The constructor passes the grade to the base class, then
 * picks the small or large animation from ProjectileContentManager, places the bullet and picks an
 * explosion color by grade. Getters read BulletGrade each time they are called, so the values
 * always match the grade held by the base class.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework;

namespace Light_Fighters
{
    class EnergyCyclone : Bullet
    {
        #region Constructor
        internal EnergyCyclone(WeaponSize size, Vector2 position, FaceDirection direction, 
            bool isDistorted)
            : base(size, direction, Weapon.EnergyCyclone, isDistorted)
        {
            LoadContent(size);
            SetDefaultPosition(position);
            // Small cyclones explode in purple and all other grades in red.
            if (size == WeaponSize.Small)
            {
                ExplosionColor = Color.FromNonPremultiplied(215, 0, 255, 255);
            }
            else
            {
                ExplosionColor = Color.FromNonPremultiplied(255, 0, 0, 255);
            }
        }

        internal void LoadContent(WeaponSize size)
        {
            // Every grade other than Small uses the large animation.
            if (size == WeaponSize.Small)
            {
                Animation = ProjectileContentManager.EnergyCycloneAnimationSmall;
            }
            else
            {
                Animation = ProjectileContentManager.EnergyCycloneAnimationLarge;
            }
        }
        #endregion

        #region Properties
        internal override float Velocity
        {
            get
            {
                // Unknown grades get the small speed of 15, not a separate value.
                switch (BulletGrade)
                {
                    case (WeaponSize.Small):
                        return 15f;
                    case (WeaponSize.Large):
                        return 20f;
                    default:
                        return 15f;
                }
            }
        }

        internal override float RequiredEnergy
        {
            get
            {
                // Costs 10 for Small and 14 for Large, and 0 for any other grade.
                int energyRequired = 0;
                if (BulletGrade == WeaponSize.Small)
                {
                    energyRequired = 10;
                }
                else if(BulletGrade == WeaponSize.Large)
                {
                    energyRequired = 14;
                }
                return energyRequired;
            }
        }

        internal static string BulletTitle
        {
            get { return "Energy Cyclone"; }
        }

        internal override float Damage
        {
            get
            {
                // The damage is 7 for Small and 12 for Large before the inherited DamageMultiplier
                // is applied, e.g. a multiplier of 3 makes a Small bullet deal 21. Other grades
                // deal 0.
                int damage = 0;
                if (BulletGrade == WeaponSize.Small)
                {
                    damage = 7;
                }
                else if (BulletGrade == WeaponSize.Large)
                {
                    damage = 12;
                }
                return damage * DamageMultiplier;
            }
        }

        internal override SoundEffect Sound
        {
            get
            {
                // The large sound is chosen for every grade except Small.
                if (BulletGrade == WeaponSize.Small) return SoundContentManager.EnergyCycloneSmallSound;
                else return SoundContentManager.EnergyCycloneLargeSound;
            }
        }
        #endregion

        #region Special Abilities
        /// <summary>
        /// Static list shared by all Energy Cyclone bullets; it starts empty.
        /// </summary>
        internal static List<BulletAbility> BulletAbilityList = new List<BulletAbility>();
        #endregion
    }
}
