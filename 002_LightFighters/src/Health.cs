/*
 * Tracks a fighter's health as five blocks drawn in a column beside the turret. The top and bottom
 * blocks each have their own texture, and the middle three share one. Update places the column
 * each frame, and Draw shows a block only while the total exceeds that block's threshold. Damage
 * drains blocks from the top, healing fills them from the bottom, and AddHealth caps each block at
 * 20 points. HealthPoints sums the blocks, and Draw depends on that sum alone.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Light_Fighters
{
    internal class Health
    {
        private List<HealthBlock> m_HealthBlocks;

        internal Health()
        {
            m_HealthBlocks = new List<HealthBlock>();

            for (int i = 0; i < 5; i++)
            {
                if (i == 0)
                {
                    m_HealthBlocks.Add(new HealthBlock(MiscObjectContentManager.HealthChunkTopTexture));
                }
                else if (i == 4)
                {
                    m_HealthBlocks.Add(new HealthBlock(MiscObjectContentManager.HealthChunkBottomTexture));
                }
                else
                {
                    m_HealthBlocks.Add(new HealthBlock(MiscObjectContentManager.HealthChunkTexture));
                }
            }
        }

        /// <summary>
        /// Places the column behind the turret according to its facing. Facing right, it sits half
        /// the turret width plus 20 left of the turret's X; otherwise it sits half the width plus
        /// 10 to the right. turretWidth / 2 is integer division, so a width of 45 gives 22. The
        /// blocks start 47 above the turret's Y and step 20 down.
        /// </summary>
        internal void Update(GameTime gameTime, Vector2 turretPosition, int turretWidth, FaceDirection faceDirection)
        {
            float positionX;

            if (faceDirection == FaceDirection.Right)
            {
                positionX = turretPosition.X - turretWidth / 2 - 20.0f;
            }
            else
            {
                positionX = turretPosition.X + turretWidth / 2 + 10.0f;
            }
            
            m_HealthBlocks[0].Position = new Vector2(positionX, turretPosition.Y - 47.0f);
            m_HealthBlocks[1].Position = new Vector2(positionX, m_HealthBlocks[0].Position.Y + 20.0f);
            m_HealthBlocks[2].Position = new Vector2(positionX, m_HealthBlocks[1].Position.Y + 20.0f);
            m_HealthBlocks[3].Position = new Vector2(positionX, m_HealthBlocks[2].Position.Y + 20.0f);
            m_HealthBlocks[4].Position = new Vector2(positionX, m_HealthBlocks[3].Position.Y + 20.0f);
        }

        /// <summary>
        /// Each block appears only while the total exceeds its threshold, so 80 points shows the
        /// lower four blocks and 0 shows none; what is drawn depends on the sum, not on each
        /// block's own points.
        /// </summary>
        internal void Draw(SpriteBatch spriteBatch, int alphaSeed)
        {
            if (this.HealthPoints > 80)
            {
                m_HealthBlocks[0].Draw(spriteBatch, alphaSeed);
            }

            if (this.HealthPoints > 60)
            {
                m_HealthBlocks[1].Draw(spriteBatch, alphaSeed);
            }

            if (this.HealthPoints > 40)
            {
                m_HealthBlocks[2].Draw(spriteBatch, alphaSeed);
            }

            if (this.HealthPoints > 20)
            {
                m_HealthBlocks[3].Draw(spriteBatch, alphaSeed);
            }

            if (this.HealthPoints > 0)
            {
                m_HealthBlocks[4].Draw(spriteBatch, alphaSeed);
            }
        }

        /// <summary>
        /// Fills from the bottom block up, each to at most 20 points, and any healing left once the
        /// top block is full is dropped. Example: blocks [0, 0, 15, 20, 20] plus 30 become [5, 20,
        /// 20, 20, 20].
        /// </summary>
        internal void AddHealth(float amount)
        {
            for (int i = 4; i >= 0; i--)
            {
                if (m_HealthBlocks[i].HealthPoints + amount <= 20.0f)
                {
                    m_HealthBlocks[i].HealthPoints += amount;
                    amount = 0.0f;
                }
                else if (m_HealthBlocks[i].HealthPoints < 20.0f)
                {
                    float diff = 20.0f - m_HealthBlocks[i].HealthPoints;

                    if (diff >= amount)
                    {
                        m_HealthBlocks[i].HealthPoints += amount;
                        amount = 0.0f;
                    }
                    else
                    {
                        m_HealthBlocks[i].HealthPoints += diff;
                        amount -= diff;
                    }
                }

                if (amount == 0.0f)
                    return;
            }
        }

        /// <summary>
        /// Reduces the damage by the armor rate, then drains blocks from the top down. Any rate not
        /// listed leaves the damage unchanged, and damage beyond the health left is discarded.
        /// Example: 10 at Fifty becomes 5, turning [5, 20, 20, 20, 20] into [0, 20, 20, 20, 20], a
        /// total of 80 that hides the top block.
        /// </summary>
        internal void LoseHealth(float amount, AmorAbsorptionRate armorRate)
        {
            switch (armorRate)
            {
                case AmorAbsorptionRate.Twenty:
                    amount -= (amount * 20.0f) / 100.0f;
                    break;
                case AmorAbsorptionRate.Fifty:
                    amount -= (amount * 50.0f) / 100.0f;
                    break;
                case AmorAbsorptionRate.SeventyFive:
                    amount -= (amount * 75.0f) / 100.0f;
                    break;
            }

            for (int i = 0; i < 5; i++)
            {
                if (m_HealthBlocks[i].HealthPoints >= amount)
                {
                    m_HealthBlocks[i].HealthPoints -= amount;
                    amount = 0.0f;
                }
                else if (m_HealthBlocks[i].HealthPoints > 0.0f)
                {
                    amount -= m_HealthBlocks[i].HealthPoints;
                    m_HealthBlocks[i].HealthPoints = 0.0f;
                }

                // The exact comparison holds because amount is set to exactly 0 when a block
                // absorbs all of it.
                if (amount == 0.0f)
                    return;
            }
        }

        internal float HealthPoints
        {
            get
            {
                float total = 0.0f;

                foreach (HealthBlock healthBlock in m_HealthBlocks)
                {
                    total += healthBlock.HealthPoints;
                }

                return total;
            }
        }
    }
}
