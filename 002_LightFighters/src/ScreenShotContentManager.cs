/*
 * Holds the help-screen, post-game and controls-menu textures as static fields that LoadContent
 * fills from the given ContentManager. Every field stays null until LoadContent has run, so it
 * must be called before any menu reads them.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Light_Fighters
{
    static class ScreenShotContentManager
    {
        internal static Texture2D Skirmish;
        internal static Texture2D TitanSkirmish;
        internal static Texture2D MeteorDefense;
        internal static Texture2D TeamDefense;
        internal static Texture2D Tournament;
        internal static Texture2D Quickmatch;
        internal static Texture2D InGame;
        internal static Texture2D FighterSelection;
        internal static Texture2D PowerUp;
        internal static Texture2D SpecialAbilities;
        internal static Texture2D Credits;

        internal static Texture2D PostGame1;
        internal static Texture2D PostGame2;
        internal static Texture2D PostGame3;

        internal static Texture2D ControllerDiagram;

        internal static Texture2D ControlsSingle;
        internal static Texture2D ControlsSingleGlow;
        internal static Texture2D ControlsMulti;
        internal static Texture2D ControlsMultiGlow;
        internal static Texture2D ControlsBorder;
        internal static Texture2D ControlsBorderGlow;

        /// <summary>
        /// The loading order does not follow the declaration order and does not need to, since each
        /// field is assigned on its own. ContentManager caches assets by name, so a repeat call
        /// with the same manager reassigns the same texture instances.
        /// </summary>
        internal static void LoadContent(ContentManager content)
        {
            ControllerDiagram = content.Load<Texture2D>("Images\\HelpImages\\ControllerDiagram");

            // These are the screenshots for each game mode and feature, all loaded from one help
            // folder.
            Skirmish = content.Load<Texture2D>("Images\\HelpImages\\Skirmish");
            MeteorDefense = content.Load<Texture2D>("Images\\HelpImages\\MeteorDefense");
            Tournament = content.Load<Texture2D>("Images\\HelpImages\\Tournament");
            TeamDefense = content.Load<Texture2D>("Images\\HelpImages\\TeamDefense");
            TitanSkirmish = content.Load<Texture2D>("Images\\HelpImages\\TitanSkirmish");
            Quickmatch = content.Load<Texture2D>("Images\\HelpImages\\Quickmatch");
            InGame = content.Load<Texture2D>("Images\\HelpImages\\In-Game");
            FighterSelection = content.Load<Texture2D>("Images\\HelpImages\\FighterSelection");
            SpecialAbilities = content.Load<Texture2D>("Images\\HelpImages\\SpecialAbilities");
            PowerUp = content.Load<Texture2D>("Images\\HelpImages\\PowerUps");
            Credits = content.Load<Texture2D>("Images\\HelpImages\\Credits");

            // These are three post-game images, numbered to match their fields.
            PostGame1 = content.Load<Texture2D>("Images\\PostgameImages\\Image1");
            PostGame2 = content.Load<Texture2D>("Images\\PostgameImages\\Image2");
            PostGame3 = content.Load<Texture2D>("Images\\PostgameImages\\Image3");

            // Each control element loads a plain version and a matching glow version from parallel
            // folders.
            ControlsSingle = content.Load<Texture2D>("Images\\NonGlow\\Menus\\ControlsBack");
            ControlsSingleGlow = content.Load<Texture2D>("Images\\Glow\\Menus\\ControlsBackGlow");
            ControlsMulti = content.Load<Texture2D>("Images\\NonGlow\\Menus\\ControlsBarHorizontal_Back");
            ControlsMultiGlow = content.Load<Texture2D>("Images\\Glow\\Menus\\ControlsBarHorizontalGlow_Back");
            ControlsBorder = content.Load<Texture2D>("Images\\NonGlow\\Menus\\ControlsBorder");
            ControlsBorderGlow = content.Load<Texture2D>("Images\\Glow\\Menus\\ControlsBorderGlow");
        }

    }
}
