/*
 * Defines a beam projectile that gives the Bullet base fixed values: speed 15, energy cost 3,
 * damage 1.5 scaled by DamageMultiplier, a shared texture and sound from the content managers, and
 * a green explosion tint.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace Light_Fighters
{
    class EmeraldBeam : Bullet
    {
        internal EmeraldBeam(WeaponSize size, Vector2 position, FaceDirection direction, Boolean isDistorted)
            : base(size, direction, Weapon.EmeraldBeam, isDistorted)
        {
            LoadContent(size);
            SetDefaultPosition(position);
            // Opaque, almost pure green (R 8, G 255, B 0).
            ExplosionColor = Color.FromNonPremultiplied(8, 255, 0, 255);
        }

        internal void LoadContent(WeaponSize size) { Texture = ProjectileContentManager.EmeraldBeamTexture; }

        internal override float Velocity { get { return 15f; } }

        internal override float RequiredEnergy { get { return 3; } }

        internal static String BulletTitle { get { return "Emerald Beam"; } }

        /// <summary>
        /// For example, a DamageMultiplier of 2 gives 3 damage.
        /// </summary>
        internal override float Damage { get { return 1.5f * DamageMultiplier; } }

        internal override SoundEffect Sound { get { return SoundContentManager.EmeraldBeamSound; } }

        /// <summary>
        /// Static, so every Emerald Beam shares this one list; it starts empty and nothing in this
        /// class adds to it.
        /// </summary>
        internal static List<BulletAbility> BulletAbilityList = new List<BulletAbility>();
    }
}
