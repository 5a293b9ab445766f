/*
 * Keeps a turret's health as five stacked blocks whose points are summed for the total. Damage
 * drains the blocks from the top one down, the bar loses blocks from the top as the total falls
 * past steps of 20, and each update places the column beside the turret on the side behind its
 * facing.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Turret_Battlefield_Reloaded
{
    public class Health
    {
        /// <summary>
        /// Index 0 is the top block and index 4 the bottom; the methods assume exactly five.
        /// </summary>
        private List<HealthBlock> m_HealthBlocks;

        public Health(ContentManager content)
        {
            m_HealthBlocks = new List<HealthBlock>();
         
            // The first and last blocks use end-cap images and the three between share a middle
            // image.
            for (int i = 0; i < 5; i++)
            {
                if (i == 0)
                {
                    m_HealthBlocks.Add(new HealthBlock(content, "Images\\NonGlow\\Health\\HealthBarChunkTop"));
                }
                else if (i == 4)
                {
                    m_HealthBlocks.Add(new HealthBlock(content, "Images\\NonGlow\\Health\\HealthBarChunkBottom"));
                }
                else
                {
                    m_HealthBlocks.Add(new HealthBlock(content, "Images\\NonGlow\\Health\\HealthBarChunk"));
                }
            }
        }

        public void Update(GameTime gameTime, Vector2 turretPosition, int turretWidth, FaceDirection faceDirection)
        {
            float xPos;

            // Facing right puts the bar left of the turret, facing left puts it right; width / 2
            // is integer division. Example: position (170,300), width 60, facing right gives x =
            // 170 - 30 - 20 = 120 and block tops at y 253, 273, 293, 313 and 333.
            if (faceDirection == FaceDirection.Right)
            {
                xPos = turretPosition.X - (turretWidth / 2) - 20;
            }
            else
            {
                xPos = turretPosition.X + (turretWidth / 2) + 10;
            }

            m_HealthBlocks[0].Position = new Vector2(xPos, turretPosition.Y - 47);
            m_HealthBlocks[1].Position = new Vector2(xPos, m_HealthBlocks[0].Position.Y + 20);
            m_HealthBlocks[2].Position = new Vector2(xPos, m_HealthBlocks[1].Position.Y + 20);
            m_HealthBlocks[3].Position = new Vector2(xPos, m_HealthBlocks[2].Position.Y + 20);
            m_HealthBlocks[4].Position = new Vector2(xPos, m_HealthBlocks[3].Position.Y + 20);
        }

        public void Draw(SpriteBatch spriteBatch, int alphaSeed)
        {
            // Visibility follows the total, not each block's own points: a total of 50 shows
            // blocks 2, 3 and 4 only.
            if (HealthPoints > 80)
            {
                m_HealthBlocks[0].Draw(spriteBatch, alphaSeed);
            }
            if (HealthPoints > 60)
            {
                m_HealthBlocks[1].Draw(spriteBatch, alphaSeed);
            }
            if (HealthPoints > 40)
            {
                m_HealthBlocks[2].Draw(spriteBatch, alphaSeed);
            }
            if (HealthPoints > 20)
            {
                m_HealthBlocks[3].Draw(spriteBatch, alphaSeed);
            }
            if (HealthPoints > 0)
            {
                m_HealthBlocks[4].Draw(spriteBatch, alphaSeed);
            }
        }

        /// <summary>
        /// Spills damage down the blocks: a block that can absorb the rest takes it all, otherwise
        /// it is emptied and the remainder carries on. With blocks at 20 each, 30 damage empties
        /// block 0 and leaves block 1 at 10. Damage beyond the total is dropped, and zero damage
        /// stops at the first block unchanged.
        /// </summary>
        public void LoseHealth(float amount)
        {
            for (int i = 0; i < 5; i++)
            {
                if (m_HealthBlocks[i].HealthPoints >= amount)
                {
                    m_HealthBlocks[i].HealthPoints -= amount;
                    amount = 0;
                }
                else if (m_HealthBlocks[i].HealthPoints > 0)
                {
                    amount -= m_HealthBlocks[i].HealthPoints;
                    m_HealthBlocks[i].HealthPoints = 0;
                }
                if (amount == 0)
                    break;
            }
        }

        /// <summary>
        /// Recomputed on every read by summing all blocks.
        /// </summary>
        public float HealthPoints
        {
            get
            {
                float health = 0;

                foreach (HealthBlock b in m_HealthBlocks)
                {
                    health += b.HealthPoints;
                }

                return health;
            }
        }
    }
}
