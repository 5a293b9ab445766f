/*
 * Pairs a texture with a glow texture and a screen position; QuickMatch reads it to draw the rails
 * with a glow pass over them. The bounding rectangle is built from the position and the main
 * texture's size.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Turret_Battlefield_Reloaded
{
    public class Sprite
    {
        private Texture2D m_Texture;
        private Texture2D m_GlowTexture;
        private Vector2 m_Position;

        /// <summary>
        /// Leaves both textures null; Texture must be set before BoundingRectangle is read.
        /// </summary>
        public Sprite()
        {
            
        }

        public Sprite(Texture2D texture, Texture2D glowTexture, Vector2 position)
        {
            Texture         = texture;
            GlowTexture     = glowTexture;
            Position        = position;
        }

        public Texture2D Texture
        {
            get
            {
                return m_Texture;
            }
            set
            {
                if (m_Texture != value)
                    m_Texture = value;
            }
        }

        public Texture2D GlowTexture
        {
            get
            {
                return m_GlowTexture;
            }
            set
            {
                if (m_GlowTexture != value)
                    m_GlowTexture = value;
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
                m_Position = value;
            }
        }

        
        public Rectangle BoundingRectangle
        {
            get
            {
                // Position is truncated toward zero: (10.7, 5.2) with a 64 by 32 texture gives the
                // rectangle (10, 5, 64, 32).
                return new Rectangle((int)Position.X, (int)Position.Y, m_Texture.Width, m_Texture.Height);
            }
        }
    }
}
