using System.Collections.Generic;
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
    /// Single-player carousel of six turrets, all facing right, with one wrapping selection index.
    /// </summary>
    public class TurretSelectionMenu : Menu
    {
        /// <summary>
        ///  Graphics attributes
        /// </summary>
        private Texture2D m_ControlsTexture;
        private Texture2D m_ControlsGlowTexture;

        /// <summary>
        /// Confirmation attributes
        /// </summary>
        private bool m_IsVisible;

        /// <summary>
        /// Turret List attributes
        /// </summary>
        private List<Turret> m_Turrets;

        /// <summary>
        /// Selection attributes
        /// </summary>
        private int m_SelectionIndex;

        /// <summary>
        /// Font attributes
        /// </summary>
        private Vector2 m_TurretNamePosition;
        private SpriteFont m_Font;

        /// <summary>
        /// Turret selection menu constructor.
        /// </summary>
        /// <param name="contentManager"></param>
        /// <param name="position"></param>
        /// <param name="texturePath"></param>
        /// <param name="glowTexturePath"></param>
        public TurretSelectionMenu(ContentManager contentManager, Vector2 position, string texturePath, string glowTexturePath)
            : base(contentManager, texturePath, glowTexturePath)
        {
            LoadContent(contentManager);
            
            m_SelectionIndex = 0;
            // Position is set before the turrets are built, because TurretPosition reads it.
            Position = position;

            m_Turrets = new List<Turret>();
            m_Turrets.Add(new Falcon(contentManager, TurretPosition, FaceDirection.Right));
            m_Turrets.Add(new Banshee(contentManager, TurretPosition, FaceDirection.Right));
            m_Turrets.Add(new Aurora(contentManager, TurretPosition, FaceDirection.Right));
            m_Turrets.Add(new Pariah(contentManager, TurretPosition, FaceDirection.Right));
            m_Turrets.Add(new Corsair(contentManager, TurretPosition, FaceDirection.Right));
            m_Turrets.Add(new Blaze(contentManager, TurretPosition, FaceDirection.Right));
        }

        /// <summary>
        /// Load content (graphics)
        /// </summary>
        /// <param name="content"></param>
        private void LoadContent(ContentManager content)
        {
            m_ControlsTexture = content.Load<Texture2D>("Images\\NonGlow\\Menus\\ControlsBarHorizontal");
            m_ControlsGlowTexture = content.Load<Texture2D>("Images\\Glow\\Menus\\ControlsBarHorizontalGlow");
            m_Font = content.Load<SpriteFont>("Fonts\\MenuFont");
        }

        /// <summary>
        /// Draw 
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="spriteBatch"></param>
        /// <param name="alphaSeed"></param>
        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch, int alphaSeed)
        {
	        // Draw base
	        base.Draw(gameTime, spriteBatch, alphaSeed);
            
            // Draw selected turret
            TurretList[m_SelectionIndex].Draw(gameTime, spriteBatch, alphaSeed);
            
            // Controls
            spriteBatch.Draw(m_ControlsTexture, new Vector2(Position.X + 35, Position.Y + OverlayTexture.Height - 10), Color.White);
            spriteBatch.Draw(m_ControlsGlowTexture, new Vector2(Position.X + 35, Position.Y + OverlayTexture.Height - 10), Color.FromNonPremultiplied(255, 255, 255, alphaSeed));

            // Turret name
            spriteBatch.DrawString(m_Font, TurretList[m_SelectionIndex].GetType().Name, TurretNamePosition, Color.Purple);
        }

        /// <summary>
        /// Move turret selection left or right
        /// </summary>
        /// <param name="isMovingLeft"></param>
        public void MoveSelection(bool isMovingLeft)
        {
            // Wraps at both ends. With six turrets, moving left from 0 gives 5, and moving right
            // from 5 gives 0.
            if (isMovingLeft)
            {
                if (m_SelectionIndex > 0)
                {
                    m_SelectionIndex--;
                }
                else
                {
                    m_SelectionIndex = m_Turrets.Count - 1;
                }
            }
            else
            {
                if (m_SelectionIndex < m_Turrets.Count - 1)
                {
                    m_SelectionIndex++;
                }
                else
                {
                    m_SelectionIndex = 0;
                }
            }

            // The cached name position is worked out again for the new selection at its next read.
            m_TurretNamePosition = Vector2.Zero;
        }

        /// <summary>
        /// Selected turret name position
        /// </summary>
        public Vector2 TurretNamePosition
        {
            get
            {
                // Cached on first read. Vector2.Zero means "unset"; MoveSelection clears it, so
                // each new name is centred again.
                if (m_TurretNamePosition == Vector2.Zero)
                {
                    m_TurretNamePosition = new Vector2(Position.X + (OverlayTexture.Width / 2) - (m_Font.MeasureString(TurretList[m_SelectionIndex].GetType().Name).X/2) - 25.0f, Position.Y + 150);
                }

                return m_TurretNamePosition;
            }
        }

        /// <summary>
        /// Check if menu is visible
        /// </summary>
        public bool IsVisible
        {
            get { return m_IsVisible; }
            set { m_IsVisible = value; }
        }

        /// <summary>
        /// Turret list
        /// </summary>
        public List<Turret> TurretList
        {
            get { return m_Turrets; }
            set { m_Turrets = value; }
        }

        /// <summary>
        /// Get selected turret
        /// </summary>
        public Turret SelectedTurret
        {
            get { return TurretList[m_SelectionIndex]; }
        }

        /// <summary>
        /// Start position of all turrets
        /// </summary>
        private Vector2 TurretPosition
        {
            get { return new Vector2(Position.X + 160, Position.Y + 90); }
        }
    }
}
