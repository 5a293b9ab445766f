/*
 * Runs one match between a left and a right Fighter through a state machine: PreGame turret
 * selection, a fade, the Started phase with a countdown, and a post-game menu. Controller input
 * arrives as GameAction values in HandleAction. In PreGame it picks turrets; otherwise it steers,
 * fires, charges, shields or boosts the turret owned by the sending PlayerIndex. Each frame Update
 * dispatches on GameState. While Started it advances the timer and countdown, tests each side's
 * bullets against the opposing turret with a rectangle check and then per-pixel collision, and
 * drops dead bullets. Draw, Update and HandleAction use the menus, countdown and font made by
 * LoadContent, which reads IsMultiplayer and GameType, so those must be set before it.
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

namespace Light_Fighters
{
    /// <summary>
    /// Subclasses must supply UpdateGameEnding and may override loading, level changes, drawing,
    /// updating and input handling, calling the base versions to keep the shared state machine
    /// running.
    /// </summary>
    abstract class Game
    {
        /// <summary>
        /// A named null reference of type Game; comparing a Game variable against it is the same as
        /// comparing against null.
        /// </summary>
        internal static readonly Game None = null;
        
        // Animation and music playing stuff
        private AnimationPlayer m_SpeakerAnimationPlayer;
        /// <summary>
        /// Used instead of the normal speaker player whenever music tracks are switched off, so
        /// each animation keeps its own playback position.
        /// </summary>
        private AnimationPlayer m_SpeakerOffAnimationPlayer;
        private Vector2 m_SongPosition = new Vector2(600, 60);
        
        private bool m_IsMultiplayer;
        /// <summary>
        /// Passed to the PostGameMenu in LoadContent, so it must be assigned before LoadContent
        /// runs.
        /// </summary>
        private GameType m_GameType;
        /// <summary>
        /// Drives which branch Update, Draw and HandleAction take; it starts as PreGame in the
        /// constructor and is moved to FadingOut by HandleAction once the turrets are confirmed.
        /// </summary>
        private GameState m_GameState;
        private bool m_IsPlayer1Ready;
        private bool m_IsPlayer2Ready;
        /// <summary>
        /// Holds a SplitFighterSelectionMenu in multiplayer and a FighterSelectionMenu otherwise;
        /// HandleAction casts it to whichever type IsMultiplayer implies.
        /// </summary>
        private Menu m_PreGameMenu;
        internal PostGameMenu m_PostGameMenu;

        // Players
        private PlayerIndex m_LeftPlayerIndex;
        private PlayerIndex m_RightPlayerIndex;
        /// <summary>
        /// The two fighters may be swapped out during PreGame each time a player confirms a
        /// selection, so references taken earlier can go stale.
        /// </summary>
        private Fighter m_LeftTurret;
        private Fighter m_RightTurret;
        /// <summary>
        /// True from the first FadingIn frame until the CountDown reports completion; while it is
        /// set, IsInGame is false and gameplay input is ignored.
        /// </summary>
        private bool m_IsCountDown;
        private StatsManager m_StatsManager;
        /// <summary>
        /// GetParticleSystem searches this list by system class, so it must contain the explosion
        /// and power-up systems before any hit is processed.
        /// </summary>
        private List<ParticleSystem> m_ParticleSystems;
        private VibrationManager m_VibrationManager;
        /// <summary>
        /// Filled in UpdateGameFadingIn and only drawn while the game is Started; an empty or null
        /// name is simply not drawn.
        /// </summary>
        protected string m_LeftPlayerName;
        protected string m_RightPlayerName;

        // Fonts
        private SpriteFont m_PlayerNameFont;

        // Content Manager
        private CountDown m_CountDown;
        /// <summary>
        /// While a popup exists, Update withholds UpdateGameEnding, so an ending popup finishes
        /// before the subclass acts on the result.
        /// </summary>
        internal Popup m_Popup;
        internal ContentManager m_ContentMgr;

        // Save Progress
        protected PlayerIndex m_WinnerIndex;
        /// <summary>
        /// Accumulates elapsed game time only while Started and before either turret dies, giving
        /// the match duration.
        /// </summary>
        private TimeSpan m_TotalTime;
        /// <summary>
        /// Set when a player confirms a turret in PreGame and cleared by B in multiplayer; while
        /// set, left and right input no longer moves that player's selection.
        /// </summary>
        private bool m_IsLeftPlayerReady;
        private bool m_IsRightPlayerReady;

        // 1v1 or 1 turret?
        private bool m_Is1TurretGame;

        /// <summary>
        /// Both player indexes are set here; a second controller pressing Start later replaces the
        /// right one.
        /// </summary>
        internal Game(PlayerIndex leftPlayerIndex, PlayerIndex rightPlayerIndex, StatsCategory category)
        {
            LeftPlayerIndex = leftPlayerIndex;
            RightPlayerIndex = rightPlayerIndex;
            // Every match begins in turret selection.
            m_GameState = GameState.PreGame;

            // The category given here is used only until IncrementLevel or RestartLevel replaces
            // the manager with a Game-category one.
            m_StatsManager = new StatsManager(category);

            m_ParticleSystems = new List<ParticleSystem>();

            m_SpeakerAnimationPlayer = new AnimationPlayer();
            m_SpeakerOffAnimationPlayer = new AnimationPlayer();

            m_VibrationManager = new VibrationManager();
        }

        internal virtual void IncrementLevel()
        {
            // A fresh Game-category stats manager, the cleared post-game list and a new three-step
            // countdown make the next level start from zero. LoadContent must have run first,
            // because m_PostGameMenu and m_ContentMgr are set there.
            StatsManager = new StatsManager(StatsCategory.Game);

            m_PostGameMenu.StatManager.Clear();
            // A new CountDown is neither active nor complete, so UpdateGameStarted starts it on
            // the next Started frame.
            m_CountDown = new CountDown(m_ContentMgr, 3);
        }

        internal virtual void RestartLevel()
        {
            // Same reset as IncrementLevel: new stats, cleared post-game stats and a new
            // countdown, so a replay does not carry over the previous attempt's numbers.
            StatsManager = new StatsManager(StatsCategory.Game);

            m_PostGameMenu.StatManager.Clear();
            m_CountDown = new CountDown(m_ContentMgr, 3);
        }

        internal virtual void LoadContent(ContentManager content)
        {
            // Kept so that later level changes can build new CountDown objects from the same
            // content manager.
            m_ContentMgr = content;

            // The menu type chosen here fixes which casts HandleAction performs on PreGameMenu, so
            // IsMultiplayer must not change after loading.
            if (!IsMultiplayer)
            {
                // The single-player menu shows the gamertag of the gamer signed in on the left
                // player index.
                m_PreGameMenu = new FighterSelectionMenu(content,
                    new Vector2(447, 175),
                    MenuContentManager.TurretSelectionMenu,
                    MenuContentManager.TurretSelectionMenuGlow,
                    Gamer.SignedInGamers[m_LeftPlayerIndex].Gamertag);
            }
            else
            {
                // The split menu starts with only the left player's gamertag; the right name is
                // supplied later when another controller presses Start.
                m_PreGameMenu = new SplitFighterSelectionMenu(content,
                    new Vector2(447, 175),
                    MenuContentManager.TurretSelectionMenu,
                    MenuContentManager.TurretSelectionMenuGlow,
                    Gamer.SignedInGamers[m_LeftPlayerIndex].Gamertag);
            }

            m_PostGameMenu = new PostGameMenu(MenuContentManager.PostGame, MenuContentManager.PostGameGlow, content, GameType);
            
            m_PlayerNameFont = FontContentManager.PlayerNameFont;
            // Created here so that IsCountdown and UpdateGameStarted have a countdown to work on;
            // the argument gives a three-step count.
            m_CountDown = new CountDown(content, 3);
        }

        /// <summary>
        /// Draws only the Started and PostGame overlays; turret selection is drawn separately
        /// through DrawSinglePlayerPreGame.
        /// </summary>
        internal virtual void Draw(GameTime gameTime, SpriteBatch spriteBatch, int alphaSeed)
        {
            if (GameState == GameState.Started)
            {
                if (!String.IsNullOrEmpty(m_LeftPlayerName))
                {
                    // Normally the names sit in the bottom-left and bottom-right corners.
                    // TeamDefense puts both on the left edge, left player at the top and right
                    // player at the bottom. The check uses the exact runtime type, so a subclass
                    // of TeamDefense gets the normal layout.
                    if (this.GetType() != typeof(TeamDefense))
                        spriteBatch.DrawString(m_PlayerNameFont, m_LeftPlayerName, new Vector2(80, 660), Color.LawnGreen);
                    else
                        spriteBatch.DrawString(m_PlayerNameFont, m_LeftPlayerName, new Vector2(80, 30), Color.LawnGreen);
                }

                if (!String.IsNullOrEmpty(m_RightPlayerName))
                {
                    if (this.GetType() != typeof(TeamDefense))
                        spriteBatch.DrawString(m_PlayerNameFont, m_RightPlayerName, new Vector2(1000, 660), Color.LawnGreen);
                    else
                        spriteBatch.DrawString(m_PlayerNameFont, m_RightPlayerName, new Vector2(80, 660), Color.LawnGreen);
                }

                if (m_Popup != null)
                    m_Popup.Draw(spriteBatch, alphaSeed);

                // The countdown is drawn over the play field only while the flag cleared in Update
                // is still set.
                if (IsCountdown)
                    m_CountDown.Draw(spriteBatch);

                DrawMusicDetails(spriteBatch, gameTime);

            }
            else if (GameState == GameState.PostGame)
            {
                // The post-game menu replaces the whole in-game overlay, including player names
                // and music details.
                m_PostGameMenu.Draw(gameTime, spriteBatch, alphaSeed);
            }
        }

        internal Vector2 SongPosition
        {
            // Centers the song text on x = 640 by subtracting half its measured width: a
            // 300-pixel-wide title gives X = 640 - 150 = 490 at Y = 60.
            get { return new Vector2(640 - FontContentManager.AudioFont.MeasureString(SongName).X / 2, 60); }
        }

		internal Vector2 SpeakerPosition
		{
			// Sits 25 pixels left of the song text and 16 pixels lower, so for the same 300-pixel
			// title it is drawn at (465, 76).
			get { return new Vector2(615 - FontContentManager.AudioFont.MeasureString(SongName).X / 2, 76); }
		}

        internal string SongName
        {
            // Produces the title in quotes followed by a dash and the artist, both read from the
            // shared audio manager each time it is called.
            get { return String.Format("\"{0}\" - {1}", GameMain.AudioManager.SongName, GameMain.AudioManager.ArtistName); }
        }

        internal void DrawMusicDetails(SpriteBatch spriteBatch, GameTime gameTime)
        {
            // The on or off speaker animation follows the global music setting; the song line is
            // drawn in both cases.
            if (GameMain.MusicTracksOn)
            {
                m_SpeakerAnimationPlayer.PlayAnimation(MiscObjectContentManager.SpeakerAnimation);
                m_SpeakerAnimationPlayer.Draw(gameTime, spriteBatch, SpeakerPosition,
                                               0, SpriteEffects.None, Color.White);
            }
            else
            {
                m_SpeakerOffAnimationPlayer.PlayAnimation(MiscObjectContentManager.SpeakerOff);
                m_SpeakerOffAnimationPlayer.Draw(gameTime, spriteBatch, SpeakerPosition,
                                                   0, SpriteEffects.None, Color.White);
            }

            // The text color is built from non-premultiplied components with full alpha.
            spriteBatch.DrawString(FontContentManager.AudioFont, SongName, SongPosition, Color.FromNonPremultiplied(178, 0, 255, 255));
        }

        internal void DrawSinglePlayerPreGame(GameTime gameTime, SpriteBatch spriteBatch, int alphaSeed)
        {
            m_PreGameMenu.Draw(gameTime, spriteBatch, alphaSeed);
        }

        /// <summary>
        /// Actions from a controller that is neither the left nor the right index fall through
        /// every branch and do nothing. In-game actions are accepted only while IsInGame holds.
        /// </summary>
        internal virtual void HandleAction(PlayerIndex playerIndex, GameAction action)
        {
            switch (action)
            {
                case GameAction.ReleasedRightBumper:
                    // Special abilities are disabled in MeteorDefense and TeamDefense, checked by
                    // exact runtime type.
                    if (this.GetType() != typeof(MeteorDefense) && this.GetType() != typeof(TeamDefense))
                    {
                        if (IsInGame)
                        {
                            if (m_IsMultiplayer)
                            {
                                if (playerIndex == LeftPlayerIndex)
                                {
                                    // The ability is always triggered; only when it reports
                                    // Distortion is the opposing turret distorted as well.
                                    if (LeftTurret.DoSpecialAbility() == SpecialAbility.Distortion)
                                    {
                                        RightTurret.Distort();
                                    }
                                }
                                else if (playerIndex == RightPlayerIndex)
                                {
                                    if (RightTurret.DoSpecialAbility() == SpecialAbility.Distortion)
                                    {
                                        LeftTurret.Distort();
                                    }
                                }
                            }
                            else
                            {
                                // In single-player only the left controller can trigger a special
                                // ability.
                                if (playerIndex == LeftPlayerIndex)
                                {
                                    if (LeftTurret.DoSpecialAbility() == SpecialAbility.Distortion)
                                    {
                                        RightTurret.Distort();
                                    }
                                }
                            }
                        }
                    }
                    break;

                // In PreGame this action confirms the highlighted turret; during play it fires the
                // main weapon and ends any charge.
                case GameAction.FiringBullet:

                    if (GameState == GameState.PreGame)
                    {
                        if (m_IsMultiplayer)
                        {
                            if (playerIndex == LeftPlayerIndex)
                            {
                                // The "as" cast yields the split menu only because LoadContent
                                // created one when IsMultiplayer was set.
                                LeftTurret = (PreGameMenu as SplitFighterSelectionMenu).SelectedTurretLeft;
                                (PreGameMenu as SplitFighterSelectionMenu).IsLeftPlayerReady = true;
                                m_IsLeftPlayerReady = true;
                            }
                            else if (playerIndex == RightPlayerIndex)
                            {
                                RightTurret = (PreGameMenu as SplitFighterSelectionMenu).SelectedTurretRight;
                                (PreGameMenu as SplitFighterSelectionMenu).IsRightPlayerReady = true;
                                m_IsRightPlayerReady = true;
                            }

                            // The fade starts only once both sides have confirmed in the same
                            // PreGame phase. A player who backs out with B clears their flag and
                            // must confirm again.
                            if (m_IsLeftPlayerReady && m_IsRightPlayerReady)
                            {
                                GameState = GameState.FadingOut;
                            }
                        }
                        else
                        {
                            // In single-player the left confirmation alone ends selection, so
                            // there is no way to back out.
                            if (playerIndex == LeftPlayerIndex)
                            {
                                LeftTurret = (PreGameMenu as FighterSelectionMenu).SelectedTurret;
                                m_IsLeftPlayerReady = true;
                                GameState = GameState.FadingOut;
                            }
                        }
                    }

                    else if (IsInGame)
                    {
                        if (playerIndex == LeftPlayerIndex)
                        {
                            LeftTurret.Fire(action);
                            LeftTurret.IsCharging = false;
                        }
                        else if (playerIndex == RightPlayerIndex)
                        {
                            RightTurret.Fire(action);
                            RightTurret.IsCharging = false;
                        }
                    }
                    break;

                // In PreGame, B withdraws a multiplayer confirmation; the chosen turret stays
                // assigned but is overwritten when the player confirms again.
                case GameAction.ReleasedB:
                    if (GameState == GameState.PreGame)
                    {
                        if (m_IsMultiplayer)
                        {
                            if (playerIndex == LeftPlayerIndex)
                            {
                                (PreGameMenu as SplitFighterSelectionMenu).IsLeftPlayerReady = false;
                                m_IsLeftPlayerReady = false;
                            }
                            else if (playerIndex == RightPlayerIndex)
                            {
                                (PreGameMenu as SplitFighterSelectionMenu).IsRightPlayerReady = false;
                                m_IsRightPlayerReady = false;
                            }
                        }
                    }

                    else if (IsInGame)
                    {
                        if (playerIndex == LeftPlayerIndex)
                        {
                           // Vibration is only requested when the turret has at least 25 energy
                           // points: strength 0.2 for 250 milliseconds. Boosting is requested
                           // either way.
                           if (LeftTurret.Energy.EnergyPoints >= 25) VibrationManager.SetVibration(LeftPlayerIndex, 0.2f, new TimeSpan(0, 0, 0, 0, 250));
                           LeftTurret.IsBoosting = true;
                        }
                        else if (playerIndex == RightPlayerIndex)
                        {

                          if (RightTurret.Energy.EnergyPoints >= 25) VibrationManager.SetVibration(RightPlayerIndex, 0.2f, new TimeSpan(0, 0, 0, 0, 250));
                          RightTurret.IsBoosting = true;
                        }
                    }
                   
                    break;
                // Passing the action to Fire lets the Fighter tell rapid fire apart from the main
                // and alternate weapons.
                case GameAction.UsingRapidFireWeapon:
                    if (IsInGame)
                    {
                        if (playerIndex == LeftPlayerIndex)
                        {
                            LeftTurret.Fire(action);
                            LeftTurret.IsCharging = false;
                        }
                        else if (playerIndex == RightPlayerIndex)
                        {
                            RightTurret.Fire(action);
                            RightTurret.IsCharging = false;
                        }
                    }
                    break;

                // Same routing as the other weapons: the turret fires and any charge in progress
                // is cancelled.
                case GameAction.ReleasedAltWeapon:
                    if (IsInGame)
                    {
                        if (playerIndex == LeftPlayerIndex)
                        {
                            LeftTurret.Fire(action);
                            LeftTurret.IsCharging = false;
                        }
                        else if (playerIndex == RightPlayerIndex)
                        {
                            RightTurret.Fire(action);
                            RightTurret.IsCharging = false;
                        }
                    }
                    break;

                // Y has no effect in this class; subclasses can override HandleAction to use it.
                case GameAction.ReleasedY:
                   break;

                // Selection moves only while the sending player has not confirmed. For the split
                // menu the first argument is true for Left and the second is true when the left
                // player's side moves.
                case GameAction.ReleasedLeft:

                    if (GameState == GameState.PreGame)
                    {
                        if (m_IsMultiplayer)
                        {
                            if (playerIndex == LeftPlayerIndex && !m_IsLeftPlayerReady)
                            {
                                ((SplitFighterSelectionMenu)PreGameMenu).MoveSelection(true, true);
                            }
                            else if (playerIndex == RightPlayerIndex && !m_IsRightPlayerReady)
                            {
                                ((SplitFighterSelectionMenu)PreGameMenu).MoveSelection(true, false);
                            }
                        }
                        else
                        {
                            if (playerIndex == LeftPlayerIndex && !m_IsLeftPlayerReady)
                            {
                                ((FighterSelectionMenu)PreGameMenu).MoveSelection(true);
                            }
                        }
                    }
                 
                    break;

                // Mirror of ReleasedLeft, with false as the first argument for Right.
                case GameAction.ReleasedRight:

                    if (GameState == GameState.PreGame)
                    {
                        if (m_IsMultiplayer)
                        {
                            if (playerIndex == LeftPlayerIndex && !m_IsLeftPlayerReady)
                            {
                                ((SplitFighterSelectionMenu)PreGameMenu).MoveSelection(false, true);
                            }
                            else if (playerIndex == RightPlayerIndex && !m_IsRightPlayerReady)
                            {
                                ((SplitFighterSelectionMenu)PreGameMenu).MoveSelection(false, false);
                            }
                        }
                        else
                        {
                            if (playerIndex == LeftPlayerIndex && !m_IsLeftPlayerReady)
                            {
                                ((FighterSelectionMenu)PreGameMenu).MoveSelection(false);
                            }
                        }
                    }
                 
                    break;

                // Up and Down pass true and false respectively to MoveTurret.
                case GameAction.ReleasedUp:
                    if (IsInGame)
                    {
                        if (playerIndex == LeftPlayerIndex)
                        {
                            LeftTurret.MoveTurret(true);
                        }
                        else if (playerIndex == RightPlayerIndex)
                        {
                            RightTurret.MoveTurret(true);
                        }
                    }
                    break;

                case GameAction.ReleasedDown:

                    if (IsInGame)
                    {
                        if (playerIndex == LeftPlayerIndex)
                        {
                            LeftTurret.MoveTurret(false);
                        }
                        else if (playerIndex == RightPlayerIndex)
                        {
                            RightTurret.MoveTurret(false);
                        }
                    }
                    break;

                // Holding A puts the turret into charging; the firing actions above clear
                // IsCharging again.
                case GameAction.HoldingA:

                    if (IsInGame)
                    {
                        if (playerIndex == LeftPlayerIndex)
                        {
                            LeftTurret.IsCharging = true;
                            LeftTurret.BeginCharge(action);
                        }
                        else if (playerIndex == RightPlayerIndex)
                        {
                            RightTurret.IsCharging = true;
                            RightTurret.BeginCharge(action);
                        }
                    }
                    break;

                // Any controller other than the left one that presses Start in multiplayer
                // selection claims the right slot. A later press from yet another controller
                // replaces it. Its gamertag goes into the split menu.
                case GameAction.PressedStart:

                    if (GameState == GameState.PreGame && playerIndex != LeftPlayerIndex && m_IsMultiplayer)
                    {
                        RightPlayerIndex = playerIndex;
                        ((SplitFighterSelectionMenu)PreGameMenu).IsRightValidated = true;
                        ((SplitFighterSelectionMenu)PreGameMenu).m_RightPlayerName = Gamer.SignedInGamers[playerIndex].Gamertag;
                    }
                    break;

                // Shields stay up while the trigger is held and drop on release;
                // CheckBulletCollisions tests hits against the shield instead of the body while
                // they are up.
                case GameAction.HoldingRightTrigger:
                    if (IsInGame)
                    {
                        if (playerIndex == LeftPlayerIndex)
                        {
                            LeftTurret.AreShieldsUp = true;
                        }
                        else if (playerIndex == RightPlayerIndex)
                        {
                            RightTurret.AreShieldsUp = true;
                        }
                    }
                    break;

                case GameAction.ReleasedRightTrigger:
                    if (IsInGame)
                    {
                        if (playerIndex == LeftPlayerIndex)
                        {
                            LeftTurret.AreShieldsUp = false;
                        }
                        else if (playerIndex == RightPlayerIndex)
                        {
                            RightTurret.AreShieldsUp = false;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Gameplay input and its effects are allowed only after the countdown has finished and
        /// while both required turrets are alive.
        /// </summary>
        internal bool IsInGame
        {
            get
            {
                if (GameState == GameState.Started && !IsCountdown && !IsGameOver)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Called from Update on every Started frame once IsGameOver holds and no popup is showing,
        /// so implementations must tolerate repeated calls or change state.
        /// </summary>
        internal abstract void UpdateGameEnding();

        internal Popup Popup
        {
            get { return m_Popup; }
            set { m_Popup = value; }
        }

        /// <summary>
        /// The countdown and popup are advanced after the state-specific work, in every state.
        /// There is no FadingOut branch here, so whatever handles that state must move the game
        /// into FadingIn.
        /// </summary>
        internal virtual void Update(GameTime gameTime)
        {
            if (GameState == GameState.Started)
            {
                // UpdateGameStarted runs before the game-over check, so the frame on which a
                // turret dies still processes its collisions and cleanup.
                UpdateGameStarted(gameTime);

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
            else if (GameState == GameState.PreGame)
            {
                PreGameMenu.Update();
            }

            if (IsCountdown)
            {
                m_CountDown.Update(gameTime);
                if (m_CountDown.IsComplete)
                    m_IsCountDown = false;
            }

            // A completed popup is dropped without a final update; the next frame can then call
            // UpdateGameEnding.
            if (m_Popup != null)
            {
                if (m_Popup.IsComplete)
                    m_Popup = null;
                else
                    m_Popup.Update(gameTime);
            }
        }

        internal void UpdateGameStarted(GameTime gameTime)
        {
            // Check Game Timer
            if (!IsGameOver)
            {
                // The timer stops as soon as either required turret is dead.
                m_TotalTime = m_TotalTime.Add(gameTime.ElapsedGameTime);
            }

            // Countdown
            if (!m_CountDown.IsActive && !m_CountDown.IsComplete)
            {
                m_CountDown.BeginCountDown();
            }

            // Bullet-versus-turret checks run only in two-turret matches that are still going and
            // are not TeamDefense. Both directions are checked each frame.
            if (!IsOneTurretGame && !IsGameOver && (this.GetType() != typeof(TeamDefense)))
            {
                CheckBulletCollisions(false, gameTime.IsRunningSlowly);
                CheckBulletCollisions(true, gameTime.IsRunningSlowly);
            }

            // Clear bullets that are off screen
            RemoveDeadBullets(true);

            // The right turret's bullets are only touched when there is a right turret in play.
            if (!IsOneTurretGame)
            {
                RemoveDeadBullets(false);
            }

            VibrationManager.Update(gameTime);
        }

        internal void UpdateGameFadingIn()
        {
            // Runs every FadingIn frame; setting the flag keeps IsInGame false until the countdown
            // completes.
            m_IsCountDown = true;

            m_LeftPlayerName = Gamer.SignedInGamers[m_LeftPlayerIndex].Gamertag;
            if (IsMultiplayer)
            {
                m_RightPlayerName = Gamer.SignedInGamers[m_RightPlayerIndex].Gamertag;
            }
            else
            {
                // Against the computer, the right name is the runtime class name of the right
                // fighter, so an opponent of class X is labeled "X".
                if (!IsOneTurretGame)
                    m_RightPlayerName = RightTurret.GetType().Name;
            }
        }

        internal void UpdateGamePostGame()
        {
            m_PostGameMenu.Update();
        }

        internal PlayerIndex LeftPlayerIndex
        {
            get { return m_LeftPlayerIndex; }
            set { m_LeftPlayerIndex = value; }
        }

        internal PlayerIndex RightPlayerIndex
        {
            get { return m_RightPlayerIndex; }
            set { m_RightPlayerIndex = value; }
        }

        /// <summary>
        /// The &amp;&amp; conditions bind before ||. A one-turret match ends only when the left
        /// turret dies; otherwise the death of either turret ends it.
        /// </summary>
        internal bool IsGameOver
        {
            get
            {
                if (IsOneTurretGame && LeftTurret.IsDead ||
                    (!IsOneTurretGame && (LeftTurret.IsDead || RightTurret.IsDead)))
                {
                    return true;
                }

                return false;
            }
        }

        internal Fighter LeftTurret
        {
            get { return m_LeftTurret; }
            set { m_LeftTurret = value; }
        }

        internal Fighter RightTurret
        {
            get { return m_RightTurret; }
            set { m_RightTurret = value; }
        }

        /// <summary>
        /// Removes bullets whose IsAlive is false from one turret's list in place.
        /// </summary>
        internal void RemoveDeadBullets(bool isLeftTurret)
        {
            if (isLeftTurret)
            {
                for (int i = 0; i < LeftTurret.Bullets.Count; i++)
                {
                    if (!LeftTurret.Bullets[i].IsAlive)
                    {
                        // Decrementing i after removal makes the loop revisit the same index,
                        // which now holds the next bullet. With [alive, dead, dead], index 1 is
                        // removed, i returns to 1, and the second dead bullet is removed too.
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
        /// isLeftTurret selects the target: true tests the right turret's bullets against the left
        /// turret, false the reverse. A phased target is skipped entirely.
        /// </summary>
        internal void CheckBulletCollisions(bool isLeftTurret, bool isRunningSlowly)
        {
            List<Bullet> bulletsToRemove = new List<Bullet>();

            if (isLeftTurret && !LeftTurret.IsPhased)
            {
                // Local sprite space to screen: shift by the origin, rotate, then move to the
                // position. This lets IntersectPixels compare texels of the rotated turret.
                Matrix spriteTransform = Matrix.CreateTranslation(new Vector3(-LeftTurret.Origin, 0)) *
                    Matrix.CreateRotationZ(LeftTurret.Rotation) * Matrix.CreateTranslation(new Vector3(LeftTurret.Position, 0));

                Matrix shieldTransform = Matrix.CreateTranslation(new Vector3(-LeftTurret.ShieldOrigin, 0)) *
                    Matrix.CreateRotationZ(LeftTurret.Rotation) * Matrix.CreateTranslation(new Vector3(LeftTurret.ShieldPosition, 0));

                // Reflected bullets are collected and removed after the loop, because removing
                // from the list being enumerated would break the foreach.
                foreach (Bullet rightTurretBullet in RightTurret.Bullets)
                {
                    Bullet bullet = rightTurretBullet;

                    bool IsCollision = false;
                    Matrix bulletTransform = Matrix.CreateTranslation(new Vector3(bullet.Position, 0));

                    // With shields down, only the turret body can be hit. The cheap rectangle test
                    // runs before the per-pixel test, and dead bullets are ignored.
                    if (!LeftTurret.AreShieldsUp && LeftTurret.BoundingRectangle.Intersects(bullet.BoundingRectangle) && bullet.IsAlive)
                    {
                        if (IntersectPixels(bulletTransform, bullet.Width, bullet.Height, bullet.ColorData,
                            spriteTransform, LeftTurret.Texture.Width, LeftTurret.Texture.Height, LeftTurret.ColorData, isRunningSlowly))
                        {
                            IsCollision = true;
                        }
                    }
                    else if (LeftTurret.ShieldBoundingRectangle.Intersects(bullet.BoundingRectangle)
                        && bullet.IsAlive && LeftTurret.AreShieldsUp)
                    {
                        if (IntersectPixels(bulletTransform, bullet.Width, bullet.Height, bullet.ColorData,
                            shieldTransform, LeftTurret.ShieldTexture.Width, LeftTurret.ShieldTexture.Height, LeftTurret.ShieldColorData, isRunningSlowly))
                        {
                            IsCollision = true;
                        }
                    }

                    if (IsCollision)
                    {
                        // Any hit counts as damage unless the target's active special is Reflect.
                        if (!LeftTurret.IsSpecialActive || (LeftTurret.IsSpecialActive && LeftTurret.SpecialAbility != SpecialAbility.Reflect))
                        {
                            float amount = 0;

                            bullet.IsAlive = false;

                            // LoseHealth returns the amount actually taken. Only a positive amount
                            // lets leech abilities feed the shooter's energy or health.
                            amount = LeftTurret.LoseHealth(bullet.Damage, bullet.AbilityList, false, bullet.BulletGrade);

                            VibrationManager.SetVibration(LeftPlayerIndex, bullet.Damage, new TimeSpan(0, 0, 0, 0, 250));

                            if (amount > 0)
                            {
                                if (bullet.AbilityList.Contains(BulletAbility.EnergyLeech))
                                {
                                    RightTurret.Energy.AddEnergy(amount);
                                }

                                if (bullet.AbilityList.Contains(BulletAbility.HealthLeech))
                                {
                                    RightTurret.Health.AddHealth(amount);
                                }
                            }

                            // Credits the shooter with one hit and the bullet's damage cut to an
                            // integer. First throws if the stats manager has no stat of that type.
                            RightTurret.StatsManager.Stats.Where(s => s.StatType == StatType.BulletsHit).First().IncrementValue(1);
                            RightTurret.StatsManager.Stats.Where(s => s.StatType == StatType.DamageDealt).First().IncrementValue((int)bullet.Damage);
                            GetParticleSystem(EffectType.BulletExplosion).AddParticles(bullet.Position, bullet.ExplosionColor, bullet.Direction);
                        }

                        // Player has activated reflect
                        else
                        {
                            // A reflected bullet stays alive and now belongs to the target. Its
                            // velocity is inverted so it travels back toward the shooter.
                            LeftTurret.Bullets.Add(bullet);
                            bulletsToRemove.Add(bullet);
                            bullet.InvertVelocity();
                        }
                    }
                }

                foreach (Bullet bullet in bulletsToRemove)
                {
                    RightTurret.Bullets.Remove(bullet);
                }

                bulletsToRemove.Clear();
            }

            else if (!isLeftTurret && !RightTurret.IsPhased)
            {
                // Same local-to-screen build as the left branch, using the right turret's origin,
                // rotation and position.
                Matrix spriteTransform = Matrix.CreateTranslation(new Vector3(-RightTurret.Origin, 0)) *
                    Matrix.CreateRotationZ(RightTurret.Rotation) * Matrix.CreateTranslation(new Vector3(RightTurret.Position, 0));

                Matrix shieldTransform = Matrix.CreateTranslation(new Vector3(-RightTurret.ShieldOrigin, 0)) *
                    Matrix.CreateRotationZ(RightTurret.Rotation) * Matrix.CreateTranslation(new Vector3(RightTurret.ShieldPosition, 0));

                foreach (Bullet leftTurretBullet in LeftTurret.Bullets)
                {
                    Bullet bullet = leftTurretBullet;

                    bool IsCollision = false;
                    Matrix bulletTransform = Matrix.CreateTranslation(new Vector3(bullet.Position, 0));

                    // Same shield-or-body choice as the left branch, applied to the right turret.
                    if (!RightTurret.AreShieldsUp && RightTurret.BoundingRectangle.Intersects(bullet.BoundingRectangle) && bullet.IsAlive)
                    {
                        if (IntersectPixels(bulletTransform, bullet.Width, bullet.Height, bullet.ColorData, spriteTransform,
                                RightTurret.Texture.Width, RightTurret.Texture.Height, RightTurret.ColorData, isRunningSlowly))
                        {
                            IsCollision = true;
                        }
                    }
                    else if (RightTurret.ShieldBoundingRectangle.Intersects(bullet.BoundingRectangle) && bullet.IsAlive && RightTurret.AreShieldsUp)
                    {
                        if (IntersectPixels(bulletTransform, bullet.Width, bullet.Height, bullet.ColorData,
                            shieldTransform, RightTurret.ShieldTexture.Width, RightTurret.ShieldTexture.Height, RightTurret.ShieldColorData, isRunningSlowly))
                        {
                            IsCollision = true;
                        }
                    }

                    if (IsCollision)
                    {
                        // Reflect on the right turret turns the bullet around instead of dealing
                        // damage.
                        if (!RightTurret.IsSpecialActive || (RightTurret.IsSpecialActive && RightTurret.SpecialAbility != SpecialAbility.Reflect))
                        {
                            float amount = 0;

                            bullet.IsAlive = false;

                            amount = RightTurret.LoseHealth(bullet.Damage, bullet.AbilityList, false, bullet.BulletGrade);

                            // The right controller vibrates only in multiplayer; against the
                            // computer only the left controller gets hit feedback.
                            if (IsMultiplayer)
                            {
                                VibrationManager.SetVibration(RightPlayerIndex, bullet.Damage, new TimeSpan(0, 0, 0, 0, 250));
                            }

                            if (amount > 0)
                            {
                                if (bullet.AbilityList.Contains(BulletAbility.EnergyLeech))
                                {
                                    LeftTurret.Energy.AddEnergy(amount);
                                }

                                if (bullet.AbilityList.Contains(BulletAbility.HealthLeech))
                                {
                                    LeftTurret.Health.AddHealth(amount);
                                }
                            }

                            LeftTurret.StatsManager.Stats.Where(s => s.StatType == StatType.BulletsHit).First().IncrementValue(1);
                            LeftTurret.StatsManager.Stats.Where(s => s.StatType == StatType.DamageDealt).First().IncrementValue((int)bullet.Damage);
                            // Credits the left turret's stats. The explosion is placed 25 pixels
                            // to the right of the bullet's position.
                            GetParticleSystem(EffectType.BulletExplosion).AddParticles(new Vector2(bullet.Position.X + 25, bullet.Position.Y), bullet.ExplosionColor, bullet.Direction);
                        }

                        // player has activated reflect
                        else
                        {
                            // The left turret's reflected bullets are handed to the right turret;
                            // their removal from the left list waits until the loop ends.
                            RightTurret.Bullets.Add(bullet);
                            bulletsToRemove.Add(bullet);
                            bullet.InvertVelocity();
                        }
                    }
                }

                foreach (Bullet bullet in bulletsToRemove)
                {
                    LeftTurret.Bullets.Remove(bullet);
                }

                bulletsToRemove.Clear();
            }
        }

        internal bool IsCountdown
        {
            get { return m_IsCountDown; }
        }

        /// <summary>
        /// Returns the first registered system of the class tied to the effect. First throws if
        /// none is registered, and an effect type not listed here returns null.
        /// </summary>
        protected ParticleSystem GetParticleSystem(EffectType type)
        {
            ParticleSystem p = null;
            switch (type)
            {
                case EffectType.BulletExplosion:
                    p = ParticleSystems.First(s => s is EnergyExplosionParticleSystem);
                    break;
                case EffectType.TurretExplosion:
                    p = ParticleSystems.First(s => s is EnergyExplosionLargeParticleSystem);
                    break;
                case EffectType.PowerUpExplosion:
                    p = ParticleSystems.First(s => s is PowerUpParticleSystem);
                    break;
            }

            return p;
        }

        /// <summary>
        /// Returns the post-game menu's own list, so changes through this property affect what the
        /// menu shows.
        /// </summary>
        internal List<StatsManager> PostGameStatManager
        {
            get { return m_PostGameMenu.StatManager; }
        }

        internal StatsManager StatsManager
        {
            get { return m_StatsManager; }
            set { m_StatsManager = value; }
        }

        internal TimeSpan TotalTime
        {
            get { return m_TotalTime; }
            set { m_TotalTime = value; }
        }

        internal bool IsOneTurretGame
        {
            get { return m_Is1TurretGame; }
            set { m_Is1TurretGame = value; }
        }

        internal List<ParticleSystem> ParticleSystems
        {
            get { return m_ParticleSystems; }
            set { m_ParticleSystems = value; }
        }

        internal VibrationManager VibrationManager
        {
            get { return m_VibrationManager; }
            set { m_VibrationManager = value; }
        }

        /// <summary>
        /// Per-pixel test between two textures placed by world transforms. It returns true at the
        /// first texel pair where both have non-zero alpha.
        /// </summary>
        internal static bool IntersectPixels(Matrix transformA, int widthA, int heightA, Color[] dataA,
                                             Matrix transformB, int widthB, int heightB, Color[] dataB, bool isRunningSlowly)
        {
            // A stride of 1 checks every texel in each row of A.
            int pixelCollisionChecks = 1;

            // Transform from A's local space into B's local space
            Matrix transformAToB = transformA * Matrix.Invert(transformB);

            // Steps in B's space for one pixel step in A
            Vector2 stepX = Vector2.TransformNormal(Vector2.UnitX, transformAToB);
            // Stepping by these transformed unit vectors walks across A without a full matrix
            // transform per pixel. TransformNormal ignores translation, so only rotation and scale
            // shape the steps.
            Vector2 stepY = Vector2.TransformNormal(Vector2.UnitY, transformAToB);

            // Position in B of the start of the current row of A
            Vector2 rowStartInB = Vector2.Transform(Vector2.Zero, transformAToB);

            // For each row of pixels in A
            for (int yA = 0; yA < heightA; yA++)
            {
                // Each row restarts from its own origin in B; the position then advances by stepX
                // per pixel.
                Vector2 positionInB = rowStartInB;

                // For each pixel in this row
                for (int xA = 0; xA < widthA; xA += pixelCollisionChecks)
                {
                    // Rounding to the nearest texel can make borderline pixels count as touching.
                    int xB = (int)Math.Round(positionInB.X);
                    int yB = (int)Math.Round(positionInB.Y);

                    // If the pixel lies within the bounds of B
                    if (0 <= xB && xB < widthB && 0 <= yB && yB < heightB)
                    {
                        // Color data is stored row by row, so texel (x, y) is at x + y * width.
                        Color colorA = dataA[xA + yA * widthA];
                        Color colorB = dataB[xB + yB * widthB];

                        // If both pixels are not transparent
                        if (colorA.A != 0 && colorB.A != 0)
                        {
                            return true;
                        }
                    }

                    positionInB += stepX;
                }

                rowStartInB += stepY;
            }
            // No overlapping opaque texels were found after up to widthA × heightA samples.
            return false;
        }

        /// <summary>
        /// The right turret acts as the computer opponent, choosing its moves from the left
        /// turret's state.
        /// </summary>
        internal void DoIntelligence()
        {
            RightTurret.DoIntelligence(LeftTurret);
        }

        internal bool IsMultiplayer
        {
            get { return m_IsMultiplayer; }
            set { m_IsMultiplayer = value; }
        }

        internal GameType GameType
        {
            get { return m_GameType; }
            set { m_GameType = value; }
        }

        internal GameState GameState
        {
            get { return m_GameState; }
            set { m_GameState = value; }
        }

        internal bool IsPlayer1Ready
        {
            get { return m_IsPlayer1Ready; }
            set { m_IsPlayer1Ready = value; }
        }

        /// <summary>
        /// Single-player always reports the second player as ready, whatever value was last stored.
        /// </summary>
        internal bool IsPlayer2Ready
        {
            get
            {
                if (m_IsMultiplayer) return m_IsPlayer2Ready;
                else return true;
            }
            set { m_IsPlayer2Ready = value; }
        }

        /// <summary>
        /// HandleAction casts this to SplitFighterSelectionMenu or FighterSelectionMenu depending
        /// on IsMultiplayer, so a replacement must be of the matching type.
        /// </summary>
        internal Menu PreGameMenu
        {
            get { return m_PreGameMenu; }
            set { m_PreGameMenu = value; }
        }
    }
}
