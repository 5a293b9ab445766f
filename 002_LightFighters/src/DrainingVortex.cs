/*
 * Defines a tracking, energy-leeching projectile whose speed, cost and damage are the same for
 * every size; the size only decides whether a texture is loaded.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace Light_Fighters
{
    class DrainingVortex : Bullet
    {
        #region Constructors

        internal DrainingVortex(WeaponSize size, Vector2 position, FaceDirection direction, bool isDistorted)
            : base(size, direction, Weapon.DrainingVortex, isDistorted)
        {

            LoadContent(size);
            SetDefaultPosition(position);
            // These two abilities are the same ones listed in the static BulletAbilityList.
            AbilityList.Add(BulletAbility.Tracking);
            AbilityList.Add(BulletAbility.EnergyLeech);
            ExplosionColor = Color.FromNonPremultiplied(0, 176, 255, 255);
        }

        #endregion

        #region Methods

        #region Public

        internal void LoadContent(WeaponSize size)
        {

            // A texture is set only for the small size, while the animation is set for every size.
            if (size == WeaponSize.Small)
            {
                Texture = ProjectileContentManager.DrainingVortexTexture;
            }

            Animation = ProjectileContentManager.DrainingVortexAnimation;

        }

        #endregion

        #endregion

        #region Properties

        internal override float Velocity { get { return 15; } }

        /// <summary>
        /// It costs 12 energy whatever the size.
        /// </summary>
        internal override float RequiredEnergy { get { return 12; } }

        internal static string BulletTitle { get { return "Draining Vortex"; } }

        /// <summary>
        /// Damage is 2 times DamageMultiplier whatever the size, so a multiplier of 3 gives 6.
        /// </summary>
        internal override float Damage { get { return 2 * DamageMultiplier; } }

        internal override SoundEffect Sound { get { return SoundContentManager.DrainingVortexSound; } }

        #endregion

        internal static List<BulletAbility> BulletAbilityList = new List<BulletAbility>()
        {
            BulletAbility.Tracking,
            BulletAbility.EnergyLeech
        };
    }
}
