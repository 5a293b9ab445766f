using System;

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
    /// Base for the menus. Both textures are drawn at Position, the glow one on top.
    /// </summary>
    public abstract class Menu
    {
        #region Variables

        private Vector2 m_Position;
        private Texture2D m_OverlayTexture;
        private Texture2D m_OverlayGlowTexture;
        private MenuType m_Type;

        #endregion

        #region Methods

        public Menu(ContentManager content, string texturePath, string glowTexturePath)
        {
            LoadContent(content, texturePath, glowTexturePath);
        }

        public void LoadContent(ContentManager content, string texturePath, string glowTexturePath)
        {
            m_OverlayTexture = content.Load<Texture2D>(texturePath);
            m_OverlayGlowTexture = content.Load<Texture2D>(glowTexturePath);
        }

        public virtual void Update()
        {
        }

        public virtual void Draw(GameTime gameTime, SpriteBatch spriteBatch, int alphaSeed)
        {
            spriteBatch.Draw(OverlayTexture, Position, Color.White);
            // alphaSeed sets the glow layer's alpha, from 0 to 255, to make it pulse.
            spriteBatch.Draw(OverlayGlowTexture, Position, Color.FromNonPremultiplied(255, 255, 255, alphaSeed));
        }
        #endregion

        #region Accessors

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

        public MenuType Type
        {
            get
            {
                return m_Type;
            }

            set
            {
                m_Type = value;
            }
        }

        public Texture2D OverlayTexture
        {
            get
            {
                return m_OverlayTexture;
            }

            set
            {
                m_OverlayTexture = value;
            }
        }


        public Texture2D OverlayGlowTexture
        {
            get
            {
                return m_OverlayGlowTexture;
            }

            set
            {
                m_OverlayGlowTexture = value;
            }
        }
        #endregion
    }
}
