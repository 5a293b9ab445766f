using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Light_Fighters
{
    /// <summary>
    /// Holds a normal and a glow texture at a top-left position. The parameterless constructor
    /// leaves both textures null, so BoundingRectangle then fails until Texture is set.
    /// </summary>
    class Sprite
    {
        #region Fields
        /// <summary>
        /// "Active" texture
        /// </summary>
        Texture2D m_Texture;
        
        /// <summary>
        /// Slightly Glowy texture for when selected
        /// </summary>
        Texture2D m_GlowTexture;

        //current position of the sprite's top-left corner
        Vector2 m_Position;

        #endregion

        #region Initialization

        internal Sprite()
        {
        }

        internal Sprite(Texture2D texture, Texture2D glowTexture, Vector2 position)
        {
            Texture = texture;
            GlowTexture = glowTexture;
            Position = position;
        }

        #endregion

        #region Accessors/Mutators

        /// <summary>
        /// The texture property that will be drawn to screen
        /// </summary>
        internal Texture2D Texture
        {
            get
            {
                return m_Texture;
            }
            set
            {
                if (m_Texture != value)
                {
                    m_Texture = value;
                }
            }
        }

        internal Texture2D GlowTexture
        {
            get
            {
                return m_GlowTexture;
            }
            set
            {
                if (m_GlowTexture != value)
                {
                    m_GlowTexture = value;
                }
            }
        }

        /// <summary>
        /// The current position of the sprite
        /// </summary>
        internal Vector2 Position
        {
            get
            {
                return m_Position;
            }
            set
            {
                m_Position = value;
            }
        }

        /// <summary>
        /// The bounding rectangle for CS purposes
        /// </summary>
        internal Rectangle BoundingRectangle
        {
            get
            {
                // Sized from the normal texture only, so the glow texture has no effect on the hit
                // area.
                return new Rectangle((int)Position.X, (int)Position.Y, m_Texture.Width, m_Texture.Height);
            }
        }
        #endregion
    }
}
