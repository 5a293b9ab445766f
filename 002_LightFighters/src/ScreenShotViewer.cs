/*
 * Holds a paged set of full-screen screenshots with matching titles and draws the current page
 * with a border, a controls hint strip and a centred title. SetType rebuilds both lists for the
 * chosen set and picks the hint textures from the page count and the set type. MoveLeft and
 * MoveRight step through the pages with wraparound, and Draw renders the page at the current
 * index. The constructor leaves both lists empty and Draw indexes them, so SetType must run before
 * the first Draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

namespace Light_Fighters
{
    internal class ScreenShotViewer : Menu
    {
        /// <summary>
        /// Shared index into m_ScreenShots and m_ScreenShotTitles; SetType resets it to 0.
        /// </summary>
        private int m_ScreenShotIndex = 0;
        private bool m_IsVisible = false;
        /// <summary>
        /// Parallel to m_ScreenShots: entry i here is the title drawn over screenshot i, so both
        /// lists must grow and shrink together.
        /// </summary>
        private List<string> m_ScreenShotTitles;
        private List<Texture2D> m_ScreenShots;
        private Texture2D m_ControlsTexture;
        private Texture2D m_ControlsGlowTexture;
        private ScreenShotSet m_ScreenShotSetType;
        /// <summary>
        /// The hint strip sits 26 px right of and 22 px below the border at 483,578, so moving one
        /// position means moving the other to keep the inset.
        /// </summary>
        private Vector2 m_ControlsPosition = new Vector2(509, 600);
        private Vector2 m_BorderPosition = new Vector2(483, 578);

        internal ScreenShotViewer(ContentManager content, Texture2D texturePath, Texture2D glowTexturePath)
            : base(texturePath, glowTexturePath)
        {
            m_ScreenShotIndex = 0;
            m_IsVisible = false;
            m_ScreenShots = new List<Texture2D>();
            m_ScreenShotTitles = new List<string>();
            // Starts with the multi-page hint textures, which SetType replaces once a set is
            // chosen.
            Initialize(content);
        }

        private void Initialize(ContentManager content)
        {
            m_ControlsTexture = ScreenShotContentManager.ControlsMulti;
            m_ControlsGlowTexture = ScreenShotContentManager.ControlsMultiGlow;
        }

        /// <summary>
        /// Layers are drawn back to front: screenshot at the origin, border, controls hint, then
        /// the title. Each glow copy uses alphaSeed as its alpha, so the caller can pulse it by
        /// changing that value each frame. The title's left edge is 640 minus half its measured
        /// width, so a 200 px wide title starts at x = 540 and is centred on x = 640 at y = 75.
        /// </summary>
        internal virtual void Draw(GameTime gameTime, SpriteBatch spriteBatch, int alphaSeed)
        {
            spriteBatch.Draw(m_ScreenShots[m_ScreenShotIndex], Vector2.Zero, Color.White);
            spriteBatch.Draw(ScreenShotContentManager.ControlsBorder, m_BorderPosition, Color.White);
            spriteBatch.Draw(ScreenShotContentManager.ControlsBorderGlow, m_BorderPosition, Color.FromNonPremultiplied(255, 255, 255, alphaSeed));
            
            spriteBatch.Draw(m_ControlsTexture, m_ControlsPosition, Color.White);
            spriteBatch.Draw(m_ControlsGlowTexture, m_ControlsPosition, Color.FromNonPremultiplied(255, 255, 255, alphaSeed));

            spriteBatch.DrawString(FontContentManager.PlayerNameFontLarge, m_ScreenShotTitles[m_ScreenShotIndex], new Vector2(640 - FontContentManager.PlayerNameFontLarge.MeasureString(m_ScreenShotTitles[m_ScreenShotIndex]).X / 2, 75), Color.FromNonPremultiplied(255, 117, 0, 255));
        }

        /// <summary>
        /// Resets the index, records the set, then empties and refills both lists before choosing
        /// the hint textures.
        /// </summary>
        internal void SetType(ScreenShotSet setType)
        {
            m_ScreenShotIndex = 0;
            ScreenShotSetType = setType;
            // Without this clear, the new pages would be appended after the previous set's pages.
            Clear();
           
            switch (setType)
            {
                case ScreenShotSet.Controls:
                    m_ScreenShots.Add(ScreenShotContentManager.ControllerDiagram);
                    m_ScreenShotTitles.Add("Game Controls");
                    break;
                case ScreenShotSet.GameModes:
                    m_ScreenShots.Add(ScreenShotContentManager.Skirmish);
                    m_ScreenShots.Add(ScreenShotContentManager.MeteorDefense);
                    m_ScreenShots.Add(ScreenShotContentManager.Tournament);
                    m_ScreenShots.Add(ScreenShotContentManager.TeamDefense);
                    m_ScreenShots.Add(ScreenShotContentManager.TitanSkirmish);
                    m_ScreenShots.Add(ScreenShotContentManager.Quickmatch);

                    m_ScreenShotTitles.Add("Skirmish");
                    m_ScreenShotTitles.Add("Meteor Defense");
                    m_ScreenShotTitles.Add("Tournament");
                    m_ScreenShotTitles.Add("Team Defense");
                    m_ScreenShotTitles.Add("Titan Skirmish");
                    m_ScreenShotTitles.Add("Quick Match");
                    break;
                // Loads the same pages and titles as GameModes; this set differs only in the hint
                // strip chosen below.
                case ScreenShotSet.GameModesExiting:
                    m_ScreenShots.Add(ScreenShotContentManager.Skirmish);
                    m_ScreenShots.Add(ScreenShotContentManager.MeteorDefense);
                    m_ScreenShots.Add(ScreenShotContentManager.Tournament);
                    m_ScreenShots.Add(ScreenShotContentManager.TeamDefense);
                    m_ScreenShots.Add(ScreenShotContentManager.TitanSkirmish);
                    m_ScreenShots.Add(ScreenShotContentManager.Quickmatch);

                    m_ScreenShotTitles.Add("Skirmish");
                    m_ScreenShotTitles.Add("Meteor Defense");
                    m_ScreenShotTitles.Add("Tournament");
                    m_ScreenShotTitles.Add("Team Defense");
                    m_ScreenShotTitles.Add("Titan Skirmish");
                    m_ScreenShotTitles.Add("Quick Match");
                    break;
                case ScreenShotSet.PowerUpsTips:
                    m_ScreenShots.Add(ScreenShotContentManager.PowerUp);
                    m_ScreenShots.Add(ScreenShotContentManager.SpecialAbilities);

                    m_ScreenShotTitles.Add("PowerUps");
                    m_ScreenShotTitles.Add("Abilities & Tips");
                    break;
                case ScreenShotSet.Fighters:
                    m_ScreenShots.Add(ScreenShotContentManager.FighterSelection);
                    m_ScreenShots.Add(ScreenShotContentManager.InGame);

                    m_ScreenShotTitles.Add("Fighter Selection");
                    m_ScreenShotTitles.Add("In-Game HUD");
                    break;
                case ScreenShotSet.Credits:
                    m_ScreenShots.Add(ScreenShotContentManager.Credits);
                    // The empty title keeps a titles entry at index 0, so Draw has a string to
                    // measure for the single credits page.
                    m_ScreenShotTitles.Add(string.Empty);
                    break;
            }

            // More than one page gets the multi-page hint. A single page, as in Controls or
            // Credits, gets the single-page hint, and a set that matches no case leaves both lists
            // empty and also lands here.
            if (m_ScreenShots.Count > 1)
            {
                // Reads the field that the ScreenShotSetType setter assigned at the start of this
                // method.
                if(m_ScreenShotSetType != ScreenShotSet.GameModesExiting)
                {
                    m_ControlsTexture = ScreenShotContentManager.ControlsMulti;
                    m_ControlsGlowTexture = ScreenShotContentManager.ControlsMultiGlow; 
                }
                else
                {
                    // The purchase/exit hint reuses one texture for both the base and the glow
                    // layer.
                    m_ControlsTexture = MenuContentManager.ControlsPurchaseExit;
                    m_ControlsGlowTexture = MenuContentManager.ControlsPurchaseExit;
                }
            }
            else
            {
                m_ControlsTexture = ScreenShotContentManager.ControlsSingle;
                m_ControlsGlowTexture = ScreenShotContentManager.ControlsSingleGlow;
            }
        }

        /// <summary>
        /// Wraps from the first page to the last: with 6 game-mode pages, index 0 becomes 5.
        /// </summary>
        internal void MoveLeft()
        {
            if (m_ScreenShotIndex == 0)
            {
                m_ScreenShotIndex = m_ScreenShots.Count - 1;
            }
            else
            {
                m_ScreenShotIndex--;
            }
        }

        /// <summary>
        /// Wraps from the last page to the first: with 2 fighter pages, index 1 becomes 0.
        /// </summary>
        internal void MoveRight()
        {
            if (m_ScreenShotIndex == m_ScreenShots.Count - 1)
            {
                m_ScreenShotIndex = 0;
            }
            else
            {
                m_ScreenShotIndex++;
            }
        }

        /// <summary>
        /// Clears both lists together so they stay aligned; the index is left as it is, and SetType
        /// resets it itself.
        /// </summary>
        internal void Clear()
        {
            m_ScreenShots.Clear();
            m_ScreenShotTitles.Clear();
        }

        /// <summary>
        /// Only stores and returns the flag; nothing in this class reads it.
        /// </summary>
        public bool IsVisable
        {
            set { m_IsVisible = value; }
            get { return m_IsVisible; }
        }

        public ScreenShotSet ScreenShotSetType
        {
            get { return m_ScreenShotSetType; }
            set { m_ScreenShotSetType = value; }
        }
    }
}
