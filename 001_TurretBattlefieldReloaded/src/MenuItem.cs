#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
#endregion

namespace Turret_Battlefield_Reloaded
{
    /// <summary>
    /// A Selectable Menu Item
    /// </summary>
    public class MenuItem
    {
        /// <summary>
        /// TextSeed is kept between these two bounds, so the selected text fades down to about a
        /// quarter opacity and back up to full, never vanishing.
        /// </summary>
        private const int m_MinAlpha = 60;
        private const int m_MaxAlpha = 255;

        private SpriteFont m_Font;

        private string m_Text;
        private bool m_IsSelected;
        private Vector2 m_BorderPosition;
        private Sprite m_BorderSprite;

        private Texture2D m_BorderSpriteSelectedTexture;
        private Texture2D m_BorderSpriteTexture;
        private Texture2D m_BorderSpriteSelectedGlowTexture;
        private Texture2D m_BorderSpriteGlowTexture;
        
        /// <summary>
        /// Starts at zero, but the first Update passes it through the TextSeed setter, which clamps
        /// it up to m_MinAlpha.
        /// </summary>
        private int m_AlphaSeed;
        private bool m_IsIncreasingAlpha;

        /// <summary>
        /// Initializes a new instance of the <see cref="MenuItem"/> class.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="content">The content.</param>
        /// <param name="fontType">Type of the font.</param>
        public MenuItem(string text, ContentManager content, FontType fontType)
        {
            string fontPath = string.Empty;

            m_Text = text;
            m_IsSelected = false;
            m_IsIncreasingAlpha = false;

            switch (fontType)
            {
                case FontType.MenuFont:
                    fontPath = "Fonts\\MenuFont";
                    break;
                default:
                    fontPath = "SpriteFonts\\MenuFont";
                    break;
            }

            // Loads textures and the font; BorderSprite, Font and TextPosition all need this call
            // to have run first.
            Initialize(content, fontPath);
        }

        /// <summary>
        /// Updates this instance.
        /// </summary>
        public void Update()
        {
            // Each call moves the alpha 6 steps, so a full sweep from 60 to 255 takes about 33
            // updates; the setter turns the direction round at each bound.
            if (m_IsIncreasingAlpha)
                TextSeed += 6;
            else
                TextSeed -= 6;
        }

        /// <summary>
        /// Initializes the specified content.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="fontPath">The font path.</param>
        private void Initialize(ContentManager content, string fontPath)
        {
            m_BorderSpriteTexture = content.Load<Texture2D>("Images\\NonGlow\\Menus\\Button");
            m_BorderSpriteSelectedTexture = content.Load<Texture2D>("Images\\NonGlow\\Menus\\SelectedButton");
            m_BorderSpriteGlowTexture = content.Load<Texture2D>("Images\\Glow\\Menus\\ButtonGlow");
            m_BorderSpriteSelectedGlowTexture = content.Load<Texture2D>("Images\\Glow\\Menus\\SelectedButtonGlow");
            m_Font = content.Load<SpriteFont>(fontPath);

            // The sprite takes BorderPosition as it is at construction, so a position set later
            // shows up only through this class's own Draw calls, which read BorderPosition
            // directly.
            m_BorderSprite = new Sprite(m_BorderSpriteTexture, m_BorderSpriteGlowTexture, BorderPosition);
        }

        /// <summary>
        /// Draws the specified sprite batch.
        /// </summary>
        /// <param name="spriteBatch">The sprite batch.</param>
        /// <param name="alphaSeed">The alpha seed.</param>
        public void Draw(SpriteBatch spriteBatch, int alphaSeed)
        {
            Color color = Color.FromNonPremultiplied(25, 218, 111, m_MaxAlpha);
            Color textColor = color;

            // Only the selected item pulses its text; unselected text stays fully opaque green.
            if (IsSelected)
            {
                // TextSeed only changes when Update is called, so an item that is never updated
                // stays at one fixed alpha.
                textColor = Color.FromNonPremultiplied(m_MaxAlpha, 106, 0, TextSeed);
                BorderSprite.Texture = m_BorderSpriteSelectedTexture;
                BorderSprite.GlowTexture = m_BorderSpriteSelectedGlowTexture;
            }
            else
            {
                BorderSprite.Texture = m_BorderSpriteTexture;
                BorderSprite.GlowTexture = m_BorderSpriteGlowTexture;
            }

            spriteBatch.Draw(BorderSprite.Texture, BorderPosition, Color.White);
            // The glow layer is drawn over the button with the caller's alphaSeed, so every button
            // glows in step with the shared seed, not with this item's own TextSeed.
            spriteBatch.Draw(BorderSprite.GlowTexture, BorderPosition, Color.FromNonPremultiplied(m_MaxAlpha, m_MaxAlpha, m_MaxAlpha, alphaSeed));
            spriteBatch.DrawString(Font, Text, TextPosition, textColor);
        }

        #region Properties

        #region Easy Access Getters & Setters

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsSelected
        {
            get { return m_IsSelected; }
            set { m_IsSelected = value; }
        }

        /// <summary>
        /// Gets or sets the position of the border.
        /// </summary>
        /// <value>
        /// The border position.
        /// </value>
        public Vector2 BorderPosition
        {
            get { return m_BorderPosition; }
            set { m_BorderPosition = value; }
        }

        /// <summary>
        /// Gets the position of the text.
        /// </summary>
        public Vector2 TextPosition
        {
            get
            {
                // Centres the text across the border texture. For example, a 300-wide button at X
                // 100 with text 80 wide gives 100 + 150 - 40 = 210.
                int x = (int)(BorderPosition.X + (BorderSprite.Texture.Width / 2) - (Font.MeasureString(Text).X / 2.0f));
                // The vertical offset of 25 is fixed, so it does not follow the font height or the
                // button height.
                int y = (int)(BorderPosition.Y) + 25;
                return new Vector2(x, y);
            }
        }

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        /// <value>
        /// The font.
        /// </value>
        public SpriteFont Font
        {
            get { return m_Font; }
            set { m_Font = value; }
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        public string Text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }

        public Sprite BorderSprite
        {
            get { return m_BorderSprite; }
            set { m_BorderSprite = value; }
        }

        /// <summary>
        /// Gets or sets the text seed.
        /// </summary>
        /// <value>
        /// The text seed.
        /// </value>
        public int TextSeed
        {
            get { return m_AlphaSeed; }
            set
            {
                // The clamp comes before the bound checks, so an overshoot such as 258 lands
                // exactly on 255 and still flips the direction.
                m_AlphaSeed = MathHelper.Clamp(value, m_MinAlpha, m_MaxAlpha);

                if (m_AlphaSeed == m_MaxAlpha)
                    m_IsIncreasingAlpha = false;
                else if (m_AlphaSeed == m_MinAlpha)
                    m_IsIncreasingAlpha = true;
            }
        }
        #endregion

        #endregion
    }
}
