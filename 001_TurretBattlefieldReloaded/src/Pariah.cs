#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
#endregion

namespace Turret_Battlefield_Reloaded
{
    /// <summary>
    /// Pariah Turret implementation
    /// </summary>
    public class Pariah : Turret
    {
        /// <summary>
        /// The file path to Pariah image
        /// </summary>
        private const string m_TexturePath = "Images\\NonGlow\\Turrets\\Pariah\\Pariah";
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Pariah"/> class.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="position">The position.</param>
        /// <param name="direction">The direction.</param>
        public Pariah(ContentManager content, Vector2 position, FaceDirection direction)
            : base(content, m_TexturePath, position, direction)
        {
            Initialize(content);

            BarrelAnimation = m_BarrelIdleAnimation;
        }

        /// <summary>
        /// Initializes the specified content.
        /// </summary>
        /// <param name="content">The content.</param>
        public void Initialize(ContentManager content)
        {
            Texture = content.Load<Texture2D>(m_TexturePath);
            // The idle animation advances a frame every 0.6 s and loops; fire and charge run at
            // 0.06 s and stop on their last frame. All use 40 by 40 frames.
            m_BarrelIdleAnimation = new Animation(content.Load<Texture2D>("Images\\NonGlow\\Turrets\\Pariah\\PariahTurret"), 0.6f, true, 40, 40);
            m_BarrelFireAnimation = new Animation(content.Load<Texture2D>("Images\\NonGlow\\Turrets\\Pariah\\PariahTurretFire"), 0.06f, false, 40, 40);
            m_BarrelChargeAnimation = new Animation(content.Load<Texture2D>("Images\\NonGlow\\Turrets\\Pariah\\PariahTurretCharge"), 0.06f, false, 40, 40);
        }

        /// <summary>
        /// Fires the specified action.
        /// </summary>
        /// <param name="action">The action.</param>
        public override void Fire(GameAction action)
        {
            switch (action)
            {
                case GameAction.ReleasedA:
                default:
                    // The weapon is chosen again before base.Fire, so firing works even when it
                    // was not charged first.
                    ActiveWeapon = Weapon.PurpleLaser;
                    break;
            }

            base.Fire(action);
        }

        /// <summary>
        /// Begins the charge.
        /// </summary>
        /// <param name="action">The action.</param>
        public override void BeginCharge(GameAction action)
        {
            switch (action)
            {
                case GameAction.HoldingA:
                default:
                    ActiveWeapon = Weapon.PurpleLaser;
                    break;
            }

            base.BeginCharge(action);
        }

        /// <summary>
        /// Updates the specified game time.
        /// </summary>
        /// <param name="gameTime">The game time.</param>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        /// <summary>
        /// Draws the specified game time.
        /// </summary>
        /// <param name="gameTime">The game time.</param>
        /// <param name="spriteBatch">The sprite batch.</param>
        /// <param name="alphaSeed">The alpha seed.</param>
        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch, int alphaSeed)
        {
            base.Draw(gameTime, spriteBatch, alphaSeed);
        }


        #region Properties
        
        /// <summary>
        /// Gets the barrel tip position.
        /// </summary>
        /// <value>
        /// The barrel tip position.
        /// </value>
        public override Vector2 BarrelTipPosition
        {
            get 
            {
                // Unlike Blaze, the offset goes against the facing direction: 35 units back, and
                // the tip is 12 units above BarrelPosition.
                if (FaceDirection == FaceDirection.Right)
                    return new Vector2((Position.X - 35), Position.Y - 12);
                else
                    return new Vector2((Position.X + 35), Position.Y - 12); 
            }
        }

        /// <summary>
        /// Gets the barrel position.
        /// </summary>
        /// <value>
        /// The position.
        /// </value>
        public override Vector2 BarrelPosition
        {
            get 
            {
                if (FaceDirection == FaceDirection.Right)
                    return new Vector2((Position.X - 35), Position.Y);
                else
                    return new Vector2((Position.X + 35), Position.Y);
            }
        }
        #endregion
    }
}
