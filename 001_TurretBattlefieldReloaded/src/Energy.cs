/*
 * Keeps an energy value clamped to 0–150 and draws it as a purple bar whose width in pixels equals
 * that value. The bar is placed 60 pixels below a turret position. Update must run before Draw
 * each frame, because Draw only reads the stored position.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Turret_Battlefield_Reloaded
{
    public class Energy
    {
        #region Variables

        private Texture2D m_Texture;
        private Vector2 m_Position;
        private float m_EnergyPoints;

        #endregion

        #region Constructor

        public Energy(ContentManager content)
        {
            m_EnergyPoints = 150;
            LoadContent(content);
        }

        #endregion

        #region Methods

        public void LoadContent(ContentManager content)
        {
            m_Texture = content.Load<Texture2D>("Images\\NonGlow\\Energy\\EnergyBar");
        }

        public void Update(GameTime gameTime, Vector2 turretPosition, int turretWidth, FaceDirection direction)
        {
            // Facing right, the left edge is offset by half the turret width, using integer
            // division, so a width of 45 gives 22. Facing left, it is offset by half the bar
            // texture's width.
            if (direction == FaceDirection.Right)
                Position = new Vector2(turretPosition.X - turretWidth / 2, turretPosition.Y + 60);
            else
                Position = new Vector2(turretPosition.X - m_Texture.Width / 2, turretPosition.Y + 60);
        }

        public void Draw(SpriteBatch spriteBatch)
        {                                                                           
            // The bar's width is EnergyPoints truncated to an int, so 72.8 draws 72 pixels. The
            // source is the 6-pixel strip starting at row 7 of the texture, scaled to that width.
            spriteBatch.Draw(m_Texture, new Rectangle((int)m_Position.X, (int)m_Position.Y, (int)EnergyPoints, 6), new Rectangle(0, 7, m_Texture.Width, 6), Color.Purple);
        }

        #endregion

        #region Properties

        public Vector2 Position
        {
            get { return m_Position; }
            set { m_Position = value; }
        }

        public float EnergyPoints
        {
            get { return m_EnergyPoints; }
            // Every assignment through the property is clamped, so -10 becomes 0 and 200 becomes
            // 150.
            set { m_EnergyPoints = MathHelper.Clamp(value, 0, 150); }
        }

        #endregion
    }
}
