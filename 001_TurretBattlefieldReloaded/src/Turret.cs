using System;
using System.Collections.Generic;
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
    /// Abstract base class for all the different rank turrets available
    /// </summary>
    public abstract class Turret
    {
        private Health m_Health;

        private Texture2D m_OverlayTexture;

        private bool m_IsTrialTurret;

        private Vector2 m_Position;

        private Texture2D m_TurretTexture;

        private AnimationPlayer m_BarrelChargeAnimationPlayer;

        private AnimationPlayer m_BarrelFireAnimationPlayer;

        private float m_Velocity;

        private bool m_IsCharging;

        private List<Bullet> m_Bullets;

        private float m_ChargeValue;

        private ContentManager m_ContentManager;

        private float m_ChargeRate;

        private Weapon m_ActiveWeapon;

        private FaceDirection m_FaceDirection;

        private Energy m_Energy;

        private float m_DeathPercent;

        private StatsManager m_StatsManager;

        public Color[] m_ColorData;

        public Animation m_BarrelIdleAnimation;

        public Animation m_BarrelChargeAnimation;

        public Animation m_BarrelFireAnimation;

        public Animation m_BarrelAnimation;

        /// <summary>
        /// Base for every turret. The constructor runs before the subclass body, so Texture and the
        /// barrel animations are still null here; each subclass must load them in its own
        /// Initialize and then reset BarrelAnimation.
        /// </summary>
        public Turret(ContentManager content, string texturePath, Vector2 position, FaceDirection faceDirection)
        {
            // Bullets must exist before any Fire call, since Fire adds to this list without a null
            // check.
            Bullets = new List<Bullet>();
            m_BarrelFireAnimationPlayer = new AnimationPlayer();
            m_BarrelChargeAnimationPlayer = new AnimationPlayer();
            m_StatsManager = new StatsManager(StatsCategory.Turret);

            m_Health = new Health(content);
            Position = position;
            // Pixels moved per MoveTurret call, so per frame while movement input is held.
            Velocity = 4f;

            m_ContentManager = content;
            this.FaceDirection = faceDirection;          
            m_ColorData = null;

            m_Energy = new Energy(content);
            m_DeathPercent = 0;

            // At this point m_BarrelIdleAnimation is still null, so the BarrelAnimation set inside
            // Initialize only takes effect once a subclass assigns the real animations.
            Initialize(content, texturePath);
        }


        public void Initialize(ContentManager content, string texturePath)
        {
            m_OverlayTexture =  content.Load<Texture2D>(texturePath);
            BarrelAnimation = m_BarrelIdleAnimation;
        }

        /// <summary>
        /// Charge grows by ChargeRate each update while IsCharging is set and drops to zero
        /// otherwise, so the weapon size depends on how many frames the charge was held.
        /// </summary>
        public virtual void Update(GameTime gameTime)
        {
            if (IsCharging)
            {
                m_ChargeValue += ChargeRate;
            }
            else
            {
                m_ChargeValue = 0;
            }

            foreach (Bullet bullet in Bullets)
            {
                bullet.Update(gameTime);
            }

            m_Health.Update(gameTime, Position, Texture.Width, FaceDirection);
            m_Energy.Update(gameTime, Position, Texture.Width, FaceDirection);
            // Energy regenerates 0.1 per update whatever the turret is doing, dead turrets
            // included.
            m_Energy.EnergyPoints += .1f;

            // DeathPercent is clamped to 1, so the fade finishes after 200 updates (1 / 0.005).
            if (IsDead)
            {
                DeathPercent += 0.005F; 
            }
        }

        /// <summary>
        /// alphaSeed is passed on to bullets and the health bar as their glow alpha.
        /// </summary>
        public virtual void Draw(GameTime gameTime, SpriteBatch spriteBatch, int alphaSeed)
        {
            Color color = Color.White;
            if(IsDead)
            {
                // Fades a dead turret from white toward a dull blue-grey as DeathPercent goes from
                // 0 to 1.
                color = Color.Lerp(Color.White, Color.FromNonPremultiplied(87, 87, 130, 255), DeathPercent);
            }

            spriteBatch.Draw(Texture, Position, null, color, Rotation, Origin, 1.0F, SpriteEffects.None, 0);
            // PlayAnimation runs every frame, so whichever animation BarrelAnimation names right
            // now is the one drawn.
            m_BarrelFireAnimationPlayer.PlayAnimation(BarrelAnimation);
           
            m_BarrelFireAnimationPlayer.Draw(gameTime, spriteBatch, BarrelPosition, Rotation, SpriteEffects.None, color);
            // Once a non-looping fire animation finishes, the barrel drops back to idle.
            if (m_BarrelFireAnimationPlayer.IsAnimationOver)
            {
                EndFire();
            }

            foreach (Bullet bullet in Bullets)
            {
                bullet.Draw(gameTime, spriteBatch, alphaSeed);
            }

            // Health and energy bars are hidden once the turret is dead, but its bullets keep
            // drawing.
            if (!IsDead)
            {
                m_Health.Draw(spriteBatch, alphaSeed);
                m_Energy.Draw(spriteBatch);
            }
        }

        /// <summary>
        /// The fire animation is set even when there is too little energy to shoot, so a failed
        /// shot still shows the barrel firing.
        /// </summary>
        public virtual void Fire(GameAction action)
        {
            BarrelAnimation = m_BarrelFireAnimation;

            Bullet bullet;
            WeaponSize size = GetWeaponSize();
            bullet = GetBulletType(size);

            // Strictly greater, so energy exactly equal to the cost is not enough to fire.
            if (Energy.EnergyPoints > bullet.RequiredEnergy)
            {
                m_Bullets.Add(bullet);
                Energy.EnergyPoints -= bullet.RequiredEnergy;

                // Throws if the turret's StatsManager has no BulletsFired stat, since First() is
                // called on the match.
                StatsManager.Stats.Where(s => s.StatType == StatType.BulletsFired).First().IncrementValue(1);            
            }
        }

        /// <summary>
        /// Thresholds on ChargeValue: up to 25 is Small, above 25 up to 50 is Medium, above 50 is
        /// Large. At the 0.25 charge rate that is 100 updates for Medium and 200 for Large.
        /// </summary>
        public WeaponSize GetWeaponSize()
        {
            WeaponSize size;
            if (ChargeValue <= 25)
            {
                size = WeaponSize.Small;
            }
            else if (ChargeValue > 25 && ChargeValue <= 50)
            {
                size = WeaponSize.Medium;
            }
            else
            {
                size = WeaponSize.Large;
            }
            
            return size;
        }

        /// <summary>
        /// Builds a new bullet at the barrel tip for the active weapon; any weapon without its own
        /// case gets a RedLaser.
        /// </summary>
        public Bullet GetBulletType(WeaponSize size)
        {
            Bullet bullet; 
            switch(m_ActiveWeapon)
            {
                case Weapon.RedLaser:
                    bullet = new RedLaser(m_ContentManager, size, BarrelTipPosition, FaceDirection);
                    break;

                case Weapon.Lightnining:
                    bullet = new Lightning(m_ContentManager, size, BarrelTipPosition, FaceDirection);
                    break;

                case Weapon.PurpleLaser:
                    bullet = new PurpleLaser(m_ContentManager, size, BarrelTipPosition, FaceDirection);
                    break;

                default:
                    bullet = new RedLaser(m_ContentManager, size, BarrelTipPosition, FaceDirection);
                    break;
            }

            return bullet;
        }

        /// <summary>
        /// Next(0, 7) returns 0 to 6. Any value that is not a defined TurretType falls back to
        /// Falcon, so undefined values make Falcon more likely.
        /// </summary>
        public static TurretType ChooseRandomAITurret()
        {
            // A new Random is seeded from the clock, so calls made very close together can return
            // the same turret.
            Random rand = new Random();

            TurretType turretType;
            int turretTypeNumber = 0;

            turretTypeNumber = rand.Next(0, 7);
            if (Enum.IsDefined(typeof(TurretType), turretTypeNumber))
            {
                turretType = (TurretType)turretTypeNumber;
            }
            else
            {
                turretType = TurretType.Falcon;
            }

            return turretType;
        }

        #region Properties

        /// <summary>
        /// Left-facing turrets are turned half a circle, so each sprite only has to face right.
        /// </summary>
        public float Rotation
        {
            get
            {
                if (FaceDirection == FaceDirection.Left)
                {
                    return MathHelper.Pi;
                }               
                else
                {
                    return 0F;
                }
            }
        }

        #endregion

        #region Methods

        public virtual void BeginCharge(GameAction action)
        {
            BarrelAnimation = m_BarrelChargeAnimation;
        }

        public void EndFire()
        {
            BarrelAnimation = m_BarrelIdleAnimation;
        }

        /// <summary>
        /// Keeps the turret's centre Y between 125 and 594 inclusive.
        /// </summary>
        public void MoveTurret(bool IsMovingUp)
        {
            if (IsMovingUp)
            {
                Position = new Vector2(Position.X, MathHelper.Clamp(Position.Y - Velocity, 125, 594));
            }
            else
            {
                Position = new Vector2(Position.X, MathHelper.Clamp(Position.Y + Velocity, 125, 594));
            }
        }

        /// <summary>
        /// Calculates the world-space bounding rectangle of a transformed rectangle
        /// </summary>
        /// <param name="rectangle"></param>
        /// <param name="transform"></param>
        /// <returns></returns>
        public static Rectangle CalculateBoundingRectangle(Rectangle rectangle, Matrix transform)
        {
            // Get all four corners in local space
            Vector2 topLeft = new Vector2(rectangle.Left, rectangle.Top);
            Vector2 topRight = new Vector2(rectangle.Right, rectangle.Top);
            Vector2 bottomLeft = new Vector2(rectangle.Left, rectangle.Bottom);
            Vector2 bottomRight = new Vector2(rectangle.Right, rectangle.Bottom);

            // Transform all four corners into work space
            Vector2.Transform(ref topLeft, ref transform, out topLeft);
            Vector2.Transform(ref topRight, ref transform, out topRight);
            Vector2.Transform(ref bottomLeft, ref transform, out bottomLeft);
            Vector2.Transform(ref bottomRight, ref transform, out bottomRight);

            // Find the minimum and maximum extents of the rectangle in world space
            Vector2 min = Vector2.Min(Vector2.Min(topLeft, topRight), Vector2.Min(bottomLeft, bottomRight));
            Vector2 max = Vector2.Max(Vector2.Max(topLeft, topRight), Vector2.Max(bottomLeft, bottomRight));

            // Return that as a rectangle
            return new Rectangle((int)min.X, (int)min.Y, (int)(max.X - min.X), (int)(max.Y - min.Y));
        }
        #endregion

        #region Accessors

        /// <summary>
        /// Pixel data is read from the texture once and cached. If Texture is replaced later, the
        /// cache still holds the old pixels.
        /// </summary>
        public Color[] ColorData
        {
            get
            {
                if (m_ColorData == null)
                {
                    m_ColorData = new Color[Texture.Width * Texture.Height];
                    Texture.GetData<Color>(m_ColorData);
                }

                return m_ColorData;
            }
        }

        public List<Bullet> Bullets
        {
            get
            {
                return m_Bullets;
            }

            set
            {
                m_Bullets = value;
            }
        }

        /// <summary>
        /// Axis-aligned box of the sprite after it is centred on Origin, rotated and moved to
        /// Position. Position is therefore the sprite's centre.
        /// </summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                Matrix transform = Matrix.CreateTranslation(new Vector3(-Origin, 0f)) * Matrix.CreateRotationZ(Rotation) * Matrix.CreateTranslation(new Vector3(Position, 0f));

                return CalculateBoundingRectangle(new Rectangle(0, 0, Texture.Width, Texture.Height), transform);
            }
        }

        public Vector2 Origin
        {
            get
            {
                // Integer division, so an odd width or height puts the origin half a pixel toward
                // the top-left.
                return new Vector2(Texture.Width / 2, Texture.Height / 2);
            }
        }

        public bool IsTrialTurret
        {
            get
            {
                return m_IsTrialTurret;
            }

            internal set
            {
                m_IsTrialTurret = value;
            }
        }

        public Vector2 Position
        {
            get
            {
                return m_Position;
            }

            set
            {
                if (m_Position != value)
                {
                    m_Position = value;
                }
            }
        }

        public virtual Vector2 BarrelPosition
        {
            get
            {
                return Vector2.Zero;
            }
        }

        public virtual Vector2 BarrelTipPosition
        {
            get
            {
                return Vector2.Zero;
            }
        }

        public Texture2D Texture
        {
            get
            {
                return m_TurretTexture;
            }

            set
            {
                m_TurretTexture = value;
            }
        }

        public Animation BarrelAnimation
        {
            get
            {
                return m_BarrelAnimation;
            }

            // The animation players are reset only when the animation actually changes, so setting
            // the current animation again does not restart it.
            set
            {
                if (m_BarrelAnimation != value)
                {
                    m_BarrelAnimation = value;
                    m_BarrelFireAnimationPlayer.Reset();
                    m_BarrelChargeAnimationPlayer.Reset();
                }
            }
        }

        public float Velocity
        {
            get
            {
                return m_Velocity;
            }

            set
            {
                m_Velocity = value;
            }
        }

        public bool IsCharging
        {
            get
            {
                return m_IsCharging;
            }

            set
            {
                m_IsCharging = value;
            }
        }

        public float ChargeValue
        {
            get
            {
                return m_ChargeValue;
            }

            set
            {
                m_ChargeValue = value;
            }
        }

        /// <summary>
        /// Every weapon currently charges at 0.25 per update.
        /// </summary>
        public float ChargeRate
        {
            get
            {
                switch(m_ActiveWeapon)
                {
                    case Weapon.RedLaser:
                        m_ChargeRate = 0.25f;
                        break;
                    default:
                        m_ChargeRate = 0.25f;
                        break;
                }

                return m_ChargeRate;
            }
        }

        public Weapon ActiveWeapon
        {
            get
            {
                return m_ActiveWeapon;
            }

            set
            {
                m_ActiveWeapon = value;
            }
        }

        public FaceDirection FaceDirection
        {
            get
            {
                return m_FaceDirection;
            }

            set
            {
                m_FaceDirection = value;
            }
        }

        public Health Health
        {
            get
            {
                return m_Health;
            }

            set
            {
                m_Health = value;
            }
        }

        public Energy Energy
        {
            get
            {
                return m_Energy;
            }

            set
            {
                m_Energy = value;
            }
        }

        /// <summary>
        /// Dead only when health is exactly zero; this relies on Health never going below zero.
        /// </summary>
        public bool IsDead
        {
            get
            {
                if (Health.HealthPoints == 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public float DeathPercent
        {
            get
            {
                return m_DeathPercent;
            }

            set
            {
                m_DeathPercent = MathHelper.Clamp(value, 0, 1);
            }
        }


        public StatsManager StatsManager
        {
            get
            {
                return m_StatsManager;
            }

            set
            {
                m_StatsManager = value;
            }
        }

        #endregion
    }
}
