/*
 * Sets up the explosion effect for a destroyed asteroid: the constructor picks a texture by
 * asteroid size, and the InitializeConstants override supplies the speed, acceleration, lifetime,
 * scale, particle-count and rotation ranges used by the base ParticleSystem.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Light_Fighters
{
    class AsteroidExplosionParticleSystem : ParticleSystem
    {
        AsteroidSize m_Size;

        internal AsteroidExplosionParticleSystem(GameMain game, int howManyEffects, AsteroidSize size)
            : base(game, howManyEffects)
        {
            // Large asteroids get their own texture, while Small and Medium share one; any other
            // size leaves textureFilename untouched by this constructor.
            if (size == AsteroidSize.Large)
            {
                textureFilename = "Images\\ParticleEffects\\asteroidExplosionLarge";
            }
            else if (size == AsteroidSize.Small || size == AsteroidSize.Medium)
            {
                textureFilename = "Images\\ParticleEffects\\asteroidExplosion";
            }

            Size = size;
        }

        protected override void InitializeConstants()
        {
            minInitialSpeed = 20;
            maxInitialSpeed = 50;

            minAcceleration = -2;
            maxAcceleration = -3;

            minLifetime = 1f;
            maxLifetime = 2f;

            minScale = 1f;
            maxScale = 2f;

            minNumParticles = 5;
            maxNumParticles = 10;

            minRotationSpeed = -MathHelper.PiOver4;
            maxRotationSpeed = MathHelper.PiOver4;

            blendState = BlendState.AlphaBlend;

            DrawOrder = 100;
        }

        internal AsteroidSize Size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }
    }
}
