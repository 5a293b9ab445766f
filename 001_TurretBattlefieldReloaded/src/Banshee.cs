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
    public class Banshee : Turret
    {
        /// <summary>
        /// Base path, but missing rest of: overlay normal, glow
        /// </summary>
        private const string m_TexturePath = "Images\\NonGlow\\Turrets\\Banshee\\Banshee";

        /// <summary>
        /// base() has already loaded m_TexturePath as the overlay texture; Initialize below loads
        /// the same path again as the drawn Texture.
        /// </summary>
        public Banshee(ContentManager content, Vector2 position, FaceDirection direction) 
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

            // Idle, fire and charge all loop, so IsAnimationOver never ends the fire animation
            // here; Fire switches back to idle itself.
            m_BarrelIdleAnimation = new Animation(content.Load<Texture2D>("Images\\NonGlow\\Turrets\\Banshee\\BansheeTurret"), 0.2F, true, 25, 26);
            m_BarrelFireAnimation = new Animation(content.Load<Texture2D>("Images\\NonGlow\\Turrets\\Banshee\\BansheeTurretFire"), 0.06F, true, 25, 26);
            m_BarrelChargeAnimation = new Animation(content.Load<Texture2D>("Images\\NonGlow\\Turrets\\Banshee\\BansheeTurretCharge"), 0.06F, true, 25, 26);       
       }

        /// <summary>
        ///  Fires 
        /// </summary>
        public override void Fire(GameAction action)
        {
            base.Fire(action);

            // Switches to idle as soon as the bullet is spawned, so the looping fire animation is
            // never left running.
            BarrelAnimation = m_BarrelIdleAnimation;
        }

        /// <summary>
        /// Every input selects Lightning.
        /// </summary>
        public override void BeginCharge(GameAction action)
        {
            switch(action)
            {
                case GameAction.HoldingA:
                    ActiveWeapon = Weapon.Lightnining;
                    break;
                default:
                    ActiveWeapon = Weapon.Lightnining;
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
        /// The barrel sits 70 pixels in front of the centre, toward the facing side.
        /// </summary>
        public override Vector2 BarrelPosition
        {
            get
            {
                if(this.FaceDirection == FaceDirection.Right)
                {
                    return new Vector2(this.Position.X + 70, this.Position.Y);
                }
                else
                {
                    return new Vector2(this.Position.X - 70, this.Position.Y);
                }
                
            }
        }

        public override Vector2 BarrelTipPosition
        {
            get
            {
                // The tip is 5 pixels above the barrel point whichever way the turret faces.
                return new Vector2(BarrelPosition.X, BarrelPosition.Y - 5);
            }
        }

        #endregion
    }
}
