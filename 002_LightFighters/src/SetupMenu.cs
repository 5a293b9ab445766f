/*
 * SetupMenu is a Menu subclass that draws a list of MenuItems over the base menu graphics. It can
 * draw a dark backdrop and shows a controls bar with a glow layer. It also draws a centered title
 * and a back or exit hint, depending on the menu type. Update passes straight to each item.
 * Setting IsVisible also clears the backdrop flag and deselects every item, so the menu reopens in
 * a clean state. Type, Position and OverlayTexture come from the base Menu.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Light_Fighters
{
    class SetupMenu:Menu
    {
        /// <summary>
        /// Color used to draw the title.
        /// </summary>
        internal Color m_PurpleColor = Color.FromNonPremultiplied(178, 0, 255, 255);

        private Texture2D m_ControlsTexture;
        private Texture2D m_ControlsGlowTexture;

        private bool m_IsVisible;
        private bool m_ShowBackdrop = false;
        private List<MenuItem> m_ItemList;
        private Texture2D m_PauseOverlay;

        private string m_Title;

        internal SetupMenu(Vector2 position, Texture2D texturePath, Texture2D glowTexturePath, string title)
            : base(texturePath, glowTexturePath)
        {
            Position = position;
            m_ItemList = new List<MenuItem>();
            Title = title;
            // Takes shared textures from MenuContentManager, so that content must be loaded before
            // any SetupMenu is built.
            Initialize();
        }

        internal override void Update()
        {
            ItemList.ForEach(m => m.Update());
        }



        internal override void Draw(GameTime gameTime, SpriteBatch spriteBatch, int alphaSeed)
        {
            // The overlay is drawn first so all other layers sit above it. Pause menus always get
            // it; other menus only get it when ShowBackdrop is true.
            if (Type == MenuType.Pause || ShowBackdrop)
            {
                spriteBatch.Draw(m_PauseOverlay, Vector2.Zero, Color.White);
            }

            base.Draw(gameTime, spriteBatch, alphaSeed);
            DrawMenuItems(spriteBatch, alphaSeed);

            if (Type != MenuType.GalaxyRadio)
            {
                // The bar sits 60 px right of the menu position and 10 px above the bottom of the
                // overlay texture. The glow is drawn at the same spot with alpha alphaSeed, so
                // callers can pulse it by changing that value.
                spriteBatch.Draw(m_ControlsTexture, new Vector2(Position.X + 60, Position.Y + OverlayTexture.Height -10), Color.White);
                spriteBatch.Draw(m_ControlsGlowTexture, new Vector2(Position.X + 60, Position.Y + OverlayTexture.Height -10), Color.FromNonPremultiplied(255,255,255,alphaSeed));
            }

            // An empty title skips the title text.
            if (Title != string.Empty)
            {
                spriteBatch.DrawString(FontContentManager.MenuTitleFont, Title, TitlePosition, m_PurpleColor);
            }

            // Only the main menu shows the exit hint; every other type shows the back hint at the
            // same spot.
            if (Type != MenuType.Main)
            {
                spriteBatch.Draw(MenuContentManager.ControlsBackSeperate, new Vector2(1025, 600), Color.White);
            }
            else
            {
                spriteBatch.Draw(MenuContentManager.ControlsExit, new Vector2(1025, 600), Color.White);
            }
        }

        private void DrawMenuItems(SpriteBatch spriteBatch, int alphaSeed)
        {
            foreach(MenuItem item in m_ItemList)
            {
                item.Draw(spriteBatch, alphaSeed);
            }
        }

        private void Initialize()
        {
            m_ControlsTexture = MenuContentManager.ControlsBar;
            m_ControlsGlowTexture = MenuContentManager.ControlsBarGlow;
            m_PauseOverlay = MenuContentManager.PauseOverlay;
        }

        internal bool IsVisible
        {
            get
            {
                return m_IsVisible;
            }
            set
            {
                m_IsVisible = value;
                m_ShowBackdrop = false;
                // Any assignment, true or false, resets the backdrop and selection.
                ItemList.ForEach(i => i.IsSelected = false);
            }
        }

        internal List<MenuItem> ItemList
        {
            get
            {
                return m_ItemList;
            }
            set
            {
                m_ItemList = value;
            }
        }

        internal string Title
        {
            get
            {
                return m_Title;
            }
            set
            {
                m_Title = value;
            }
        }

        internal Vector2 TitlePosition
        {
            get
            {
                // Centers the title on x = 640 at a height of 100. For example, a title 300 px
                // wide starts at X = 490.
                return new Vector2(640 - FontContentManager.MenuTitleFont.MeasureString(m_Title).X / 2, 100);
            }
        }

        internal bool ShowBackdrop
        {
            get
            {
                return m_ShowBackdrop;
            }
            set
            {
                m_ShowBackdrop = value;
            }
        }
    }
}
