#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
#endregion

namespace Turret_Battlefield_Reloaded
{
    /// <summary>
    /// HealthBlock class that manages a single block of health
    /// </summary>
    public class HealthBlock
    {
        private Texture2D m_Texture;
        private Vector2 m_Position;

        private float m_HealthPoints;

        /// <summary>
        /// Initializes a new instance of the <see cref="HealthBlock"/> class.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="texturePath">The texture path.</param>
        public HealthBlock(ContentManager content, string texturePath)
        {
            // Each block starts with 20 points; the colour bands in Draw are cut out of this
            // range.
            m_HealthPoints = 20;
            LoadContent(content, texturePath);
        }

        /// <summary>
        /// Loads the content.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="texturePath">The texture path.</param>
        public void LoadContent(ContentManager content, string texturePath)
        {
            m_Texture = content.Load<Texture2D>(texturePath);
        }

        /// <summary>
        /// Draws the specified sprite batch.
        /// </summary>
        /// <param name="spriteBatch">The sprite batch.</param>
        /// <param name="alphaSeed">The alpha seed.</param>
        public void Draw(SpriteBatch spriteBatch, int alphaSeed)
        {
            // Colour bands: 13 and over is green, 7 up to 13 is orange, 0 up to 7 is pulsing red.
            // A negative value falls outside every band and shows green.
            Color color = Color.Green;

            // If there is lower health convey that by color
            if (HealthPoints < 13 && HealthPoints >= 7)
            {
                color = Color.Orange;
            }
            else if (HealthPoints < 7 && HealthPoints >= 0)
            {
                // Only the red band takes the shared alphaSeed, so a nearly empty block is the
                // only one that flashes.
                color = Color.FromNonPremultiplied(205, 0, 0, alphaSeed);
            }

            spriteBatch.Draw(m_Texture, m_Position, color);
        }

        /// <summary>
        /// Gets or sets the position.
        /// </summary>
        /// <value>
        /// The position.
        /// </value>
        public Vector2 Position
        {
            get { return m_Position; }
            set { m_Position = value; }
        }

        #region Easy Access Getters & Setters

        /// <summary>
        /// Gets or sets the health points.
        /// </summary>
        /// <value>
        /// The health points.
        /// </value>
        public float HealthPoints
        {
            get { return m_HealthPoints; }
            set { m_HealthPoints = value; }
        }

        #endregion

    }
}
