#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
#endregion

namespace Turret_Battlefield_Reloaded
{
    /// <summary>
    /// Purple Laser Bullet implementation
    /// </summary>
    public class PurpleLaser : Bullet
    {
        /// <summary>
        /// Gets or sets the path to the bullet texture.
        /// </summary>
        /// <value>
        /// The path to the bullet texture.
        /// </value>
        private const string m_TexturePathSmall = "Images\\Bullets\\PurpleBullet\\PurpleBulletSmall";
        /// <summary>
        /// The medium and large paths point at the red laser assets, so at those sizes a purple
        /// laser looks the same as a red one.
        /// </summary>
        private const string m_TexturePathMedium = "Images\\Bullets\\RedBullet\\RedBulletMedium";
        private const string m_Animationpath = "Images\\Bullets\\RedBullet\\RedBulletLarge";
        private string m_TexturePath;
        private string m_AnimationPath;

        /// <summary>
        /// Initializes a new instance of the <see cref="PurpleLaser"/> class.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="size">The size.</param>
        /// <param name="position">The position.</param>
        /// <param name="direction">The direction.</param>
        public PurpleLaser(ContentManager content, WeaponSize size, Vector2 position, FaceDirection direction)
            : base(size, direction)
        {
            LoadContent(content, size);

            SetDefaultPosition(position);
        }

        /// <summary>
        /// Loads the content.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="size">The size.</param>
        public void LoadContent(ContentManager content, WeaponSize size)
        {
            // For Large, or any size not listed, TexturePath stays null, so the bullet plays the
            // animation instead.
            switch (size)
            {
                case WeaponSize.Small:
                    TexturePath = m_TexturePathSmall;
                    break;
                case WeaponSize.Medium:
                    TexturePath = m_TexturePathMedium;
                    break;
                default:
                    break;
            }

            // Calls the base three-argument overload, not this method, so there is no recursion.
            LoadContent(content, TexturePath, m_Animationpath);
        }

        /// <summary>
        /// Gets or sets the texture path.
        /// </summary>
        /// <value>
        /// The texture path.
        /// </value>
        public string TexturePath
        {
            get { return m_TexturePath; }
            set { m_TexturePath = value; }
        }
        /// <summary>
        /// Gets or sets the path to the animation.
        /// </summary>
        /// <value>
        /// The animation path path.
        /// </value>
        public string AnimationPath
        {
            get { return m_AnimationPath; }
            set { m_AnimationPath = value; }
        }

        #region Properties

        /// <summary>
        /// Gets the velocity.
        /// </summary>
        /// <value>
        /// The velocity.
        /// </value>
        public override float Velocity
        {
            get
            {
                float velocity;

                // Same speeds as RedLaser except for Small, which moves at 7.0 instead of 6.5.
                switch (BulletGrade)
                {
                    case WeaponSize.Small:
                        velocity = 7.0f;
                        break;
                    case WeaponSize.Medium:
                        velocity = 8.5f;
                        break;
                    case WeaponSize.Large:
                        velocity = 9.2f;
                        break;
                    default:
                        velocity = 6f;
                        break;
                }

                return velocity;
            }
        }
        #endregion
    }
}
