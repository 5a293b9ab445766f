/*
 * Defines a beam projectile with the same speed, energy cost and damage formula as the emerald
 * beam, differing in its texture, sound and title. Unlike that class it assigns no ExplosionColor
 * here.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Light_Fighters
{
    class PlasmaBeam : Bullet
    {
        #region Initialization
        internal PlasmaBeam(WeaponSize size, Vector2 position, FaceDirection direction, Boolean isDistorted)
            : base(size, direction, Weapon.PlasmaBeam, isDistorted)
        {
            LoadContent(size);
            SetDefaultPosition(position);
        }

        /// <summary>
        /// One texture serves every WeaponSize.
        /// </summary>
        internal void LoadContent(WeaponSize size) { Texture = ProjectileContentManager.PlasmaBeamTexture; }
        #endregion

        #region Properties
        internal override float Velocity { get { return 15f; } }

        internal override float RequiredEnergy { get { return 3; } }

        internal static String BulletTitle { get { return "Plasma Beam"; } }

        /// <summary>
        /// Base damage is 1.5, scaled by DamageMultiplier.
        /// </summary>
        internal override float Damage { get { return 1.5f * DamageMultiplier; } }

        internal override Microsoft.Xna.Framework.Audio.SoundEffect Sound { get { return SoundContentManager.PlasmaBeamSound; } }

        /// <summary>
        /// Static, so every Plasma Beam shares this one list; it starts empty and nothing in this
        /// class adds to it.
        /// </summary>
        internal static List<BulletAbility> BulletAbilityList = new List<BulletAbility>();
        #endregion
    }
}
