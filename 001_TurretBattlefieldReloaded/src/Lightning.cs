using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Turret_Battlefield_Reloaded
{
    /// <summary>
    /// Lightning shot whose texture depends on weapon size and whose speed grows with size.
    /// </summary>
    public class Lightning : Bullet
    {
        #region Constants

        private const string m_TexturePathSmall = "Images\\Bullets\\LightningBullet\\LightningBulletSmall";
        private const string m_TexturePathMedium = "Images\\Bullets\\LightningBullet\\LightningBulletMedium";
        /// <summary>
        /// The animation sheet comes from the red bullet folder, not the lightning folder.
        /// </summary>
        private const string m_Animationpath = "Images\\Bullets\\RedBullet\\RedBulletLarge";

        #endregion

        #region Variables

        private string m_TexturePath;
        private string m_AnimationPath;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes the lightning bullet.
        /// </summary>

        public Lightning(ContentManager content, WeaponSize size, Vector2 position, FaceDirection direction) 
                        : base(size, direction)
        {
            LoadContent(content, size);
            SetDefaultPosition(position);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Loads our textures.
        /// </summary>

        public void LoadContent(ContentManager content, WeaponSize size)
        {
            // Load the texture based on the WeaponSize.

            if (size == WeaponSize.Small)
                TexturePath = m_TexturePathSmall;
            else if (size == WeaponSize.Medium)
                TexturePath = m_TexturePathMedium;

            // Load the bullet animation.

            base.LoadContent(content, TexturePath, m_Animationpath);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the proper velocity of the bullet
        /// based on its weapon size.
        /// </summary>
        
        public override float Velocity
        {
            get
            {
                float speed;

                // Small 6.5, Medium 8.5, Large 9.2; any other value falls back to 6.
                switch (BulletGrade)
                {
                    case (WeaponSize.Small): speed = 6.5f;
                                             break;
                    case (WeaponSize.Medium): speed = 8.5f;
                                              break;
                    case (WeaponSize.Large): speed = 9.2f;
                                             break;
                    default: speed = 6f;
                             break;
                }
                return speed;
            }
        }

        /// <summary>
        /// The path on disk where the bullet's
        /// texture is located.
        /// </summary>
        
        public string TexturePath
        {
            get { return m_TexturePath; }
            set { m_TexturePath = value; }
        }

        /// <summary>
        /// The path on disk where the bullet's animation
        /// sprite sheet is located.
        /// </summary>
        
        public string AnimationPath
        {
            get { return m_AnimationPath; }
            set { m_AnimationPath = value; }
        }

        #endregion
    }
}
