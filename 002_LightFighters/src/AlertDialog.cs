/*
 * Shows a modal alert over a full-screen pause overlay. The constructor stores size and type and
 * calls Initialize, which picks the frame texture by size and, by type, an image and optional
 * warning and description strings. Draw then paints the overlay, frame, image, the two strings and
 * one of two control strips, in that order. All positions come from cached properties centred on x
 * = 640 that treat Vector2.Zero as not yet computed, so they depend on the textures and strings
 * Initialize assigned before the first Draw.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Light_Fighters
{
    class AlertDialog
    {
        #region Fields

        /// <summary>
        /// Read and written through Type. Changing Type after construction only changes which
        /// control strip Draw picks; image and strings stay as Initialize set them, because
        /// Initialize is not run again.
        /// </summary>
        internal AlertType m_AlertType;
        internal AlertSize m_AlertSize;

        /// <summary>
        /// Only stored and exposed through IsVisible; Draw itself does not check it, so callers
        /// decide whether to draw.
        /// </summary>
        internal bool m_IsVisible;

        internal Texture2D m_Texture, m_Image;

        internal string m_DescriptionText = string.Empty;
        internal Vector2 m_WarningPosition, m_DescriptionPosition, m_Position, m_ImagePosition, m_ControlsPosition;

        internal Color m_PurpleColor = Color.FromNonPremultiplied(178, 0, 255, 255);

        internal string m_WarningText = string.Empty;

        #endregion

        #region Initialization

        internal AlertDialog(AlertSize aSize, AlertType aType)
        {
            m_AlertSize = aSize;
            m_AlertType = aType;
            Initialize(aSize, aType);
        }

        /// <summary>
        /// Sizes other than Small and Large leave m_Texture as it was. Types with no branch here
        /// leave m_Image null and both strings empty, and Draw then skips each of those.
        /// </summary>
        internal void Initialize(AlertSize aSize, AlertType type)
        {
            if (aSize == AlertSize.Small)
            {
                m_Texture = MiscObjectContentManager.AlertSmall;
            }
            else if (aSize == AlertSize.Large)
            {
                m_Texture = MiscObjectContentManager.AlertLarge;
            }

            if (type == AlertType.GalaxyRadioLocked)
            {
                m_Image = MiscObjectContentManager.GalaxyRadio;
                m_DescriptionText = "-Get Unlimited Access to Audio Tracks in the Full Version-";
                m_WarningText = "Galaxy Radio is Locked in Trial Mode";
            }
            else if (type == AlertType.SinglePlayerGameModeLocked || type == AlertType.MultiplayerGameModeLocked)
            {
                // These lock types get Team Defense art and text only in the Large dialog; a Small
                // dialog shows just the generic locked image with no text.
                if (aSize == AlertSize.Large)
                {
                    m_Image = MiscObjectContentManager.TeamDefense;
                    m_DescriptionText = "-Purchase to Unlock This Game Type-";
                    m_WarningText = "Team Defense is Locked in Trial Mode";
                }
                else
                {
                    m_Image = MiscObjectContentManager.FeatureLocked;
                }
            }
            else if (type == AlertType.TurretLocked)
            {
                m_Image = MiscObjectContentManager.FeatureLocked;
            }
            else if (type == AlertType.PurchaseDenied)
            {
                m_Image = MiscObjectContentManager.PurchaseAccessDenied;
            }
            else if (type == AlertType.TournamentEnd)
            {
                m_Image = MiscObjectContentManager.Award;
            }
            else if (type == AlertType.SignOutDetected)
            {
                m_Image = MiscObjectContentManager.SignOutDetected;
            }
        }

        #endregion

        #region Update/Draw
        internal void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            // The overlay goes first at the origin so the frame, image, text and controls are
            // layered on top of it.
            spriteBatch.Draw(MenuContentManager.PauseOverlay, Vector2.Zero, Color.White);
            spriteBatch.Draw(m_Texture, Position, Color.White);

            if (m_Image != null)
            {
                spriteBatch.Draw(m_Image, ImagePosition, Color.White);
            }

            if (m_WarningText != string.Empty)
                spriteBatch.DrawString(FontContentManager.HeaderFont, m_WarningText, WarningPosition, m_PurpleColor);

            if (m_DescriptionText != string.Empty)
                spriteBatch.DrawString(FontContentManager.StatFont, m_DescriptionText, DescriptionPosition, m_PurpleColor);

            // Sign-out, tournament-end and purchase-denied alerts get the OK-only strip; every
            // other type gets the AlertControls strip. Both are placed at ControlsPosition.
            if (Type != AlertType.SignOutDetected && Type != AlertType.TournamentEnd && Type != AlertType.PurchaseDenied)
            {
                spriteBatch.Draw(MenuContentManager.AlertControls, ControlsPosition, Color.White);
            }
            else
            {
                spriteBatch.Draw(MenuContentManager.AlertControlsOk, ControlsPosition, Color.White);
            }
        }
        #endregion

        #region XNA Environment/Control
        #endregion

        #region Accessors/Mutators
        internal AlertType Type
        {
            get { return m_AlertType; }
            set { m_AlertType = value; }
        }

        /// <summary>
        /// Position of the warning text
        /// </summary>
        internal Vector2 WarningPosition
        {
            get
            {
                if (m_WarningPosition == Vector2.Zero)
                {
                    // Centres the header text on x = 640: a warning measuring 400 pixels wide
                    // gives x = 640 - 200 = 440 at y = 150. The value is cached, so later text
                    // changes do not move it.
                    m_WarningPosition = new Vector2(640f - (FontContentManager.HeaderFont.MeasureString(m_WarningText).X / 2),
                        150f);
                }

                return m_WarningPosition;
            }
        }

        /// <summary>
        /// Position of the description text
        /// </summary>
        internal Vector2 DescriptionPosition
        {
            get
            {
                if (m_DescriptionPosition == Vector2.Zero)
                {
                    // Same centring as the warning, using the smaller stat font and placed 50
                    // pixels lower at y = 200.
                    m_DescriptionPosition = new Vector2(640f - (FontContentManager.StatFont.MeasureString(m_DescriptionText).X / 2),
                        200f);
                }

                return m_DescriptionPosition;
            }
        }

        /// <summary>
        /// Position of the alert texture
        /// </summary>
        internal Vector2 Position
        {
            get
            {
                if (m_Position == Vector2.Zero)
                {
                    // Width / 2 is integer division: a 501-pixel frame gives 640 - 250 = 390, so
                    // the frame's top-left corner is (390, 250).
                    m_Position = new Vector2(640f - m_Texture.Width / 2, 250f);
                }

                return m_Position;
            }
        }

        /// <summary>
        /// Position of the alert image
        /// </summary>
        internal Vector2 ImagePosition
        {
            get
            {
                if (m_ImagePosition == Vector2.Zero)
                {
                    // Insets the image 3 pixels from the frame corner, so it reads Position and
                    // needs m_Texture to be set.
                    m_ImagePosition = new Vector2(Position.X + 3f, Position.Y + 3f);
                }

                return m_ImagePosition;
            }
        }

        /// <summary>
        /// Position of the controls/ok button
        /// </summary>
        internal Vector2 ControlsPosition
        {
            get
            {
                if (m_ControlsPosition == Vector2.Zero)
                {
                    // Large frames put the controls 300 pixels below the frame top and small ones
                    // 175. Centring uses the AlertControls width for both strips, including when
                    // the OK strip is drawn.
                    if (m_AlertSize == AlertSize.Large)
                    {
                        m_ControlsPosition = new Vector2(640f - MenuContentManager.AlertControls.Width / 2,
                            Position.Y + 300f);
                    }
                    else
                    {
                        m_ControlsPosition = new Vector2(640f - MenuContentManager.AlertControls.Width / 2,
                            Position.Y + 175f);
                    }
                }

                return m_ControlsPosition;
            }
        }

        /// <summary>
        /// Hides/Shows this alert dialog
        /// </summary>
        internal bool IsVisible
        {
            get { return m_IsVisible; }
            set { m_IsVisible = value; }
        }

        #endregion

        #region Helpers
        #endregion
    }
}
