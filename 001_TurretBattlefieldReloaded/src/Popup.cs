/*
 * Shows a purple message centred around x 640 for a number of timed steps, then grows its scale
 * from 1 to 3 and finishes. Update counts elapsed time and moves through the stages. Draw computes
 * the scale that Update then checks for completion, so both must run each frame for IsComplete to
 * become true.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Turret_Battlefield_Reloaded
{
    public class Popup
    {
        #region Variables

        private int m_HoldSeconds;
        private double m_TimeCounter;
        private SpriteFont m_MessageFont;
        private float m_FontScale;
        private string m_Message;
        private bool m_IsFlyOut;
        private Vector2 m_Position;
        private bool m_IsActive;
        private bool m_IsComplete;

        #endregion

        #region Constructors

        public Popup(ContentManager content, int seconds, string message)
        {
            m_HoldSeconds = seconds;
            m_Message = message;
            m_IsActive = true;
            LoadContent(content);

            // The font must be loaded before this point because the message is measured here. A
            // message 200 pixels wide starts at x 540.
            m_Position = new Vector2(640 - m_MessageFont.MeasureString(message).X / 2, 325);
        }

        #endregion

        #region Methods

        private void LoadContent(ContentManager content)
        {
            m_MessageFont = content.Load<SpriteFont>("Fonts\\PopupFont");
        }

        public void Update(GameTime gameTime)
        {
            if (m_IsActive)
            {
                m_TimeCounter += gameTime.ElapsedGameTime.Milliseconds;

                // Each 1500 ms of game time uses up one hold count and restarts the timer. A count
                // of 3 holds for 4.5 seconds before the fly-out begins.
                if (m_TimeCounter >= 1500 && m_HoldSeconds >= 1)
                {
                    m_TimeCounter = 0;
                    m_FontScale = 1f;
                    m_HoldSeconds--;
                }
                // A count of 0 passed to the constructor enters the fly-out straight away.
                if (m_HoldSeconds == 0 && m_FontScale <= 3)
                {
                    m_IsFlyOut = true;
                    
                    // The popup finishes only after Draw has pushed the scale to 3. That takes
                    // 1500 ms of timer once the hold count reaches zero.
                    if (m_FontScale >= 3)
                    {
                        m_IsActive = false;
                        m_IsComplete = true;
                    }
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (IsActive)
            {
                // The scale grows linearly with the timer, so 750 ms gives 1.5 and 1500 ms gives
                // 3. Before 500 ms the value is below 1, and the clamp holds it at 1.
                if (m_IsFlyOut)
                    m_FontScale = MathHelper.Clamp((float)(m_TimeCounter * 3 / 1500), 1f, 3f);
                else
                    m_FontScale = 1;

                spriteBatch.DrawString(m_MessageFont, m_Message, m_Position, Color.Purple,0,
                                       Vector2.Zero, m_FontScale, SpriteEffects.None, 0);
            }
        }

        /// <summary>
        /// This function is utilized to call a Popup
        /// that has not been called yet in the constructor.
        /// This allows a Popup to be created, but
        /// simultaneously called at a later time.
        /// </summary>

        public void BeginCountDown()
        {
            m_IsActive = true;
        }


        #endregion

        #region Properties

        public bool IsActive
        {
            get { return m_IsActive; }
        }

        public bool IsComplete
        {
            get { return m_IsComplete; }
        }

        #endregion
    }
}
