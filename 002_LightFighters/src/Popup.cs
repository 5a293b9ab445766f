/*
 * Shows a purple message centered on x 640 that holds for a given number of milliseconds, then
 * grows to three times its size and finishes, optionally over a full-screen danger or flash
 * overlay. Update and Draw share the timer and font scale: Update counts time and decides
 * completion, but the growing scale it checks is set in Draw, so both must run each frame for a
 * fly-out to end.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Light_Fighters
{
    class Popup
    {
        int m_HoldMilliSeconds;
        double m_TimeCounter;
        SpriteFont m_MessageFont;
        float m_FontScale;
        String m_Message;
        Boolean m_IsFlyOut;
        PopupEffect m_Effect = PopupEffect.None;
        Texture2D m_EffectTexture;
        Vector2 m_Position;
        Boolean m_IsActive;
        Boolean m_IsComplete;

        internal Popup(ContentManager content, int millseconds, String message, int posY)
        {
            m_HoldMilliSeconds = millseconds;
            m_Message = message;
            m_IsActive = true;
            LoadContent(content);
            // Example: a message 300 px wide starts at x 490.
            m_Position = new Vector2(640 - m_MessageFont.MeasureString(message).X / 2, posY);
        }

        internal Popup(ContentManager content, int milliseonds, String message, int posY, PopupEffect effect)
        {
            m_HoldMilliSeconds = milliseonds;
            m_Message = message;
            m_IsActive = true;
            m_Effect = effect;
            LoadContent(content);
            m_Position = new Vector2(640 - m_MessageFont.MeasureString(message).X / 2, posY);
        }

        /// <summary>
        /// Reads m_Effect, so it must run after the effect is assigned, as the second constructor
        /// does; with PopupEffect.None no overlay texture is loaded.
        /// </summary>
        private void LoadContent(ContentManager content)
        {
            m_MessageFont = FontContentManager.PopupFont;
            if (m_Effect == PopupEffect.Danger)
                m_EffectTexture = MiscObjectContentManager.DangerOverlay;
            else if (m_Effect == PopupEffect.Flash)
                m_EffectTexture = MiscObjectContentManager.FlashOverlay;
        }

        internal void Update(GameTime gameTime)
        {
            if (m_IsActive)
            {
                this.m_TimeCounter += gameTime.ElapsedGameTime.Milliseconds;

                if (m_HoldMilliSeconds > 0)
                {
                    // While holding, the counter wraps every full second and the scale stays 1, so
                    // with a whole-second hold such as 4000 the fly-out starts from a counter near
                    // zero.
                    if (m_TimeCounter >= 1000)
                    {
                        m_TimeCounter = 0;
                        m_FontScale = 1;
                    }
                    m_HoldMilliSeconds -= gameTime.ElapsedGameTime.Milliseconds;
                }
                if (m_HoldMilliSeconds <= 0 && m_FontScale <= 3)
                {
                    // Flash popups finish as soon as the hold ends; the others start the fly-out
                    // and finish once Draw has raised the scale to 3.
                    if (m_Effect == PopupEffect.Flash)
                    {
                        m_IsActive = false;
                        m_IsComplete = true;
                    }
                    else
                    {
                        m_IsFlyOut = true;
                        if (m_FontScale >= 3)
                        {
                            m_IsActive = false;
                            m_IsComplete = true;
                        }
                    }
                }
            }
        }

        internal void Draw(SpriteBatch spriteBatch, int alphaSeed)
        {
            if (IsActive)
            {

                // The danger overlay's alpha follows alphaSeed; the flash overlay is drawn opaque.
                if (m_Effect == PopupEffect.Danger)
                    spriteBatch.Draw(m_EffectTexture, Vector2.Zero, Color.FromNonPremultiplied(255, 255, 255, alphaSeed));
                else if (m_Effect == PopupEffect.Flash)
                    spriteBatch.Draw(m_EffectTexture, Vector2.Zero, Color.White);

                // Scale is counter × 3 / 2700 clamped to 1..3: 1800 ms gives 2.0, and 2700 ms
                // gives 3, which the next Update treats as done.
                if (m_IsFlyOut)
                    m_FontScale = MathHelper.Clamp((float)(m_TimeCounter * 3 / 2700), 1f, 3f);
                else
                    m_FontScale = 1;

                spriteBatch.DrawString(m_MessageFont, m_Message, m_Position, Color.Purple, 0f, Vector2.Zero, m_FontScale, SpriteEffects.None, 0f);
            }
        }

        internal void BeginCountDown() { m_IsActive = true; }

        //Properties
        internal Boolean IsActive { get { return m_IsActive; } }

        internal Boolean IsComplete { get { return m_IsComplete; } }
    }
}
