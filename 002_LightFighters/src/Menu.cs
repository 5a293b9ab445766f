/*
 * Base for menu screens: it holds an overlay texture and a glow texture and draws the glow on top
 * of the overlay with changing opacity. Derived menus can override Update and Draw. Type decides
 * whether the menu counts as interactive.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework;

namespace Light_Fighters
{
    abstract class Menu
    {
        internal Menu(Texture2D texturePath, Texture2D glowTexturePath)
        {
            m_OverlayTexture = texturePath;
            m_OverlayGlowTexture = glowTexturePath;
        }

        internal virtual void Update()
        {}

        /// <summary>
        /// The overlay is drawn untinted first, and then the glow is drawn at the same position
        /// with alpha set to alphaSeed, so a seed of 0 hides the glow and 255 shows it in full.
        /// </summary>
        internal virtual void Draw(GameTime gameTime, SpriteBatch spriteBatch, int alphaSeed)
        {
            spriteBatch.Draw(OverlayTexture, Position, Color.White); 
            spriteBatch.Draw(OverlayGlowTexture,this.Position, Color.FromNonPremultiplied(255, 255, 255, alphaSeed));
        }

        internal Vector2 Position
        {
            get { return m_Position; }
            set { m_Position = value; }
        }

        internal MenuType Type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        internal Texture2D OverlayTexture
        {
            get { return m_OverlayTexture; }
            set { m_OverlayTexture = value; }
        }

        internal Texture2D OverlayGlowTexture
        {
            get { return m_OverlayGlowTexture; }
            set { m_OverlayGlowTexture = value; }
        }

        /// <summary>
        /// True only for the Audio and GalaxyRadio types; every other MenuType returns false.
        /// </summary>
        internal bool IsInteractive
        {
            get
            {
                switch (this.Type)
                {
                    case (MenuType.Audio):
                        return true;
                    case (MenuType.GalaxyRadio):
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Defaults to Vector2.Zero until Position is set.
        /// </summary>
        Vector2 m_Position;
        Texture2D m_OverlayTexture;
        Texture2D m_OverlayGlowTexture;
        /// <summary>
        /// Holds the enum's default value until Type is set.
        /// </summary>
        MenuType m_Type;
    }
}
