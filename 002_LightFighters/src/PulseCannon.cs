/*
 * Defines the Pulse Cannon shot as a Bullet whose stats depend on its WeaponSize grade. The
 * constructor passes size, direction and the PulseCannon weapon to the base, then picks a texture,
 * sets the position and, for Small shots, an explosion color. The overridden properties read
 * BulletGrade to return speed, energy cost, scaled damage and sound.
 */
namespace Light_Fighters
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Graphics;

    /// <summary>
    /// Represents a shot fired from a Pulse Cannon weapon.
    /// </summary>
    class PulseCannon : Bullet
    {
        internal PulseCannon(WeaponSize size, Vector2 position, FaceDirection direction, bool isDistorted)
            : base(size, direction, Weapon.PulseCannon, isDistorted)
        {
            LoadContent(size);
            SetDefaultPosition(position);

            // Only Small shots set their own explosion color; Large keeps whatever color the base
            // provides.
            if (size == WeaponSize.Small)
            {
                ExplosionColor = new Color(215, 0, 255);
            }
        }

        /// <summary>
        /// Any size other than Small, not just Large, gets the large laser texture from the shared
        /// ProjectileContentManager.
        /// </summary>
        internal void LoadContent(WeaponSize size)
        {
            if (size == WeaponSize.Small)
            {
                Texture = ProjectileContentManager.GeminiLaserTextureSmall;
            }
            else
            {
                Texture = ProjectileContentManager.GeminiLaserTextureLarge;
            }
        }

        #region Bullet Overrides - Velocity, RequiredEnergy, BulletTitle, Damage, Sound

        internal override float Velocity
        {
            get
            {
                // For example, Small moves at 13 and Large at 18; any other grade, such as a value
                // cast from an unlisted number, falls back to 6.
                switch (BulletGrade)
                {
                    case WeaponSize.Small:
                        return 13.0f;
                    case WeaponSize.Large:
                        return 18.0f;
                    default:
                        return 6.0f;
                }
            }
        }

        internal override float RequiredEnergy
        {
            get
            {
                // Starts at 0, so a grade that is neither Small nor Large costs no energy; the int
                // result is widened to float on return.
                int required = 0;

                if (BulletGrade == WeaponSize.Small)
                {
                    required = 8;
                }
                else if (BulletGrade == WeaponSize.Large)
                {
                    required = 14;
                }

                return required;
            }
        }

        /// <summary>
        /// Static, so the title can be read without creating a shot.
        /// </summary>
        internal static String BulletTitle { get { return "Pulse Cannon"; } }

        internal override float Damage
        {
            get
            {
                int damage = 0;

                if (BulletGrade == WeaponSize.Small)
                {
                    damage = 5;
                }
                else if (BulletGrade == WeaponSize.Large)
                {
                    damage = 10;
                }

                // The base value is scaled by DamageMultiplier. For example, Large with a
                // multiplier of 1.5 gives 10 * 1.5 = 15; an unknown grade always gives 0.
                return damage * DamageMultiplier;
            }
        }

        internal override SoundEffect Sound
        {
            get
            {
                // Any grade other than Small gets the large sound.
                if (BulletGrade == WeaponSize.Small)
                    return SoundContentManager.PulseCannonSmallSound;
                else
                    return SoundContentManager.PulseCannonLargeSound;
            }
        }

        #endregion

        /// <summary>
        /// Static, so one list is shared by every PulseCannon rather than held per shot; it starts
        /// empty.
        /// </summary>
        internal static List<BulletAbility> BulletAbilityList = new List<BulletAbility>();
    }
}
