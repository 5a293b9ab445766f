/*
 * A projectile with two sizes. Small bullets get a still texture, a purple explosion and the small
 * sound. Every other size keeps whatever texture the base set and uses a blue explosion and the
 * large sound. Velocity, energy cost and damage are picked by BulletGrade on each read, and all
 * sizes share one animation.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace Light_Fighters
{
    class StaticBlaster : Bullet
    {
        #region Static Fields

        /// <summary>
        /// Empty, so this weapon adds no bullet abilities.
        /// </summary>
        internal static List<BulletAbility> BulletAbilityList = new List<BulletAbility>();

        #endregion

        #region Constructors


        internal StaticBlaster(WeaponSize size, Vector2 position, FaceDirection direction, bool isDistorted)
            : base(size, direction, Weapon.StaticBlaster, isDistorted)
        {
            LoadContent(size);
            SetDefaultPosition(position);

            // Only Small gets the purple explosion; Large and any other size get blue.
            if (size == WeaponSize.Small)
            {
                ExplosionColor = Color.FromNonPremultiplied(215, 0, 255, 255);
            }
            else
            {
                ExplosionColor = Color.FromNonPremultiplied(0, 176, 255, 255);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Only the Small size is given a texture here, while the animation is assigned for every
        /// size.
        /// </summary>
        internal void LoadContent(WeaponSize size)
        {
            if (size == WeaponSize.Small)
            {
                Texture = ProjectileContentManager.StaticBlasterTexture;
            }
            Animation = ProjectileContentManager.StaticBlasterAnimation;
        }

        #endregion

        #region Properties


        internal override float Velocity
        {
            get
            {
                float velocity;
                // Small moves at 14 and Large at 17. Any other size falls through to 13.
                switch (BulletGrade)
                {

                    case WeaponSize.Small:
                        velocity = 14;
                        break;
                    case WeaponSize.Large:
                        velocity = 17;
                        break;
                    default:
                        velocity = 13;
                        break;
                }
                return velocity;
            }
        }

        /// <summary>
        /// Small costs 8 and Large 14. Any other size costs 0.
        /// </summary>
        internal override float RequiredEnergy
        {
            get
            {
                int energyRequired = 0;

                if (BulletGrade == WeaponSize.Small)
                {
                    energyRequired = 8;
                }
                else if (BulletGrade == WeaponSize.Large)
                {
                    energyRequired = 14;
                }

                return energyRequired;
            }
        }

        internal new static string BulletTitle
        {
            get { return "Static Blaster"; }
        }

        internal override float Damage
        {
            get
            {
                // Sizes other than Small or Large deal 0. Large deals 11 × DamageMultiplier, so a
                // multiplier of 2 gives 22.
                int damage = 0;

                if (BulletGrade == WeaponSize.Small)
                {
                    damage = 6;
                }
                else if (BulletGrade == WeaponSize.Large)
                {
                    damage = 11;
                }
                return damage * DamageMultiplier;
            }
        }

        internal override SoundEffect Sound
        {
            get 
            { 
                // Every size that is not Small plays the large sound, including sizes whose damage
                // and energy fall to 0.
                if (BulletGrade == WeaponSize.Small)
                {
                    return SoundContentManager.StaticBlasterSound;
                }
                else
                {
                    return SoundContentManager.StaticBlasterLargeSound;
                }
            }
        }

        #endregion
    }
}
