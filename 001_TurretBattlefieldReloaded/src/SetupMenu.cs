/*
 * Builds on Menu by adding its own list of menu items and a controls bar with a glow layer. The
 * constructor hands the overlay texture paths to the base menu, sets the position, creates an
 * empty item list and loads the bar textures. Update and Draw forward to every item in the list.
 * Draw layers the base overlay first, then the items, then the bar.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Turret_Battlefield_Reloaded
{
    class SetupMenu : Menu
    {
         #region Variables

        private Texture2D m_ControlsTexture;
        private Texture2D m_ControlsGlowTexture;
        private bool m_IsVisible;
        private List<MenuItem> m_ItemList;

        #endregion

        #region Constructor

        public SetupMenu(Vector2 position, string texturePath, string glowTexturePath, ContentManager contentManager)
               : base(contentManager, texturePath, glowTexturePath)
        {
            Position = position;
            // The list starts empty. Items are supplied through the ItemList property.
            m_ItemList = new List<MenuItem>();
            Initialize(contentManager);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Updates all the necessary items.
        /// </summary>
        
        public void Update()
        {
            m_ItemList.ForEach(m => m.Update());
        }

        /// <summary>
        /// Draws the overlay menu + all the items within the menu.
        /// </summary>

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch, int alphaSeed)
        {
            // The base overlay is drawn first so that the items and the bar issued after it appear
            // on top in SpriteBatch's default call-order sorting.
            base.Draw(gameTime, spriteBatch, alphaSeed);
            
            DrawMenuItems(spriteBatch, alphaSeed);
            // The bar sits 60 pixels right of the menu and overlaps the overlay's bottom edge by
            // 10 pixels. A position of (100, 50) with an overlay height of 400 places it at (160,
            // 440).
            spriteBatch.Draw(m_ControlsTexture, new Vector2(Position.X + 60, Position.Y + OverlayTexture.Height - 10), Color.White);
            // The glow copy uses the same spot. Its alpha comes from alphaSeed, where 0 hides it
            // and 255 makes it fully opaque.
            spriteBatch.Draw(m_ControlsGlowTexture, new Vector2(Position.X + 60, Position.Y + OverlayTexture.Height - 10), Color.FromNonPremultiplied(255,255,255,alphaSeed));
        }

       

        /// <summary>
        /// Begins the drawing process on all the menu items
        /// associated with this menu.
        /// </summary>

        private void DrawMenuItems(SpriteBatch spriteBatch, int alphaSeed)
        {
            foreach (MenuItem item in m_ItemList)
            {
                item.Draw(spriteBatch, alphaSeed);
            }
        }

        /// <summary>
        /// Loads all assets associated with the setup menu.
        /// </summary>
        
        private void Initialize(ContentManager content)
        {
            m_ControlsTexture = content.Load<Texture2D>("Images\\NonGlow\\Menus\\ControlsBar");
            m_ControlsGlowTexture = content.Load<Texture2D>("Images\\Glow\\Menus\\ControlsBarGlow");
        }

        #endregion

        #region Properties

        public bool IsVisible
        {
            get { return m_IsVisible; }
            set 
            { 
                m_IsVisible = value; 
                // Selection is cleared on every item whether the menu is being shown or hidden.
                m_ItemList.ForEach(i => i.IsSelected = false);
            }
        }

        public List<MenuItem> ItemList
        {
            get { return m_ItemList; }
            set { m_ItemList = value; }
        }

        #endregion
    }
}
