/*
 * Holds the menu, alert, controls and audio-player textures in static fields, so drawing code can
 * reach them without passing a content manager around. LoadContent must be called before any field
 * is read, since static reference fields stay null until assigned. Most textures come in pairs: a
 * base image from Images\NonGlow and a matching image from Images\Glow whose asset name ends in
 * Glow. PauseOverlay, the alert images, several control buttons and the audio icons have no glow
 * partner.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace Light_Fighters
{
    static class MenuContentManager
    {
        /// <summary>
        /// Normal and selected main-menu button images, each paired with its glow layer.
        /// </summary>
        internal static Texture2D MenuButton;        
        internal static Texture2D MenuButtonGlow;

        internal static Texture2D MenuButtonSelected;        
        internal static Texture2D MenuButtonSelectedGlow;

        /// <summary>
        /// Button variants loaded from the _Ctl assets, again normal and selected, each with a glow
        /// layer.
        /// </summary>
        internal static Texture2D ControlButton;               
        internal static Texture2D ControlButtonGlow;

        internal static Texture2D ControlButtonSelected;        
        internal static Texture2D ControlButtonSelectedGlow;

        /// <summary>
        /// Loaded from the TurretSelectionMenuUnValidated assets, kept apart from the
        /// TurretSelectionMenu pair further down.
        /// </summary>
        internal static Texture2D TurretSelectionMenuUnvalidated;
        internal static Texture2D TurretSelectionMenuUnValidatedGlow;

        /// <summary>
        /// Four panel sizes, Large through Tiny; MenuLarge is loaded from the MainMenu asset rather
        /// than one named Large.
        /// </summary>
        internal static Texture2D MenuLarge;
        internal static Texture2D MenuLargeGlow;

        internal static Texture2D MenuMedium;
        internal static Texture2D MenuMediumGlow;

        internal static Texture2D MenuSmall;
        internal static Texture2D MenuSmallGlow;

        internal static Texture2D MenuTiny;
        internal static Texture2D MenuTinyGlow;

        internal static Texture2D TurretSelectionMenu;
        internal static Texture2D TurretSelectionMenuGlow;

        internal static Texture2D PostGame;
        internal static Texture2D PostGameGlow;

        /// <summary>
        /// Single texture with no glow layer.
        /// </summary>
        internal static Texture2D PauseOverlay;

        /// <summary>
        /// Audio player frame and button states, loaded from an AudioPlayer folder instead of
        /// Menus.
        /// </summary>
        internal static Texture2D AudioPlayer;
        internal static Texture2D AudioPlayerGlow;

        internal static Texture2D AudioButton;
        internal static Texture2D AudioButtonGlow;

        internal static Texture2D AudioButtonSelected;
        internal static Texture2D AudioButtonSelectedGlow;

        /// <summary>
        /// Icons for the audio buttons; none of them has a glow layer.
        /// </summary>
        internal static Texture2D AudioPlayButton;
        internal static Texture2D AudioPauseButton;
        internal static Texture2D AudioForwardButton;
        internal static Texture2D AudioReverseButton;

        /// <summary>
        /// Random and Sequential icons, also loaded without glow layers.
        /// </summary>
        internal static Texture2D AudioRandomButton;
        internal static Texture2D AudioSequentialButton;

        internal static Texture2D ControlsBar;
        internal static Texture2D ControlsBarGlow;

        // Alerts        
        internal static Texture2D AlertControls;
        internal static Texture2D AlertControlsOk;

        // Buttons
        internal static Texture2D ControlsBackSeperate;
        internal static Texture2D ControlsExit;
        internal static Texture2D ControlsSetup;

        /// <summary>
        /// Loaded from the ControlsExitGamePurchase asset, with no glow layer.
        /// </summary>
        internal static Texture2D ControlsPurchaseExit;

        /// <summary>
        /// Horizontal controls bar plus the Continue and Finish images, each with a glow layer.
        /// </summary>
        internal static Texture2D ControlsBarHorizontal;
        internal static Texture2D ControlsBarHorizontalGlow;

        internal static Texture2D ControlsContinue;
        internal static Texture2D ControlsContinueGlow;

        internal static Texture2D ControlsFinish;
        internal static Texture2D ControlsFinishGlow;

        /// <summary>
        /// Assigns every field above through content.Load, which caches by asset name, so a
        /// repeated call hands back the already loaded textures. Paths are relative to the content
        /// root and carry no file extension. A missing asset throws ContentLoadException and leaves
        /// the fields after it unassigned.
        /// </summary>
        internal static void LoadContent(ContentManager content)
        {
            // Each pair loads from parallel folder trees: the base asset from Images\NonGlow and
            // the glow asset from Images\Glow, with Glow appended to its name.
            MenuButton = content.Load<Texture2D>("Images\\NonGlow\\Menus\\Button");
            MenuButtonSelected = content.Load<Texture2D>("Images\\NonGlow\\Menus\\SelectedButton");
            MenuButtonGlow = content.Load<Texture2D>("Images\\Glow\\Menus\\ButtonGlow");
            MenuButtonSelectedGlow = content.Load<Texture2D>("Images\\Glow\\Menus\\SelectedButtonGlow");

            ControlButton = content.Load<Texture2D>("Images\\NonGlow\\Menus\\Button_Ctl");
            ControlButtonSelected = content.Load<Texture2D>("Images\\NonGlow\\Menus\\SelectedButton_Ctl");
            ControlButtonGlow = content.Load<Texture2D>("Images\\Glow\\Menus\\Button_CtlGlow");
            ControlButtonSelectedGlow = content.Load<Texture2D>("Images\\Glow\\Menus\\SelectedButton_CtlGlow");

            ControlsPurchaseExit = content.Load<Texture2D>("Images\\NonGlow\\Menus\\ControlsExitGamePurchase");
            ControlsBarHorizontal = content.Load<Texture2D>("Images\\NonGlow\\Menus\\ControlsBarHorizontal");
            ControlsBarHorizontalGlow = content.Load<Texture2D>("Images\\Glow\\Menus\\ControlsBarHorizontalGlow");
            ControlsContinue = content.Load<Texture2D>("Images\\NonGlow\\Menus\\ControlsContinue");
            ControlsContinueGlow = content.Load<Texture2D>("Images\\Glow\\Menus\\ControlsContinueGlow");
            ControlsFinish = content.Load<Texture2D>("Images\\NonGlow\\Menus\\ControlsFinish");
            ControlsFinishGlow = content.Load<Texture2D>("Images\\Glow\\Menus\\ControlsFinishGlow");

            MenuLarge = content.Load<Texture2D>("Images\\NonGlow\\Menus\\MainMenu");
            MenuLargeGlow = content.Load<Texture2D>("Images\\Glow\\Menus\\MainMenuGlow");

            MenuMedium = content.Load<Texture2D>("Images\\NonGlow\\Menus\\MediumMenu");
            MenuMediumGlow = content.Load<Texture2D>("Images\\Glow\\Menus\\MediumMenuGlow");

            MenuSmall = content.Load<Texture2D>("Images\\NonGlow\\Menus\\SmallMenu");
            MenuSmallGlow = content.Load<Texture2D>("Images\\Glow\\Menus\\SmallMenuGlow");

            MenuTiny = content.Load<Texture2D>("Images\\NonGlow\\Menus\\TinyMenu");
            MenuTinyGlow = content.Load<Texture2D>("Images\\Glow\\Menus\\TinyMenuGlow");

            TurretSelectionMenuUnvalidated = content.Load<Texture2D>("Images\\NonGlow\\Menus\\TurretSelectionMenuUnValidated");
            TurretSelectionMenuUnValidatedGlow = content.Load<Texture2D>("Images\\Glow\\Menus\\TurretSelectionMenuUnValidatedGlow");

            TurretSelectionMenu = content.Load<Texture2D>("Images\\NonGlow\\Menus\\TurretSelectionMenu");
            TurretSelectionMenuGlow = content.Load<Texture2D>("Images\\Glow\\Menus\\TurretSelectionMenuGlow");

            PostGame = content.Load<Texture2D>("Images\\NonGlow\\Menus\\PostGameMenu");
            PostGameGlow = content.Load<Texture2D>("Images\\Glow\\Menus\\PostGameMenuGlow");

            ControlsBar = content.Load<Texture2D>("Images\\NonGlow\\Menus\\ControlsBar");
            ControlsBarGlow = content.Load<Texture2D>("Images\\Glow\\Menus\\ControlsBarGlow");

            ControlsBackSeperate = content.Load<Texture2D>("Images\\NonGlow\\Menus\\ControlsBackSeperate");
            ControlsExit = content.Load<Texture2D>("Images\\NonGlow\\Menus\\ControlsExit");
            ControlsSetup = content.Load<Texture2D>("Images\\NonGlow\\Menus\\ControlsSetup");

            AlertControls = content.Load<Texture2D>("Images\\NonGlow\\Menus\\AlertControls");
            AlertControlsOk = content.Load<Texture2D>("Images\\NonGlow\\Menus\\AlertControlsOk");

            PauseOverlay = content.Load<Texture2D>("Images\\NonGlow\\Menus\\PauseOverlay");

            // Unlike the menu textures, these come from the AudioPlayer folders.
            AudioPlayer = content.Load<Texture2D>("Images\\NonGlow\\AudioPlayer\\AudioPlayer");
            AudioPlayerGlow = content.Load<Texture2D>("Images\\Glow\\AudioPlayer\\AudioPlayerGlow");

            AudioButton = content.Load<Texture2D>("Images\\NonGlow\\AudioPlayer\\Button");
            AudioButtonGlow = content.Load<Texture2D>("Images\\Glow\\AudioPlayer\\ButtonGlow");

            AudioButtonSelected = content.Load<Texture2D>("Images\\NonGlow\\AudioPlayer\\ButtonSelected");
            AudioButtonSelectedGlow = content.Load<Texture2D>("Images\\Glow\\AudioPlayer\\ButtonSelectedGlow");

            AudioPlayButton = content.Load<Texture2D>("Images\\NonGlow\\AudioPlayer\\Play");
            AudioPauseButton = content.Load<Texture2D>("Images\\NonGlow\\AudioPlayer\\Pause");
            AudioForwardButton = content.Load<Texture2D>("Images\\NonGlow\\AudioPlayer\\Forward");
            AudioReverseButton = content.Load<Texture2D>("Images\\NonGlow\\AudioPlayer\\Reverse");

            AudioRandomButton = content.Load<Texture2D>("Images\\NonGlow\\AudioPlayer\\Random");
            AudioSequentialButton = content.Load<Texture2D>("Images\\NonGlow\\AudioPlayer\\Sequential");
        }
    }
}
