/*
 * Draws a two-player fighter selection screen with a left and a right panel, each browsing its own
 * list of six fighters and showing the chosen fighter's name, weapons with ability icons and
 * special ability. Callers drive it through MoveSelection and the IsRightValidated and ready
 * flags, and Draw reads those flags each frame to choose between the browsing view and an overlay
 * with blinking "Press Start" or "Ready!" text. The right panel's position and both fighter-name
 * positions are cached lazily, with Vector2.Zero meaning "not worked out yet". MoveSelection
 * clears the name caches so the next Draw measures the newly selected name. One blink timer serves
 * both panels.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace Light_Fighters
{
    class SplitFighterSelectionMenu : Menu
    {
        #region Variables

        /// <summary>
        /// Horizontal controls bar and its glow, drawn under the left panel always and under the
        /// right panel only once it is validated.
        /// </summary>
        private Texture2D m_ControlsTexture;
        private Texture2D m_ControlsGlowTexture;

        /// <summary>
        /// Overlay pair used instead of the base overlay when the right panel has not been
        /// validated or a player is ready, i.e. whenever the panel shows text rather than a
        /// fighter.
        /// </summary>
        private Texture2D m_MenuUnvalidatedTexture;
        private Texture2D m_MenuUnvalidatedGlowTexture;
        private bool m_IsVisible;
        private Color m_WeaponNameColor = new Color(178, 0, 255);
        private Color m_TurretNameColor = new Color(25, 218, 111);
        /// <summary>
        /// Each side holds its own instances so each fighter can be placed on its own panel and
        /// face the opposite side. The two lists are built in the same order, so an index means the
        /// same fighter type on both sides.
        /// </summary>
        private List<Fighter> m_LeftTurrets;
        private List<Fighter> m_RightTurrets;
        /// <summary>
        /// Draw and the SelectedTurret properties index the lists with these values, so they must
        /// stay below the list's Count. MoveSelection keeps them in 0..Count-1 by wrapping.
        /// </summary>
        private int m_SelectionIndexLeft;
        private int m_SelectionIndexRight;
        /// <summary>
        /// While false, the right panel shows only the blinking "Press Start" overlay, with no
        /// controls bar, fighter or player name.
        /// </summary>
        private bool m_IsRightValidated;
        /// <summary>
        /// Lazy cache behind PositionRight. Vector2.Zero means it has not been computed yet.
        /// </summary>
        private Vector2 m_RightPosition;
        internal string m_RightPlayerName = string.Empty;
        internal string m_LeftPlayerName = string.Empty;
        /// <summary>
        /// Time in milliseconds of total game time at which the current blink cycle ends. It starts
        /// at 0, so the first Draw only starts a cycle and draws no blinking text. Both panels read
        /// and reset this same value.
        /// </summary>
        private double m_NextBlinkTime;
        private SpriteFont m_Font;
        /// <summary>
        /// Caches behind LeftTurretNamePosition and RightTurretNamePosition. Zero means they must
        /// be measured again for the current selection.
        /// </summary>
        private Vector2 m_LeftTurretNamePosition;
        private Vector2 m_RightTurretNamePosition;
        private Vector2 m_LeftPlayerNamePosition = new Vector2(250,635);
        private Vector2 m_RightPlayerNamePosition = new Vector2(980, 635);

        /// <summary>
        /// Once a side is ready, its fighter preview, name and weapon info are hidden and a
        /// blinking "Ready!" is shown instead.
        /// </summary>
        private bool m_IsLeftPlayerReady;
        private bool m_IsRightPlayerReady;

        internal Color m_PurpleColor = new Color(178, 0, 255);

        #endregion

        #region Constructor

        /// <summary>
        /// Order matters here. Position must be set before the fighters are built, because their
        /// positions are derived from Position and from PositionRight.
        /// </summary>
        internal SplitFighterSelectionMenu(ContentManager contentManager, Vector2 position, Texture2D texturePath, Texture2D glowTexturePath, string leftPlayerName)
            : base(texturePath, glowTexturePath)
        {
            LoadContent(contentManager);
            m_SelectionIndexLeft = 0;
            // The panel pair is shifted 150 pixels left of the requested position. PositionRight
            // then adds the overlay width plus 15 to place the second panel.
            this.Position = new Vector2(position.X - 150f, position.Y);
            m_LeftPlayerName = leftPlayerName;

            m_LeftTurrets = new List<Fighter>();
            m_RightTurrets = new List<Fighter>();

            // TurretPositionLeft puts each left fighter 160 right and 90 below the left panel's
            // corner. All six share that spot, and only the selected one is drawn.
            m_LeftTurrets.Add(new Falcon(TurretPositionLeft, FaceDirection.Right, false));            
            m_LeftTurrets.Add(new Banshee(TurretPositionLeft, FaceDirection.Right, false));
            m_LeftTurrets.Add(new Aurora(TurretPositionLeft, FaceDirection.Right, false));
            m_LeftTurrets.Add(new Pariah(TurretPositionLeft, FaceDirection.Right, false));
            m_LeftTurrets.Add(new Corsair(TurretPositionLeft, FaceDirection.Right, false));
            m_LeftTurrets.Add(new Blaze(TurretPositionLeft, FaceDirection.Right, false));

            // The first read of TurretPositionRight computes and caches PositionRight from the
            // current Position. Later changes to Position do not move the right panel.
            m_RightTurrets.Add(new Falcon(TurretPositionRight, FaceDirection.Left, false));
            m_RightTurrets.Add(new Banshee(TurretPositionRight, FaceDirection.Left, false));
            m_RightTurrets.Add(new Aurora(TurretPositionRight, FaceDirection.Left, false));
            m_RightTurrets.Add(new Pariah(TurretPositionRight, FaceDirection.Left, false));
            m_RightTurrets.Add(new Corsair(TurretPositionRight, FaceDirection.Left, false));
            m_RightTurrets.Add(new Blaze(TurretPositionRight, FaceDirection.Left, false));
        }

        #endregion

        #region Methods & Functions

        #region XNA-Methods

        internal override void Update()
        {
            
            base.Update();
        }

        /// <summary>
        /// Textures and font come from static content managers that already hold them, so every
        /// menu built this way shares the same instances.
        /// </summary>
        private void LoadContent(ContentManager content)
        {
            m_ControlsTexture = MenuContentManager.ControlsBarHorizontal;
            m_ControlsGlowTexture = MenuContentManager.ControlsBarHorizontalGlow;

            m_MenuUnvalidatedTexture = MenuContentManager.TurretSelectionMenuUnvalidated;
            m_MenuUnvalidatedGlowTexture = MenuContentManager.TurretSelectionMenuUnValidatedGlow;

            m_Font = FontContentManager.MenuItemFont;
        }

        /// <summary>
        /// Draws, in order: blinking status text, both panel overlays with their glows, fighter
        /// previews with trial locks, controls bars, fighter names, weapon and ability lists,
        /// sideways player names, the title, and the controls setup image.
        /// </summary>
        internal override void Draw(GameTime gameTime, SpriteBatch spriteBatch, int alphaSeed)
        {
            Texture2D OverlayToUse, OverlayGlowToUse;
            Texture2D OverlayToUseLeft, OverlayGlowToUseLeft;

            int yCounter = 0, xCounter = 0;
            string dummyString = string.Empty;

            Vector2 namePosition = Vector2.Zero, iconPosition = Vector2.Zero;


            #region Right Menu

            // The right panel uses the text overlay both before validation ("Press Start") and
            // after the player is ready ("Ready!"). It uses the base overlay only while actually
            // browsing.
            if (!IsRightValidated || IsRightPlayerReady)
            {
                OverlayToUse = m_MenuUnvalidatedTexture;
                OverlayGlowToUse = m_MenuUnvalidatedGlowTexture;

                // Blink trace. After a reset at t = 2000, the timer is 3500, so the text is drawn
                // while time is below 3000 and hidden from 3000 to 3500. The first frame past 3500
                // resets the timer to that time plus 1500. That gives about 1000 ms shown and 500
                // ms hidden per cycle.
                if (gameTime.TotalGameTime.TotalMilliseconds < m_NextBlinkTime - 500d)
                {
                    if (IsRightPlayerReady)
                    {
                        spriteBatch.DrawString(m_Font, "Ready!", new Vector2(PositionRight.X + 100f, PositionRight.Y + 150f), Color.Purple);
                    }
                    else
                    {
                        spriteBatch.DrawString(m_Font, "Press Start", new Vector2(PositionRight.X + 75f, PositionRight.Y + 150f), Color.Purple);
                    }

                }
                else if (gameTime.TotalGameTime.TotalMilliseconds > m_NextBlinkTime)
                {
                    m_NextBlinkTime = gameTime.TotalGameTime.TotalMilliseconds + 1500d;
                }                
            }
            else
            {
                OverlayToUse = OverlayTexture;
                OverlayGlowToUse = OverlayGlowTexture;
            }

            // The left panel needs no validation step. It shows its browsing view until its player
            // is ready.
            if (IsLeftPlayerReady)
            {
                OverlayToUseLeft = m_MenuUnvalidatedTexture;
                OverlayGlowToUseLeft = m_MenuUnvalidatedGlowTexture;

                // This checks the same timer the right panel may have just reset in this frame, so
                // both "Ready!" texts blink in step.
                if (gameTime.TotalGameTime.TotalMilliseconds < m_NextBlinkTime - 500d)
                {
                    spriteBatch.DrawString(m_Font, "Ready!", new Vector2(Position.X + 100f, Position.Y + 150f), Color.Purple);
                }
                else if (gameTime.TotalGameTime.TotalMilliseconds > m_NextBlinkTime)
                {
                    m_NextBlinkTime = gameTime.TotalGameTime.TotalMilliseconds + 1500d;
                }
            }
            else
            {
                OverlayToUseLeft = OverlayTexture;
                OverlayGlowToUseLeft = OverlayGlowTexture;
            }

            spriteBatch.Draw(OverlayToUseLeft, Position, Color.White);
            // The glow is drawn over the plain overlay with alphaSeed as its alpha, so the caller
            // controls how strongly the glow shows.
            spriteBatch.Draw(OverlayGlowToUseLeft, Position, Color.FromNonPremultiplied(255, 255, 255, alphaSeed));

            spriteBatch.Draw(OverlayToUse, PositionRight, Color.White);
            spriteBatch.Draw(OverlayGlowToUse, PositionRight, Color.FromNonPremultiplied(255, 255, 255, alphaSeed));

			// A locked-fighter image is laid over fighters that are not available in trial mode.
			// The preview itself is still drawn beneath it.
			if(!IsLeftPlayerReady)
			{
				LeftTurretList[m_SelectionIndexLeft].Draw(gameTime, spriteBatch, alphaSeed, true);

				//draw lock texture
				if(GameMain.IsTrialMode && !LeftTurretList[m_SelectionIndexLeft].IsTrialFighter)
				{
					spriteBatch.Draw(MiscObjectContentManager.FighertLocked, LockedPositionLeft, Color.White);
				}
			}

			if(m_IsRightValidated && !IsRightPlayerReady)
			{
				RightTurretList[m_SelectionIndexRight].Draw(gameTime, spriteBatch, alphaSeed, true);

				//draw lock texture
				if(GameMain.IsTrialMode && !RightTurretList[m_SelectionIndexRight].IsTrialFighter)
				{
					spriteBatch.Draw(MiscObjectContentManager.FighertLocked, LockedPositionRight, Color.White);
				}
			}

            // Both bars use Position.Y and the base overlay's height, so they line up just under
            // the panels. This works because PositionRight keeps Position.Y.
            spriteBatch.Draw(m_ControlsTexture, new Vector2(Position.X + 35f, Position.Y + OverlayTexture.Height - 10), Color.White);
            spriteBatch.Draw(m_ControlsGlowTexture, new Vector2(Position.X + 35f, Position.Y + OverlayTexture.Height - 10), Color.FromNonPremultiplied(255, 255, 255, alphaSeed));

            if (m_IsRightValidated)
            {
                spriteBatch.Draw(m_ControlsTexture, new Vector2(PositionRight.X + 35f, Position.Y + OverlayTexture.Height - 10), Color.White);
                spriteBatch.Draw(m_ControlsGlowTexture, new Vector2(PositionRight.X + 35f, Position.Y + OverlayTexture.Height - 10), Color.FromNonPremultiplied(255, 255, 255, alphaSeed));
            }

            if (!IsLeftPlayerReady)
            {
                //Draw Fighter Name
                spriteBatch.DrawString(m_Font, LeftTurretList[m_SelectionIndexLeft].GetType().Name, LeftTurretNamePosition, Color.Purple);
            }
            

            // Fighter names use the cached positions, which are centred on their panel for the
            // name measured after the last MoveSelection.
            if (IsRightValidated && !IsRightPlayerReady)
            {
                spriteBatch.DrawString(m_Font, RightTurretList[m_SelectionIndexRight].GetType().Name, RightTurretNamePosition, Color.Purple);

                #region Name & Icon Positions

                yCounter = 415;
                xCounter = 707;
                dummyString = string.Empty;
                namePosition = Vector2.Zero;
                iconPosition = new Vector2(930, 395);
                Type wtype;

                // Each weapon takes one row: names step down 75 pixels from y 415, and icon rows
                // step down 73 pixels from y 395. With two weapons, the names sit at 415 and 490.
                foreach (Type type in RightTurretList[m_SelectionIndexRight].WeaponTypes)
                {
                    wtype = type;
                    namePosition = new Vector2(xCounter, yCounter);
                    DrawBulletInfo(wtype, spriteBatch, namePosition, iconPosition);
                    yCounter += 75;
                    iconPosition = new Vector2(iconPosition.X, iconPosition.Y + 73f);
                }

                #region Special Ability Name

                // The special ability is written in the row after the last weapon. With two
                // weapons that is y 565, in the weapon-name colour.
                dummyString = RightTurretList[m_SelectionIndexRight].SpecialAbility.ToString();
                namePosition = new Vector2(xCounter, yCounter);
                spriteBatch.DrawString(FontContentManager.SmallMenuItemFont, dummyString, namePosition, m_WeaponNameColor);
                #endregion

                #endregion
            }

            if (!IsLeftPlayerReady)
            {
                #region Name & Icon Positions

                yCounter = 415;
                xCounter = 350;
                dummyString = string.Empty;
                namePosition = Vector2.Zero;
                iconPosition = new Vector2(573, 395);
                Type wType;

                // The left column mirrors the right one at x 350, with icons starting at x 573.
                foreach (Type type in LeftTurretList[m_SelectionIndexLeft].WeaponTypes)
                {
                    wType = type;
                    namePosition = new Vector2(xCounter, yCounter);
                    DrawBulletInfo(wType, spriteBatch, namePosition, iconPosition);
                    yCounter += 75;
                    iconPosition = new Vector2(iconPosition.X, iconPosition.Y + 73f);
                }

                #region Special Ability Name

                dummyString = LeftTurretList[m_SelectionIndexLeft].SpecialAbility.ToString();
                namePosition = new Vector2(xCounter, yCounter);
                spriteBatch.DrawString(FontContentManager.SmallMenuItemFont, dummyString, namePosition, m_WeaponNameColor);

                #endregion

                #endregion
            }

            // The rotation of 4.71 radians is close to 3π/2, so each player name is drawn turned
            // on its side at its fixed screen position.
            spriteBatch.DrawString(FontContentManager.PlayerNameFontLarge, m_LeftPlayerName,
                m_LeftPlayerNamePosition, new Color(178, 0, 255), 4.71f, Vector2.Zero, 1f, SpriteEffects.None, 0);

            if (IsRightValidated)
            {
                spriteBatch.DrawString(FontContentManager.PlayerNameFontLarge, m_RightPlayerName,
                m_RightPlayerNamePosition, new Color(178, 0, 255), 4.71f, Vector2.Zero, 1f, SpriteEffects.None, 0);
            }
            
            #endregion

            // The title is drawn last, so it sits above everything else in this batch.
            spriteBatch.DrawString(FontContentManager.MenuTitleFont, "Fighter Selection", TitlePosition, m_PurpleColor);
            spriteBatch.Draw(MenuContentManager.ControlsSetup, new Vector2(1025, 600), Color.White);
        }

        #endregion

        /// <summary>
        /// Moves the selection. Called via a joystick press
        /// </summary>
        /// <param name="isMovingLeft">If TRUE, index-- otherwise index++</param>
        internal void MoveSelection(bool isMovingLeft, bool movingLeftSide)
        {
            // Each direction wraps around the chosen side's list. With six fighters, moving left
            // from index 0 gives 5, and moving right from 5 gives 0. Only the side picked by
            // movingLeftSide changes.
            if (isMovingLeft)
            {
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
        /// Draw Bullet Info
        /// </summary>
        private void DrawBulletInfo(Type wType, SpriteBatch spriteBatch, Vector2 bulletNamePosition, Vector2 iconPosition)
        {
            // For a type matched by none of the branches below, the name stays empty and the
            // ability list stays empty, so nothing visible is drawn for that row.
            string bulletName = string.Empty;
            List<BulletAbility> AbilityList = new List<BulletAbility>();

            #region Set Bullet Specific Info

            // Each weapon type exposes its display title and ability list as static members, so
            // this chain maps a Type to those values without needing an instance.
            if (wType == typeof(CrimsonBolt))
            {
                bulletName = CrimsonBolt.BulletTitle;
                AbilityList = CrimsonBolt.BulletAbilityList;
            }
            else if (wType == typeof(StaticBlaster))
            {
                bulletName = StaticBlaster.BulletTitle;
                AbilityList = StaticBlaster.BulletAbilityList;
            }
            else if (wType == typeof(PulseCannon))
            {
                bulletName = PulseCannon.BulletTitle;
                AbilityList = PulseCannon.BulletAbilityList;
            }
            else if (wType == typeof(CorrosiveAcid))
            {
                bulletName = CorrosiveAcid.BulletTitle;
                AbilityList = CorrosiveAcid.BulletAbilityList;
            }
            else if (wType == typeof(NanoOrb))
            {
                bulletName = NanoOrb.BulletTitle;
                AbilityList = NanoOrb.BulletAbilityList;
            }
            else if (wType == typeof(EmeraldBeam))
            {
                bulletName = EmeraldBeam.BulletTitle;
                AbilityList = EmeraldBeam.BulletAbilityList;
            }
            else if (wType == typeof(EnergyCyclone))
            {
                bulletName = EnergyCyclone.BulletTitle;
                AbilityList = EnergyCyclone.BulletAbilityList;
            }
            else if (wType == typeof(NebulaWave))
            {
                bulletName = NebulaWave.BulletTitle;
                AbilityList = NebulaWave.BulletAbilityList;
            }
            else if (wType == typeof(DrainingVortex))
            {
                bulletName = DrainingVortex.BulletTitle;
                AbilityList = DrainingVortex.BulletAbilityList;
            }
            else if (wType == typeof(VampireRing))
            {
                bulletName = VampireRing.BulletTitle;
                AbilityList = VampireRing.BulletAbilityList;
            }
            else if (wType == typeof(IceBlast))
            {
                bulletName = IceBlast.BulletTitle;
                AbilityList = IceBlast.BulletAbilityList;
            }
            else if (wType == typeof(PlasmaBeam))
            {
                bulletName = PlasmaBeam.BulletTitle;
                AbilityList = PlasmaBeam.BulletAbilityList;
            }
           
            #endregion

            //draw name
            spriteBatch.DrawString(FontContentManager.SmallMenuItemFont, bulletName, bulletNamePosition, m_WeaponNameColor);

            //draw icons
            float xCounter = iconPosition.X;
            // Icons are laid out from iconPosition leftwards, at the same y for one weapon.
            float yCounter = iconPosition.Y;
            Vector2 iPos;
            // The list is only read here; it is the weapon type's own static list.
            foreach (BulletAbility ability in AbilityList)
            {
                iPos = new Vector2(xCounter, yCounter);
                switch (ability)
                {
                    case BulletAbility.EnergyLeech:                        
                        spriteBatch.Draw(MiscObjectContentManager.EnergyLeechIcon, iPos, Color.White);
                        break;
                    case BulletAbility.HealthLeech:                        
                        spriteBatch.Draw(MiscObjectContentManager.HealthLeechIcon, iPos, Color.White);
                        break;
                    case BulletAbility.Freezing:                        
                        spriteBatch.Draw(MiscObjectContentManager.FreezeIcon, iPos, Color.White);
                        break;
                    case BulletAbility.Tracking:
                        spriteBatch.Draw(MiscObjectContentManager.TrackingIcon, iPos, Color.White);
                        break;
                }
                // The step applies after every entry, including abilities with no icon case. Such
                // an ability leaves a 30-pixel gap. Three abilities place icons at x, x-30 and
                // x-60.
                xCounter -= 30f;
            }
        }

        #endregion

        #region Helper-Properties

        internal Vector2 TitlePosition
        {
            get
            {
                // Centres the title on x 640. A title 300 pixels wide starts at x 490, at a fixed
                // y of 100.
                return new Vector2(640 - FontContentManager.MenuTitleFont.MeasureString("Fighter Selection").X / 2, 100);
            }
        }

        internal Vector2 PositionRight
        {
            get
            {
                // This computes the value once, from Position and the base overlay width. A result
                // that happened to be exactly zero would simply be recomputed on each read.
                if (this.m_RightPosition == Vector2.Zero)
                {
                    m_RightPosition = new Vector2(Position.X + OverlayTexture.Width + 15f, Position.Y);
                }
                return m_RightPosition;
            }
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
            }
        }

        internal List<Fighter> LeftTurretList
        {
            get
            {
                return m_LeftTurrets;
            }
            set
            {
                m_LeftTurrets = value;
            }
        }

        internal List<Fighter> RightTurretList
        {
            get
            {
                return m_RightTurrets;
            }
            set
            {
                m_RightTurrets = value;
            }
        }

        /// <summary>
        /// Returns the fighter currently shown on the left, even when that fighter is locked in
        /// trial mode.
        /// </summary>
        internal Fighter SelectedTurretLeft
        {
            get
            {
                return LeftTurretList[m_SelectionIndexLeft];
            }
        }

        internal Fighter SelectedTurretRight
        {
            get
            {
                return RightTurretList[m_SelectionIndexRight];
            }
        }

        private Vector2 TurretPositionLeft
        {
            get
            {
                // The fighter preview sits 160 right and 90 below the panel's corner. This is read
                // only when the fighters are built in the constructor.
                return new Vector2(Position.X + 160f, Position.Y + 90f);
            }
        }

        private Vector2 TurretPositionRight
        {
            get
            {
                return new Vector2(PositionRight.X + 160f, PositionRight.Y + 90f);
            }
        }

        internal bool IsRightValidated
        {
            get
            {
                return m_IsRightValidated;
            }
            set
            {
                m_IsRightValidated = value;
            }
        }

        /// <summary>
        /// Cached on first read, using the name of the fighter selected at that moment, until
        /// MoveSelection clears it for the new name.
        /// </summary>
        internal Vector2 LeftTurretNamePosition
        {
            get
            {
                if (m_LeftTurretNamePosition == Vector2.Zero)
                {
                    // The name is centred on the panel and then shifted 25 pixels left. For a
                    // 400-pixel-wide overlay and a 100-pixel-wide name, x is Position.X + 200 - 50
                    // - 25 = Position.X + 125. Half the width is an integer division.
                    m_LeftTurretNamePosition = new Vector2(Position.X + OverlayTexture.Width / 2  - m_Font.MeasureString(LeftTurretList[m_SelectionIndexLeft].GetType().Name).X / 2 - 25f, Position.Y + 150f);
                }
                    
                return m_LeftTurretNamePosition;
            }
        }

        internal Vector2 RightTurretNamePosition
        {
            get
            {
                // Cached on first read like the left one, measured against the right list's
                // current selection.
                if (m_RightTurretNamePosition == Vector2.Zero)
                {
                    // This uses the base overlay's width for the right panel too, which assumes
                    // both panels share one overlay size.
                    m_RightTurretNamePosition = new Vector2(PositionRight.X + OverlayTexture.Width / 2 - m_Font.MeasureString(RightTurretList[m_SelectionIndexRight].GetType().Name).X / 2 - 25f, PositionRight.Y + 150f);
                }
                return m_RightTurretNamePosition;
            }
        }

        internal bool IsLeftPlayerReady
        {
            get
            {
                return m_IsLeftPlayerReady;
            }
            set
            {
                m_IsLeftPlayerReady = value;
            }
        }

        internal bool IsRightPlayerReady
        {
            get
            {
                return m_IsRightPlayerReady;
            }
            set
            {
                m_IsRightPlayerReady = value;
            }
        }

        internal Vector2 LockedPositionLeft
        {
            get
            {
                // The lock image goes 27 pixels in from the panel's left edge and 75 above the
                // name row, which is Position.Y + 75. Reading it also fills the name-position
                // cache if it is empty.
                return new Vector2(Position.X + 27, LeftTurretNamePosition.Y - 75);
            }
        }

        internal Vector2 LockedPositionRight
        {
            get
            {
                return new Vector2(PositionRight.X + 27, RightTurretNamePosition.Y - 75);
            }
        }

        #endregion
    }
}
