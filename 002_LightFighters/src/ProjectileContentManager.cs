/*
 * Holds the textures and animations for projectiles as static fields, shared by all code that
 * reads them. LoadContent fills them from the content pipeline and must run before any field is
 * read. Until then every field is null. Some weapons have only a plain texture and others only an
 * animation, so several fields are set to null on purpose. Code reading DrainingVortexTexture or
 * the EmeraldBeam, NanoOrb, NebulaWave, PlasmaBeam or VampireRing animations must handle null.
 * Calling LoadContent again assigns every field afresh from the given ContentManager.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Light_Fighters
{
    static class ProjectileContentManager
    {
        internal static Texture2D CorrosiveAcidTexture;
        internal static Texture2D CrimsonLaserTexture;
        internal static Texture2D DrainingVortexTexture;
        internal static Texture2D EmeraldBeamTexture;
        internal static Texture2D GeminiLaserTextureSmall;
        internal static Texture2D GeminiLaserTextureLarge;
        internal static Texture2D IceBlastSmallTexture;
        internal static Texture2D IceBlastLargeTexture;
        internal static Texture2D NanoOrbTexture;
        internal static Texture2D NebulaWaveTexture;
        internal static Texture2D PlasmaBeamTexture;
        internal static Texture2D StaticBlasterTexture;
        internal static Texture2D VampireRingTexture;


        internal static Animation CorrosiveAcidAnimation;
        internal static Animation CrimsonLaserAnimation;
        internal static Animation DrainingVortexAnimation;
        internal static Animation EmeraldBeamAnimation;
        internal static Animation EnergyCycloneAnimationLarge;
        internal static Animation EnergyCycloneAnimationSmall;
        internal static Animation NanoOrbAnimation;
        internal static Animation NebulaWaveAnimation;
        
        internal static Animation PlasmaBeamAnimation;
        internal static Animation StaticBlasterAnimation;
        internal static Animation VampireRingAnimation;

        internal static void LoadContent(ContentManager content)
        {
            //Textures
            CorrosiveAcidTexture = content.Load<Texture2D>(@"Images\Bullets\CorrosiveAcid\CorrosiveAcidSmall");
            // Asset paths are relative to the content root and use backslash separators.
            CrimsonLaserTexture = content.Load<Texture2D>(@"Images\Bullets\CrimsonLaser\CrimsonLaserSmall");
            // DrainingVortex is only animated, so it has no plain texture.
            DrainingVortexTexture = null;
            EmeraldBeamTexture = content.Load<Texture2D>(@"Images\Bullets\EmeraldBeam\EmeraldBeam");
            GeminiLaserTextureSmall = content.Load<Texture2D>(@"Images\Bullets\GeminiLaser\GeminiLaserSmall");
            // The large Gemini texture is loaded from the asset named Medium.
            GeminiLaserTextureLarge = content.Load<Texture2D>(@"Images\Bullets\GeminiLaser\GeminiLaserMedium");
            IceBlastSmallTexture = content.Load<Texture2D>(@"Images\Bullets\IceBlast\iceBlastSmall");
            IceBlastLargeTexture = content.Load<Texture2D>(@"Images\Bullets\IceBlast\IceBlastLarge");
            NanoOrbTexture = content.Load<Texture2D>(@"Images\Bullets\NanoOrb\NanoOrb");
            NebulaWaveTexture = content.Load<Texture2D>(@"Images\Bullets\NebulaWave\NebulaWave");
            PlasmaBeamTexture = content.Load<Texture2D>(@"Images\Bullets\PlasmaBeam\PlasmaBeam");
            StaticBlasterTexture = content.Load<Texture2D>(@"Images\Bullets\StaticBlaster\StaticBlasterSmall");
            VampireRingTexture = content.Load<Texture2D>(@"Images\Bullets\VampireRing\VampireRing");

            //Animations
            CorrosiveAcidAnimation = new Animation(content.Load<Texture2D>(@"Images\Bullets\CorrosiveAcid\CorrosiveAcidMedium"), 0.05f, true, 40, 20);
            CrimsonLaserAnimation = new Animation(content.Load<Texture2D>(@"Images\Bullets\CrimsonLaser\CrimsonLaserLarge"), 0.05f, true, 35, 29);
            DrainingVortexAnimation = new Animation(content.Load<Texture2D>(@"Images\Bullets\DrainingVortex\DrainingVortex"), 0.05f, true, 25, 25);
            // These weapons have only a plain texture, so their animation stays null.
            EmeraldBeamAnimation = null;
            EnergyCycloneAnimationLarge = new Animation(content.Load<Texture2D>(@"Images\Bullets\EnergyCyclone\EnergyCycloneLarge"), 0.05f, true, 25, 25);
            EnergyCycloneAnimationSmall = new Animation(content.Load<Texture2D>(@"Images\Bullets\EnergyCyclone\EnergyCycloneSmall"), 0.05f, true, 25, 25);
            NanoOrbAnimation = null;
            NebulaWaveAnimation = null;
            PlasmaBeamAnimation = null;
            // StaticBlaster is the only animation built with 0.08f instead of 0.05f.
            StaticBlasterAnimation = new Animation(content.Load<Texture2D>(@"Images\Bullets\StaticBlaster\StaticBlasterMedium"), 0.08f, true, 35, 35);
            VampireRingAnimation = null;
        }
    }
}
