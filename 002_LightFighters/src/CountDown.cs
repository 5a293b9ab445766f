/*
 * Counts down whole seconds after BeginCountDown is called and draws the current number in purple
 * at a fixed spot. The number grows in size during each second. Update collects frame time and
 * lowers the number after each 1000 ms. At zero it deactivates and sets IsComplete, which callers
 * can poll.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Light_Fighters
{
    class CountDown
    {
        private int m_Seconds;
        private double m_TimeCounter;
        private SpriteFont m_NumberFont;
        private float m_FontScale;
        private bool m_IsActive;
        private bool m_IsComplete;

        internal CountDown(ContentManager content, int seconds)
        {
            m_Seconds = seconds;
            LoadContent(content);
        }

        private void LoadContent(ContentManager content)
        {
            m_NumberFont = FontContentManager.CountdownFont;
        }

        internal void Update(GameTime gameTime)
        {
            if (m_IsActive)
            {
                // Only the millisecond component of each frame's elapsed time is added.
                m_TimeCounter += gameTime.ElapsedGameTime.Milliseconds;

                if (m_TimeCounter >= 1000 && m_Seconds >= 1)
                {
                    // Resetting to 0 discards any time past 1000, so each step lasts at least a
                    // full second.
                    m_TimeCounter = 0;
                    m_FontScale = 1;
                    m_Seconds--;
                }
                // A countdown built with 0 seconds completes on its first active update.
                if (m_Seconds == 0)
                {
                    m_IsActive = false;
                    m_IsComplete = true;
                }
            }
        }

        internal void Draw(SpriteBatch spriteBatch)
        {
            if(IsActive)
            {
                // Scale is the counter * 3 / 1500, clamped to 1–5. It stays at 1 until 500 ms,
                // then reaches 2 at 1000 ms, just before the counter resets.
                m_FontScale = MathHelper.Clamp((float)(m_TimeCounter * 3 / 1500), 1f, 5f);

                spriteBatch.DrawString(m_NumberFont, 
                    m_Seconds.ToString(), 
                    new Vector2(600,325), 
                    Color.Purple, 
                    0, 
                    Vector2.Zero, 
                    m_FontScale,
                    SpriteEffects.None, 
                    0);
            }
        }

        internal void BeginCountDown()
        {
            m_IsActive = true;
        }

        internal bool IsActive
        {
            get
            {
                return m_IsActive;
            }
        }
        internal bool IsComplete
        {
            get
            {
                return m_IsComplete;
            }
        }
    }
}
