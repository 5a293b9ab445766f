/*
 * A menu button for one audio control. It draws a border, a glow laid over the border, and the
 * control's icon on top. The icon is chosen from the ControlType given to the constructor.
 * Selection state picks which border and glow textures Draw uses on each call. InvertControl and
 * ResetIcon swap the icon between two states, but only for the PlayPause and ShuffleSequential
 * types. Reverse and Forward keep the icon they were given at construction.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Light_Fighters
{
    class AudioMenuItem : MenuItem
    {
        #region Fields

        private Texture2D m_ControlTexture;
        private Vector2 m_ControlPosition;
        private bool m_IsInverted;

        #endregion

        #region Constructors

        public AudioMenuItem(ControlType cType)
        {
            ControlType = cType;
            // Starts with the unselected border textures. Draw overwrites both textures on every
            // call, so these only matter until the first draw.
            BorderSprite = new Sprite(MenuContentManager.AudioButton,
                             MenuContentManager.AudioButtonGlow,
                             BorderPosition);

            SetTexture(cType);
        }

        #endregion

        #region Methods

        /// <summary>
        /// PlayPause starts on the pause icon and ShuffleSequential on the sequential icon. A
        /// ControlType not listed here leaves m_ControlTexture unassigned.
        /// </summary>
        private void SetTexture(ControlType cType)
        {
            switch (cType)
            {
                case ControlType.PlayPause:
                    m_ControlTexture = MenuContentManager.AudioPauseButton;
                    break;
                case ControlType.Reverse:
                    m_ControlTexture = MenuContentManager.AudioReverseButton;
                    break;
                case ControlType.Forward:
                    m_ControlTexture = MenuContentManager.AudioForwardButton;
                    break;
                case ControlType.ShuffleSequential:
                    m_ControlTexture = MenuContentManager.AudioSequentialButton;
                    break;
            }
        }

        /// <summary>
        /// Draw order sets the layering: border first, then the glow, then the icon on top.
        /// alphaSeed becomes the glow's alpha on a 0–255 scale, so 128 draws it about half
        /// transparent. The border itself is always drawn fully opaque.
        /// </summary>
        internal override void Draw(SpriteBatch spriteBatch, int alphaSeed)
        {
            if (!IsSelected)
            {
                BorderSprite.Texture = MenuContentManager.AudioButton;
                BorderSprite.GlowTexture = MenuContentManager.AudioButtonGlow;
            }
            else
            {
                BorderSprite.Texture = MenuContentManager.AudioButtonSelected;
                BorderSprite.GlowTexture = MenuContentManager.AudioButtonSelectedGlow;
            }

            spriteBatch.Draw(BorderSprite.Texture, BorderPosition, Color.White);
            spriteBatch.Draw(BorderSprite.GlowTexture, BorderPosition, Color.FromNonPremultiplied(255, 255, 255, alphaSeed));
            spriteBatch.Draw(m_ControlTexture, ControlPosition, Color.White);
        }

        /// <summary>
        /// Puts the two toggling controls back on their starting icons and clears the flag, so the
        /// next InvertControl shows the alternate icon again.
        /// </summary>
        internal void ResetIcon()
        {
            if (ControlType == ControlType.PlayPause)
            {
                m_ControlTexture = MenuContentManager.AudioPauseButton;
            }
            else if (ControlType == ControlType.ShuffleSequential)
            {
                m_ControlTexture = MenuContentManager.AudioSequentialButton;
            }

            m_IsInverted = false;
        }

        /// <summary>
        /// Flips the flag first, then picks the icon from the new value. On PlayPause the first
        /// call shows the play icon and the second returns to pause. For other control types only
        /// the flag flips.
        /// </summary>
        internal void InvertControl()
        {
            if (m_IsInverted)
            {
                m_IsInverted = false;
            }
            else
            {
                m_IsInverted = true;
            }

            if (ControlType == ControlType.PlayPause)
            {
                if (m_IsInverted)
                    m_ControlTexture = MenuContentManager.AudioPlayButton;
                else
                    m_ControlTexture = MenuContentManager.AudioPauseButton;
            }
            else if (ControlType == ControlType.ShuffleSequential)
            {
                if (m_IsInverted)
                    m_ControlTexture = MenuContentManager.AudioRandomButton;
                else
                    m_ControlTexture = MenuContentManager.AudioSequentialButton;
            }
        }


        #endregion

        #region Properties

        /// <summary>
        /// Computed on first read and cached, with Vector2.Zero meaning "not yet computed". For
        /// example, a border at (100, 200) puts the icon at (172, 222). The cached value does not
        /// follow later changes to BorderPosition.
        /// </summary>
        internal override Vector2 ControlPosition
        {
            get
            {
                if (m_ControlPosition == Vector2.Zero)
                {
                    m_ControlPosition = new Vector2(BorderPosition.X + 72, BorderPosition.Y + 22);
                }

                return m_ControlPosition;
            }
        }

        #endregion
    }
}
