/*
 * Static store of the shared textures and animations used for power-ups, mines, health and energy
 * bars, background objects, alerts, overlays and menu icons. LoadContent fills every field from
 * the given ContentManager and must run before any of them are read. Animated assets are wrapped
 * in Animation objects that carry a per-frame time, a loop flag and a frame size. Their frame
 * count then comes from the texture width divided by that frame width.
 */
using System;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Light_Fighters
{
    static class MiscObjectContentManager
    {
        #region MiscObject Animation Textures

        // PowerUps
        internal static Animation EnergyAnimation;
        /// <summary>
        /// The power-up animations all use 50×50 frames and loop. They differ only in texture and
        /// frame time.
        /// </summary>
        internal static Animation HealthAnimation;
        internal static Animation PowerAnimation;
        internal static Animation BombAnimation;

        // Animated MineTop
        internal static Texture2D MineBottomTexture;
        /// <summary>
        /// Drawn with MineBottomTexture as a static base under it.
        /// </summary>
        internal static Animation MineTopAnimation;

        // Objects
        internal static Texture2D HealthBar;
        /// <summary>
        /// The icons below are plain textures with no frame data, unlike the Animation fields.
        /// </summary>
        internal static Texture2D SpeedIcon;
        internal static Texture2D AbsorbIcon;
        internal static Texture2D Reflect;
        internal static Texture2D DistortIcon;
        internal static Texture2D FreezeIcon;
        internal static Texture2D HealthLeechIcon;
        internal static Texture2D EnergyLeechIcon;
        internal static Texture2D TrackingIcon;
        internal static Texture2D HealthChunkTopTexture;
        internal static Texture2D HealthChunkBottomTexture;
        internal static Texture2D HealthChunkTexture;
        internal static Texture2D EnergyBarTexture;
        internal static Texture2D NebulaBlue;
        internal static Texture2D NebulaPink;
        internal static Texture2D Sun;
        internal static Texture2D Planet;

        // Speaker Array
        internal static Animation SpeakerOff;
        /// <summary>
        /// SpeakerAnimation and SpeakerOff share the same 25×18 frame size, so the two can be
        /// swapped in place.
        /// </summary>
        internal static Animation SpeakerAnimation;

        // Alerts
        internal static Texture2D AlertSmall;
        /// <summary>
        /// Alert and overlay textures are loaded as single still images.
        /// </summary>
        internal static Texture2D AlertLarge;
        internal static Texture2D GalaxyRadio;
        internal static Texture2D TeamDefense;
        internal static Texture2D FeatureLocked;
        internal static Texture2D SignOutDetected;
        internal static Texture2D PurchaseAccessDenied;

        // Logos
        internal static Texture2D MainLogo;

        //Overlay
        internal static Texture2D DangerOverlay;
        internal static Texture2D FlashOverlay;

        // "Checkmark" / notifier
        internal static Texture2D Checkmark;

        // FighterLocked icon
        internal static Texture2D FighertLocked;

        // Award texture
        internal static Texture2D Award;

        #endregion

        #region Methods

        internal static void LoadContent(ContentManager content)
        {
            // Animation for the various PowerUps
            EnergyAnimation = new Animation(content.Load<Texture2D>(@"Images\PowerUps\Energy\EnergyAnimation"), 0.07f, true, 50, 50);
            // With a 0.07-second frame time, a 500-pixel-wide strip would hold 10 frames of 50
            // pixels, so one loop lasts 0.7 seconds.
            HealthAnimation = new Animation(content.Load<Texture2D>(@"Images\PowerUps\Health\HealthAnimation"), 0.07f, true, 50, 50);
            // Power and bomb use 0.09 seconds per frame, so they cycle slower than energy and
            // health.
            PowerAnimation = new Animation(content.Load<Texture2D>(@"Images\PowerUps\Power\PowerAnimation"), 0.09f, true, 50, 50);
            BombAnimation = new Animation(content.Load<Texture2D>(@"Images\PowerUps\Bomb\BombPowerUp"), 0.09f, true, 50, 50);

            //Speaker Animation
            SpeakerAnimation = new Animation(content.Load<Texture2D>(@"Images\Misc\SpeakerAnimation"), 0.5f, true, 25, 18);
            // SpeakerOff is the only non-looping animation here. Its frame time matches the
            // playing speaker's 0.5 seconds.
            SpeakerOff = new Animation(content.Load<Texture2D>(@"Images\Misc\SpeakersOff"), 0.5f, false, 25, 18);

            //Animated Mines
            MineBottomTexture = content.Load<Texture2D>(@"Images\Mine\Mine");
            // Mine top frames are 30×30, smaller than the 50×50 power-up frames.
            MineTopAnimation = new Animation(content.Load<Texture2D>(@"Images\Mine\MineTopAnimation"), 0.07f, true, 30, 30);

            // Power Up Icons
            HealthBar = content.Load<Texture2D>(@"Images\NonGlow\Health\HealthBar");
            // These icons sit under PowerUpIcons, while the bullet ability icons below come from a
            // separate folder.
            SpeedIcon = content.Load<Texture2D>(@"Images\PowerUpIcons\Speed");
            AbsorbIcon = content.Load<Texture2D>(@"Images\PowerUpIcons\Absorb");
            Reflect = content.Load<Texture2D>(@"Images\PowerUpIcons\Reflect");
            DistortIcon = content.Load<Texture2D>(@"Images\PowerUpIcons\Distort");

            // Bullet Ability icons
            FreezeIcon = content.Load<Texture2D>(@"Images\BulletAbilityIcon\Freeze");
            EnergyLeechIcon = content.Load<Texture2D>(@"Images\BulletAbilityIcon\EnergyLeech");
            HealthLeechIcon = content.Load<Texture2D>(@"Images\BulletAbilityIcon\HealthLeech");
            TrackingIcon = content.Load<Texture2D>(@"Images\BulletAbilityIcon\Tracking");

            // The health bar is built from separate top, bottom and middle chunk textures, loaded
            // alongside the full HealthBar.
            HealthChunkTopTexture = content.Load<Texture2D>(@"Images\NonGlow\Health\HealthBarChunkTop");
            HealthChunkBottomTexture = content.Load<Texture2D>(@"Images\NonGlow\Health\HealthBarChunkBottom");
            HealthChunkTexture = content.Load<Texture2D>(@"Images\NonGlow\Health\HealthBarChunk");
            EnergyBarTexture = content.Load<Texture2D>(@"Images\NonGlow\Energy\EnergyBar");

            // Background scenery objects share the Space folder.
            Sun = content.Load<Texture2D>(@"Images\Background\Space\Sun");
            NebulaBlue = content.Load<Texture2D>(@"Images\Background\Space\NebulaBlue");
            NebulaPink = content.Load<Texture2D>(@"Images\Background\Space\NebulaPink");
            Planet = content.Load<Texture2D>(@"Images\Background\Space\Planet");

            //Alerts
            AlertSmall = content.Load<Texture2D>(@"Images\NonGlow\Alerts\AlertOverlaySmall");
            // All alert images come from one folder, in small and large overlay sizes plus
            // specific notices.
            AlertLarge = content.Load<Texture2D>(@"Images\NonGlow\Alerts\AlertOverlayLarge");
            GalaxyRadio = content.Load<Texture2D>(@"Images\NonGlow\Alerts\GalaxyRadio");
            TeamDefense = content.Load<Texture2D>(@"Images\NonGlow\Alerts\TeamDefense");
            FeatureLocked = content.Load<Texture2D>(@"Images\NonGlow\Alerts\FeatureLocked");
            SignOutDetected = content.Load<Texture2D>(@"Images\NonGlow\Alerts\SignOutDetected");
            PurchaseAccessDenied = content.Load<Texture2D>(@"Images\NonGlow\Alerts\PurchaseAccessDenied");

            //Logos
            MainLogo = content.Load<Texture2D>(@"Images\Logos\LightFighters_Logo");

            //Overlay
            DangerOverlay = content.Load<Texture2D>(@"Images\ScreenOverlays\DangerOverlay");
            // Both screen overlays are plain textures with no animation data.
            FlashOverlay = content.Load<Texture2D>(@"Images\ScreenOverlays\FlashOverlay");

            // Checkmark / indicator icon
            Checkmark = content.Load<Texture2D>(@"Images\Checkmark");

            // Fighter Locked
            FighertLocked = content.Load<Texture2D>(@"Images\NonGlow\Menus\FighterLocked");

            // Award
            Award = content.Load<Texture2D>(@"Images\NonGlow\Alerts\Award");
        }


        #endregion
    }
}
