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
    /// The turret whose charge selects Weapon.RedLaser.
    /// </summary>
    public class Aurora : Turret
    {
        /// <summary>
        /// Path to turret.
        /// </summary>
        private const string m_TexturePath = @"Images\NonGlow\Turrets\Aurora\Aurora";

        /// <summary>
        /// Aurora turret constructor
        /// </summary>
        /// <param name="content"></param>
        /// <param name="position"></param>
        /// <param name="direction"></param>
        public Aurora(ContentManager content, Vector2 position, FaceDirection direction)
            : base(content, m_TexturePath, position, direction)
        {
            // This runs after the base constructor, so the textures loaded here replace whatever
            // the base set up. The idle barrel animation is assigned only once the animations
            // exist.
            Initialize(content);
            BarrelAnimation = m_BarrelIdleAnimation;
        }

        /// <summary>
        /// Initialize 
        /// </summary>
        /// <param name="content"></param>
        public void Initialize(ContentManager content)
        {
            // Load paths
            Texture = content.Load<Texture2D>(m_TexturePath);

            // Barrel animations 
            m_BarrelIdleAnimation = new Animation(content.Load<Texture2D>(@"Images\NonGlow\Turrets\Aurora\AuroraTurret"), .06f, true, 125, 10);
            m_BarrelFireAnimation = new Animation(content.Load<Texture2D>(@"Images\NonGlow\Turrets\Aurora\AuroraTurretFire"), .06f, false, 125, 10);
            m_BarrelChargeAnimation = new Animation(content.Load<Texture2D>(@"Images\NonGlow\Turrets\Aurora\AuroraTurretCharge"), .06f, false, 125, 10);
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
        /// Beginging the charging
        /// </summary>
        /// <param name="action"></param>
        public override void BeginCharge(GameAction action)
        {
            // The weapon is set before base.BeginCharge, so the base charge logic sees the red
            // laser.
            ActiveWeapon = Weapon.RedLaser;

            base.BeginCharge(action);
        }

        /// <summary>
        /// Update
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        /// <summary>
        /// Drawing 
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
                // Offsets mirror with FaceDirection, so a left-facing turret uses the negated x
                // offset.
                if (FaceDirection == FaceDirection.Right)
                {
                    return new Vector2(Position.X + 60, Position.Y - 3);
                }
                else
                {
                    return new Vector2(Position.X - 60, Position.Y - 3);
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
                    return new Vector2(Position.X + 15, Position.Y);
                }
                else
                {
                    return new Vector2(Position.X - 15, Position.Y);
                }
            }
        }
    }
}
