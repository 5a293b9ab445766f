/*
 * Configures a large energy explosion particle effect by filling in the base ParticleSystem's
 * tuning values; the base class uses them when it runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Light_Fighters
{
    class EnergyExplosionLargeParticleSystem : ParticleSystem
    {
        internal EnergyExplosionLargeParticleSystem(GameMain game, int howManyEffects)
            : base(game, howManyEffects)
        { }

        protected override void InitializeConstants()
        {
            // Asset name relative to the content root, without extension.
            textureFilename = @"Images\ParticleEffects\energyExplosionLarge";
            minInitialSpeed = 800;
            maxInitialSpeed = 850;
            minAcceleration = -850;
            maxAcceleration = -900;
            // Equal bounds give every particle a fixed three-second life.
            minLifetime = 3f;
            maxLifetime = 3f;
            minScale = .3f;
            maxScale = 1.0f;
            // Each effect spawns between 75 and 100 particles.
            minNumParticles = 75;
            maxNumParticles = 100;
            minRotationSpeed = MathHelper.PiOver4;
            maxRotationSpeed = -MathHelper.PiOver4;
            blendState = BlendState.AlphaBlend;
            DrawOrder = 100;
        }
    }
}
