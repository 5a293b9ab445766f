/*
 * Shows the end-of-game report: a backdrop, a randomly chosen screenshot, control hints chosen by
 * game type, a centred title and columns of turret, game and meteor-defense statistics. The
 * constructor loads shared textures and fonts through Initialize. SetData must then be called once
 * to turn each turret's preferred-weapon tally into a title and add the stat sets to the list Draw
 * reads. Draw caches some layout and accuracy values on the Stat and StatsManager objects the
 * first time it sees them, so later frames reuse them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Light_Fighters
{
    class PostGameMenu : Menu
    {
        const string m_TitleText = "Postgame Report";
        Texture2D m_BackdropOverlay;

        Vector2 m_ControlsPosition = new Vector2(550,600);
        Texture2D m_ControlsTexture;
        Texture2D m_ControlsGlowTexture;

        SpriteFont m_TitleFont;
        SpriteFont m_HeaderFont;
        SpriteFont m_StatFont;

        /// <summary>
        /// Holds the title position that TitleLocation works out from the title font.
        /// </summary>
        Vector2 m_TitleLocation;

        /// <summary>
        /// Starting points for the turret column; each turret's header and rows move further down
        /// from here as Draw walks the turrets.
        /// </summary>
        Vector2 m_DefaultHeaderPosition = new Vector2(135, 145);
        Vector2 m_DefaultItemPosition = new Vector2(150, 190);

        /// <summary>
        /// Filled by SetData and read by Draw, which splits it by Category into turret, game and
        /// meteor-defense sections, keeping list order within each.
        /// </summary>
        List<StatsManager> m_StatsCollection;

        Color m_OrangeColor;

        Texture2D m_ScreenShotTexture;
        Vector2 m_ScreenShotPosition;

        GameType m_GameType;

        internal PostGameMenu(Texture2D texturePath, Texture2D glowTexturePath, ContentManager content, GameType gameType)
            : base(texturePath, glowTexturePath)
        {
            m_StatsCollection = new List<StatsManager>();

            m_OrangeColor = new Color(255,106,0,255);
            m_ScreenShotPosition = new Vector2(730, 164);

            m_GameType = gameType;
                                
            Initialize(content);
        }

        /// <summary>
        /// Each turret's PreferredWeapon stat must exist and still hold its Dictionary&lt;Weapon,
        /// int&gt; tally, which is replaced here by a weapon title string, so this runs only once
        /// per stats set. The order of the Add calls sets the order of the turret sections in Draw.
        /// </summary>
        internal void SetData(StatsManager turret1Stats, StatsManager turret2Stats, StatsManager gameStats)
        {
            turret1Stats.Stats.FirstOrDefault(s => s.Type == StatType.PreferredWeapon).Value = CalculatePerferredWeapon(turret1Stats.Stats.FirstOrDefault(s => s.Type == StatType.PreferredWeapon).Value as Dictionary<Weapon, int>);
            turret2Stats.Stats.FirstOrDefault(s => s.Type == StatType.PreferredWeapon).Value = CalculatePerferredWeapon(turret2Stats.Stats.FirstOrDefault(s => s.Type == StatType.PreferredWeapon).Value as Dictionary<Weapon, int>);

            StatManager.Add(turret1Stats);
            StatManager.Add(turret2Stats);
            StatManager.Add(gameStats);
        }

        /// <summary>
        /// Single-turret version; only the one turret's tally is converted before it and the game
        /// stats are added.
        /// </summary>
        internal void SetData(StatsManager turret1Stats, StatsManager gameStats)
        {
            turret1Stats.Stats.FirstOrDefault(s => s.Type == StatType.PreferredWeapon).Value = CalculatePerferredWeapon(turret1Stats.Stats.FirstOrDefault(s => s.Type == StatType.PreferredWeapon).Value as Dictionary<Weapon, int>);

            StatManager.Add(turret1Stats);
            StatManager.Add(gameStats);
        }

        /// <summary>
        /// Finds the highest count in the tally, then returns the BulletTitle of the weapon holding
        /// it. An empty dictionary leaves the key at the Weapon enum's zero value, and a weapon
        /// with no case below gives an empty string.
        /// </summary>
        string CalculatePerferredWeapon(Dictionary<Weapon, int> dictionary)
        {
            Weapon pWeapon = Weapon.None;
            string weaponTitle = string.Empty;

            // Starting at zero means only positive counts raise the maximum; if every count is
            // zero, the first entry with zero is chosen.
            int highestValue = 0;

            foreach (KeyValuePair<Weapon, int> pair in dictionary)
            {
                if (pair.Value > highestValue)
                {
                    highestValue = pair.Value;
                }
            }

            // Ties go to the first matching entry the dictionary enumerates; for example, counts
            // of 4, 7 and 7 give 7, and the first of the two weapons with 7 wins.
            pWeapon = dictionary.FirstOrDefault(e => e.Value == highestValue).Key;

            switch (pWeapon)
            {
                case Weapon.CorrosiveAcid:
                    {
                        weaponTitle = CorrosiveAcid.BulletTitle;
                        break;
                    }
                case Weapon.CrimsonBolt:
                    {
                        weaponTitle = CrimsonBolt.BulletTitle;
                        break;
                    }
                case Weapon.DrainingVortex:
                    {
                        weaponTitle = DrainingVortex.BulletTitle;
                        break;
                    }
                case Weapon.EmeraldBeam:
                    {
                        weaponTitle = EmeraldBeam.BulletTitle;
                        break;
                    }
                case Weapon.EnergyCyclone:
                    {
                        weaponTitle = EnergyCyclone.BulletTitle;
                        break;
                    }
                case Weapon.PulseCannon:
                    {
                        weaponTitle = PulseCannon.BulletTitle;
                        break;
                    }
                case Weapon.IceBlast:
                    {
                        weaponTitle = IceBlast.BulletTitle;
                        break;
                    }
                case Weapon.NanoOrb:
                    {
                        weaponTitle = NanoOrb.BulletTitle;
                        break;
                    }
                case Weapon.NebulaWave:
                    {
                        weaponTitle = NebulaWave.BulletTitle;
                        break;
                    }
                case Weapon.PlasmaBeam:
                    {
                        weaponTitle = PlasmaBeam.BulletTitle;
                        break;
                    }
                case Weapon.StaticBlaster:
                    {
                        weaponTitle = StaticBlaster.BulletTitle;
                        break;
                    }
                case Weapon.VampireRing:
                    {
                        weaponTitle = VampireRing.BulletTitle;
                        break;
                    }
                default:
                    weaponTitle = string.Empty;
                    break;
            }

            return weaponTitle;
        }

        void Initialize(ContentManager content)
        {

            Random rand = new Random();

            // The upper bound of Next is exclusive, so seed is 0, 1 or 2 and every value hits one
            // of the three cases.
            int seed = rand.Next(0, 3);            

            m_BackdropOverlay = MenuContentManager.PauseOverlay;
            switch (seed)
            {
                case 0:
                    m_ScreenShotTexture = ScreenShotContentManager.PostGame1;
                    break;

                case 1:
                    m_ScreenShotTexture = ScreenShotContentManager.PostGame2;
                    break;

                case 2:
                    m_ScreenShotTexture = ScreenShotContentManager.PostGame3;
                    break;
            }

            // Tournament games show the continue controls, and every other game type shows the
            // finish controls.
            if (m_GameType != GameType.Tournament)
            {
                m_ControlsTexture = MenuContentManager.ControlsFinish;
                m_ControlsGlowTexture = MenuContentManager.ControlsFinishGlow;
            }
            else
            {
                m_ControlsTexture = MenuContentManager.ControlsContinue;
                m_ControlsGlowTexture = MenuContentManager.ControlsContinueGlow;
            }

            m_TitleFont = FontContentManager.MenuTitleFont;
            m_HeaderFont = FontContentManager.HeaderFont;
            m_StatFont = FontContentManager.StatFont;
        }

        internal void Update(GameTime gameTime)
        {
            base.Update();
        }

        /// <summary>
        /// The backdrop and screenshot are drawn before the base menu, and the control hint and
        /// stats after it.
        /// </summary>
        internal override void Draw(GameTime gameTime, SpriteBatch spriteBatch, int alphaSeed)
        {
            spriteBatch.Draw(m_BackdropOverlay, Vector2.Zero, Color.White);
            spriteBatch.Draw(m_ScreenShotTexture, m_ScreenShotPosition, Color.White);
            
            
            base.Draw(gameTime, spriteBatch, alphaSeed);
            spriteBatch.Draw(m_ControlsTexture, m_ControlsPosition, Color.White);
            // The glow copy of the control hint uses alphaSeed, in the 0 to 255 range, as its
            // alpha over the plain texture.
            spriteBatch.Draw(m_ControlsGlowTexture, m_ControlsPosition, Color.FromNonPremultiplied(255, 255, 255, alphaSeed));

            spriteBatch.DrawString(m_TitleFont, m_TitleText, TitleLocation, m_OrangeColor);
            
            
            // Each stat row sits 40 below the last. After a turret, its header moves to 10 below
            // the row cursor and the rows move 60 below it. Example: three rows starting at y 190
            // fall at 190, 230 and 270, leaving the cursor at 310, so the next header is at 320
            // and its rows start at 370.
            Vector2 headerPosition = m_DefaultHeaderPosition;
            Vector2 position = m_DefaultItemPosition;
            foreach (StatsManager sm in m_StatsCollection.Where(sm => sm.Category == StatsCategory.Turret))
            {
                Vector2 lastLocation = Vector2.Zero;
                int valueLength = 0;

                spriteBatch.DrawString(m_HeaderFont, sm.Name, headerPosition, m_OrangeColor);

                foreach (Stat s in sm.Stats.Where(s => !s.IsMetaData))
                {
                    // int.MinValue marks a value whose width has not been measured yet; the
                    // measurement is then stored on the Stat for later frames. Length() of the
                    // measured size is the diagonal of the text box, not just its width.
                    if (s.ValueLength == int.MinValue)
                    {
                        s.ValueLength = (int)m_StatFont.MeasureString(s.Value.ToString()).Length();
                    }
                    valueLength = s.ValueLength;
                    Vector2 statNameLength = m_StatFont.MeasureString(s.Name);

                    // A zero Position means the value has not been placed; it then goes 10 past
                    // the measured name length on the same row and is kept for later frames.
                    if (s.Position == Vector2.Zero)
                    {
                        s.Position = new Vector2(position.X + statNameLength.Length() + 10, position.Y);
                    }

                    // Keeps the last row's value position so the accuracy text can be drawn after
                    // it once the loop ends.
                    lastLocation = s.Position;

                    spriteBatch.DrawString(m_StatFont, s.Name, position, Color.Purple);
                    spriteBatch.DrawString(m_StatFont, s.Value.ToString(), lastLocation, m_OrangeColor);
                    position = new Vector2(position.X, position.Y + 40);
                }

                float shotAccuracy;

                try
                {
                    // An Accuracy of -1 means not yet computed. It is an integer percentage,
                    // truncated: 7 hits of 9 shots gives 700 / 9 = 77. The BulletsHit and
                    // BulletsFired stats must exist, since First throws when either is missing and
                    // only division by zero is caught here.
                    if (sm.Accuracy == -1)
                    {
                        sm.Accuracy = (Convert.ToInt32(sm.Stats.Where(s => s.StatType == StatType.BulletsHit).First().Value) * 100) / Convert.ToInt32(sm.Stats.Where(s => s.StatType == StatType.BulletsFired).First().Value);
                    }

                    shotAccuracy = sm.Accuracy;
                }
                catch (DivideByZeroException)
                {
                    // With no shots fired the accuracy is stored as zero, so it is not divided
                    // again on later frames.
                    shotAccuracy = 0.0f;
                    sm.Accuracy = 0.0f;
                }


                // The percentage follows the last row's value, offset by that value's measured
                // width, for example "(77%)".
                spriteBatch.DrawString(m_StatFont, String.Format("({0}%)", shotAccuracy), new Vector2(lastLocation.X + valueLength, lastLocation.Y), new Color(255, 106, 0, 255));

                headerPosition = new Vector2(headerPosition.X, position.Y + 10);
                position = new Vector2(position.X, position.Y + 60);
            }

            // Game and meteor-defense stats share this running position, so meteor-defense rows
            // continue directly below the game rows.
            position = new Vector2(725, 410);

            foreach (StatsManager sm in m_StatsCollection.Where(sm => sm.Category == StatsCategory.Game))
            {
                Vector2 lastLocation = Vector2.Zero;
                int valueLength = 0;

                foreach (Stat s in sm.Stats.Where(s => !s.IsMetaData))
                {
                    string stringValue = string.Empty;

                    valueLength = (int)m_StatFont.MeasureString(s.Value.ToString()).Length();
                    Vector2 statNameLength = m_StatFont.MeasureString(s.Name);

                    // Unlike turret stats, these value positions are worked out again on every
                    // frame rather than stored on the Stat.
                    lastLocation = new Vector2(position.X + statNameLength.Length() + 10, position.Y);

                    spriteBatch.DrawString(m_StatFont, s.Name, position, Color.Purple);

                    // Time values are shown as rough minutes using only the Minutes component: 3
                    // gives "3 Minutes", 1 gives "~1 Minute", and 0 gives "< 1 Minute". A span of
                    // 1 hour 5 minutes therefore shows "5 Minutes".
                    if (s.Value.GetType() == typeof(TimeSpan))
                    {
                        TimeSpan gameTimeSpan = TimeSpan.Parse(s.Value.ToString());
                        if (gameTimeSpan.Minutes > 1)
                        {
                            stringValue = String.Format("{0} Minutes", gameTimeSpan.Minutes);
                        }
                        else if (gameTimeSpan.Minutes == 1)
                        {
                            stringValue = String.Format("~{0} Minute", gameTimeSpan.Minutes);
                        }
                        else
                        {
                            stringValue = String.Format("< 1 Minute");
                        }
                    }
                    else
                    {
                        stringValue = s.Value.ToString();
                    }


                    spriteBatch.DrawString(m_StatFont, stringValue, lastLocation, new Color(255, 106, 0, 255));
                    position = new Vector2(position.X, position.Y + 40);
                }
            }
            
            foreach (StatsManager sm in m_StatsCollection.Where(sm => sm.Category == StatsCategory.MeteorDefense))
            {
                Vector2 lastLocation = Vector2.Zero;
                int valueLength = 0;

                foreach (Stat s in sm.Stats.Where(s => !s.IsMetaData))
                {
                    string stringValue = string.Empty;

                    valueLength = (int)m_StatFont.MeasureString(s.Value.ToString()).Length();
                    Vector2 statNameLength = m_StatFont.MeasureString(s.Name);

                    lastLocation = new Vector2(position.X + statNameLength.Length() + 10, position.Y);

                    spriteBatch.DrawString(m_StatFont, s.Name, position, Color.Purple);

                    if (s.Value.GetType() == typeof(TimeSpan))
                    {
                        TimeSpan gameTimeSpan = TimeSpan.Parse(s.Value.ToString());
                        // Meteor-defense times go through the Format helper with hh, mm and ss
                        // arguments instead of the minute wording used for game stats.
                        stringValue = gameTimeSpan.Format("hh", "mm", "ss");
                    }
                    else
                    {
                        stringValue = s.Value.ToString();
                    }

                    spriteBatch.DrawString(m_StatFont, stringValue, lastLocation, new Color(255, 106, 0, 255));
                    position = new Vector2(position.X, position.Y + 40);
                }
            }
        }

        /// <summary>
        /// Centres the title on a 1280-wide screen at a height of 55. For example, a title 400 wide
        /// gives X = (1280 - 400) / 2 = 440.
        /// </summary>
        Vector2 TitleLocation
        {
            get
            {
                Vector2 textSize = m_TitleFont.MeasureString(m_TitleText);
                if (m_TitleLocation != textSize)
                {
                    m_TitleLocation = new Vector2((1280 - textSize.X) / 2, 55);
                }

                return m_TitleLocation;
            }
        }

        /// <summary>
        /// SetData adds through this property, and assigning it replaces the list that Draw reads.
        /// </summary>
        internal List<StatsManager> StatManager
        {
            get { return m_StatsCollection; }
            set { m_StatsCollection = value; }
        }
    }
}
