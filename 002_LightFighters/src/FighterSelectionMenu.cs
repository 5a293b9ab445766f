/*
 * Shows one fighter at a time for the player to pick, cycling through six fighters created once in
 * the constructor at TurretPosition, facing right and not AI-driven. Draw renders the menu
 * overlay, the current fighter in display mode, its name, a title and an icon row per weapon type,
 * its special ability name, the player's name turned sideways, the screen title and, in trial
 * mode, a lock badge. MoveSelection changes the index with wrap-around and clears the cached name
 * position; SelectedTurret gives callers the current choice.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Light_Fighters
{
    class FighterSelectionMenu : Menu
    {
        #region Constants

        #endregion

        #region Fields

        Texture2D m_ControlsTexture;
        /// <summary>
        /// Drawn over the controls bar with the alpha passed to Draw, so its glow strength follows
        /// alphaSeed.
        /// </summary>
        Texture2D m_ControlsGlowTexture;
        Color m_WeaponNameColor = Color.FromNonPremultiplied(178, 0, 255, 255);
        Color m_TurretNameColor = Color.FromNonPremultiplied(25, 218, 111, 255);
        bool m_IsVisible;

        List<Fighter> m_Turrets;
        /// <summary>
        /// Kept in 0..Count-1 by MoveSelection; replacing the list through TurretList does not
        /// reset it.
        /// </summary>
        int m_SelectionIndex;
        Vector2 m_TurretNamePosition;

        SpriteFont m_Font;

        string m_LeftPlayerName = string.Empty;

        /// <summary>
        /// Fixed screen position, independent of the menu's Position.
        /// </summary>
        Vector2 m_PlayerNamePosition = new Vector2(400f, 635f);

        internal Color m_PurpleColor = Color.FromNonPremultiplied(178, 0, 255, 255);

        #endregion

        #region Initialization

        internal FighterSelectionMenu(ContentManager contentManager, Vector2 position, Texture2D texturePath, 
            Texture2D glowTexturePath, string leftPlayerName)
            : base(texturePath, glowTexturePath)
        {
            // Textures and font come from the static content managers.
            LoadContent(contentManager);
            m_SelectionIndex = 0;
            m_LeftPlayerName = leftPlayerName;
            // Position must be set before the fighters are created, because TurretPosition is
            // derived from it.
            Position = position;

            m_Turrets = new List<Fighter>();

            //initialize turret list
            m_Turrets.Add(new Falcon(TurretPosition, FaceDirection.Right, false));
            m_Turrets.Add(new Banshee(TurretPosition, FaceDirection.Right, false));
            m_Turrets.Add(new Aurora(TurretPosition, FaceDirection.Right, false));
            m_Turrets.Add(new Pariah(TurretPosition, FaceDirection.Right, false));
            m_Turrets.Add(new Corsair(TurretPosition, FaceDirection.Right, false));
            m_Turrets.Add(new Blaze(TurretPosition, FaceDirection.Right, false));
        }

        #endregion

        #region Loading
        /// <summary>
        /// Loads necessary resources
        /// </summary>
        /// <param name="content"></param>
        void LoadContent(ContentManager content)
        {
            m_ControlsTexture = MenuContentManager.ControlsBarHorizontal;
            m_ControlsGlowTexture = MenuContentManager.ControlsBarHorizontalGlow;
            m_Font = FontContentManager.MenuItemFont;
        }
        #endregion

        #region Update/Draw
        /// <summary>
        /// Draws the overlay, the selected fighter and its weapon info
        /// </summary>
        /// <param name="gameTime"></param>
        internal override void Draw(GameTime gameTime, SpriteBatch spriteBatch, int alphaSeed)
        {
            //draw overlay
            base.Draw(gameTime, spriteBatch, alphaSeed);

            //draw fighter
            TurretList[m_SelectionIndex].Draw(gameTime, spriteBatch, alphaSeed, true);

            // The controls bar sits 35 pixels in from the overlay's left edge and overlaps its
            // bottom edge by 10 pixels.
            spriteBatch.Draw(m_ControlsTexture,
                new Vector2(Position.X + 35f,
                            Position.Y + OverlayTexture.Height - 10f),
                Color.White);

            spriteBatch.Draw(m_ControlsGlowTexture,
                new Vector2(Position.X + 35f,
                            Position.Y + OverlayTexture.Height - 10),
                Color.FromNonPremultiplied(255, 255, 255, alphaSeed));

            //draw turret name
            spriteBatch.DrawString(m_Font,
                TurretList[m_SelectionIndex].GetType().Name,
                TurretNamePosition, m_TurretNameColor);

            // widthOffset serves as the y coordinate of each text row and nameOffset as the x.
            // With two weapon types, titles land at y = 415 and 490, icon rows at y = 395 and 468,
            // and the special name at y = 565.
            int widthOffset = 415;
            int nameOffset = 500;
            string weaponName = string.Empty;
            Vector2 weaponNamePosition = Vector2.Zero;
            Vector2 iconPos = new Vector2(723f, 395f);
            // One title row and one icon row per entry in the fighter's WeaponTypes, in list
            // order.
            foreach (Type weaponType in TurretList[m_SelectionIndex].WeaponTypes)
            {
                weaponNamePosition = new Vector2(nameOffset, widthOffset);
                DrawBulletInfo(weaponType, spriteBatch, weaponNamePosition, iconPos);
                widthOffset += 75;
                iconPos = new Vector2(iconPos.X, iconPos.Y + 73f);
            }
            
            // Drawn one row below the last weapon, using the widthOffset left by the loop.
            string specialName = TurretList[m_SelectionIndex].SpecialAbility.ToString();
            weaponNamePosition = new Vector2(nameOffset, widthOffset);
            spriteBatch.DrawString(FontContentManager.SmallMenuItemFont, specialName, weaponNamePosition, m_WeaponNameColor);

            // A rotation of 4.71 radians is about three quarters of a turn, so the name runs
            // vertically from its origin at (400, 635).
            spriteBatch.DrawString(FontContentManager.PlayerNameFontLarge, m_LeftPlayerName, m_PlayerNamePosition,
                Color.FromNonPremultiplied(178, 0, 255, 255),
                4.71f, Vector2.Zero, 1f, SpriteEffects.None, 0f);

            //draw title
            spriteBatch.DrawString(FontContentManager.MenuTitleFont, "Fighter Selection", TitlePosition, m_PurpleColor);

            // Only fighters whose IsTrialFighter is false are marked, and only in trial mode;
            // selection itself is not blocked here.
            if (GameMain.IsTrialMode && !SelectedTurret.IsTrialFighter)
            {
                spriteBatch.Draw(MiscObjectContentManager.FighertLocked, LockedPosition, Color.White);
            }

            // Placed at a fixed screen position, not relative to the menu.
            spriteBatch.Draw(MenuContentManager.ControlsSetup,
                new Vector2(1025, 600), Color.White);
        }

        /// <summary>
        /// Looks up the static title and ability list for the weapon type; a type not listed leaves
        /// both empty, so only an empty string is drawn. Icons start at iconPosition and step 30
        /// pixels left per ability, so two abilities sit at x = 723 and 693.
        /// </summary>
        void DrawBulletInfo(Type wType, SpriteBatch spriteBatch, Vector2 bulletNamePosition, Vector2 iconPosition)
        {
            string title = string.Empty;
            List<BulletAbility> bulletAbilities = new List<BulletAbility>();

            #region Assign Strings
            if (wType == typeof(CrimsonBolt))
            {
                title = CrimsonBolt.BulletTitle;

                bulletAbilities = CrimsonBolt.BulletAbilityList;
            }
            else if (wType == typeof(StaticBlaster))
            {
                title = StaticBlaster.BulletTitle;
                bulletAbilities = StaticBlaster.BulletAbilityList;

            }
            else if (wType == typeof(PulseCannon))
            {
                title = PulseCannon.BulletTitle;
                bulletAbilities = PulseCannon.BulletAbilityList;
            }
            else if (wType == typeof(CorrosiveAcid))
            {
                title = CorrosiveAcid.BulletTitle;
                bulletAbilities = CorrosiveAcid.BulletAbilityList;
            }
            else if (wType == typeof(NanoOrb))
            {
                title = NanoOrb.BulletTitle;
                bulletAbilities = NanoOrb.BulletAbilityList;
            }
            else if (wType == typeof(EmeraldBeam))
            {
                title = EmeraldBeam.BulletTitle;
                bulletAbilities = EmeraldBeam.BulletAbilityList;
            }
            else if (wType == typeof(EnergyCyclone))
            {
                title = EnergyCyclone.BulletTitle;
                bulletAbilities = EnergyCyclone.BulletAbilityList;
            }
            else if (wType == typeof(NebulaWave))
            {
                title = NebulaWave.BulletTitle;
                bulletAbilities = NebulaWave.BulletAbilityList;
            }
            else if (wType == typeof(DrainingVortex))
            {
                title = DrainingVortex.BulletTitle;
                bulletAbilities = DrainingVortex.BulletAbilityList;
            }
            else if (wType == typeof(VampireRing))
            {
                title = VampireRing.BulletTitle;
                bulletAbilities = VampireRing.BulletAbilityList;
            }
            else if (wType == typeof(IceBlast))
            {
                title = IceBlast.BulletTitle;
                bulletAbilities = IceBlast.BulletAbilityList;
            }
            else if (wType == typeof(PlasmaBeam))
            {
                title = PlasmaBeam.BulletTitle;
                bulletAbilities = PlasmaBeam.BulletAbilityList;
            }
            #endregion

            spriteBatch.DrawString(FontContentManager.SmallMenuItemFont, title, bulletNamePosition, m_WeaponNameColor);

            float iconXStart = iconPosition.X;
            float iconYStart = iconPosition.Y;

            Vector2 iconPos;

            foreach (BulletAbility ability in bulletAbilities)
            {
                iconPos = new Vector2(iconXStart, iconYStart);
                switch (ability)
                {
                    case BulletAbility.EnergyLeech:
                        spriteBatch.Draw(MiscObjectContentManager.EnergyLeechIcon, iconPos, Color.White);
                        break;
                    case BulletAbility.HealthLeech:
                        spriteBatch.Draw(MiscObjectContentManager.HealthLeechIcon, iconPos, Color.White);
                        break;
                    case BulletAbility.Freezing:
                        spriteBatch.Draw(MiscObjectContentManager.FreezeIcon, iconPos, Color.White);
                        break;
                    case BulletAbility.Tracking:
                        spriteBatch.Draw(MiscObjectContentManager.TrackingIcon, iconPos, Color.White);
                        break;
                }

                // The step happens for every ability, so an ability with no case above still
                // leaves a gap.
                iconXStart -= 30f;
            }
        }
        #endregion

        #region XNA Environment/Control
        /// <summary>
        /// Moves the selection index left or right, wrapping around
        /// </summary>
        internal void MoveSelection(bool isMovingLeft)
        {
            // With six fighters, moving left from 0 gives 5 and moving right from 5 gives 0.
            if (isMovingLeft)
            {
                if (m_SelectionIndex > 0)
                {
                    m_SelectionIndex--;
                }
                else
                {
                    m_SelectionIndex = m_Turrets.Count - 1;
                }
            }
            else
            {
                if (m_SelectionIndex < m_Turrets.Count - 1)
                {
                    m_SelectionIndex++;
                }
                else
                {
                    m_SelectionIndex = 0;
                }
            }

            // The cached name position is worked out again for the new selection at its next read.
            m_TurretNamePosition = Vector2.Zero;
        }
        #endregion

        #region Accessors/Mutators

        internal Vector2 TurretNamePosition
        {
            get
            {
                // The position is worked out from the name selected at that moment and kept
                // until MoveSelection clears it. Vector2.Zero serves as the marker for "not yet
                // computed".
                if (m_TurretNamePosition == Vector2.Zero)
                {
                    // Centres the name on the overlay, shifted 25 pixels left: with Position.X =
                    // 100, an overlay 600 wide and a name measuring 120, x = 100 + 300 - 60 - 25 =
                    // 315, placed 150 below the menu top.
                    m_TurretNamePosition = new Vector2(Position.X +
                        OverlayTexture.Width / 2 -
                        m_Font.MeasureString(TurretList[m_SelectionIndex].GetType().Name).X / 2 - 25f,
                        Position.Y + 150f);
                }
                return m_TurretNamePosition;
            }
        }

        #region Accessors/Mutators
        /// <summary>
        /// Used to show and hide this item and it's controls
        /// </summary>
        internal bool IsVisible
        {
            get { return m_IsVisible; }
            set { m_IsVisible = value; }
        }

        /// <summary>
        /// List of selectable turrets
        /// </summary>
        internal List<Fighter> TurretList
        {
            get { return m_Turrets; }
            // Replacing the list keeps m_SelectionIndex, so a shorter list needs the index to stay
            // within its count.
            set { m_Turrets = value; }
        }

        /// <summary>
        /// Reads TurretList at the current index, so it follows both MoveSelection and any list
        /// replaced through TurretList.
        /// </summary>
        internal Fighter SelectedTurret
        {
            get { return TurretList[m_SelectionIndex]; }
        }

        /// <summary>
        /// The Tip/middle of this item
        /// </summary>
        Vector2 TurretPosition
        {
            get 
            {
                // Computed fresh on each read; the fighters get the value current when the
                // constructor runs.
                return new Vector2(Position.X + 160f, Position.Y + 90f);
            }
        }

        /// <summary>
        /// The center position of the "Select Turret Title"
        /// </summary>
        internal Vector2 TitlePosition
        {
            get
            {
                // Centres the title on x = 610 at y = 100, measuring the string on every read.
                return new Vector2((610f - (FontContentManager.MenuTitleFont.MeasureString("Fighter Selection").X / 2)), 100f);
            }
        }

        internal Vector2 LockedPosition
        {
            get
            {
                // Sits 75 pixels above the cached name position, so it is placed from that same
                // cache.
                return new Vector2(Position.X + 27f, TurretNamePosition.Y - 75f);
            }
        }
        #endregion

        #endregion

        #region Helpers
        #endregion
    }
}
