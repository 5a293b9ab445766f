/*
 * Static holder for every sprite font in the game. The fields are filled only by LoadContent,
 * which must run with the game's ContentManager before any font is read; until then each field is
 * null. Each asset name is relative to the content manager's root directory, under a Fonts folder.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Light_Fighters
{
    static class FontContentManager
    {
        #region SpriteFonts

        internal static SpriteFont PlayerNameFont;
        internal static SpriteFont CountdownFont;
        internal static SpriteFont HeaderFont;
        internal static SpriteFont SmallMenuItemFont;
        internal static SpriteFont MenuItemFont;
        internal static SpriteFont MenuTitleFont;
        internal static SpriteFont PopupFont;
        internal static SpriteFont StatFont;
        internal static SpriteFont TimerFont;
        internal static SpriteFont TinyFont;
        internal static SpriteFont PlayerNameFontLarge;
        internal static SpriteFont AudioFont;
        internal static SpriteFont URLFont;
        internal static SpriteFont MiniFont;

        #endregion

        #region Methods

        /// <summary>
        /// Each Load call throws if its asset is missing, so a failure part-way through leaves the
        /// later fonts null. The loading order has no effect on anything else.
        /// </summary>
        internal static void LoadContent(ContentManager content)
        {
            PlayerNameFont = content.Load<SpriteFont>(@"Fonts\PlayerNameFont");
            PlayerNameFontLarge = content.Load<SpriteFont>(@"Fonts\PlayerNameFontLarge");
            CountdownFont = content.Load<SpriteFont>(@"Fonts\CountdownFont");
            HeaderFont = content.Load<SpriteFont>(@"Fonts\HeaderFont");
            MenuItemFont = content.Load<SpriteFont>(@"Fonts\MenuItemFont");
            SmallMenuItemFont = content.Load<SpriteFont>(@"Fonts\SmallMenuItemFont");
            MenuTitleFont = content.Load<SpriteFont>(@"Fonts\MenuTitleFont");
            PopupFont = content.Load<SpriteFont>(@"Fonts\PopupFont");
            StatFont = content.Load<SpriteFont>(@"Fonts\StatFont");
            TimerFont = content.Load<SpriteFont>(@"Fonts\TimerFont");
            TinyFont = content.Load<SpriteFont>(@"Fonts\TinyFont");
            AudioFont = content.Load<SpriteFont>(@"Fonts\AudioFont");
            URLFont = content.Load<SpriteFont>(@"Fonts\URLFont");
            MiniFont = content.Load<SpriteFont>(@"Fonts\MiniFont");
        }

        #endregion
    }
}
