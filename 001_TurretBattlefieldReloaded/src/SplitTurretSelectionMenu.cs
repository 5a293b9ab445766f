/*
 * Shows two turret-selection panels side by side: the left one for the first player, the right one
 * for a second player once that player has joined. Each side holds its own list of the same six
 * turret types and a selection index that MoveSelection wraps around. Skirmish calls
 * MoveSelection, sets the join and ready flags, and reads SelectedTurretLeft and
 * SelectedTurretRight. The right panel's position and both name-label positions are worked out
 * lazily and cached, with Vector2.Zero meaning not yet computed. Draw picks each panel's face
 * texture from the join and ready flags, blinks a status text, and shows the current turret and
 * its class name only for a side that is still choosing.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Turret_Battlefield_Reloaded
{
    /// <summary>
    /// A pair of panels: the left panel's top-left corner is Position, and the right panel sits
    /// beside it at PositionRight.
    /// </summary>
    public class SplitTurretSelectionMenu : Menu
    {
        /// <summary>
        ///  Graphics attributes
        /// </summary>
        private Texture2D m_ControlsTexture;
        private Texture2D m_ControlsGlowTexture;
        /// <summary>
        /// Face textures used for a right panel with no player yet and for any panel whose player
        /// is ready; in every other case the base OverlayTexture is used.
        /// </summary>
        private Texture2D m_MenuUnvalidatedTexture;
        private Texture2D m_MenuUnvalidatedGlowTexture;

        /// <summary>
        /// Confirmation attributes
        /// </summary>
        private bool m_IsVisible;

        /// <summary>
        /// Turret List attributes
        /// </summary>
        private List<Turret> m_LeftTurrets;
        /// <summary>
        /// Two separate lists, so the turrets on each side face each other and sit in their own
        /// panel; index i gives the same turret type on both sides.
        /// </summary>
        private List<Turret> m_RightTurrets;

        /// <summary>
        /// Selection attributes
        /// </summary>
        private int m_SelectionIndexLeft;
        /// <summary>
        /// The right index starts at 0 by default, and MoveSelection keeps both indexes within
        /// 0..Count-1.
        /// </summary>
        private int m_SelectionIndexRight;
        /// <summary>
        /// Set once a second pad has pressed Start; until then the right panel blinks "Press Start"
        /// and shows no turret.
        /// </summary>
        private bool m_IsRightValidated;

        /// <summary>
        /// Player 2 attributes.
        /// </summary>
        private Vector2 m_RightPosition;
        /// <summary>
        /// Game-time millisecond mark at which the current blink cycle ends. It starts at 0 and is
        /// shared by both panels, so their texts blink together.
        /// </summary>
        private double m_NextBlinkTime;

        /// <summary>
        /// Font attributes
        /// </summary>
        private SpriteFont m_Font;
        /// <summary>
        /// Cached label positions; Vector2.Zero means the position is recomputed on the next read.
        /// </summary>
        private Vector2 m_LeftTurretNamePosition;
        private Vector2 m_RightTurretNamePosition;

        /// <summary>
        /// Player ready attributes.
        /// </summary>
        private bool m_IsLeftPlayerReady;
        /// <summary>
        /// These mirror the ready flags that Skirmish keeps, and here they only change what is
        /// drawn.
        /// </summary>
        private bool m_IsRightPlayerReady;

        /// <summary>
        /// Split screen turret selection menu constructor.
        /// </summary>
        /// <param name="contentManager"></param>
        /// <param name="position"></param>
        /// <param name="texturePath"></param>
        /// <param name="glowTexturePath"></param>
        public SplitTurretSelectionMenu(ContentManager contentManager, Vector2 position, string texturePath, string glowTexturePath)
            : base(contentManager, texturePath, glowTexturePath)
        {
            // PositionRight reads OverlayTexture.Width, so that texture must be available by the
            // time the right-side turrets are built below.
            LoadContent(contentManager);

            m_SelectionIndexLeft = 0;

            // Moves the panel pair 150 pixels left of the given point. This must happen before the
            // lists are built, because every turret's start position is derived from Position.
            Position = new Vector2(position.X - 150, position.Y);

            m_LeftTurrets = new List<Turret>();
            m_RightTurrets = new List<Turret>();
            // The same six types in the same order on both sides, left turrets facing right and
            // right turrets facing left, so one index gives the same type for either player.
            m_LeftTurrets.Add(new Falcon(contentManager, TurretPositionLeft, FaceDirection.Right));
            m_LeftTurrets.Add(new Banshee(contentManager, TurretPositionLeft, FaceDirection.Right));
            m_LeftTurrets.Add(new Aurora(contentManager, TurretPositionLeft, FaceDirection.Right));
            m_LeftTurrets.Add(new Pariah(contentManager, TurretPositionLeft, FaceDirection.Right));
            m_LeftTurrets.Add(new Corsair(contentManager, TurretPositionLeft, FaceDirection.Right));
            m_LeftTurrets.Add(new Blaze(contentManager, TurretPositionLeft, FaceDirection.Right));
            // The first read of TurretPositionRight here computes and caches PositionRight, so
            // changing Position afterwards would not move the right panel.
            m_RightTurrets.Add(new Falcon(contentManager, TurretPositionRight, FaceDirection.Left));
            m_RightTurrets.Add(new Banshee(contentManager, TurretPositionRight, FaceDirection.Left));
            m_RightTurrets.Add(new Aurora(contentManager, TurretPositionRight, FaceDirection.Left));
            m_RightTurrets.Add(new Pariah(contentManager, TurretPositionRight, FaceDirection.Left));
            m_RightTurrets.Add(new Corsair(contentManager, TurretPositionRight, FaceDirection.Left));
            m_RightTurrets.Add(new Blaze(contentManager, TurretPositionRight, FaceDirection.Left));
        }

        /// <summary>
        /// Update 
        /// </summary>
        public override void Update()
        {
            base.Update();
        }

        /// <summary>
        /// Load content (graphics)
        /// </summary>
        /// <param name="content"></param>
        private void LoadContent(ContentManager content)
        {
            m_ControlsTexture = content.Load<Texture2D>("Images\\NonGlow\\Menus\\ControlsBarHorizontal");
            m_ControlsGlowTexture = content.Load<Texture2D>("Images\\Glow\\Menus\\ControlsBarHorizontalGlow");
            m_MenuUnvalidatedTexture = content.Load<Texture2D>("Images\\NonGlow\\Menus\\TurretSelectionMenuUnValidated");
            m_MenuUnvalidatedGlowTexture = content.Load<Texture2D>("Images\\Glow\\Menus\\TurretSelectionMenuUnValidatedGlow");
            m_Font = content.Load<SpriteFont>("Fonts\\MenuFont");
        }

        /// <summary>
        /// Draw 
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="spriteBatch"></param>
        /// <param name="alphaSeed"></param>
        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch, int alphaSeed)
        {
            Texture2D rightFaceTexture;
            Texture2D rightFaceGlowTexture;
            Texture2D leftFaceTexture;
            Texture2D leftFaceGlowTexture;

            // Initialize rightface texture.
            if (!IsRightValidated || IsRightPlayerReady)
            {
                // The right panel falls back to the unvalidated face both before anyone has joined
                // and after the right player is ready.
                rightFaceTexture = m_MenuUnvalidatedTexture;
                rightFaceGlowTexture = m_MenuUnvalidatedGlowTexture;

                // Blink "Press Start" or "Ready!".
                if (gameTime.TotalGameTime.TotalMilliseconds < m_NextBlinkTime - 500)
                {
                    // The text is drawn only during the first part of each cycle. Example: at t=10
                    // ms with the timer at 0, the reset below sets the timer to 1510; the text
                    // shows while t is below 1010, is hidden from 1010 to 1510, and then the cycle
                    // restarts.
                    if (IsRightPlayerReady)
                    {
                        spriteBatch.DrawString(m_Font, "Ready!", new Vector2(PositionRight.X + 100, PositionRight.Y + 150), Color.Purple);
                    }
                    else
                    {
                        spriteBatch.DrawString(m_Font, "Press Start", new Vector2(PositionRight.X + 75, PositionRight.Y + 150), Color.Purple);
                    }
                }
                if (gameTime.TotalGameTime.TotalMilliseconds > m_NextBlinkTime)
                {
                    // Restarts the 1500 ms cycle once it has run out. The left block checks the
                    // same timer in the same frame, sees the new value and does not shift it
                    // again.
                    m_NextBlinkTime = gameTime.TotalGameTime.TotalMilliseconds + (500 * 3);
                }
            }
            else
            {
                // A joined right player who is still choosing sees the normal menu overlay.
                rightFaceTexture = OverlayTexture;
                rightFaceGlowTexture = OverlayGlowTexture;
            }

            // Initialize leftface texture.
            if (IsLeftPlayerReady)
            {
                // The left panel has no join step, so only readiness swaps its face.
                leftFaceTexture = m_MenuUnvalidatedTexture;
                leftFaceGlowTexture = m_MenuUnvalidatedGlowTexture;

                // Blink "Ready!".
                if (gameTime.TotalGameTime.TotalMilliseconds < m_NextBlinkTime - 500)
                {
                        // Uses the same blink window as the right panel, so both "Ready!" texts
                        // appear and disappear together.
                        spriteBatch.DrawString(m_Font, "Ready!", new Vector2(Position.X + 100, Position.Y + 150), Color.Purple);
                }
                if (gameTime.TotalGameTime.TotalMilliseconds > m_NextBlinkTime)
                {
                    m_NextBlinkTime = gameTime.TotalGameTime.TotalMilliseconds + (500 * 3);
                }
            }
            else
            {
                leftFaceTexture = OverlayTexture;
                leftFaceGlowTexture = OverlayGlowTexture;
            }

            // Draw faces
            spriteBatch.Draw(leftFaceTexture, Position, Color.White);
            // The glow layers take alphaSeed as their alpha, so their strength follows the caller.
            spriteBatch.Draw(leftFaceGlowTexture, Position, Color.FromNonPremultiplied(255, 255, 255, alphaSeed));
            spriteBatch.Draw(rightFaceTexture, PositionRight, Color.White);
            spriteBatch.Draw(rightFaceGlowTexture, PositionRight, Color.FromNonPremultiplied(255, 255, 255, alphaSeed));

            // Draw turrets
            if (!IsLeftPlayerReady)
            {
                // Only a side that is still choosing shows its current turret; the right side also
                // needs a joined player.
                LeftTurretList[m_SelectionIndexLeft].Draw(gameTime, spriteBatch, alphaSeed);
            }
            if (m_IsRightValidated && !IsRightPlayerReady)
            {
                RightTurretList[m_SelectionIndexRight].Draw(gameTime, spriteBatch, alphaSeed);
            }

            // Controls
            spriteBatch.Draw(m_ControlsTexture, new Vector2(Position.X + 35, Position.Y + OverlayTexture.Height - 10), Color.White);
            spriteBatch.Draw(m_ControlsGlowTexture, new Vector2(Position.X + 35, Position.Y + OverlayTexture.Height - 10), Color.FromNonPremultiplied(255, 255, 255, alphaSeed));

            if (m_IsRightValidated)
            {
                // The right controls bar appears only after a second player joins, at the same
                // height as the left bar.
                spriteBatch.Draw(m_ControlsTexture, new Vector2(PositionRight.X + 35, Position.Y + OverlayTexture.Height - 10), Color.White);
                spriteBatch.Draw(m_ControlsGlowTexture, new Vector2(PositionRight.X + 35, Position.Y + OverlayTexture.Height - 10), Color.FromNonPremultiplied(255, 255, 255, alphaSeed));
            }

            // Turret name
            if (!IsLeftPlayerReady)
            {
                // The label is the selected turret's runtime class name, placed at the cached
                // centred position.
                spriteBatch.DrawString(m_Font, LeftTurretList[m_SelectionIndexLeft].GetType().Name, LeftTurretNamePosition, Color.Purple);
            }
            if (IsRightValidated && !IsRightPlayerReady)
            {
                spriteBatch.DrawString(m_Font, RightTurretList[m_SelectionIndexRight].GetType().Name, RightTurretNamePosition, Color.Purple);
            }
        }

        /// <summary>
        /// Move turret selection left or right
        /// </summary>
        /// <param name="isMovingLeft"></param>
        /// <param name="movingLeftSide"></param>
        public void MoveSelection(bool isMovingLeft, bool movingLeftSide)
        {
            // Wraps at both ends. Example with six turrets: moving left from 0 goes to 5, and
            // moving right from 5 goes back to 0.
            if (isMovingLeft)
            {
                // movingLeftSide picks which panel's index changes; the other side's index is left
                // as it is.
                if (movingLeftSide)
                {
                    if (m_SelectionIndexLeft > 0)
                    {
                        m_SelectionIndexLeft--;
                    }
                    else
                    {
                        m_SelectionIndexLeft = m_LeftTurrets.Count - 1;
                    }
                }
                else
                {
                    if (m_SelectionIndexRight > 0)
                    {
                        m_SelectionIndexRight--;
                    }
                    else
                    {
                        m_SelectionIndexRight = m_RightTurrets.Count - 1;
                    }
                }
            }
            else
            {
                if (movingLeftSide)
                {
                    if (m_SelectionIndexLeft < m_LeftTurrets.Count - 1)
                    {
                        m_SelectionIndexLeft++;
                    }
                    else
                    {
                        m_SelectionIndexLeft = 0;
                    }
                }
                else
                {
                    if (m_SelectionIndexRight < m_RightTurrets.Count - 1)
                    {
                        m_SelectionIndexRight++;
                    }
                    else
                    {
                        m_SelectionIndexRight = 0;
                    }
                }
            }

            // The cached name position is worked out again for the new selection at its next read.
            m_LeftTurretNamePosition = Vector2.Zero;
            m_RightTurretNamePosition = Vector2.Zero;
        }

        /// <summary>
        /// Turret position (right side)
        /// </summary>
        public Vector2 PositionRight
        {
            // Computed on the first read as Position.X plus the overlay width plus 15 (for
            // example, X=300 with a width of 400 gives 715) and reused after that, so a later
            // change to Position is not picked up. If the result were exactly zero, it would be
            // recomputed on each read.
            get
            {
                if (m_RightPosition == Vector2.Zero)
                {
                    m_RightPosition = new Vector2(Position.X + OverlayTexture.Width + 15, Position.Y);
                }
                return m_RightPosition;
            }
        }

        /// <summary>
        /// Check if menu is visible
        /// </summary>
        public bool IsVisible
        {
            get { return m_IsVisible; }
            set { m_IsVisible = value; }
        }

        /// <summary>
        /// Turret list (left side)
        /// </summary>
        public List<Turret> LeftTurretList
        {
            get { return m_LeftTurrets; }
            set { m_LeftTurrets = value; }
        }

        /// <summary>
        /// Turret list (right side)
        /// </summary>
        public List<Turret> RightTurretList
        {
            get { return m_RightTurrets; }
            set { m_RightTurrets = value; }
        }

        /// <summary>
        /// Get selected turret (left side)
        /// </summary>
        public Turret SelectedTurretLeft
        {
            // Returns the list element itself, so Skirmish receives, and later repositions, the
            // same object that this panel draws.
            get { return LeftTurretList[m_SelectionIndexLeft]; }
        }

        /// <summary>
        /// Get selected turret (right side)
        /// </summary>
        public Turret SelectedTurretRight
        {
            get { return RightTurretList[m_SelectionIndexRight]; }
        }

        /// <summary>
        /// Start position of all turrets (left side)
        /// </summary>
        private Vector2 TurretPositionLeft
        {
            // Offset (160, 90) from the panel's top-left corner; every left-side turret starts
            // here.
            get { return new Vector2(Position.X + 160, Position.Y + 90); }
        }

        /// <summary>
        /// Start position of all turrets (right side)
        /// </summary>
        private Vector2 TurretPositionRight
        {
            // Reads PositionRight, so it fills that cache if it is not yet set.
            get { return new Vector2(PositionRight.X + 160, PositionRight.Y + 90); }
        }

        /// <summary>
        /// Player 2 joined?
        /// </summary>
        public bool IsRightValidated
        {
            // Set by Skirmish when a second pad presses Start; Draw uses it to show the right
            // turret, name and controls bar.
            get { return m_IsRightValidated; }
            set { m_IsRightValidated = value; }
        }

        /// <summary>
        /// Selected turret name position (left side)
        /// </summary>
        public Vector2 LeftTurretNamePosition
        {
            get
            {
                // Cached on first read, using the name of the turret selected at that moment.
                // MoveSelection clears it, so each new name is centred again.
                if (m_LeftTurretNamePosition == Vector2.Zero)
                {
                    // Centres the name on the panel and then shifts it 25 pixels left. Example:
                    // Position.X=100, a width of 400 and text 120 wide give 100 + 200 - 60 - 25 =
                    // 215. Width / 2 is integer division.
                    m_LeftTurretNamePosition = new Vector2(Position.X + (OverlayTexture.Width / 2) - (m_Font.MeasureString(LeftTurretList[m_SelectionIndexLeft].GetType().Name).X / 2) - 25.0f, Position.Y + 150);
                }

                return m_LeftTurretNamePosition;
            }
        }

        /// <summary>
        /// Selected turret name position (right side)
        /// </summary>
        public Vector2 RightTurretNamePosition
        {
            get
            {
                // Same caching as LeftTurretNamePosition, based on the right-side selection.
                if (m_RightTurretNamePosition == Vector2.Zero)
                {
                    // Same formula, measured from PositionRight instead of Position.
                    m_RightTurretNamePosition = new Vector2(PositionRight.X + (OverlayTexture.Width / 2) - (m_Font.MeasureString(RightTurretList[m_SelectionIndexRight].GetType().Name).X / 2) - 25.0f, PositionRight.Y + 150);
                }

                return m_RightTurretNamePosition;
            }
        }

        /// <summary>
        /// Check if Left player has chosen a turret.
        /// </summary>
        public bool IsLeftPlayerReady
        {
            // Set and cleared by Skirmish on A and B; Draw uses it to hide the left turret and its
            // name and to swap in the ready face.
            get { return m_IsLeftPlayerReady; }
            set { m_IsLeftPlayerReady = value; }
        }

        /// <summary>
        /// Check if Right player has chosen a turret.
        /// </summary>
        public bool IsRightPlayerReady
        {
            // Set and cleared by Skirmish in the same way for the right pad; it also switches the
            // right panel's blinking text from "Press Start" to "Ready!".
            get { return m_IsRightPlayerReady; }
            set { m_IsRightPlayerReady = value; }
        }

    }
}
