using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Light_Fighters
{
    /// <summary>
    /// One segment of a health bar, holding up to 20 points, that changes colour as it drains.
    /// </summary>
    class HealthBlock
    {
        #region Fields

        // The texture used by this HealthBlock
        Texture2D m_Texture;

        // The position vector used by this HealthBlock
        Vector2 m_Position;

        float m_HealthPoints;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of the HealthBlock class
        /// </summary>
        /// <param name="texture">The texture contained inside the Healthblock</param>
        internal HealthBlock(Texture2D texture)
        {
            // Each block starts full at 20 points.
            m_HealthPoints = 20;
            m_Texture = texture;
        }

        #endregion

        #region Methods

        #region Public

        internal void Draw(SpriteBatch spriteBatch, int alphaSeed)
        {
            Color drawingColor = Color.Green;

            // Example: 20 to 13 is green, 12.9 to 7 is orange, below 7 is red. Negative values
            // stay green.
            if (HealthPoints < 13 && HealthPoints >= 7)
            {
                drawingColor = Color.Orange;
            }
            else if (HealthPoints < 7 && HealthPoints >= 0)
            {
                // Low health uses a varying alpha so the block can pulse.
                drawingColor = Color.FromNonPremultiplied(205, 0, 0, alphaSeed);
            }

            spriteBatch.Draw(m_Texture, m_Position, drawingColor);
        }

        #endregion

        #endregion

        #region Properties

        internal Vector2 Position { get { return m_Position; } set { m_Position = value; } }

        internal float HealthPoints { get { return m_HealthPoints; } set { m_HealthPoints = value; } }

        #endregion

    }//END CLASS
}
