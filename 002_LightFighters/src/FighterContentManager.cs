/*
 * Loads every fighter's hull texture and barrel animations, plus shared turret-effect animations,
 * into static fields in one LoadContent call, so turret code reads ready-made instances instead of
 * loading its own. Each fighter gets an idle, a fire and a charge barrel animation, each built
 * from its own sprite sheet with the same pair of trailing integers, and Blaze gets a fourth.
 * Every field stays null until LoadContent has run.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Light_Fighters
{
    static class FighterContentManager
    {
        #region Declaration
        #region Textures

        /// <summary>
        /// Hull texture for the Falcon; each Texture2D field below pairs with the barrel animations
        /// that follow it.
        /// </summary>
        internal static Texture2D FalconTexture;
        internal static Animation FalconBarrelIdleAnimation;
        internal static Animation FalconBarrelFireAnimation;
        internal static Animation FalconBarrelChargeAnimation;

        internal static Texture2D PariahTexture;
        internal static Animation PariahBarrelIdleAnimation;
        internal static Animation PariahBarrelFireAnimation;
        internal static Animation PariahBarrelChargeAnimation;

        internal static Texture2D BansheeTexture;
        internal static Animation BansheeBarrelIdleAnimation;
        internal static Animation BansheeBarrelFireAnimation;
        internal static Animation BansheeBarrelChargeAnimation;

        internal static Texture2D BlazeTexture;
        internal static Animation BlazeBarrelIdleAnimation;
        internal static Animation BlazeBarrelFireAnimation;
        internal static Animation BlazeBarrelChargeAnimation;
        internal static Animation BlazeBarrelAnimationLarge;

        internal static Texture2D CorsairTexture;
        internal static Animation CorsairBarrelIdleAnimation;
        internal static Animation CorsairBarrelFireAnimation;
        internal static Animation CorsairBarrelChargeAnimation;

        internal static Texture2D AuroraTexture;
        internal static Animation AuroraBarrelIdleAnimation;
        internal static Animation AuroraBarrelFireAnimation;
        internal static Animation AuroraBarrelChargeAnimation;

        internal static Texture2D TurretShieldsTexture;
        internal static Animation ChargeEffectAnimation;
        internal static Animation AbsorbAnimation;
        internal static Animation ReflectAnimation;

        #endregion
        #endregion

        #region Methods

        /// <summary>
        /// ContentManager.Load caches by asset name, so calling this again with the same manager
        /// reuses the textures but builds new Animation objects; a missing asset throws
        /// ContentLoadException and leaves the later fields null.
        /// </summary>
        internal static void LoadContent(ContentManager content)
        {
            FalconTexture = content.Load<Texture2D>(@"Images/NonGlow/Turrets/Falcon/Falcon");
            FalconBarrelIdleAnimation = new Animation(content.Load<Texture2D>(@"Images/NonGlow/Turrets/Falcon/FalconTurret"), 0.60f, true, 110, 25);//The point of the barrel is 25 px from the edge of the sprite, or 85 px from the end of this Aniamtion
            // Fire and charge pass false where idle passes true, and 0.06 instead of idle's 0.60.
            FalconBarrelFireAnimation = new Animation(content.Load<Texture2D>(@"Images/NonGlow/Turrets/Falcon/FalconTurretFire"), 0.06f, false, 110, 25);
            FalconBarrelChargeAnimation = new Animation(content.Load<Texture2D>(@"Images/NonGlow/Turrets/Falcon/FalconTurretCharge"), 0.06f, false, 110, 25);

            PariahTexture = content.Load<Texture2D>(@"Images/NonGlow/Turrets/Pariah/Pariah");//40 x 40
            // Pariah repeats Falcon's flags and second arguments, with 40, 40 as the trailing
            // values.
            PariahBarrelIdleAnimation = new Animation(content.Load<Texture2D>(@"Images/NonGlow/Turrets/Pariah/PariahTurret"), 0.60f, true, 40, 40);
            PariahBarrelFireAnimation = new Animation(content.Load<Texture2D>(@"Images/NonGlow/Turrets/Pariah/PariahTurretFire"), 0.06f, false, 40, 40);
            PariahBarrelChargeAnimation = new Animation(content.Load<Texture2D>(@"Images/NonGlow/Turrets/Pariah/PariahTurretCharge"), 0.06f, false, 40, 40);

            BansheeTexture = content.Load<Texture2D>(@"Images/NonGlow/Turrets/Banshee/Banshee");
            // Banshee passes true for all three animations, unlike Falcon and Pariah, whose fire
            // and charge pass false; its idle uses 0.2.
            BansheeBarrelIdleAnimation = new Animation(content.Load<Texture2D>(@"Images/NonGlow/Turrets/Banshee/BansheeTurret"), 0.2f, true, 25, 26);//Plasma
            BansheeBarrelFireAnimation = new Animation(content.Load<Texture2D>(@"Images/NonGlow/Turrets/Banshee/BansheeTurretFire"), 0.06f, true, 25, 26);
            BansheeBarrelChargeAnimation = new Animation(content.Load<Texture2D>(@"Images/NonGlow/Turrets/Banshee/BansheeTurretCharge"), 0.06f, true, 25, 26);

            BlazeTexture = content.Load<Texture2D>(@"Images/NonGlow/Turrets/Blaze/Blaze");
            // Blaze uses the same flags and second arguments as Banshee, with 25, 25 as trailing
            // values.
            BlazeBarrelIdleAnimation = new Animation(content.Load<Texture2D>(@"Images/NonGlow/Turrets/Blaze/BlazeTurret"), 0.2f, true, 25, 25);//Burst
            BlazeBarrelFireAnimation = new Animation(content.Load<Texture2D>(@"Images/NonGlow/Turrets/Blaze/BlazeTurretFire"), 0.06f, true, 25, 25);
            BlazeBarrelChargeAnimation = new Animation(content.Load<Texture2D>(@"Images/NonGlow/Turrets/Blaze/BlazeTurretCharge"), 0.06f, true, 25, 25);
            // Only Blaze has this extra animation; its sheet comes from the energy cyclone bullet
            // images rather than the turret folder, yet it reuses Blaze's trailing values.
            BlazeBarrelAnimationLarge = new Animation(content.Load<Texture2D>(@"Images/Bullets/EnergyCyclone/EnergyCycloneLarge"), 0.06f, true, 25, 25);

            CorsairTexture = content.Load<Texture2D>(@"Images/NonGlow/Turrets/Corsair/Corsair");
            // Corsair is the only fighter whose idle animation also passes false.
            CorsairBarrelIdleAnimation = new Animation(content.Load<Texture2D>(@"Images/NonGlow/Turrets/Corsair/CorsairTurret"), 0.2f, false, 19, 58);//Acid
            CorsairBarrelFireAnimation = new Animation(content.Load<Texture2D>(@"Images/NonGlow/Turrets/Corsair/CorsairTurretFire"), 0.06f, false, 19, 58);
            CorsairBarrelChargeAnimation = new Animation(content.Load<Texture2D>(@"Images/NonGlow/Turrets/Corsair/CorsairTurretCharge"), 0.06f, false, 19, 58);

            AuroraTexture = content.Load<Texture2D>(@"Images/NonGlow/Turrets/Aurora/Aurora");
            // Aurora's idle uses 0.06, the same as its fire and charge, while every other idle
            // uses 0.2 or 0.60.
            AuroraBarrelIdleAnimation = new Animation(content.Load<Texture2D>(@"Images/NonGlow/Turrets/Aurora/AuroraTurret"), 0.06f, true, 125, 10);
            AuroraBarrelFireAnimation = new Animation(content.Load<Texture2D>(@"Images/NonGlow/Turrets/Aurora/AuroraTurretFire"), 0.06f, false, 125, 10);
            AuroraBarrelChargeAnimation = new Animation(content.Load<Texture2D>(@"Images/NonGlow/Turrets/Aurora/AuroraTurretCharge"), 0.06f, false, 125, 10);

            // Shield overlay from the turret augment images, not tied to one fighter.
            TurretShieldsTexture = content.Load<Texture2D>(@"Images/TurretAugments/Shield");

            // Effect animations not tied to one fighter; Absorb and Reflect share all three
            // trailing values, while the charge effect uses 0.1 and 75, 75.
            ChargeEffectAnimation = new Animation(content.Load<Texture2D>(@"Images/TurretEffects/ChargingEffect"), 0.1f, true, 75, 75);
            AbsorbAnimation = new Animation(content.Load<Texture2D>(@"Images/TurretAugments/AbsorbAnimation"), 0.12f, true, 150, 150);
            ReflectAnimation = new Animation(content.Load<Texture2D>(@"Images/TurretAugments/ReflectAnimation"), 0.12f, true, 150, 150);
        }

        #endregion
    }
}
