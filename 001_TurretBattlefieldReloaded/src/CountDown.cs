/*
 * Shows a countdown: after BeginCountDown, each Update adds frame time, and every 1.5 seconds the
 * remaining seconds drop by one until zero marks it complete. Draw shows the current number with a
 * scale that grows during each step.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Turret_Battlefield_Reloaded
{
    public class CountDown
    {
        int m_Seconds;
        double m_TimeCounter;
        SpriteFont m_NumberFont;
        float m_FontScale;

        bool m_IsActive;
        bool m_IsComplete;

        public CountDown(ContentManager content, int seconds)
        {
            m_Seconds = seconds;
            LoadContent(content);
        }

        void LoadContent(ContentManager content)
        {
            m_NumberFont = content.Load<SpriteFont>("Fonts\\CountdownFont");
        }

        public void Update(GameTime gameTime)
        {
            if (m_IsActive)
            {
                m_TimeCounter += gameTime.ElapsedGameTime.Milliseconds;

                if (m_TimeCounter >= 1500 && m_Seconds >= 1)
                {
                    // The counter is reset to zero, not reduced by 1500, so time left over from
                    // that frame is dropped.
                    m_TimeCounter = 0;
                    m_FontScale = 1.0f;
                    m_Seconds -= 1;
                }

                // This runs in the same Update as the decrement, so zero is never drawn. A
                // countdown built with 0 seconds completes on its first active Update.
                if (m_Seconds == 0)
                {
                    m_IsActive = false;
                    m_IsComplete = true;
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (IsActive == true)
            {
                // The scale rises from 1 toward 3 over each 1500 ms step. For example, 750 ms
                // gives 2250 / 1500 = 1.5.
                m_FontScale = MathHelper.Clamp((float)((m_TimeCounter * 3) / 1500), 1f, 5f);

                spriteBatch.DrawString(m_NumberFont, m_Seconds.ToString(), new Vector2(600, 325), Color.Purple, 0f, Vector2.Zero, m_FontScale, SpriteEffects.None, 0);
            }
        }

        public void BeginCountDown()
        {
            m_IsActive = true;
        }

        public bool IsActive { get { return m_IsActive; } }
        public bool IsComplete { get { return m_IsComplete; } }
    }
}
