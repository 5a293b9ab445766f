/*
 * Configures an energy explosion effect by filling the base ParticleSystem's tuning fields with
 * this effect's texture, ranges and draw order.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Light_Fighters
{
    class EnergyExplosionParticleSystem : ParticleSystem
    {
        #region Initialization Methods

        internal EnergyExplosionParticleSystem(GameMain game, int howManyEffects, WeaponSize wSize) : 
            base(game, howManyEffects)
        {
        }

        protected override void InitializeConstants()
        {
            textureFilename = "Images\\ParticleEffects\\BulletExplosion";

            minInitialSpeed = 40;
            maxInitialSpeed = 250;

            minAcceleration = 0;
            maxAcceleration = 0;

            minLifetime = 0.3f;
            maxLifetime = 0.5f;

            minScale = 0.2f;
            maxScale = 0.5f;

            // Each effect spawns 300 to 450 particles with lifetimes of 0.3 to 0.5; the zero
            // bounds leave them with no acceleration or rotation.
            minNumParticles = 300;
            maxNumParticles = 450;

            minRotationSpeed = 0;
            maxRotationSpeed = 0;

            blendState = BlendState.AlphaBlend;

            DrawOrder = 100;
        }
        #endregion
    }
}
