using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Turret_Battlefield_Reloaded
{
    public class PostGameMenu : Menu
    {
        #region Variables

        private Texture2D m_ControlsTexture;
        private Texture2D m_ControlsGlowTexture;

        private SpriteFont m_TitleFont;
        private SpriteFont m_HeaderFont;
        private SpriteFont m_StatFont;

        private const string m_TitleText = "Postgame Report";
        private Vector2 m_TitleLocation;

        private List<StatsManager> m_StatsCollection;

        #endregion

        #region Methods

        /// <summary>
        /// The stats list starts empty and is filled only through SetData.
        /// </summary>
        public PostGameMenu(string texturePath, string glowTexturePath, ContentManager content)
            : base (content, texturePath, glowTexturePath)
        {
            m_StatsCollection = new List<StatsManager>();
            Initialize(content);
        }

        /// <summary>
        /// All three are kept in this order. Draw lists only the Turret-category entries, so the
        /// game stats are not drawn here.
        /// </summary>
        public void SetData(StatsManager turret1Stats, StatsManager turret2Stats, StatsManager gameStats)
        {
            StatManager.Add(turret1Stats);
            StatManager.Add(turret2Stats);
            StatManager.Add(gameStats);
        }

        private void Initialize(ContentManager content)
        {
            m_ControlsTexture = content.Load<Texture2D>("Images\\NonGlow\\Menus\\ControlsBar");
            m_ControlsGlowTexture = content.Load<Texture2D>("Images\\Glow\\Menus\\ControlsBarGlow");

            m_TitleFont = content.Load<SpriteFont>("Fonts\\MenuTitleFont");
            m_HeaderFont = content.Load<SpriteFont>("Fonts\\HeaderFont");
            m_StatFont = content.Load<SpriteFont>("Fonts\\StatFont");
        }

        public void Update(GameTime gameTime)
        {
            base.Update();
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch, int alphaSeed)
        {
            base.Draw(gameTime, spriteBatch, alphaSeed);
            // The controls bar is drawn 10 pixels above the bottom edge of the overlay and 60
            // pixels in from its left.
            spriteBatch.Draw(m_ControlsTexture, new Vector2(Position.X + 60, Position.Y+ OverlayTexture.Height - 10), Color.White);
            spriteBatch.Draw(m_ControlsGlowTexture, new Vector2(Position.X + 60, Position.Y + OverlayTexture.Height - 10), Color.FromNonPremultiplied(255, 255, 255, alphaSeed));

            spriteBatch.DrawString(m_TitleFont, m_TitleText, TitleLocation, Color.FromNonPremultiplied(255, 106, 0, 255));

            // Starting layout: each stat row is 40 pixels below the last, and each turret block
            // starts 60 pixels below the previous one's last row.
            Vector2 headerPosition = new Vector2(135, 140);
            Vector2 statPosition = new Vector2(150, 190);

            foreach (StatsManager statMan in StatManager.Where(s => s.Category == StatsCategory.Turret))
            {
                #region Handling Turret1 and Turret2 Stats

                Vector2 dataPosition = Vector2.Zero;
                int valueWidth = 0;

                // Header
                spriteBatch.DrawString(m_HeaderFont, statMan.Name, headerPosition, Color.FromNonPremultiplied(255, 106, 0, 255));

                foreach (Stat stat in statMan.Stats.Where(s => !s.IsMetaData))
                {
                    // Measured width of the last value drawn, used to place the accuracy after it.
                    valueWidth = (int)m_StatFont.MeasureString(stat.Value.ToString()).X;


                    Vector2 statNameSize = m_StatFont.MeasureString(stat.Name);
                    // The value starts 10 pixels past the end of the stat name.
                    dataPosition = new Vector2((statPosition.X + statNameSize.X + 10), statPosition.Y);

                    // Stat Name
                    spriteBatch.DrawString(m_StatFont, stat.Name, statPosition, Color.Purple);

                    // Stat Value
                    spriteBatch.DrawString(m_StatFont, stat.Value.ToString(), dataPosition, Color.FromNonPremultiplied(255, 106, 0, 255));

                    statPosition = new Vector2(statPosition.X, statPosition.Y + 40);
                }

                // Stat Accuracy 
                float accuracyVal;
                // Integer percentage, rounded down. For example, 3 hits out of 7 fired gives 300 /
                // 7 = 42.
                try
                {
                    // First() throws, and the catch does not handle it, if the BulletsHit or
                    // BulletsFired stat is missing.
                    int hitsTimesHundred = Convert.ToInt32(statMan.Stats.Where(s => s.StatType == StatType.BulletsHit).First().Value) * 100;
                    accuracyVal = (hitsTimesHundred / (Convert.ToInt32(statMan.Stats.Where(s => s.StatType == StatType.BulletsFired).First().Value)));
                }
                catch (DivideByZeroException)
                {
                    // Shows 0% when no bullets were fired.
                    accuracyVal = 0;
                }

                // dataPosition is the last stat's value position, so the accuracy goes on that
                // row. With no visible stats it is drawn near the origin.
                spriteBatch.DrawString(m_StatFont, string.Format("({0}%)", accuracyVal),new Vector2(dataPosition.X + valueWidth, dataPosition.Y),
                    Color.FromNonPremultiplied(255, 106, 0, 255));
                #endregion

                // Move the header down for the next turret
                headerPosition = new Vector2(headerPosition.X, statPosition.Y + 10);

                // Move the stats down below the next header
                statPosition = new Vector2(statPosition.X, statPosition.Y + 60);
            }
            
           
        }
        #endregion

        #region Accessors

        /// <summary>
        /// Centres the title on a 1280-pixel-wide screen at y = 55, which assumes that width.
        /// </summary>
        private Vector2 TitleLocation
        {
            get
            {
                
                Vector2 textSize = m_TitleFont.MeasureString(m_TitleText);
                
                // This compares the stored location with the text size, which are different
                // things, so the location is recomputed on almost every read.
                if (m_TitleLocation != textSize)
                {
                    m_TitleLocation = new Vector2((1280 - textSize.X) / 2, 55);
                }

                return m_TitleLocation;
            }
        }

        public List<StatsManager> StatManager
        {
            get
            {
                return m_StatsCollection;
            }

            set
            {
                m_StatsCollection = value;
            }
        }
        #endregion

    }
}
