/*
 * Runs one match between a left and a right turret as a small state machine: PreGame shows a
 * turret selection menu, FadingIn captures player names and arms the countdown, Started checks
 * bullet hits each frame and watches for a dead turret, and PostGame shows a results menu.
 * Subclasses supply the turrets, input handling and field drawing, then call the base Update and
 * Draw, which own the countdown, the win popup and the post-game menu. IsMultiplayer must be set
 * before LoadContent because it picks the selection menu. Once a turret's death is complete a
 * popup runs, and when it finishes the names and stats go to the post-game menu and the state
 * becomes PostGame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Turret_Battlefield_Reloaded
{
    public abstract class Game
    {
        /// <summary>
        /// A named null value that callers can compare a Game reference against.
        /// </summary>
        public static readonly Game None = null;

        /// <summary>
        /// Created empty in the constructor and reachable only through the private Levels property.
        /// </summary>
        private List<Level>     m_Levels;

        private bool            m_IsMultiplayer;
        private GameType        m_GameType;

        /// <summary>
        /// Starts as PreGame; this class itself only ever moves it to PostGame, when the win popup
        /// finishes, and other changes are made from outside through the GameState property.
        /// </summary>
        private GameState       m_GameState;
        
        /// <summary>
        /// Readiness flags; see IsPlayer2Ready for how the single-player case is reported.
        /// </summary>
        private bool            m_IsPlayer1Ready;
        private bool            m_IsPlayer2Ready;

        private Menu            m_PreGameMenu;
        private PostGameMenu    m_PostGameMenu;

        private PlayerIndex     m_LeftPlayerIndex;
        private PlayerIndex     m_RightPlayerIndex;

        private Turret          m_LeftTurret;
        private Turret          m_RightTurret;

        /// <summary>
        /// Set true while fading in and cleared once the countdown completes; while it is true
        /// IsInGame is false, so turret input is ignored.
        /// </summary>
        private bool            m_IsCountDown;

        private StatsManager    m_StatsManager;

        /// <summary>
        /// Gamertags captured during FadingIn, or "Enemy" for the AI side; drawn under each turret
        /// and copied into the turret stats when the match ends.
        /// </summary>
        private string          m_LeftPlayerName;
        private string          m_RightPlayerName;

        private SpriteFont      m_PlayerNameFont;

        private CountDown       m_CountDown;

        /// <summary>
        /// Non-null only from the moment a turret's death is complete until the win popup reports
        /// completion.
        /// </summary>
        private Popup           m_Popup;

        private ContentManager  m_ContentMgr;

        /// <summary>
        /// Overwritten each time UpdateGameEnding runs with the index of the surviving side.
        /// </summary>
        private PlayerIndex     m_WinnerIndex;

        /// <summary>
        /// Both player indexes are set here; a joining player later replaces the right one.
        /// </summary>
        public Game(PlayerIndex leftPlayerIndex, PlayerIndex rightPlayerIndex)
        {
            LeftPlayerIndex = leftPlayerIndex;
            RightPlayerIndex = rightPlayerIndex;

            m_Levels        = new List<Level>();

            // Every match begins at the turret selection stage.
            m_GameState     = GameState.PreGame;

            m_StatsManager  = new StatsManager(StatsCategory.Game);
        }

        internal virtual void LoadContent(ContentManager content)
        {
            // Kept so UpdateGameEnding can load the win popup later.
            m_ContentMgr = content;

            // Create Turret Selection Menu or Split Turret Selection Menu.
            if (!IsMultiplayer)
            {
                // Both menus share the same position and textures; only the menu class differs
                // between single and split selection.
                m_PreGameMenu   = new TurretSelectionMenu(  content, new Vector2(447f, 175f), "Images\\NonGlow\\Menus\\TurretSelectionMenu", "Images\\Glow\\Menus\\TurretSelectionMenuGlow");
            }
            else
            {
                m_PreGameMenu   = new SplitTurretSelectionMenu(     content, new Vector2(447f, 175f), "Images\\NonGlow\\Menus\\TurretSelectionMenu", "Images\\Glow\\Menus\\TurretSelectionMenuGlow");
            }

            m_PostGameMenu      = new PostGameMenu(             "Images\\NonGlow\\Menus\\PostGameMenu", "Images\\Glow\\Menus\\PostGameMenuGlow", content);

            m_PlayerNameFont    = content.Load<SpriteFont>("Fonts\\PlayerNameFont");

            // Created here but only started later, by UpdateGameStarted.
            m_CountDown         = new CountDown(content, 5);
        }

        /// <summary>
        /// Draws only overlays: names, popup and countdown while Started, or the results menu in
        /// PostGame; subclasses draw the field first and call this last so these appear on top.
        /// </summary>
        public virtual void Draw(GameTime gameTime, SpriteBatch spriteBatch, int alphaSeed)
        {
            if (GameState == GameState.Started)
            {
                if (!string.IsNullOrEmpty(m_LeftPlayerName))
                {
                    spriteBatch.DrawString(m_PlayerNameFont, m_LeftPlayerName, new Vector2(80, 660), Color.LawnGreen);
                }

                if (!string.IsNullOrEmpty(m_RightPlayerName))
                {
                    spriteBatch.DrawString(m_PlayerNameFont, m_RightPlayerName, new Vector2(1000, 660), Color.LawnGreen);
                }

                if (m_Popup != null)
                {
                    m_Popup.Draw(spriteBatch);
                }

                if (IsCountdown)
                {
                    m_CountDown.Draw(spriteBatch);
                }
            }
            else if (GameState == GameState.PostGame)
            {
                m_PostGameMenu.Draw(gameTime, spriteBatch, alphaSeed);
            }
            
        }

        internal void DrawSinglePlayerPreGame(GameTime gameTime, SpriteBatch spriteBatch, int alphaSeed)
        {
            // Used by subclasses while the selection menu is on screen.
            m_PreGameMenu.Draw(gameTime, spriteBatch, alphaSeed);
        }

        internal abstract void HandleAction(PlayerIndex playerIndex, GameAction action);

        /// <summary>
        /// Order each frame is the state's own update, then the countdown, then the popup. When the
        /// popup completes, the state switches to PostGame inside this same call, so the post-game
        /// menu is first updated on the next frame.
        /// </summary>
        internal virtual void Update(GameTime gameTime)
        {
            // Check game state
            if (GameState == GameState.Started)
            {
                UpdateGameStarted();

                // Runs every frame after a turret dies until a popup exists; since a popup is only
                // made once the death is complete, this can repeat for several frames.
                if (IsGameOver && m_Popup == null)
                {
                    UpdateGameEnding();
                }

            }
            else if (GameState == GameState.FadingIn)
            {
                UpdateGameFadingIn();
            }
            else if (GameState == GameState.PostGame)
            {
                UpdateGamePostGame();
            }

            if (IsCountdown)
            {
                m_CountDown.Update(gameTime);

                if (m_CountDown.IsComplete)
                {
                    m_IsCountDown = false;
                }
            }

            if (m_Popup != null)
            {
                if (m_Popup.IsComplete)
                {
                    // The popup is cleared before the state changes so this block runs once per
                    // match.
                    m_Popup = null;

                    GameState = GameState.PostGame;

                    // Names are copied into the turret stats here so the results menu can show
                    // them.
                    LeftTurret.StatsManager.Name    = m_LeftPlayerName;
                    RightTurret.StatsManager.Name   = m_RightPlayerName;

                    m_PostGameMenu.SetData(LeftTurret.StatsManager, RightTurret.StatsManager, StatsManager);
                }
                else m_Popup.Update(gameTime);
            }
        }

        #region Game Update

        public void UpdateGameStarted()
        {
            // Starts the countdown on the first Started frame only; once it is active or complete
            // it is left alone.
            if (!m_CountDown.IsActive && !m_CountDown.IsComplete)
            {
                m_CountDown.BeginCountDown();
            }

            // false checks the right turret against left bullets and true the left turret against
            // right bullets; both run before any removal, so a bullet that hits this frame is
            // removed in the same frame.
            CheckBulletCollisions(false);
            CheckBulletCollisions(true);

            RemoveDeadBullets(true);
            RemoveDeadBullets(false);
        }

        public void UpdateGameFadingIn()
        {
            // Runs on every FadingIn frame, so the names are reread each time.
            m_IsCountDown = true;

            m_LeftPlayerName    = SignedInGamer.SignedInGamers[m_LeftPlayerIndex].Gamertag;

            if (IsMultiplayer)
            {
                m_RightPlayerName   = SignedInGamer.SignedInGamers[m_RightPlayerIndex].Gamertag;
            }
            else
            {
                m_RightPlayerName   = "Enemy";
            }

        }

        public void UpdateGamePostGame()
        {
            m_PostGameMenu.Update();
        }

        /// <summary>
        /// The winner is the side whose turret is not dead; if both are dead the left check is
        /// taken first and the right side is named winner.
        /// </summary>
        public void UpdateGameEnding()
        {
            // Setup the winner string and winner index.
            string winnerString = string.Empty;
            bool isFinish = false;

            if (LeftTurret.IsDead)
            {
                m_WinnerIndex   = RightPlayerIndex;
                winnerString    = m_RightPlayerName;
                if (LeftTurret.DeathPercent == 1f) isFinish = true;     // In case left turret was overkilled.
            }
            else
            {
                m_WinnerIndex   = LeftPlayerIndex;
                winnerString    = m_LeftPlayerName;
                if (RightTurret.DeathPercent == 1f) isFinish = true;     // In case right turret was overkilled.
            }

            // If either turret has been completely destroyed, start popup countdown.
            if (isFinish)
            {
                // Builds the message from the surviving name, e.g. "Enemy Wins!" when the AI side
                // survives.
                m_Popup = new Popup(m_ContentMgr, 7, string.Format("{0} Wins!", winnerString));
            }
        }
        #endregion

        #region Collision

        /// <summary>
        /// Removing inside an index loop shifts the next bullet down into slot i, so the index
        /// steps back and that bullet is checked too.
        /// </summary>
        public void RemoveDeadBullets(bool isLeftTurret)
        {
            if (isLeftTurret)
            {
                for (int i = 0; i < LeftTurret.Bullets.Count; i++)
                {
                    if (!LeftTurret.Bullets[i].IsAlive)
                    {
                        LeftTurret.Bullets.Remove(LeftTurret.Bullets[i--]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < RightTurret.Bullets.Count; i++)
                {
                    if (!RightTurret.Bullets[i].IsAlive)
                    {
                        RightTurret.Bullets.Remove(RightTurret.Bullets[i--]);
                    }
                }
            }
        }

        /// <summary>
        /// Two-stage test: a cheap bounding-rectangle overlap first, then per-pixel alpha overlap.
        /// A hit kills the bullet so it is not counted again on later frames, takes its damage from
        /// the target's health, and updates the shooter's hits and damage dealt and the target's
        /// damage taken.
        /// </summary>
        public void CheckBulletCollisions(bool isLeftTurret)
        {
            if (isLeftTurret)
            {
                // Maps turret texels to screen: shift so the origin sits at zero, rotate about it,
                // then move to the turret position; this order lets IntersectPixels land on the
                // pixels as drawn.
                Matrix turretTransform = Matrix.CreateTranslation(new Vector3(-LeftTurret.Origin, 0.0f)) *
                                Matrix.CreateRotationZ(LeftTurret.Rotation) *
                                Matrix.CreateTranslation(new Vector3(LeftTurret.Position, 0.0f));

                foreach (Bullet b in RightTurret.Bullets)
                {
                    // Bullets are treated as unrotated, so a translation to their position is
                    // enough.
                    Matrix bulletMatrix = Matrix.CreateTranslation(new Vector3(b.Position, 0f));

                    // Bullets already spent are skipped here, before the costly pixel test.
                    if (LeftTurret.BoundingRectangle.Intersects(b.BoundingRectangle) && b.IsAlive)
                    {
                        if (IntersectPixels(turretTransform, LeftTurret.Texture.Width, LeftTurret.Texture.Height, LeftTurret.ColorData, bulletMatrix, b.Width, b.Height, b.ColorData))
                        {
                            // Collison detected
                            b.IsAlive = false;
                            LeftTurret.Health.LoseHealth(b.Damage);

                            // Update stats.
                            RightTurret.StatsManager.Stats.Where(s => s.StatType == StatType.BulletsHit).First().IncrementValue(1);
                            // First throws if the stats list has no entry of the requested type.
                            // Damage is truncated to int for stats, so 12.9 counts as 12.
                            RightTurret.StatsManager.Stats.Where(s => s.StatType == StatType.DamageDealt).First().IncrementValue((int)b.Damage);

                            LeftTurret.StatsManager.Stats.Where(s => s.StatType == StatType.DamageTaken).First().IncrementValue((int)b.Damage);
                        }
                    }
                }
            }
            else
            {
                Matrix turretTransform = Matrix.CreateTranslation(new Vector3(-RightTurret.Origin, 0.0f)) *
                                Matrix.CreateRotationZ(RightTurret.Rotation) *
                                Matrix.CreateTranslation(new Vector3(RightTurret.Position, 0.0f));

                foreach (Bullet b in LeftTurret.Bullets)
                {
                    Matrix bulletMatrix = Matrix.CreateTranslation(new Vector3(b.Position, 0f));

                    if (RightTurret.BoundingRectangle.Intersects(b.BoundingRectangle) && b.IsAlive)
                    {
                        if (IntersectPixels(turretTransform, RightTurret.Texture.Width, RightTurret.Texture.Height, RightTurret.ColorData, bulletMatrix, b.Width, b.Height, b.ColorData))
                        {
                            // Collison detected
                            b.IsAlive = false;
                            RightTurret.Health.LoseHealth(b.Damage);

                            // Update stats
                            LeftTurret.StatsManager.Stats.Where(s => s.StatType == StatType.BulletsHit).First().IncrementValue(1);
                            LeftTurret.StatsManager.Stats.Where(s => s.StatType == StatType.DamageDealt).First().IncrementValue((int)b.Damage);

                            RightTurret.StatsManager.Stats.Where(s => s.StatType == StatType.DamageTaken).First().IncrementValue((int)b.Damage);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when any non-transparent pixel of A lands on a non-transparent pixel of B.
        /// The combined transform maps A's texel coordinates into B's, and stepping by its
        /// transformed unit vectors walks A's grid without a full transform per pixel. Example: A
        /// at translation (10,5) and B at (12,5) give a shift of (-2,0), so A's pixel (2,0) is
        /// tested against B's pixel (0,0). Cost grows with widthA times heightA.
        /// </summary>
        public static bool IntersectPixels(Matrix transformA,    int widthA, int heightA, Color[] dataA,
                                            Matrix transformB,  int widthB, int heightB, Color[] dataB)
        {
            // Inverting B brings world positions back into B's texel space.
            Matrix transform = transformA * Matrix.Invert(transformB);

            // TransformNormal ignores translation, giving how far one step along A's x or y moves
            // in B.
            Vector2 xStep = Vector2.TransformNormal(Vector2.UnitX, transform);
            Vector2 yStep = Vector2.TransformNormal(Vector2.UnitY, transform);
            // Where A's pixel (0,0) lands in B; each row starts here plus one yStep per row.
            Vector2 rowPosition = Vector2.Transform(Vector2.Zero, transform);

            for (int yA = 0; yA < heightA; yA++)
            {
                Vector2 position = rowPosition;

                for (int xA = 0; xA < widthA; xA++)
                {

                    // Rounded to the nearest texel; results outside B are skipped rather than
                    // clamped.
                    int xB = (int)Math.Round(position.X);
                    int yB = (int)Math.Round(position.Y);

                    if (0 <= xB && xB < widthB &&
                        0 <= yB && yB < heightB)
                    {
                        // Colour arrays are row-major, so pixel (x,y) is at index x + y * width.
                        Color colorA = dataA[xA + yA * widthA];
                        Color colorB = dataB[xB + yB * widthB];

                        // Any nonzero alpha counts as solid, and the first overlap found ends the
                        // search.
                        if (colorA.A != 0 && colorB.A != 0)
                        {
                            return true;
                        }
                    }

                    position += xStep;
                }

                rowPosition += yStep;
            }

            return false;
        }

        /// <summary>
        /// Copies row-major pixel data into an array indexed [x, y]; with width 4, pixel (1,2)
        /// comes from index 1 + 2 * 4 = 9.
        /// </summary>
        private Color[,] TextureTo2DArray(Texture2D texture)
        {
            Color[] colors1D = new Color[texture.Width * texture.Height];
            texture.GetData(colors1D);

            Color[,] colors2D = new Color[texture.Width, texture.Height];
            for (int x = 0; x < texture.Width; x++)
                for (int y = 0; y < texture.Height; y++)
                    colors2D[x, y] = colors1D[x + y * texture.Width];

            return colors2D;
        }

        #endregion

        #region Properties

        /// <summary>
        /// True only while Started, with the countdown finished and neither turret dead; subclasses
        /// use it to gate turret input.
        /// </summary>
        public bool IsInGame
        {
            get
            {
                // If the game is currently not over and not in countdown...
                if (GameState == GameState.Started && !IsCountdown && !IsGameOver)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public bool IsCountdown
        {
            get { return m_IsCountDown; }
        }

        public Menu PreGameMenu
        {
            get
            {
                return m_PreGameMenu;
            }
            set
            {
                m_PreGameMenu = value;
            }
        }

        private List<Level> Levels
        {
            get
            {
                return m_Levels;
            }
            set
            {
                m_Levels = value;
            }
        }

        public bool IsMultiplayer
        {
            get
            {
                return m_IsMultiplayer;
            }
            set
            {
                m_IsMultiplayer = value;
            }
        }
        
        public GameType GameType
        {
            get
            {
                return m_GameType;
            }
            set
            {
                m_GameType = value;
            }
        }

        public GameState GameState
        {
            get
            {
                return m_GameState;
            }
            set
            {
                m_GameState = value;
            }
        }
        
        public bool IsPlayer1Ready
        {
            get
            {
                return m_IsPlayer1Ready;
            }
            set
            {
                m_IsPlayer1Ready = value;
            }
        }

        public bool IsPlayer2Ready
        {
            get
            {
                // Without a second player this always reports ready, so readiness checks need only
                // wait on player 1.
                if (m_IsMultiplayer == false)
                {
                    return true;
                }
                else
                {
                    return m_IsPlayer2Ready;
                }
                
            }
            set
            {
                m_IsPlayer2Ready = value;
            }
        }

        public PlayerIndex LeftPlayerIndex
        {
            get
            {
                return m_LeftPlayerIndex;
            }
            set
            {
                m_LeftPlayerIndex = value;
            }
        }
        public PlayerIndex RightPlayerIndex
        {
            get
            {
                return m_RightPlayerIndex;
            }
            set
            {
                m_RightPlayerIndex = value;
            }
        }

        public Turret LeftTurret
        {
            get
            {
                return m_LeftTurret;
            }
            set
            {
                m_LeftTurret = value;
            }
        }
        public Turret RightTurret
        {
            get
            {
                return m_RightTurret;
            }
            set
            {
                m_RightTurret = value;
            }
        }

        /// <summary>
        /// Reads both turrets, so both must be assigned before this is queried.
        /// </summary>
        public bool IsGameOver
        {
            get
            {
                if (LeftTurret.IsDead || RightTurret.IsDead)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public StatsManager StatsManager
        {
            get
            {
                return m_StatsManager;
            }
            set
            {
                m_StatsManager = value;
            }
        }
        #endregion
    }
}
