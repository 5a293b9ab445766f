#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
#endregion

namespace Turret_Battlefield_Reloaded
{
    /// <summary>
    /// Red Laser Bullet implementation
    /// </summary>
    public class RedLaser : Bullet
    {
        /// <summary>
        /// Gets or sets the path to the bullet texture.
        /// </summary>
        /// <value>
        /// The path to the bullet texture.
        /// </value>
        private const string m_TexturePathSmall = "Images\\Bullets\\RedBullet\\RedBulletSmall";
        /// <summary>
        /// Medium and small use still textures; large uses the sprite-sheet animation.
        /// </summary>
        private const string m_TexturePathMedium = "Images\\Bullets\\RedBullet\\RedBulletMedium";
        private const string m_Animationpath = "Images\\Bullets\\RedBullet\\RedBulletLarge";
        private string m_TexturePath;
        private string m_AnimationPath;

        /// <summary>
        /// Initializes a new instance of the <see cref="RedLaser"/> class.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="size">The size.</param>
        /// <param name="position">The position.</param>
        /// <param name="direction">The direction.</param>
        public RedLaser(ContentManager content, WeaponSize size, Vector2 position, FaceDirection direction)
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
            // For Large, or any size not listed, TexturePath stays null, so the base loader takes
            // the animation path.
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

                // Bigger bullets move faster: 6.5, then 8.5, then 9.2 units per update, with 6 for
                // any size not listed.
                switch (BulletGrade)
                {
                    case WeaponSize.Small:
                        velocity = 6.5f;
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
