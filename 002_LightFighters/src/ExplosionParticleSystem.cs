namespace Light_Fighters
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Media;

    /// <summary>
    /// Controls the explosion effects drawn when a bullet 
    /// collides with a turret or another bullet.
    /// </summary>
    class ExplosionParticleSystem : ParticleSystem
    {
        internal ExplosionParticleSystem(GameMain game, int howManyEffects)
            : base(game, howManyEffects)
        {
        }

        protected override void InitializeConstants()
        {
            textureFilename = "Images\\ParticleEffects\\explosion";

            minInitialSpeed = 150;
            maxInitialSpeed = 600;

            // Left at zero because InitializeParticle replaces each particle's acceleration after
            // the base setup.
            minAcceleration = 0.0f;
            maxAcceleration = 0.0f;

            minLifetime = 0.5f;
            maxLifetime = 1.0f;

            minScale = 0.3f;
            maxScale = 1.0f;

            minNumParticles = 100;
            maxNumParticles = 125;

            // Particles spin either way, at up to PiOver4 in magnitude.
            minRotationSpeed = -MathHelper.PiOver4;
            maxRotationSpeed = MathHelper.PiOver4;

            // Additive blending makes overlapping particles brighten toward white instead of
            // covering each other.
            blendState = BlendState.Additive;

            // Draws with order 200, relative to other drawable components.
            DrawOrder = 200;
        }

        /// <summary>
        /// Note that for this effect, the particles acceleration depends on 
        /// the initial velocity, so we'll just work out an acceleration for each 
        /// particle and set it here after the base initialization is called.
        /// </summary>
        protected override void InitializeParticle(Particle p, Vector2 where)
        {
            base.InitializeParticle(p, where);
            // Slows each particle evenly to rest at the end of its life. For example, speed 600
            // with lifetime 1.0 gives acceleration -600, and lifetime 0.5 gives -1200. The
            // lifetime is never below 0.5, so this never divides by zero.
            p.Acceleration = -p.Velocity / p.Lifetime;
        }
    }   // end of ExplosionParticleSystem class
}
