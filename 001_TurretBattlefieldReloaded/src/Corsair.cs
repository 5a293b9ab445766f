using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Turret_Battlefield_Reloaded
{
    /// <summary>
    /// The turret whose charge selects Weapon.Lightnining.
    /// </summary>
    public class Corsair : Turret
    {
        /// <summary>
        /// Path to turret.
        /// </summary>
        private const string m_TexturePath = @"Images\NonGlow\Turrets\Corsair\Corsair";

        /// <summary>
        /// Corsair turret constructor.
        /// </summary>
        /// <param name="content"></param>
        /// <param name="position"></param>
        /// <param name="direction"></param>
        public Corsair(ContentManager content, Vector2 position, FaceDirection direction)
            : base(content, m_TexturePath, position, direction)
        {
            // This runs after the base constructor, replacing textures it may have loaded.
            // BarrelAnimation is set only after the animations exist.
            Initialize(content);
            BarrelAnimation = m_BarrelIdleAnimation;
        }

        /// <summary>
        /// Initialize content (graphics)
        /// </summary>
        /// <param name="content"></param>
        public void Initialize(ContentManager content)
        {
            // Load paths
            Texture = content.Load<Texture2D>(m_TexturePath);

            // Barrel animations 
            m_BarrelIdleAnimation = new Animation(content.Load<Texture2D>(@"Images\NonGlow\Turrets\Corsair\CorsairTurret"), .2f, false, 19, 58);
            m_BarrelFireAnimation = new Animation(content.Load<Texture2D>(@"Images\NonGlow\Turrets\Corsair\CorsairTurretFire"), .06f, false, 19, 58);
            m_BarrelChargeAnimation = new Animation(content.Load<Texture2D>(@"Images\NonGlow\Turrets\Corsair\CorsairTurretCharge"), .06f, false, 19, 58);
        }

        /// <summary>
        /// Fire turret
        /// </summary>
        /// <param name="action"></param>
        public override void Fire(GameAction action)
        {
            base.Fire(action);
        }

        /// <summary>
        /// Begin charge
        /// </summary>
        /// <param name="action"></param>
        public override void BeginCharge(GameAction action)
        {
            // The weapon is chosen before base.BeginCharge so the charge uses lightning.
            ActiveWeapon = Weapon.Lightnining;

            base.BeginCharge(action);
        }

        /// <summary>
        /// Update.
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        /// <summary>
        /// Drawing.
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="spriteBatch"></param>
        /// <param name="alphaSeed"></param>
        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch, int alphaSeed)
        {
            // Base draw will draw Turret and barrel
            base.Draw(gameTime, spriteBatch, alphaSeed);
        }


        /// <summary>
        /// Position of barrel tip
        /// </summary>
        public override Vector2 BarrelTipPosition
        {
            get
            {
                // The tip sits 5 pixels short of BarrelPosition's x offset (45 against 50), and 7
                // pixels up. Both offsets mirror with FaceDirection.
                if (FaceDirection == FaceDirection.Right)
                {
                    return new Vector2(Position.X + 45, Position.Y - 7);
                }
                else
                {
                    return new Vector2(Position.X - 45, Position.Y - 7);
                }
            }
        }

	    /// <summary>
        /// Offest of barrel, dependent upon direction
        /// </summary>
        public override Vector2 BarrelPosition
        {
            get
            {
                if (FaceDirection == FaceDirection.Right)
                {
                    return new Vector2(Position.X + 50, Position.Y);
                }
                else
                {
                    return new Vector2(Position.X - 50, Position.Y);
                }
            }
        }

    }
}
