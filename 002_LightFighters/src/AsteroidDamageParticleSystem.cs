using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Light_Fighters
{
    //A variant of the particle system for damage effect sequences
    class AsteroidDamageParticleSystem : ParticleSystem
    {

        #region Constructors

        /// <summary>
        /// The count sets how many effects can run at once; it is passed to the base class.
        /// </summary>
        internal AsteroidDamageParticleSystem(GameMain game, int howManyEffects)
            : base(game, howManyEffects) { }
        #endregion

        #region Initialize

        /// Set the properties of the variation particle system using the base constructor
        protected override void InitializeConstants()
        {
            // Content path relative to the content root, without an extension.
            textureFilename = "Images\\ParticleEffects\\AsteroidDamage";

            minInitialSpeed = 20;
            maxInitialSpeed = 50;

            // Both values are negative, so particles slow down; min is larger than max here.
            minAcceleration = -2;
            maxAcceleration = -3;

            minLifetime = 1f;
            maxLifetime = 2.5f;

            minScale = 1.0f;
            maxScale = 2.0f;

            minNumParticles = 10;
            maxNumParticles = 20;

            // Spin ranges up to 45 degrees per second in either direction.
            minRotationSpeed = -MathHelper.PiOver4;
            maxRotationSpeed = MathHelper.PiOver4;

            blendState = BlendState.AlphaBlend;

            // A high draw order makes it draw after lower-ordered components.
            DrawOrder = 100;
        }

        #endregion

    }
}
