using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;

namespace Light_Fighters
{
    /// <summary>
    /// Draws one menu button with its glow and label. A selected item swaps to the selected
    /// textures, and its text alpha pulses between m_MinAlpha and m_MaxAlpha.
    /// </summary>
    class MenuItem
    {
        #region Fields

        /// <summary>
        /// Floor of the text pulse, so selected text never fades below 60 of 255.
        /// </summary>
        private const int m_MinAlpha = 60;
        private const int m_MaxAlpha = 255;

        private ControlType m_ControlType;

        private SpriteFont m_Font;

        private string m_Text;

        private bool m_IsSelected;

        private Vector2 m_BorderPosition;

        //This is the actual button
        private Sprite m_BorderSprite;
        private Texture2D m_BorderSpriteSelectedTexture;
        private Texture2D m_BorderSpriteTexture;
        //The glow texture itself
        private Texture2D m_BorderSpriteSelectedGlowTexture;
        private Texture2D m_BorderSpriteGlowTexture;

        //This is the seed of the alpha value for 
        private int m_AlphaSeed;
        //We use an boolean flag to determine if we're increasing alpha
        //based on a flip-flop from min to max
        private bool m_IsIncreasingAlpha;

        private ButtonType m_ButtonType;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Leaves textures, sprite and font unset. They must be assigned before Draw or
        /// TextPosition is used.
        /// </summary>
        internal MenuItem()
        {
        }

        internal MenuItem(string text, ButtonType bType, ControlType controlType)
        {
            m_Text = text;

            m_IsSelected = false;
            m_IsIncreasingAlpha = false;

            m_ControlType = controlType;

            m_ButtonType = bType;

            Initialize(bType);
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Each call moves the text alpha 6 toward the current bound. From 60, 32 steps reach 252
        /// and the 33rd clamps to 255, so one full rise or fall takes 33 calls. The seed starts at
        /// 0 with the flag false, so the first call clamps it to 60 and turns the pulse upward.
        /// </summary>
        internal void Update()
        {
            if (m_IsIncreasingAlpha)
                TextSeed = TextSeed + 6; //adjust the value to control the speed
            else
                TextSeed = TextSeed - 6;
        }

        private void Initialize(ButtonType bType)
        {
            if (bType == ButtonType.Standard)
            {
                m_BorderSpriteTexture = MenuContentManager.MenuButton;
                m_BorderSpriteSelectedTexture = MenuContentManager.MenuButtonSelected;
                m_BorderSpriteGlowTexture = MenuContentManager.MenuButtonGlow;
                m_BorderSpriteSelectedGlowTexture = MenuContentManager.MenuButtonSelectedGlow;
            }
            else
            {
                m_BorderSpriteTexture = MenuContentManager.ControlButton;
                m_BorderSpriteSelectedTexture = MenuContentManager.ControlButtonSelected;
                m_BorderSpriteGlowTexture = MenuContentManager.ControlButtonGlow;
                m_BorderSpriteSelectedGlowTexture = MenuContentManager.ControlButtonSelectedGlow;
            }

            m_Font = FontContentManager.MenuItemFont;

            // The sprite gets BorderPosition as it is now. Draw places the textures at
            // BorderPosition itself, so the position can be set after construction.
            m_BorderSprite = new Sprite(m_BorderSpriteTexture, m_BorderSpriteGlowTexture, BorderPosition);
        }

        /// <summary>
        /// The glow alpha comes from the caller's alphaSeed. The selected text uses this item's own
        /// TextSeed instead.
        /// </summary>
        internal virtual void Draw(SpriteBatch spriteBatch, int alphaSeed)
        {
            // Unselected text is this green at full opacity.
            Color ButtonInnerColor = Color.FromNonPremultiplied(25, 218, 111, m_MaxAlpha);

            Color TextColor = ButtonInnerColor;

            //Determine whether this menu item is selected or not
            if (IsSelected)
            {
                //Set the text to selected
                TextColor = Color.FromNonPremultiplied(m_MaxAlpha, 106, 0, TextSeed);


                // The texture swap must happen before any drawing, because TextPosition centres on
                // the current texture's width.
                BorderSprite.Texture = m_BorderSpriteSelectedTexture;
                BorderSprite.GlowTexture = m_BorderSpriteSelectedGlowTexture;
            }
            else
            {
                BorderSprite.Texture = m_BorderSpriteTexture;
                BorderSprite.GlowTexture = m_BorderSpriteGlowTexture;
            }

            //Draw the button and it's glow effect
            spriteBatch.Draw(
                   BorderSprite.Texture,
                   BorderPosition,
                   Color.White);

            spriteBatch.Draw(
                   BorderSprite.GlowTexture,
                   BorderPosition,
                   Color.FromNonPremultiplied(m_MaxAlpha, m_MaxAlpha, m_MaxAlpha, alphaSeed));

            //Draw the text on the button
            if (this.ButtonType == ButtonType.Standard)
            {           
                spriteBatch.DrawString(Font, Text, TextPosition, TextColor);
            }
            else if (this.ButtonType == ButtonType.Control)
            {
                spriteBatch.DrawString(Font, Text, ControlPosition, TextColor);
            }

            // The check mark sits at ControlPosition plus (245, -20), which is BorderPosition plus
            // (285, 5). It is drawn only while that option is on.
            if (m_ControlType == ControlType.MusicTracks)
            {
                if (GameMain.MusicTracksOn)
                {
                    spriteBatch.Draw(MiscObjectContentManager.Checkmark,
                                        new Vector2(ControlPosition.X + 245, ControlPosition.Y - 20),
                                        Color.White);
                }
            }
            else if (m_ControlType == ControlType.SoundFX)
            {
                if (GameMain.SoundFXOn)
                {
                    spriteBatch.Draw(MiscObjectContentManager.Checkmark,
                                        new Vector2(ControlPosition.X + 245, ControlPosition.Y - 20),
                                        Color.White);
                }
            }
        }

        #endregion Methods
    
        #region Properties

        /// <summary>
        /// Returns whether or not this menu item is selected
        /// </summary>
        internal bool IsSelected
        {
            get { return m_IsSelected; }
            set { m_IsSelected = value; }
        }

        /// <summary>
        /// The Control Type of this Menu Item
        /// </summary>
        internal ControlType ControlType
        {
            get { return m_ControlType; }
            set { m_ControlType = value; }
        }

        /// <summary>
        /// Returns and sets the position of this menu item
        /// </summary>
        internal Vector2 BorderPosition
        {
            get { return m_BorderPosition; }
            set { m_BorderPosition = value; }
        }

        /// <summary>
        /// Generates the Text position based on the Border's position
        /// </summary>
        internal Vector2 TextPosition
        {
            get 
            {
                // Centres the text on the border texture. For example, with border X 100, texture
                // width 300 and text width 120, X is 100 + 150 - 60 = 190. Width / 2 is integer
                // division, and the sum is truncated to int.
                int X = (int)(BorderPosition.X + (BorderSprite.Texture.Width / 2) - ((Font.MeasureString(Text)).X / 2));
                int Y = (int)BorderPosition.Y + 25;

                return new Vector2(X, Y);
            }
        }

        /// <summary>
        /// Generates the Control position based on the Border's position
        /// </summary>
        internal virtual Vector2 ControlPosition
        {
            get
            {
                int X = (int)BorderPosition.X + 40;
                int Y = (int)BorderPosition.Y + 25;

                return new Vector2(X, Y);
            }
        }

        /// <summary>
        /// Returns the Font used to display this menu item's text.
        /// </summary>
        internal SpriteFont Font
        {
            get { return m_Font; }
            set { m_Font = value; }
        }

        /// <summary>
        /// Returns the text displayed on this menu item
        /// </summary>
        internal string Text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }

        /// <summary>
        /// The sprite used for the border of this menu item
        /// </summary>
        internal Sprite BorderSprite
        {
            get { return m_BorderSprite; }
            set { m_BorderSprite = value; }
        }

        /// <summary>
        /// The alpha transparency seed for the menu item's text.
        /// </summary>
        internal int TextSeed
        {
             get { return m_AlphaSeed; }
             set
             {
                 // Out-of-range values are clamped first, so the direction flips exactly when a
                 // bound is reached. Setting TextSeed from outside also changes the pulse
                 // direction.
                 m_AlphaSeed = MathHelper.Clamp(value, m_MinAlpha, m_MaxAlpha);

                 //Restrict the alpha value for display
                 if (m_AlphaSeed == m_MaxAlpha)
                     m_IsIncreasingAlpha = false;
                 else if (m_AlphaSeed == m_MinAlpha)
                     m_IsIncreasingAlpha = true;
             }
        }

        public ButtonType ButtonType
        {
            get { return m_ButtonType; }
            set { m_ButtonType = value; }
        }

        #endregion Properties
    }
}
