/*
 * Defines a freezing projectile that picks a small or large texture by size, and through its
 * properties a speed, energy cost, damage and sound for that size.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace Light_Fighters
{
    class IceBlast : Bullet
    {
        #region Constructors

        internal IceBlast(WeaponSize size, Vector2 position, FaceDirection direction, bool isDistorted)
            : base(size, direction, Weapon.IceBlast, isDistorted)
        {

            LoadContent(size);
            // Freezing is the only ability added, matching the static list at the end of the
            // class.
            AbilityList.Add(BulletAbility.Freezing);
            SetDefaultPosition(position);
            ExplosionColor = Color.FromNonPremultiplied(0, 176, 255, 255);
        }

        #endregion

        #region Methods

        #region Public

        internal void LoadContent(WeaponSize size)
        {

            // Any size other than small loads the large texture; no animation is assigned.
            if (size == WeaponSize.Small)
            {
                Texture = ProjectileContentManager.IceBlastSmallTexture;
            }
            else
            {
                Texture = ProjectileContentManager.IceBlastLargeTexture;
            }

        }

        #endregion

        #endregion

        #region Properties

        internal override float Velocity { get { return BulletGrade == WeaponSize.Small ? 15 : BulletGrade == WeaponSize.Large ? 20 : 15; } }

        /// <summary>
        /// Small costs 8, large 16, and any other size 0.
        /// </summary>
        internal override float RequiredEnergy { get { return BulletGrade == WeaponSize.Small ? 8 : BulletGrade == WeaponSize.Large ? 16 : 0; } }

        internal static string BulletTitle { get { return "Ice Blast"; } }

        /// <summary>
        /// Small deals 5 and large 10, times DamageMultiplier; a large blast at multiplier 2 deals
        /// 20.
        /// </summary>
        internal override float Damage { get { return BulletGrade == WeaponSize.Small ? 5 * DamageMultiplier : BulletGrade == WeaponSize.Large ? 10 * DamageMultiplier : 0; } }

        internal override SoundEffect Sound
        {
            get
            {
                // Any size other than small plays the large sound.
                if (BulletGrade == WeaponSize.Small)
                    return SoundContentManager.IceBlastSmallSound;
                else
                    return SoundContentManager.IceBlastLargeSound;
            }
        }

        #endregion

        internal static List<BulletAbility> BulletAbilityList = new List<BulletAbility>()
        {
            BulletAbility.Freezing
        };
    }
}
