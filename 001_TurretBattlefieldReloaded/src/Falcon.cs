using System.Linq;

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
    /// Inherits from Turret class
    /// </summary>
    public class Falcon : Turret
    {
        /// <summary>
        /// Base path, but missing rest of: overlay normal, glow
        /// </summary>
        private const string m_TexturePath = "Images\\NonGlow\\Turrets\\Falcon\\Falcon";

        /// <summary>
        /// The literal here matches m_TexturePath, so the overlay and Texture load the same asset.
        /// </summary>
        public Falcon(ContentManager content, Vector2 position, FaceDirection direction) 
            : base(content, m_TexturePath, position, direction)
        {
            Initialize(content);
            // Has to follow Initialize, because the base constructor assigned the still-null idle
            // animation.
            BarrelAnimation = m_BarrelIdleAnimation;
        }

        public void Initialize(ContentManager content)
        {
            Texture = content.Load<Texture2D>(m_TexturePath);

            m_BarrelIdleAnimation = new Animation(content.Load<Texture2D>("Images\\NonGlow\\Turrets\\Falcon\\FalconTurret"), 0.6F, true, 110, 25);
            // Fire and charge do not loop. When the fire animation ends, Turret.Draw switches back
            // to idle.
            m_BarrelFireAnimation = new Animation(content.Load<Texture2D>("Images\\NonGlow\\Turrets\\Falcon\\FalconTurretFire"), 0.06F, false, 110, 25);
            m_BarrelChargeAnimation = new Animation(content.Load<Texture2D>("Images\\NonGlow\\Turrets\\Falcon\\FalconTurretCharge"), 0.06F, false, 110, 25);
       }

        public override void Fire(GameAction action)
        {
            base.Fire(action);
        }

        /// <summary>
        /// Every input selects RedLaser.
        /// </summary>
        public override void BeginCharge(GameAction action)
        {
            switch(action)
            {
                case GameAction.HoldingA:
                    ActiveWeapon = Weapon.RedLaser;
                    break;
                default:
                    ActiveWeapon = Weapon.RedLaser;
                    break;
            }

            base.BeginCharge(action);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch, int alphaSeed)
        {
            base.Draw(gameTime, spriteBatch, alphaSeed);
        }

        #region Accessors
        
        /// <summary>
        /// Bullets start 50 pixels in front of the centre toward the facing side, and 3 pixels up.
        /// </summary>
        public override Vector2 BarrelTipPosition
        {
            get
            {
                if (this.FaceDirection == FaceDirection.Right)
                {
                    return new Vector2(Position.X + 50, Position.Y-3);
                }
                else
                {
                    return new Vector2(Position.X - 50, Position.Y - 3);
                }

            }
        }

        /// <summary>
        /// The barrel sprite is drawn 10 pixels in front of the centre and 1 pixel up.
        /// </summary>
        public override Vector2 BarrelPosition
        {
            get
            {
                if (this.FaceDirection == FaceDirection.Right)
                {
                    return new Vector2(Position.X + 10, Position.Y -1);
                }
                else
                {
                    return new Vector2(Position.X - 10, Position.Y - 1);
                }

            }
        }
        #endregion
    }
}
