/*
 * Tracks a fighter's energy, clamped to 0 through 150 and starting at GameConstants.MaxEnergy, and
 * draws it as a bar whose pixel width equals the energy. Update places the bar 60 pixels below the
 * turret, and Draw uses that latest position. While the Energy power-up is active, losses are
 * ignored and the bar turns silver.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Light_Fighters
{
    class Energy
    {
        #region Fields
        Texture2D m_Texture;
        Vector2 m_Position;
        float m_EnergyPoints;
        #endregion

        #region Constructors
        internal Energy()
        {
            m_EnergyPoints = GameConstants.MaxEnergy;
            m_Texture = MiscObjectContentManager.EnergyBarTexture;
        }
        #endregion

        #region Properties
        internal Vector2 Position
        {
            get { return m_Position; }
            set { m_Position = value; }
        }

        internal float EnergyPoints
        {
            get { return m_EnergyPoints; }
        }
        #endregion

        #region Methods
        internal void Update(GameTime gameTime, Vector2 turretPosition, int turretWidth, FaceDirection direction)
        {
            if (direction == FaceDirection.Right)
            {
                // Facing right, the bar starts half the turret width left of the turret position,
                // using integer division, so a 131-pixel turret shifts it by 65. Facing left, it
                // is centred using the bar texture's own width.
                Position = new Vector2(turretPosition.X - turretWidth /2,
                                        turretPosition.Y + 60);
            }
            else
            {
                Position = new Vector2(turretPosition.X - m_Texture.Width / 2,
                                        turretPosition.Y + 60);
            }
        }

        internal void Draw(SpriteBatch spriteBatch, PowerUpType activePowerUp)
        {
            Color color = Color.DeepPink;

            if (activePowerUp != PowerUpType.Energy)
            {
                // Without the power-up, 20 or less is red, above 20 and under 100 is purple, and
                // 100 or more keeps deep pink.
                if (EnergyPoints <= 20)
                {
                    color = Color.Red;
                }
                else if (EnergyPoints > 20 && EnergyPoints < 100)
                {
                    color = Color.Purple;
                }
            }
            else
            {
                color = Color.Silver;
            }
            // The destination width is the energy truncated to int, so 72.8 energy draws 72
            // pixels. The pixels come from the 6-pixel strip starting at row 7 of the texture.
            spriteBatch.Draw(m_Texture, new Rectangle((int)m_Position.X, (int)m_Position.Y, (int)EnergyPoints, 6),
                             new Rectangle(0, 7, m_Texture.Width, 6), color);
        }

        internal void LoseEnergy(float amount, PowerUpType activePowerUp)
        {
            float newVal = 0;
            if (activePowerUp != PowerUpType.Energy)
            {
                newVal = m_EnergyPoints - amount;
                m_EnergyPoints = MathHelper.Clamp(newVal, 0, 150);
            }
        }

        internal void AddEnergy(float amount)
        {
            float newVal = 0;
            newVal = m_EnergyPoints + amount;
            m_EnergyPoints = MathHelper.Clamp(newVal, 0, 150);
        }
        #endregion
    }
}
