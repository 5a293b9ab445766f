/*
 * Defines projectiles that either move straight along X, steer toward an enemy point, or drift
 * toward a random target. They also supply the bounds and pixel data used for collision tests. A
 * subclass constructor assigns a texture or animation before positioning the bullet, because
 * SetDefaultPosition, Width, Height and ColorData all read those assets. Update moves a bullet one
 * step per call and flags it dead once it is off screen, Draw renders it, and collision code reads
 * BoundingRectangle and ColorData. Subclasses such as NanoOrb override Velocity, Damage,
 * RequiredEnergy and Sound, and add abilities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Design;
using Microsoft.Xna.Framework.Graphics;
namespace Light_Fighters
{
    #region Bullet Types
    /// <summary>
    /// Holds one projectile's state; subclasses supply speed, damage, energy cost, sound and assets
    /// through overrides.
    /// </summary>
    internal abstract class Bullet
    {
        #region Fields
        /// <summary>
        /// Pixels of the texture or animation frame, filled lazily by ColorData and then reused;
        /// null means they have not been read yet.
        /// </summary>
        Color[] m_ColorData;
        Color m_ExplosionColor = Color.White;

        Vector2 m_Position;

        Texture2D m_Texture;
        Fighter m_HostTurret;

        float m_Velocity;

        AnimationPlayer m_AnimationPlayer;
        Animation m_Animation;
        WeaponSize m_BulletGrade;
        FaceDirection m_Direction;
        bool m_IsAlive = true;
        int m_RequiredEnergy;
        int m_DamageMultiplier = 1;
        float m_CollisionCheckDelay;

        List<BulletAbility> m_AbilityList;

        /// <summary>
        /// Heading for distorted and tracking bullets; zero until one of those paths sets it, and a
        /// unit vector after normalization, so each step moves exactly Velocity pixels.
        /// </summary>
        Vector2 m_MovementVector;
        bool m_IsDistorted;

        #endregion

        #region Constructors
        /// <summary>
        /// Stores direction, weapon kind, distortion and size, and starts with an empty ability
        /// list and no cached pixels; assets and position are left to the subclass constructor.
        /// </summary>
        internal Bullet(WeaponSize size, FaceDirection direction, Weapon type, bool isDistorted)
        {
            
            this.Direction = direction;
            m_ColorData = null;
            m_AbilityList = new List<BulletAbility>();
            this.Type = type;
            this.IsDistorted = isDistorted;

            this.BulletGrade = size;
            m_AnimationPlayer = new AnimationPlayer();
            
        }
        #endregion

        #region Methods

        /// <summary>
        /// Places the bullet at a spawn point, moving some large bullets down and shifting
        /// left-facing ones back by half their width. The type checks match exact classes only.
        /// Width must already be available, so assets must be assigned first. Example: a
        /// left-facing bullet 20 pixels wide spawned at X 400 starts at X 390.
        /// </summary>
        internal void SetDefaultPosition(Vector2 position)
        {
            float y = position.Y;

            if (this.GetType () == typeof(StaticBlaster) && this.BulletGrade == WeaponSize.Large)
            {
                // y is changed as well, because the final Position below is built from y rather
                // than position.Y.
                position.Y = y += 11;
            }
            else if (this.GetType() == typeof(CrimsonBolt) && this.BulletGrade == WeaponSize.Large)
            {
                position.Y = y += 5;
            }
            else if (this.GetType() == typeof(CorrosiveAcid) && this.BulletGrade == WeaponSize.Large)
            {
                position.Y = y += 5;
            }
                
            if (Direction == FaceDirection.Left)
            {
                this.Position = new Vector2(position.X - Width / 2, y);
            }
            else
            {
                this.Position = new Vector2(position.X, y);
            }                
        }

        internal void LoadContent(ContentManager content, string texturePath, string animationPath, int animationWidth, int animationHeight, float frameSpeed)
        {            
        }

        /// <summary>
        /// Distorted bullets head for a fixed random point, tracking bullets steer toward
        /// enemyPosition, and all others move straight along X by Velocity. An enemyPosition of
        /// Vector2.Zero disables tracking for that call, so the bullet moves straight.
        /// </summary>
        internal void Update(GameTime gameTime, Vector2 enemyPosition)
        {
            float newPosition = 0;
            float verticalPosition = 0;
            Random ranGen = new Random();

            verticalPosition = this.Position.Y;
            

            if (m_IsDistorted)
            {
                // The target, X 700 and a Y from 50 to 699, is chosen only while the vector is
                // still zero; later calls keep the same heading.
                if (m_MovementVector == Vector2.Zero)
                {
                    m_MovementVector = new Vector2(700, ranGen.Next (50,700)) - Position;
                }

                if (m_MovementVector != Vector2.Zero)
                {
                    m_MovementVector.Normalize();
                }

                this.Position += m_MovementVector * this.Velocity;
            }
            else
            {
                if (AbilityList.Contains(BulletAbility.Tracking) && enemyPosition != Vector2.Zero)
                {
                    // Aim is refreshed only before the bullet passes X 600 heading right or X 680
                    // heading left; past those lines it keeps its last heading.
                    if (this.Direction == FaceDirection.Right && this.Position.X < 600)
                    {
                        m_MovementVector = enemyPosition - this.Position;
                    }
                    else if (this.Direction == FaceDirection.Left && this.Position.X > 680)
                    {
                        m_MovementVector = enemyPosition - this.Position;
                    }

                    if (m_MovementVector != Vector2.Zero)
                    {
                        m_MovementVector.Normalize();
                    }

                    this.Position += m_MovementVector * this.Velocity;
                }
                else
                {
                    if (m_Direction == FaceDirection.Right)
                    {
                        // Example: a NanoOrb at X 100 moving right reaches X 113 after one call,
                        // with Y unchanged.
                        newPosition = this.Position.X + this.Velocity;
                    }
                    else
                    {
                        newPosition = this.Position.X - this.Velocity;
                    }

                    this.Position = new Vector2(newPosition, verticalPosition);
                }
            }                        

            // If bullet is moved off screen, destroy
            if (Position.X > 1280 + 100 || Position.X < 0 - 100)
            {
                // The 100-pixel margin on each side of the 0 to 1280 range lets the sprite leave
                // the screen fully before it is flagged dead; removing it is left to whoever holds
                // the bullet.
                IsAlive = false;
            }            
        }

        /// <summary>
        /// Draws the static texture at Position when one is set; otherwise it plays the animation,
        /// mirrored for left-facing bullets. The mirroring applies only to the animation path.
        /// </summary>
        internal virtual void Draw(GameTime gameTime, SpriteBatch spriteBatch, int alphaSeed)
        {
            SpriteEffects spriteEffect = new SpriteEffects();
            if (Direction == FaceDirection.Left)
                spriteEffect = SpriteEffects.FlipHorizontally;
          

            if (m_Texture != null)
            {
                spriteBatch.Draw(m_Texture, m_Position, Color.White);
            }
            else
            {
                m_AnimationPlayer.PlayAnimation(this.Animation);
                m_AnimationPlayer.Draw(gameTime, spriteBatch, this.Position, 0f, spriteEffect, Color.White);
            }
        }
        #endregion

        #region Bounding Box and Pixel Perfect Collision Detection

        /// <summary>
        /// Pixel data for per-pixel collision, sized Width times Height. It is read once, either
        /// from the texture or, when no texture is set, from the animation's current source frame.
        /// Later reads return the cached array. If the animation has no source rectangle yet, the
        /// array keeps default colors.
        /// </summary>
        internal Color[] ColorData
        {
            get
            {
                if (m_ColorData == null)
                {
                    m_ColorData = new Color[this.Width * this.Height];

                    if (this.Texture != null)
                    {
                        this.Texture.GetData(m_ColorData);
                    }
                    else
                    {
                        if (m_AnimationPlayer.Source != Rectangle.Empty)
                        {
                            this.Animation.Texture.GetData(
                                  0, m_AnimationPlayer.Source, m_ColorData, 0, m_ColorData.Length);
                        }
                    }


                }
                return m_ColorData;
            }
        }

        /// <summary>
        /// Turns the bullet around: straight bullets reverse through Direction, while distorted and
        /// tracking bullets reverse by negating their heading.
        /// </summary>
        internal void InvertVelocity()
        {
            if (this.Direction == FaceDirection.Left)
                this.Direction = FaceDirection.Right;
            else
                this.Direction = FaceDirection.Left;

            if(m_MovementVector != Vector2.Zero)
            {
                m_MovementVector = -m_MovementVector;
            }
        }

        #endregion

        #region Properties

        internal Vector2 Position
        {
            get { return m_Position; }
            set { m_Position = value; }
        }

        /// <summary>
        /// Distance moved per Update call, in pixels.
        /// </summary>
        internal virtual float Velocity
        {
            get { return 0.2f; }
        }

        internal Fighter HostTurret
        {
            get { return m_HostTurret; }
            set { m_HostTurret = value; }
        }

        internal Texture2D Texture
        {
            get { return m_Texture; }
            set { m_Texture = value; }
        }

        internal Animation Animation
        {
            get { return m_Animation; }
            set { m_Animation = value; }
        }

        internal WeaponSize BulletGrade
        {
            get { return m_BulletGrade; }
            set { m_BulletGrade = value; }
        }

        internal virtual float Damage
        {
            get { return 0; }
        }

        internal FaceDirection Direction
        {
            get { return m_Direction; }
            set { m_Direction = value; }
        }


        internal bool IsAlive
        {
            get { return m_IsAlive; }
            set { m_IsAlive = value; }
        }

         /// <summary>
         /// World-space box used for the cheap overlap test. With an animation, the box is centered
         /// on Position by half the frame size; without one, its top-left is Position. Example: a
         /// 32 by 32 frame, no texture, at (100, 200) gives (84, 184, 32, 32).
         /// </summary>
         internal Rectangle BoundingRectangle
        {
            get
            {
                // Calculate bounds within texture size.            
                Vector2 rotateOrigin = Vector2.Zero;

                if (this.Animation != null)
                {
                    rotateOrigin = new Vector2(this.Animation.FrameWidth / 2, this.Animation.FrameHeight / 2);
                }

                // The rotation is zero, so the transform is only a shift by the origin and then by
                // Position.
                Matrix transform =
                   Matrix.CreateTranslation(new Vector3(-rotateOrigin, 0.0f)) *
                               Matrix.CreateRotationZ(0) *
                               Matrix.CreateTranslation(new Vector3(this.Position, 0.0f));

                return
                    CalculateBoundingRectangle(new Rectangle(0, 0, this.Width, this.Height), transform);              
               
            }
        }

        /// <summary>
        /// Returns the smallest axis-aligned rectangle that holds the given rectangle after the
        /// transform, found from its four transformed corners; the int casts drop fractions.
        /// </summary>
        internal static Rectangle CalculateBoundingRectangle(Rectangle rectangle, Matrix transform)
        {
            // Get all four corners in local space
            Vector2 leftTopRotated = new Vector2(rectangle.Left, rectangle.Top);
            Vector2 rightTopRotated = new Vector2(rectangle.Right, rectangle.Top);
            Vector2 leftBottomRotated = new Vector2(rectangle.Left, rectangle.Bottom);
            Vector2 rightBottomRotated = new Vector2(rectangle.Right, rectangle.Bottom);

            // Transform all four corners into work space
            Vector2.Transform(ref leftTopRotated, ref transform, out leftTopRotated);
            Vector2.Transform(ref rightTopRotated, ref transform, out rightTopRotated);
            Vector2.Transform(ref leftBottomRotated, ref transform, out leftBottomRotated);
            Vector2.Transform(ref rightBottomRotated, ref transform, out rightBottomRotated);

            // Find the minimum and maximum extents of the rectangle in world space
            Vector2 min = Vector2.Min(Vector2.Min(leftTopRotated, rightTopRotated),
                                      Vector2.Min(leftBottomRotated, rightBottomRotated));
            Vector2 max = Vector2.Max(Vector2.Max(leftTopRotated, rightTopRotated),
                                      Vector2.Max(leftBottomRotated, rightBottomRotated));

            // Return that as a rectangle
            return new Rectangle((int)min.X, (int)min.Y,
                                 (int)(max.X - min.X), (int)(max.Y - min.Y));
        }

         /// <summary>
         /// Texture size takes precedence over animation frame size; one of the two must be
         /// assigned before this is read.
         /// </summary>
         internal int Height
         {
             get
             {
                 if (this.Texture != null)
                 {
                     return this.Texture.Height;
                 }
                 else
                 {
                     return this.Animation.FrameHeight;
                 }
             }
         }

         /// <summary>
         /// Same rule as Height.
         /// </summary>
         internal int Width
         {
             get
             {
                 if (this.Texture != null)
                 {
                     return this.Texture.Width;
                 }
                 else
                 {
                     return this.Animation.FrameWidth;
                 }
             }
         }

         /// <summary>
         /// Energy cost to fire; subclasses override it.
         /// </summary>
         internal virtual float RequiredEnergy { get { return 0; } }


         internal List<BulletAbility> AbilityList
         {
             get { return m_AbilityList; }
             set { m_AbilityList = value; }
         }

         internal Color ExplosionColor 
         {
             get { return m_ExplosionColor;}
             set { m_ExplosionColor = value;}
         }

         /// <summary>
         /// Scales Damage in subclasses; for example, NanoOrb deals 7 times this value.
         /// </summary>
         internal int DamageMultiplier
         {
             get { return m_DamageMultiplier;}
             set{ m_DamageMultiplier = value;}
         }

         internal Weapon Type { get; set; }

         internal bool IsDistorted 
         {
             get { return m_IsDistorted; }
             set { m_IsDistorted = value; }
         }

         internal virtual SoundEffect Sound { get { return null; } }

        #endregion

    }
    #endregion

     #region Kinetic Bullets

     /// <summary>
     /// Tracking bullet that moves 13 pixels per step, deals 7 damage times the multiplier and
     /// costs 10 energy.
     /// </summary>
     class NanoOrb : Bullet
    {
        #region Static Constructor
        static NanoOrb()
        {            
            BulletAbilityList = new List<BulletAbility>{BulletAbility.Tracking};
        }
        #endregion

         /// <summary>
         /// Ability set shared by the type; Update reads the per-instance AbilityList, which the
         /// constructor fills.
         /// </summary>
         internal static List<BulletAbility> BulletAbilityList; 

        #region Constructor

        /// <summary>
        /// Assets are assigned before SetDefaultPosition because that method reads Width; adding
        /// Tracking makes Update steer toward the enemy.
        /// </summary>
        internal NanoOrb(WeaponSize size, Vector2 position, FaceDirection direction, bool isDistorted)
            : base(size, direction, Weapon.NanoOrb, isDistorted)
        {
            LoadContent(size);
            SetDefaultPosition(position);
            AbilityList.Add(BulletAbility.Tracking);
            this.ExplosionColor = Color.FromNonPremultiplied(255, 182, 28, 255);            
        }

        #endregion

        internal void LoadContent(WeaponSize size)
        {
            // Every size gets the fixed texture: the Nano Orb has no animation.
            this.Texture = ProjectileContentManager.NanoOrbTexture;

            this.Animation = ProjectileContentManager.NanoOrbAnimation;
        }

        
        internal override float Velocity
        {
            get { return 13.0f; }
        }
        
        internal override float RequiredEnergy { get { return 10; } }


        internal static string BulletTitle { get { return "Nano Orb"; } }

        /// <summary>
        /// Example: with DamageMultiplier 2, a hit deals 14.
        /// </summary>
        internal override float Damage { get { return 7 * DamageMultiplier; } }

        internal override SoundEffect Sound
        {

            get { return SoundContentManager.NanoOrbSound; }
        }
    }
    #endregion
}
