/*
 * Defines a projectile whose constructor loads its graphics, places it and sets a red explosion
 * color. Its properties derive speed, energy cost, damage and sound from the size given to the
 * base class.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace Light_Fighters
{
    class CrimsonBolt : Bullet
    {

        #region Constructors

        internal CrimsonBolt(WeaponSize size, Vector2 position, FaceDirection direction, bool isDistorted)
            : base(size, direction, Weapon.CrimsonBolt, isDistorted)
        {

            LoadContent(size);
            SetDefaultPosition(position);

            ExplosionColor = Color.FromNonPremultiplied(255, 0, 0, 255);

        }

        #endregion

        #region Methods

        #region Public

        internal void LoadContent(WeaponSize size)
        {

            // Only a small bolt gets a texture here, while every size gets the shared animation.
            if (size == WeaponSize.Small)
            {
                Texture = ProjectileContentManager.CrimsonLaserTexture;
            }

            Animation = ProjectileContentManager.CrimsonLaserAnimation;

        }

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Small and any unlisted size move at 15, and large at 20.
        /// </summary>
        internal override float Velocity { get { return BulletGrade == WeaponSize.Small ? 15 : BulletGrade == WeaponSize.Large ? 20 : 15; } }

        internal override float RequiredEnergy { get { return BulletGrade == WeaponSize.Small ? 7 : BulletGrade == WeaponSize.Large ? 13 : 0; } }

        internal static string BulletTitle { get { return "Crimson Bolt"; } }

        /// <summary>
        /// Small deals 5 and large 10, each times DamageMultiplier, so a large bolt with multiplier
        /// 1.5 deals 15; other sizes deal 0.
        /// </summary>
        internal override float Damage { get { return BulletGrade == WeaponSize.Small ? 5 * DamageMultiplier : BulletGrade == WeaponSize.Large ? 10 * DamageMultiplier : 0; } }

        internal override SoundEffect Sound
        {
            get
            {
                if (BulletGrade == WeaponSize.Small)
                    return SoundContentManager.CrimsonLaserSmallSound;
                else
                    return SoundContentManager.CrimsonLaserLargeSound;
            }
        }

        #endregion

        /// <summary>
        /// This list is left empty, and the constructor adds nothing to AbilityList, so this bolt
        /// carries no special ability.
        /// </summary>
        internal static List<BulletAbility> BulletAbilityList = new List<BulletAbility>();
    }
}
