#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
#endregion

namespace Turret_Battlefield_Reloaded
{
    /// <summary>
    /// Blaze Turret implementation
    /// </summary>
    public class Blaze : Turret
    {
        /// <summary>
        /// The file path to Blaze image
        /// </summary>
        private const string m_TexturePath = "Images\\NonGlow\\Turrets\\Blaze\\Blaze";

        /// <summary>
        /// Initializes a new instance of the <see cref="Blaze"/> class.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="position">The position.</param>
        /// <param name="direction">The direction.</param>
        public Blaze(ContentManager content, Vector2 position, FaceDirection direction)
            : base(content, m_TexturePath, position, direction)
        {
            // Loads the body texture again and builds the three barrel animations; the constructor
            // needs them before it picks the idle animation.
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
            // The idle animation advances a frame every 0.2 s, while fire and charge use 0.06 s
            // per frame; all three use 25 by 25 frames.
            m_BarrelIdleAnimation = new Animation(content.Load<Texture2D>("Images\\NonGlow\\Turrets\\Blaze\\BlazeTurret"), 0.2f, true, 25, 25);
            // Fire and charge loop here, unlike Pariah, so they keep cycling until the barrel is
            // switched back to idle.
            m_BarrelFireAnimation = new Animation(content.Load<Texture2D>("Images\\NonGlow\\Turrets\\Blaze\\BlazeTurretFire"), 0.06f, true, 25, 25);
            m_BarrelChargeAnimation = new Animation(content.Load<Texture2D>("Images\\NonGlow\\Turrets\\Blaze\\BlazeTurretCharge"), 0.06f, true, 25, 25);
        }

        /// <summary>
        /// Fires the specified action.
        /// </summary>
        /// <param name="action">The action.</param>
        public override void Fire(GameAction action)
        {
            // firingWeapon is set but never read; base.Fire sees whatever ActiveWeapon was last
            // set to, which is normally the one chosen in BeginCharge.
            Weapon firingWeapon;

            switch (action)
            {
                case GameAction.ReleasedA:
                default:
                    firingWeapon = Weapon.Lightnining;
                    break;
            }
            
            // Once the base class has fired, the barrel goes straight back to its idle animation.
            base.Fire(action);

            BarrelAnimation = m_BarrelIdleAnimation;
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
                    // Every action picks this weapon, so Blaze has a single weapon whatever button
                    // is held.
                    ActiveWeapon = Weapon.Lightnining;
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
                // The tip sits 65 units ahead on the facing side and 6 units above BarrelPosition.
                if (FaceDirection == FaceDirection.Right)
                    return new Vector2((Position.X + 65), Position.Y - 5);
                else
                    return new Vector2((Position.X - 65), Position.Y - 5);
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
                    return new Vector2((Position.X + 65), Position.Y + 1);
                else
                    return new Vector2((Position.X - 65), Position.Y + 1);
            }
        }
        #endregion
    }
}
