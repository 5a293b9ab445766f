/*
 * Defines the Corrosive Acid projectile as a Bullet whose numbers depend on its WeaponSize grade.
 * The constructor passes the grade to the base class, picks shared art from
 * ProjectileContentManager, places the bullet and sets a green explosion color. The property
 * overrides then give speed, energy cost, damage and sound for Small and Large. Other grades fall
 * back to fixed defaults.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework;

namespace Light_Fighters
{
    class CorrosiveAcid : Bullet
    {
        #region Constructor
        internal CorrosiveAcid(WeaponSize size, Vector2 position, FaceDirection direction, bool isDistorted)
            : base(size, direction, Weapon.CorrosiveAcid, isDistorted)
        {
            // Only the Small grade gets a static texture here, while every grade gets the shared
            // animation.
            LoadContent(size);
            SetDefaultPosition(position);
            // Fully opaque color made of green with a trace of red.
            ExplosionColor = Color.FromNonPremultiplied(8, 255, 0, 255);
        }

        internal void LoadContent(WeaponSize size)
        {
            if (size == WeaponSize.Small)
            {
                Texture = ProjectileContentManager.CorrosiveAcidTexture;
            }
            Animation = ProjectileContentManager.CorrosiveAcidAnimation;
        }
        #endregion

        #region Properties
        internal override float Velocity
        {
            get
            {
                // Any grade other than Small or Large moves at 5.
                switch (BulletGrade)
                {
                    case (WeaponSize.Small):
                        return 14f;
                    case (WeaponSize.Large):
                        return 17f;
                    default:
                        return 5f;
                }
            }
        }

        internal override float RequiredEnergy
        {
            get
            {
                // Starts at 0, so any grade other than Small or Large costs no energy.
                int energyRequired = 0;
                if (BulletGrade == WeaponSize.Small)
                {
                    energyRequired = 10;
                }
                else if (BulletGrade == WeaponSize.Large)
                {
                    energyRequired = 15;
                }
                return energyRequired;
            }
        }

        internal static string BulletTitle
        {
            get { return "Corrosive Acid"; }
        }

        internal override float Damage
        {
            get 
            {
                // Damage is the base value for the grade scaled by the inherited DamageMultiplier,
                // e.g. a Large bullet with a multiplier of 2 deals 12 × 2 = 24. Other grades deal
                // 0.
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
                // Any grade that is not Small plays the large sound.
                if (BulletGrade == WeaponSize.Small) return SoundContentManager.CorrosiveAcidSmallSound;
                else return SoundContentManager.CorrosiveAcidLargeSound;
            }
        }
        #endregion

        #region Special Abilities
        /// <summary>
        /// Static, so one list is shared by every Corrosive Acid bullet; it starts empty.
        /// </summary>
        internal static List<BulletAbility> BulletAbilityList = new List<BulletAbility>();
        #endregion
    }
}
