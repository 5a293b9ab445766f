/*
 * Supplies the tuning values for a particle effect; the base system calls InitializeConstants from
 * Initialize, before it sizes the pool from maxNumParticles and loads the texture named here.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Light_Fighters
{
    class PowerUpParticleSystem : ParticleSystem
    {
        #region Constructors

        internal PowerUpParticleSystem(GameMain game, int howManyEffects)
            : base(game, howManyEffects)
        {
        }

        #endregion Constructors

        #region Methods

        protected override void InitializeConstants()
        {
            textureFilename = @"Images\ParticleEffects\AsteroidDamage";

            minInitialSpeed = 250f;
            maxInitialSpeed = 350f;

            minAcceleration = 10;
            maxAcceleration = 20;

            minLifetime = 0.5f;
            maxLifetime = 0.9f;

            minScale = 0.2f;
            maxScale = 0.5f;

            // The pool holds howManyEffects times 450 particles, and each burst takes Next(300,
            // 450), so 300 to 449, fewer when the pool runs short.
            minNumParticles = 300;
            maxNumParticles = 450;

            // A zero range means these particles never rotate.
            minRotationSpeed = 0f;
            maxRotationSpeed = 0f;

            blendState = BlendState.AlphaBlend;
            DrawOrder = AlphaBlendDrawOrder;
        }

        #endregion Methods

    }
}
