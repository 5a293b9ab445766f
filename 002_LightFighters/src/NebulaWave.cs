/*
 * A projectile type that always uses one texture whatever its size. It adds Freezing to each
 * instance's own ability list and sets a fixed purple explosion colour. Velocity, energy cost and
 * sound are constants, and only Damage scales with the bullet's DamageMultiplier.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace Light_Fighters
{
    class NebulaWave : Bullet
    {
        /// <summary>
        /// This static list and the per-instance AbilityList add are separate, so changing the
        /// ability set means updating both.
        /// </summary>
        internal static List<BulletAbility> BulletAbilityList = new List<BulletAbility>() {BulletAbility.Freezing};
        
        internal NebulaWave(WeaponSize size, Vector2 position, FaceDirection direction, bool isDistorted)
            : base(size, direction, Weapon.NebulaWave, isDistorted)
        {
            LoadContent(size);
            AbilityList.Add(BulletAbility.Freezing);
            SetDefaultPosition(position);

            ExplosionColor = Color.FromNonPremultiplied(215, 0, 255, 255);
        }

        /// <summary>
        /// The size argument is ignored; every size gets the same texture and no animation is
        /// assigned here.
        /// </summary>
        internal void LoadContent(WeaponSize size)
        {
            Texture = ProjectileContentManager.NebulaWaveTexture;
        }

        internal override float Velocity
        {
            get
            {
                return 12;
            }
        }

        internal override float RequiredEnergy
        {
            get 
            {
                return 3;
            }
        }

        internal new static string BulletTitle
        {
            get { return "Nebula Wave"; }
        }

        internal override float Damage
        {
            get
            {
                // With DamageMultiplier at 2 this deals 3 damage.
                return 1.5f * DamageMultiplier;
            }
        }

        internal override SoundEffect Sound
        {
            get 
            { 
                return SoundContentManager.NebulaWaveSound;
            }
        }

    }
}
