/*
 * Holds the game's sound effects as static fields and fills them in one LoadContent call, so
 * weapons, power-ups and explosions read shared SoundEffect instances instead of loading their
 * own. Every field is null until LoadContent has run, so the emerald beam's Sound property returns
 * null if read earlier. Six names have a Small and a Large sound, and six others have a single
 * sound.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace Light_Fighters
{
    static class SoundContentManager
    {
        #region  Declaration
        #region Sound Effects

        internal static SoundEffect CrimsonLaserSmallSound;
        internal static SoundEffect CrimsonLaserLargeSound;

        /// <summary>
        /// Unlike its neighbours, the small variant's field has no Small suffix; it is loaded from
        /// the StaticBlasterSmall asset.
        /// </summary>
        internal static SoundEffect StaticBlasterSound;
        internal static SoundEffect StaticBlasterLargeSound;

        internal static SoundEffect PulseCannonSmallSound;
        internal static SoundEffect PulseCannonLargeSound;

        internal static SoundEffect IceBlastSmallSound;
        internal static SoundEffect IceBlastLargeSound;

        internal static SoundEffect PlasmaBeamSound;
        internal static SoundEffect EmeraldBeamSound;
        internal static SoundEffect NebulaWaveSound;
        internal static SoundEffect VampireRingSound;
        internal static SoundEffect NanoOrbSound;

        internal static SoundEffect CorrosiveAcidSmallSound;
        internal static SoundEffect CorrosiveAcidLargeSound;

        internal static SoundEffect EnergyCycloneSmallSound;
        internal static SoundEffect EnergyCycloneLargeSound;
        internal static SoundEffect DrainingVortexSound;

        internal static SoundEffect PowerPowerUpSound;
        internal static SoundEffect EnergyPowerUpSound;
        internal static SoundEffect HealthPowerUpSound;
        internal static SoundEffect BombPowerUpSound;

        internal static SoundEffect MineExplosionSound;
        internal static SoundEffect FighterExplosionSound;
        internal static SoundEffect AsteroidExplosionSound;
        #endregion
        #endregion

        /// <summary>
        /// ContentManager.Load caches by asset name, so calling this again with the same manager
        /// returns the already loaded instances; a missing or misnamed asset throws
        /// ContentLoadException and leaves the fields after it unassigned.
        /// </summary>
        internal static void LoadContent(ContentManager content)
        {
            // Asset names are relative to the content root and carry no file extension.
            CrimsonLaserSmallSound = content.Load<SoundEffect>(@"SoundEffects/CrimsonLaserSmall");
            CrimsonLaserLargeSound = content.Load<SoundEffect>(@"SoundEffects/CrimsonLaserLarge");

            StaticBlasterSound = content.Load<SoundEffect>(@"SoundEffects/StaticBlasterSmall");
            StaticBlasterLargeSound = content.Load<SoundEffect>(@"SoundEffects/StaticBlasterLarge");

            PulseCannonSmallSound = content.Load<SoundEffect>(@"SoundEffects/PulseCannonSmall");
            PulseCannonLargeSound = content.Load<SoundEffect>(@"SoundEffects/PulseCannonLarge");

            IceBlastSmallSound = content.Load<SoundEffect>(@"SoundEffects/IceBlastSmall");
            IceBlastLargeSound = content.Load<SoundEffect>(@"SoundEffects/IceBlastLarge");

            // Plasma Beam and Emerald Beam have one sound each, and their Sound properties return
            // it whatever the bullet's size.
            PlasmaBeamSound = content.Load<SoundEffect>(@"SoundEffects/PlasmaBeam");
            EmeraldBeamSound = content.Load<SoundEffect>(@"SoundEffects/EmeraldBeam");
            NebulaWaveSound = content.Load<SoundEffect>(@"SoundEffects/NebulaWave");
            VampireRingSound = content.Load<SoundEffect>(@"SoundEffects/VampireRing");
            NanoOrbSound = content.Load<SoundEffect>(@"SoundEffects/NanoOrb");

            CorrosiveAcidSmallSound = content.Load<SoundEffect>(@"SoundEffects/CorrosiveAcidSmall");
            CorrosiveAcidLargeSound = content.Load<SoundEffect>(@"SoundEffects/CorrosiveAcidLarge");

            EnergyCycloneSmallSound = content.Load<SoundEffect>(@"SoundEffects/EnergyCycloneSmall");
            EnergyCycloneLargeSound = content.Load<SoundEffect>(@"SoundEffects/EnergyCycloneLarge");
            DrainingVortexSound = content.Load<SoundEffect>(@"SoundEffects/DrainingVortex");

            //Power up sounds
            PowerPowerUpSound = content.Load<SoundEffect>(@"SoundEffects/Power");
            // Health is loaded before Energy, though declared after it; each assignment stands
            // alone, so the order has no effect.
            HealthPowerUpSound = content.Load<SoundEffect>(@"SoundEffects/Health");
            EnergyPowerUpSound = content.Load<SoundEffect>(@"SoundEffects/Energy");
            BombPowerUpSound = content.Load<SoundEffect>(@"SoundEffects/Bomb");

            //Explosion sounds
            MineExplosionSound = content.Load<SoundEffect>(@"SoundEffects/MineExplosion");
            FighterExplosionSound = content.Load<SoundEffect>(@"SoundEffects/FighterExplosion");
            AsteroidExplosionSound = content.Load<SoundEffect>(@"SoundEffects/AsteroidExplosion");
        }
    }
}
