/*
 * Runs the game loop for a two-player fighter game on the XNA Framework. Most content loads on a
 * worker thread. Each Update then polls gamepads and turns button presses and releases into menu
 * navigation, alert handling, screenshot-viewer paging or actions for the running game, and it
 * advances the background scroll and the pulsing alphas. Draw stacks the background, the game, the
 * fade overlay, the menus, the viewer and the alerts, in that order. State is shared through
 * fields: MenuList holds every menu, and the first visible one is the one drawn and navigated;
 * IsInGame is true whenever ActiveGame is non-null; m_NeedsSignIn gates input until a signed-in
 * pad presses A and becomes LeftPlayer. Platform sign-in and sign-out events change this same
 * state from outside the loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
 
namespace Light_Fighters
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    class GameMain : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Internal and static, so RandomBetween and any other code in the assembly that reads it
        /// share one generator and one sequence.
        /// </summary>
        internal static Random m_RandomGen = new Random();         
        
        #region Fields     
        /// <summary>
        /// Alpha of the full-screen overlay drawn by DrawFade. It climbs from 0 to just over 1 and
        /// falls back to 0. The ActiveGame setter resets it to 0 on every assignment.
        /// </summary>
        private float screenTransparencyCounter = 0f;
        /// <summary>
        /// True while DrawFade should raise screenTransparencyCounter. Update sets it whenever the
        /// running game is in PreGame. DrawFade clears it once the counter passes 1 and sets it
        /// again when the counter is back at 0.
        /// </summary>
        private bool IsFadingOut = false;
        /// <summary>
        /// Bounds for AlphaSeed, the pulse passed to the menus, the game and the viewer. m_MaxAlpha
        /// also serves as the full colour channel of the loading overlay tint.
        /// </summary>
        private const int m_MinAlpha = 60;
        private const int m_MaxAlpha = 255;
        /// <summary>
        /// Bounds for SunSeed, which pulses the sun and logo between partly and fully opaque.
        /// m_SunAlphaSeed starts at 0, and the first SunSeed assignment clamps it up to 175.
        /// </summary>
        private int m_MaxSunAlpha = 255;
        private int m_MinSunAlpha = 175;
        /// <summary>
        /// Reached through the static AudioManager property. It is null until LoadMassContent
        /// assigns it, and everything that plays or skips music goes through it.
        /// </summary>
        private static AudioManager m_AudioManager;
        private static bool m_SoundFXOn;
        /// <summary>
        /// Starts true here and is set true again in Initialize. After that, only the MusicTracksOn
        /// setter changes it, and that setter stores true only while the game has media player
        /// control.
        /// </summary>
        private static bool m_MusicTracksOn = true;
        private GraphicsDeviceManager graphics;
        private Sprite spaceBackground;
        private Sprite backgroundSprite1;
        private Sprite backgroundSprite2;
        private bool m_IsIncreasingAlpha;
        private Sprite ScreenOverlaySprite;
        /// <summary>
        /// Previous states for pads that are not bound to a Player. Before sign-in this covers all
        /// four pads; during a multiplayer pre-game still waiting for a second player, it covers
        /// the spare pads. Update passes the matching field into GetPlayerInput, and GetPlayerInput
        /// refreshes it at the end of the call.
        /// </summary>
        private GamePadState m_OldGamePadStateOne;
        private GamePadState m_OldGamePadStateTwo;
        private GamePadState m_OldGamePadStateThree;
        private GamePadState m_OldGamePadStateFour;
        /// <summary>
        /// All menus, built once by CreateMenus. List order matters: drawing, MoveMenuUp,
        /// MoveMenuDown and NavigateMenu all act on the first visible menu.
        /// </summary>
        private List<SetupMenu> MenuList;
        private SpriteBatch spriteBatch;
        /// <summary>
        /// While true, every pad is polled, and the first signed-in pad that presses A becomes
        /// LeftPlayer. LeftPlayer is null until then, so code that reads LeftPlayer.PlayerIndex
        /// first checks that this flag is false.
        /// </summary>
        private bool m_NeedsSignIn;
        private Player m_LeftPlayer;
        private Player m_RightPlayer;
        private GamePadState m_LeftPlayerOldState;
        private GamePadState m_RightPlayerOldState;
        /// <summary>
        /// Pulsing alpha, stepped by 3 each Update through the AlphaSeed property. It bounces
        /// between m_MinAlpha and m_MaxAlpha, with m_IsIncreasingAlpha giving the direction.
        /// </summary>
        private int m_AlphaSeed;
        /// <summary>
        /// Set by LoginPrompt when it opens the sign-in panel, and cleared by DoGuideChecks once
        /// the Guide is no longer visible. SignIn only accepts a new LeftPlayer while it is set.
        /// </summary>
        private bool m_StartedLogin;
        /// <summary>
        /// Tracks whether trial mode has been seen. Update sets it false on every trial frame. On
        /// the first full-version frame after that, Update renames the last main menu item and sets
        /// it true again, so the rename happens once.
        /// </summary>
        private bool m_HasPurchased;     
        private Game m_ActiveGame;
        /// <summary>
        /// True while the pause menu is up. Most game actions in GetPlayerInput are dropped while
        /// it is set, and Update skips ActiveGame.Update.
        /// </summary>
        private bool m_IsPaused;
        private bool m_PausedKeyDown;
        /// <summary>
        /// Marks a pause that the Guide opened rather than a player. CheckPauseGuide ends only this
        /// kind of pause when the Guide closes.
        /// </summary>
        private bool m_PausedForGuide;
        /// <summary>
        /// Set only as the last step of LoadMassContent on the worker thread. Until then, Update
        /// only raises IntroFade and Draw shows the loading texture.
        /// </summary>
        private bool ContentLoaded = false;
        /// <summary>
        /// Set at the end of CreateMenus. Draw needs it as well as ContentLoaded because
        /// ContentLoaded is set on another thread. A Draw can therefore see ContentLoaded as true
        /// before the Update that creates the menus and the screenshot viewer has run.
        /// </summary>
        private bool DidCreateMenus = false;       
        /// <summary>
        /// Shared particle systems, each registered as a game component in the constructor.
        /// NavigateMenu adds the same instances to each new game's ParticleSystems list, so no game
        /// creates its own.
        /// </summary>
        private AsteroidDamageParticleSystem m_AsteroidDamageParticleSystem;
        private AsteroidExplosionParticleSystem m_AsteroidExplosionParticleSystem;
        private AsteroidExplosionParticleSystem m_AsteroidExplosionLargeParticleSystem;
        private EnergyExplosionParticleSystem m_EnergyExplosionParticleSystem;
        private EnergyExplosionLargeParticleSystem m_EnergyExplosionLargeParticleSystem;
        private PowerUpParticleSystem m_PowerupParticleSystem;
        private ExplosionParticleSystem m_ExplosionParticleSystem;
        /// <summary>
        /// Created in CreateMenus, not in the constructor, so it stays null until the first Update
        /// after content has loaded. It is not part of MenuList and is shown and hidden through
        /// IsVisable.
        /// </summary>
        private ScreenShotViewer m_ScreenShotViewer;
        /// <summary>
        /// Static so the static MusicTracksOn setter can find the playlist named Main. It is filled
        /// once in LoadMassContent.
        /// </summary>
        private static List<Playlist> m_PlayLists;
        private int m_SunAlphaSeed;
        private bool m_IsIncreasingSunAlpha;
        /// <summary>
        /// Alert dialogs on screen. Input code treats a non-empty list as blocking most navigation,
        /// and reads m_Alerts[0] as the current alert.
        /// </summary>
        private List<AlertDialog> m_Alerts;
        /// <summary>
        /// Loaded on the game thread in LoadContent, before the worker starts, so it can be drawn
        /// while everything else loads.
        /// </summary>
        private Texture2D LoadingTexture;
        /// <summary>
        /// Alpha of the loading texture. Each Update raises it by 1 until content is loaded, and it
        /// is capped at 255.
        /// </summary>
        private int IntroFade = 0;
        #endregion

        /// <summary>
        /// Registers the gamer services component, which the Guide and SignedInGamer calls need,
        /// and the shared particle systems as components, so base.Update and base.Draw drive them.
        /// It asks for a 1280x720 back buffer, the same width ScrollBackground uses to space its
        /// two copies. It also subscribes SignIn and SignOut to the static sign-in events.
        /// </summary>
        internal GameMain()
        {            
            GamerServicesComponent gsc = new GamerServicesComponent(this);
            this.Components.Add(gsc);

            // Each particle system is built once here with its size or kind argument. The same
            // instance is then handed to every game that uses it.
            m_AsteroidDamageParticleSystem = new AsteroidDamageParticleSystem(this, 3);
            this.Components.Add(m_AsteroidDamageParticleSystem);

            m_AsteroidExplosionParticleSystem = new AsteroidExplosionParticleSystem(this, 5, AsteroidSize.Small);
            this.Components.Add(m_AsteroidExplosionParticleSystem);

            m_AsteroidExplosionLargeParticleSystem = new AsteroidExplosionParticleSystem(this, 2, AsteroidSize.Large);
            this.Components.Add(m_AsteroidExplosionLargeParticleSystem);

            m_EnergyExplosionParticleSystem = new EnergyExplosionParticleSystem(this, 5, WeaponSize.Small);
            this.Components.Add(m_EnergyExplosionParticleSystem);

            m_EnergyExplosionLargeParticleSystem = new EnergyExplosionLargeParticleSystem(this, 3);
            this.Components.Add(m_EnergyExplosionLargeParticleSystem);

            m_PowerupParticleSystem = new PowerUpParticleSystem(this, 1);
            this.Components.Add(m_PowerupParticleSystem);
            
            m_ExplosionParticleSystem = new ExplosionParticleSystem(this, 1);
            this.Components.Add(m_ExplosionParticleSystem);
            
            // Content.RootDirectory makes every Content.Load path in this class relative to the
            // Content folder.
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;

            // SignedInGamer's events are static, so these handlers fire for any gamer signing in
            // or out, not just the host.
            SignedInGamer.SignedOut += new EventHandler<SignedOutEventArgs>(SignOut);
            SignedInGamer.SignedIn += new EventHandler<SignedInEventArgs>(SignIn);
        }

        /// <summary>
        /// base.Initialize runs first, and in XNA it calls LoadContent, so the worker load is
        /// queued before the defaults below are set. Update does not run until Initialize returns,
        /// so MenuList and m_Alerts exist before any input is read.
        /// </summary>
        protected override void Initialize()
        {
          
            base.Initialize();

            // Set up game defaults
            m_NeedsSignIn = true;
            MenuList = new List<SetupMenu>();
            m_AlphaSeed = m_MinAlpha;
            m_IsIncreasingAlpha = true;
            m_IsIncreasingSunAlpha = true;
            m_StartedLogin = false;
            // Starts true, so the Credits rename in Update happens only after a trial frame has
            // first set this to false.
            m_HasPurchased = true; 
            // Goes through the ActiveGame setter, which also zeroes the fade counter.
            ActiveGame = Game.None;
            SoundFXOn = true;
            m_MusicTracksOn = true;
            m_Alerts = new List<AlertDialog>();
        }

        /// <summary>
        /// Loads only the loading overlay on the game thread. Everything else goes to a thread-pool
        /// work item, so Update and Draw keep running and can show the fade-in while
        /// LoadMassContent works.
        /// </summary>
        protected override void LoadContent()
        {        
            spriteBatch = new SpriteBatch(GraphicsDevice);
            LoadingTexture = Content.Load<Texture2D>(@"Images\ScreenOverlays\LoadOverlay");
            ThreadPool.QueueUserWorkItem((state) =>
            {
                LoadMassContent();                
            });
        }

        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Until the worker sets ContentLoaded, this only raises IntroFade. After that, each call
        /// builds the menus once, polls pads, checks for Guide pauses, steps the pulses and the
        /// background, updates the running game, applies trial-mode changes, and last runs
        /// base.Update. Because base.Update is inside the loaded branch, components such as the
        /// particle systems and gamer services are only updated from then on.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            if (ContentLoaded)
            {
                // MenuList is empty only before the first loaded Update, so CreateMenus runs once.
                // It must come before input handling, because GetPlayerInput reads MenuList and
                // the screenshot viewer.
                if (MenuList.Count == 0)
                {
                    CreateMenus(Content);
                }

                // Check for player input

                // Always try to get input from the host player
                if (!NeedsSignIn)
                {
                    // Once a host is signed in, the host's pad is read every frame, with its
                    // previous state carried by the Player for press and release checks.
                    GetPlayerInput(LeftPlayer.PlayerIndex, LeftPlayer.OldGamePadState);

                    // Checking for pausing of a game already in progress
                    if (RightPlayer != null && !m_IsPaused || RightPlayer != null && m_IsPaused)
                    {
                        // The condition above joins the paused and not-paused cases, so it reduces
                        // to RightPlayer being set. A joined second player is therefore polled
                        // every frame, and can pause and resume like the host.
                        GetPlayerInput(RightPlayer.PlayerIndex, RightPlayer.OldGamePadState);
                    }
                }

                // check for players waiting for a start button
                if (NeedsSignIn || IsInGame && ActiveGame.GameState == GameState.PreGame && RightPlayer == null && !m_IsPaused && ActiveGame.IsMultiplayer)
                {
                    // Before sign-in, all four pads are read so any of them can claim the host
                    // role. In a multiplayer pre-game with no second player yet, every pad except
                    // the host's is read, so another player can press Start to join. Other pads
                    // are not polled in single-player games.
                    if (NeedsSignIn)
                    {
                        GetPlayerInput(PlayerIndex.One, m_OldGamePadStateOne);
                        GetPlayerInput(PlayerIndex.Two, m_OldGamePadStateTwo);
                        GetPlayerInput(PlayerIndex.Three, m_OldGamePadStateThree);
                        GetPlayerInput(PlayerIndex.Four, m_OldGamePadStateFour);
                    }
                    else
                    {
                        if (LeftPlayer.PlayerIndex != PlayerIndex.One)
                            GetPlayerInput(PlayerIndex.One, m_OldGamePadStateOne);

                        if (LeftPlayer.PlayerIndex != PlayerIndex.Two)
                            GetPlayerInput(PlayerIndex.Two, m_OldGamePadStateTwo);

                        if (LeftPlayer.PlayerIndex != PlayerIndex.Three)
                            GetPlayerInput(PlayerIndex.Three, m_OldGamePadStateThree);

                        if (LeftPlayer.PlayerIndex != PlayerIndex.Four)
                            GetPlayerInput(PlayerIndex.Four, m_OldGamePadStateFour);
                    }
                }

                // pause check for the guide
                CheckPauseGuide();

                // Update any animation timers 
                IncrementAlphaSeed();

                // Update the animations
                MenuList.ForEach(m => m.Update());

                // Clears m_StartedLogin once the Guide is gone. After that, a later sign-in event
                // is not taken as a new host.
                DoGuideChecks();

                // background update
                ScrollBackground();

                // update game if in progress, only if we are not paused
                // check game state in prgoress to begin fade
                if (IsInGame && !m_IsPaused)
                {
                    // Skipped while paused, so the running game freezes behind the pause menu. The
                    // pulse and background updates above keep running.
                    ActiveGame.Update(gameTime);

                    // Arms DrawFade to count up. The fade itself only runs while the game reports
                    // FadingIn or FadingOut.
                    if (ActiveGame.GameState == GameState.PreGame)
                        IsFadingOut = true;
                }

                // check tournament purchase
                if (!IsTrialMode)
                {
                    // Runs once when trial mode ends after having been seen. The last main menu
                    // item, built as Unlock Full Game, is renamed Credits. NavigateMenu matches
                    // that text to open the credits in the screenshot viewer.
                    if (!m_HasPurchased)
                    {
                        // take away the ability to purchase the game
                        m_HasPurchased = true;
                        SetupMenu main = MenuList[0];
                        main.ItemList.Last().Text = "Credits";
                        MenuList[0] = main;
                    }

                }
                else
                    m_HasPurchased = false;

                // Only the change from lost to regained control is handled here. The AudioManager
                // flag is left alone while the media player is still controlled from outside the
                // game.
                if (!AudioManager.DoesHaveControl && MediaPlayer.GameHasControl)
                {
                    // we need to resume music                    
                    AudioManager.DoesHaveControl = true;                    
                }

                // Inside the loaded branch, so registered components get no updates during the
                // loading screen.
                base.Update(gameTime);
            }
            else
            {
                // At one step per Update, the loading texture reaches full opacity after 255
                // updates and then stays there.
                IntroFade = (int)MathHelper.Clamp(IntroFade + 1f, 0f, 255f);
            }
        }

        /// <summary>
        /// Uses one immediate-mode, alpha-blended batch for everything, so draw order is layer
        /// order: background, game, fade overlay, menus, viewer, and alerts on top. Until content
        /// is loaded and the menus exist, it draws only the loading texture.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);

            // Begin sprite batch
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);

            // Both flags are needed. Without DidCreateMenus, a Draw that ran between the worker
            // finishing and the next Update would reach a null screenshot viewer and an empty
            // MenuList.
            if (ContentLoaded && DidCreateMenus)
            {
                // draw the background  
                DrawBackground(spriteBatch, gameTime);
                
                // draw game
                if (IsInGame)
                {
                    // The game gets AlphaSeed, so anything it pulses stays in step with the menus.
                    ActiveGame.Draw(gameTime, spriteBatch, AlphaSeed);

                    // DrawFade both draws the overlay and advances the fade state. The fade timing
                    // therefore follows Draw calls, not Updates.
                    if (ActiveGame.GameState == GameState.FadingIn || ActiveGame.GameState == GameState.FadingOut)
                    {
                        DrawFade();
                    }
                }

                // draw the menus
                DrawMenus(gameTime, spriteBatch);

                // if the screenshot viewer is visible draw it
                if (m_ScreenShotViewer.IsVisable)
                {
                    // Drawn after the menus, so the viewer sits above a menu that is still
                    // visible, such as the pause menu while its Controls page is shown.
                    m_ScreenShotViewer.Draw(gameTime, spriteBatch, AlphaSeed);
                }

                // draw the alert dialogs
                m_Alerts.ForEach(a => a.Draw(spriteBatch, gameTime));
            }
            else
            {
                // FromNonPremultiplied scales the colour by alpha. An IntroFade of 128 gives a
                // tint of about (128,128,128,128), so the texture fades in from black.
                spriteBatch.Draw(LoadingTexture, Vector2.Zero, Color.FromNonPremultiplied(m_MaxAlpha, m_MaxAlpha, m_MaxAlpha, IntroFade));
            }

            spriteBatch.End();
            // base.Draw draws the registered components, such as the particle systems, after this
            // batch has ended.
            base.Draw(gameTime);
        }

        /// <summary>
        /// Runs on a thread-pool thread. It loads the background sprites and every content manager,
        /// builds the albums and the Main playlist, creates the AudioManager and starts playback,
        /// and only then sets ContentLoaded. That assignment must stay the last step, because
        /// Update and Draw start using all of this as soon as it is true.
        /// </summary>
        private void LoadMassContent()
        {
            // Load all the game content
            spaceBackground = new Sprite(Content.Load<Texture2D>(@"Images\Background\Space\Background"), null, new Vector2(0, 0));
            backgroundSprite1 = new Sprite(Content.Load<Texture2D>(@"Images\Background\Space\MainBackground1"), null, new Vector2(0, 0));
            // The second copy starts at X 1280, directly to the right of the first, so
            // ScrollBackground can slide the pair as one 2560 px strip.
            backgroundSprite2 = new Sprite(Content.Load<Texture2D>(@"Images\Background\Space\MainBackground2"), null, new Vector2(1280, 0));
            // Full-screen overlay that DrawFade tints with screenTransparencyCounter.
            ScreenOverlaySprite = new Sprite(Content.Load<Texture2D>(@"Images\Background\ScreenOverlay"), null, new Vector2(0, 0));
            
            // Load the projectiles
            ProjectileContentManager.LoadContent(Content);

            // Load the misc textures
            MiscObjectContentManager.LoadContent(Content);

            // Load the fonts
            FontContentManager.LoadContent(Content);

            // Load the screenshots
            ScreenShotContentManager.LoadContent(Content);

            // Load the menus
            MenuContentManager.LoadContent(Content);

            // Load the fighters
            FighterContentManager.LoadContent(Content);

            // Load the asteroids
            AsteroidContentManager.LoadContent(Content);

            // Load the audio items
            AudioContentManager.LoadContent(Content);
            
            // Load the Sounds
            SoundContentManager.LoadContent(Content);

            // Load the structures
            StructureContentManager.LoadContent(Content);

            // 2o12 EP
            Album album2o12Ep = new Album(AudioContentManager.EPArtwork, "EP", "Alex Marlow",
                                            "music.example/alexmarlow");
            // Each GameSong pairs a loaded Song with a display title and an artist. Each album
            // holds its songs in the order they are added.
            GameSong gs2o12Ep1 = new GameSong(Content.Load<Song>(@"Albums\EP2\Acoustic 1"), "Acoustic #1", "Alex Marlow");
            GameSong gs2o12Ep2 = new GameSong(Content.Load<Song>(@"Albums\EP2\Acoustic 2"), "Acoustic #2", "Alex Marlow");
            album2o12Ep.Songs.Add(gs2o12Ep1);
            album2o12Ep.Songs.Add(gs2o12Ep2);

            // XIIC
            Album albumXIIC = new Album(AudioContentManager.XICCArtwork, "XICC", "Positively Dark",
                                          "www.entropymusic.com");
            GameSong gsXIIC1 = new GameSong(Content.Load<Song>(@"Albums\XIIC\awakening_by_positively_dark"),
                                          "Awakening", "Positively Dark");
            GameSong gsXIIC2 = new GameSong(Content.Load<Song>(@"Albums\XIIC\howl_by_positively_dark"),
                                          "Howl", "Positively Dark");
            GameSong gsXIIC3 = new GameSong(Content.Load<Song>(@"Albums\XIIC\iceland_by_positively_dark"),
                                          "Iceland", "Positively Dark");
            GameSong gsXIIC4 = new GameSong(Content.Load<Song>(@"Albums\XIIC\mermaid_by_positively_dark"),
                                          "Mermaid", "Positively Dark");
            GameSong gsXIIC5 = new GameSong(Content.Load<Song>(@"Albums\XIIC\remains_by_positively_dark"),
                                          "Remains", "Positively Dark");
            GameSong gsXIIC6 = new GameSong(Content.Load<Song>(@"Albums\XIIC\footsteps_by_positively_dark"),
                                          "Footsteps", "Positively Dark");
            GameSong gsXIIC7 = new GameSong(Content.Load<Song>(@"Albums\XIIC\tremors_by_positively_dark"),
                                          "Tremors", "Positively Dark");
            GameSong gsXIIC8 = new GameSong(Content.Load<Song>(@"Albums\XIIC\follow_me_by_positively_dark"),
                                          "Follow Me", "Positively Dark");
            GameSong gsXIIC9 = new GameSong(Content.Load<Song>(@"Albums\XIIC\sanctuary_by_positively_dark"),
                                          "Sanctuary", "Positively Dark");
            GameSong gsXIIC10 = new GameSong(Content.Load<Song>(@"Albums\XIIC\entrance_by_positively_dark"),
                                          "Entrance", "Positively Dark");
            GameSong gsXIIC11 = new GameSong(Content.Load<Song>(@"Albums\XIIC\so_far_away_by_positively_dark"),
                                          "So Far Away", "Positively Dark");
            GameSong gsXIIC12 = new GameSong(Content.Load<Song>(@"Albums\XIIC\stairway_by_positively_dark"),
                                          "Stairway", "Positively Dark");
            GameSong gsXIIC13 = new GameSong(Content.Load<Song>(@"Albums\XIIC\iceland_remix_by_positively_dark"),
                                      "Iceland Remix", "Positively Dark");
            // Added in track order, so this album holds all thirteen songs loaded above.
            albumXIIC.Songs.Add(gsXIIC1);
            albumXIIC.Songs.Add(gsXIIC2);
            albumXIIC.Songs.Add(gsXIIC3);
            albumXIIC.Songs.Add(gsXIIC4);
            albumXIIC.Songs.Add(gsXIIC5);
            albumXIIC.Songs.Add(gsXIIC6);
            albumXIIC.Songs.Add(gsXIIC7);
            albumXIIC.Songs.Add(gsXIIC8);
            albumXIIC.Songs.Add(gsXIIC9);
            albumXIIC.Songs.Add(gsXIIC10);
            albumXIIC.Songs.Add(gsXIIC11);
            albumXIIC.Songs.Add(gsXIIC12);
            albumXIIC.Songs.Add(gsXIIC13);

            // 2o12 Pulse
            Album albumPulse = new Album(AudioContentManager.PulseArtwork, "Pulse", "Positively Dark",
                                            "www.entropymusic.com");
            GameSong gsPulse1 = new GameSong(Content.Load<Song>(@"Albums\Pulse\dawn_by_positively_dark"), "Dawn",
                                            "Positively Dark");
            GameSong gsPulse2 = new GameSong(Content.Load<Song>(@"Albums\Pulse\burn_by_positively_dark"), "Burn",
                                            "Positively Dark");
            GameSong gsPulse3 = new GameSong(Content.Load<Song>(@"Albums\Pulse\steal_by_positively_dark"), "Steal",
                                            "Positively Dark");
            GameSong gsPulse4 = new GameSong(Content.Load<Song>(@"Albums\Pulse\crunch_by_positively_dark"),
                                            "Crunch", "Positively Dark");
            GameSong gsPulse5 = new GameSong(Content.Load<Song>(@"Albums\Pulse\assassins_by_positively_dark"),
                                            "Assassins", "Positively Dark");
            GameSong gsPulse6 = new GameSong(Content.Load<Song>(@"Albums\Pulse\the_runner_by_positively_dark"),
                                            "The Runner", "Positively Dark");
            GameSong gsPulse7 = new GameSong(Content.Load<Song>(@"Albums\Pulse\orbit_by_positively_dark"), "Orbit",
                                            "Positively Dark");
            GameSong gsPulse8 = new GameSong(Content.Load<Song>(@"Albums\Pulse\pulse_by_positively_dark"), "Pulse",
                                            "Positively Dark");
            GameSong gsPulse9 = new GameSong(Content.Load<Song>(@"Albums\Pulse\ocean_run_remix_by_positively_dark"),
                                            "Ocean Run Remix", "Positively Dark");
            // All nine loaded songs of this album, in track order.
            albumPulse.Songs.Add(gsPulse1);
            albumPulse.Songs.Add(gsPulse2);
            albumPulse.Songs.Add(gsPulse3);
            albumPulse.Songs.Add(gsPulse4);
            albumPulse.Songs.Add(gsPulse5);
            albumPulse.Songs.Add(gsPulse6);
            albumPulse.Songs.Add(gsPulse7);
            albumPulse.Songs.Add(gsPulse8);
            albumPulse.Songs.Add(gsPulse9);

            // EP
            Album albumEp = new Album(AudioContentManager.EPArtwork, "EP", "Positively Dark",
                                            "www.entropymusic.com");
            GameSong gsEp1 = new GameSong(Content.Load<Song>(@"Albums\EP\A_different_journey"), "A Different Journey",
                                            "Positively Dark");
            GameSong gsEp2 = new GameSong(Content.Load<Song>(@"Albums\EP\The_Beach_by_Positively_Dark"), "The Beach",
                                            "Positively Dark");
            GameSong gsEp3 = new GameSong(Content.Load<Song>(@"Albums\EP\Extraction_by_Positively_Dark"), "Extraction",
                                            "Positively Dark");
            GameSong gsEp4 = new GameSong(Content.Load<Song>(@"Albums\EP\Extraction_by_Positively_Dark"), "Eternity",
                                            "Positively Dark");
            // Added out of declaration order, so this album lists gsEp4 first, then gsEp3, gsEp1
            // and gsEp2.
            albumEp.Songs.Add(gsEp4);
            albumEp.Songs.Add(gsEp3);
            albumEp.Songs.Add(gsEp1);
            albumEp.Songs.Add(gsEp2);

            // Create the Audio Manager and add the albums
            AudioManager = new AudioManager();
            // The albums go into the AudioManager just assigned through the static property, which
            // is how the static MusicTracksOn setter and the menu code reach it.
            AudioManager.Albums.Add(albumXIIC);
            AudioManager.Albums.Add(albumPulse);
            AudioManager.Albums.Add(albumEp);
            AudioManager.Albums.Add(album2o12Ep);
            // Called after all four albums are added, so it works on the complete set.
            AudioManager.SetSongData();

            // Create the playlists
            Playlist mainPlaylist = new Playlist("Main");
            // The name Main is looked up with First when leaving Galaxy Radio and in the
            // MusicTracksOn setter, so renaming it makes those lookups throw. The playlist takes
            // 21 of the 28 loaded songs, in an order unrelated to the albums. Galaxy Radio plays
            // the albums themselves.
            mainPlaylist.Songs.Add(gsXIIC10);
            mainPlaylist.Songs.Add(gsPulse7);
            mainPlaylist.Songs.Add(gsPulse4);
            mainPlaylist.Songs.Add(gsPulse6);
            mainPlaylist.Songs.Add(gsPulse2);
            mainPlaylist.Songs.Add(gsPulse1);
            mainPlaylist.Songs.Add(gsPulse3);
            mainPlaylist.Songs.Add(gsPulse8);
            mainPlaylist.Songs.Add(gsPulse9);

            mainPlaylist.Songs.Add(gsXIIC1);
            mainPlaylist.Songs.Add(gsXIIC2);
            mainPlaylist.Songs.Add(gsXIIC7);
            mainPlaylist.Songs.Add(gsXIIC8);
            mainPlaylist.Songs.Add(gsXIIC12);
            
            mainPlaylist.Songs.Add(gsEp3);
            mainPlaylist.Songs.Add(gsXIIC13);
            mainPlaylist.Songs.Add(gsEp1);
            mainPlaylist.Songs.Add(gsEp2);
            mainPlaylist.Songs.Add(gsEp4);

            mainPlaylist.Songs.Add(gs2o12Ep1);
            mainPlaylist.Songs.Add(gs2o12Ep2);
            
            // Static list, so the static MusicTracksOn setter can find and restart the Main
            // playlist.
            m_PlayLists = new List<Playlist>();
            m_PlayLists.Add(mainPlaylist);

            // Play music in main playlist
            AudioManager.Play(mainPlaylist, PlayMode.Playlist, true, true);

            // Playback of Main has already started by this point, so music is playing when the
            // menus first appear.
            ContentLoaded = true;
        }

        /// <summary>
        /// Moves both copies of the background 0.25 px left per Update, so a copy crosses its 1280
        /// px width in 5120 updates.
        /// </summary>
        private void ScrollBackground()
        {
            backgroundSprite1.Position = new Vector2(backgroundSprite1.Position.X - 0.25f, 0);
            backgroundSprite2.Position = new Vector2(backgroundSprite2.Position.X - 0.25f, 0);

            // Once a copy has fully left on the left side (X below -1280), it jumps to the right
            // edge, on by the 2560 px strip, so the two copies stay 1280 px apart with no seam.
            if (backgroundSprite1.Position.X < -1280)
                backgroundSprite1.Position = new Vector2(backgroundSprite1.Position.X + 2560, 0);
            // Example: sprite1 starts at 0 and sprite2 at 1280. After 5121 updates, sprite1 is at
            // -1280.25 and jumps to 1279.75, while sprite2 is at -0.25, still exactly 1280 px
            // apart.
            if (backgroundSprite2.Position.X < -1280)
                backgroundSprite2.Position = new Vector2(backgroundSprite2.Position.X + 2560, 0);
        }

        /// <summary>
        /// Pairs with LoginPrompt. The sign-in flag lives only while the Guide is visible, so a
        /// gamer signing in at some other time is not turned into the host by SignIn.
        /// </summary>
        private void DoGuideChecks()
        {
            if (m_StartedLogin)
            {
                if (!Guide.IsVisible)
                {
                    m_StartedLogin = false;
                }
            }
        }

        /// <summary>
        /// Steps both pulses once per Update. The direction flags are flipped by the AlphaSeed and
        /// SunSeed setters when a clamp reaches a bound. AlphaSeed runs from 60 to 255 in 65 steps
        /// of 3 and back, a 130-update cycle. SunSeed first jumps from 0 to 175, then runs from 175
        /// to 255 in 80 steps of 1 and back.
        /// </summary>
        private void IncrementAlphaSeed()
        {
            if (m_IsIncreasingAlpha)
                AlphaSeed += 3;
            else
                AlphaSeed -= 3;

            if (m_IsIncreasingSunAlpha)
                SunSeed += 1;
            else
                SunSeed -= 1;
        }

        /// <summary>
        /// Acts only in a pre-game paused by a player, or in a started game for any cause. A Guide
        /// opening during pre-game, or while the game is fading, does nothing here. When it does
        /// pause, it shows the pause menu, records whether the Guide caused it, and stops all pad
        /// vibration.
        /// </summary>
        private void BeginPause(bool userInitiated, PlayerIndex pausingPlayer)
        {
            // allow pausing during prgame as long as its userInitiated
            // or as long as its guide initiated during game play
            if (IsInGame && ActiveGame.GameState == GameState.PreGame && userInitiated || IsInGame && ActiveGame.GameState == GameState.Started)
            {
                m_IsPaused = true;
                // CheckPauseGuide ends only pauses that have this flag set. A player's pause
                // therefore survives the Guide opening and closing.
                m_PausedForGuide = !userInitiated;
                MenuList.First(m => m.Type == MenuType.Pause).IsVisible = true;
                // The first item of the first visible menu is selected; showing the menu has just
                // cleared the other items.
                SelectFirstMenuItem();
 
                // The running game stops updating while paused, so any vibration it set would
                // otherwise keep running on the pads.
                ClearVibrations();
            }
        }

        /// <summary>
        /// Also clears both turrets' charging and shield flags when a started game resumes. The
        /// release handlers in GetPlayerInput ignore input while paused, so a button let go during
        /// the pause is never passed to the game, and the flags are reset here instead.
        /// </summary>
        private void EndPause(bool userInitiated)
        {
            // A guide-initiated end leaves m_IsPaused set and the pause menu showing, so the
            // player must resume from the menu. Resuming leaves no pause screen up: the audio
            // menu and the controls page opened from the pause menu close too.
            if (userInitiated)
            {
                m_PausedForGuide = false;
                m_IsPaused = false;
                HideAllMenus();
                m_ScreenShotViewer.IsVisable = false;
            }

            if (IsInGame && ActiveGame.GameState == GameState.Started)
            {
                ActiveGame.LeftTurret.IsCharging = false;
                ActiveGame.LeftTurret.AreShieldsUp = false;

                // The right turret is reset only in multiplayer games, the only case in which this
                // code reads RightTurret.
                if (ActiveGame.IsMultiplayer)
                {
                    ActiveGame.RightTurret.IsCharging = false;
                    ActiveGame.RightTurret.AreShieldsUp = false;
                }
            }
        }

        /// <summary>
        /// Called every Update. It opens a Guide pause when the Guide appears during a game. It
        /// ends the pause when the Guide goes away, but only if the Guide caused it.
        /// PlayerIndex.One is passed as the pausing player.
        /// </summary>
        private void CheckPauseGuide()
        {
            if (!m_IsPaused)
            {
                if (Guide.IsVisible && IsInGame)
                {
                    BeginPause(false, PlayerIndex.One);
                }
            }
            else
            {
                // EndPause(false) leaves m_PausedForGuide set. This call therefore repeats every
                // Update while the Guide stays closed, until a player resumes from the pause menu.
                if (m_PausedForGuide && !Guide.IsVisible)
                    EndPause(false);
            }
        }

        /// <summary>
        /// Runs the fade as a two-phase ramp inside Draw. While IsFadingOut is set, the overlay
        /// alpha climbs 0.006 per call until it passes 1, about 167 draws ending near 1.002. The
        /// game is then put into FadingIn, and the alpha falls by 0.006 per call. When it reaches
        /// 0, the game is set to Started and IsFadingOut is armed again.
        /// </summary>
        private void DrawFade()
        {
            if (screenTransparencyCounter <= 1f && IsFadingOut)
            {
                screenTransparencyCounter += .006f;
            }
            else
            {
                // Setting FadingIn keeps Draw calling DrawFade for the falling half, because Draw
                // calls it only in the two fade states.
                ActiveGame.GameState = GameState.FadingIn;
                IsFadingOut = false;
                screenTransparencyCounter -= .006f;
                if (screenTransparencyCounter <= 0f)
                {
                    ActiveGame.GameState = GameState.Started;
                    IsFadingOut = true;
                }
            }

            // Color's float constructor clamps each channel to 0..1. The 255f values therefore act
            // as full white, and only the alpha follows the counter.
            spriteBatch.Draw(ScreenOverlaySprite.Texture, ScreenOverlaySprite.Position, new Color(255f, 255f, 255f, screenTransparencyCounter));
        }

        /// <summary>
        /// Draws the far space layer and the two scrolling copies. It then draws the nebulae, sun
        /// and planet when no game is running or the game's state is ordered before FadingIn, and
        /// only the planet otherwise. That comparison relies on the declared order of the GameState
        /// values. The logo is drawn only while the main menu is visible.
        /// </summary>
        private void DrawBackground(SpriteBatch spriteBatch, GameTime gameTime)
        {
            spriteBatch.Draw(spaceBackground.Texture, spaceBackground.Position, Color.White);
            spriteBatch.Draw(backgroundSprite1.Texture, backgroundSprite1.Position, Color.White);
            spriteBatch.Draw(backgroundSprite2.Texture, backgroundSprite2.Position, Color.White);

            if (ActiveGame == null || (ActiveGame != null && ActiveGame.GameState < GameState.FadingIn))
            {
                spriteBatch.Draw(MiscObjectContentManager.NebulaBlue, Vector2.Zero, Color.White);
                spriteBatch.Draw(MiscObjectContentManager.NebulaPink, Vector2.Zero, Color.White);
                // SunSeed pulses between 175 and 255, so the sun never drops below about 69
                // percent opacity.
                spriteBatch.Draw(MiscObjectContentManager.Sun, new Vector2(850, 25), Color.FromNonPremultiplied(255, 255, 255, SunSeed));
                spriteBatch.Draw(MiscObjectContentManager.Planet, new Vector2(-225, 450), Color.White);
            }
            else
            {                
                spriteBatch.Draw(MiscObjectContentManager.Planet, new Vector2(-225, 450), Color.White);
            }

            if (OnHomeScreen)
            {
                // The logo uses the same SunSeed pulse, so it pulses in step with the sun.
                spriteBatch.Draw(MiscObjectContentManager.MainLogo, new Vector2(320, 0), Color.FromNonPremultiplied(255, 255, 255, SunSeed));
            }            

        }

        /// <summary>
        /// Draws only the first visible menu in MenuList order and skips any later visible ones.
        /// This matches the navigation code, which also acts on the first visible menu.
        /// </summary>
        private void DrawMenus(GameTime gameTime, SpriteBatch spriteBatch)
        {
            foreach (SetupMenu menu in MenuList)
            {
                if (menu.IsVisible)
                {
                    menu.Draw(gameTime, spriteBatch, m_AlphaSeed);
                    break;
                }
            }
        }

        /// <summary>
        /// Handles one pad for one frame. A press is the button down now and up in oldState, and a
        /// release is the reverse. Several checks also fire on every held frame while an unpaused
        /// game runs, so movement and firing repeat. Directions and Start form one else-if chain,
        /// so at most one of up, down, left, right or Start is handled per call, in that priority.
        /// The other buttons are checked independently. At the end, the pad's state is stored
        /// either in its per-index field or in the Player that owns it, so the next call compares
        /// against it.
        /// </summary>
        private void GetPlayerInput(PlayerIndex playerIndex, GamePadState oldState)
        {
            GamePadState currentState = GamePad.GetState(playerIndex);

            // Looking for back button to exit the game
            if (OnHomeScreen || (m_ScreenShotViewer.IsVisable && m_ScreenShotViewer.ScreenShotSetType == ScreenShotSet.GameModesExiting))
            {
                // Handles Back on the home screen, or while the trial exit slides are up. Outside
                // trial mode, releasing Back exits. In trial mode, the first release hides the
                // menus and shows the exit slides. The next release comes from the slides and
                // exits.
                if (GamePad.GetState(playerIndex).Buttons.Back == ButtonState.Released && oldState.IsButtonDown(Buttons.Back))
                {
                    if (!m_ScreenShotViewer.IsVisable && IsTrialMode)
                    {
                        HideAllMenus();
                        m_ScreenShotViewer.IsVisable = true;
                        m_ScreenShotViewer.SetType(ScreenShotSet.GameModesExiting);
                    }
                    else
                    {
                        Exit();
                    }                    
                }                
            }

            // check if the gamepad is disconnect
            if (!currentState.IsConnected)
            {
                // A pad disconnecting mid-game pauses as if its player had paused. The pause
                // therefore lasts until someone resumes from the menu, rather than ending when the
                // pad comes back.
                if (IsInGame && !m_IsPaused && ActiveGame.GameState == GameState.Started)
                {
                    BeginPause(true, playerIndex);
                }
            }

            // Adjust menu selection
            if (currentState.IsButtonDown(Buttons.DPadUp) && !oldState.IsButtonDown(Buttons.DPadUp) ||
                currentState.IsButtonDown(Buttons.DPadUp) && IsInGame && !m_IsPaused ||
                currentState.IsButtonDown(Buttons.LeftThumbstickUp) && !oldState.IsButtonDown(Buttons.LeftThumbstickUp) ||
                currentState.IsButtonDown(Buttons.LeftThumbstickUp) && IsInGame && !m_IsPaused)
            {
                // Any alert blocks up and down. With a visible menu other than Galaxy Radio, the
                // selection moves, unless the viewer covers it. With no such menu during a game,
                // the action goes to the game. Because of the held-form conditions above, the game
                // gets it on every unpaused frame the direction is held.
                if (m_Alerts.Count == 0)
                {
                    // We have a menu showing - move up if it is not the Galaxy Radio
                    if (MenuList.Any(menu => menu.IsVisible && !(menu.Type == MenuType.GalaxyRadio)))
                    {
                        if (!m_ScreenShotViewer.IsVisable)
                        {
                            MoveMenuUp();
                        }                        
                    }
                    else if (IsInGame)
                    {
                        ActiveGame.HandleAction(playerIndex, GameAction.ReleasedUp);
                    }
                }

            }
            else if (currentState.IsButtonDown(Buttons.DPadDown) && !oldState.IsButtonDown(Buttons.DPadDown) ||
                     currentState.IsButtonDown(Buttons.DPadDown) && IsInGame && !m_IsPaused ||
                     currentState.IsButtonDown(Buttons.LeftThumbstickDown) && !oldState.IsButtonDown(Buttons.LeftThumbstickDown) ||
                     currentState.IsButtonDown(Buttons.LeftThumbstickDown) && IsInGame && !m_IsPaused)
            {
                // Mirrors the up case, using MoveMenuDown and the down action.
                if (m_Alerts.Count == 0)
                {
                    // we are not in the galaxy menu move down menu, if not move ship down
                    if (MenuList.Any(menu => menu.IsVisible && !(menu.Type == MenuType.GalaxyRadio)))
                    {
                        if (!m_ScreenShotViewer.IsVisable)
                        {
                            MoveMenuDown();
                        }                        
                    }
                    else if (IsInGame)
                    {
                        ActiveGame.HandleAction(playerIndex, GameAction.ReleasedDown);
                    }
                }
            }
            else if (currentState.IsButtonDown(Buttons.DPadLeft) && !oldState.IsButtonDown(Buttons.DPadLeft) ||
                     currentState.IsButtonDown(Buttons.LeftThumbstickLeft) && !oldState.IsButtonDown(Buttons.LeftThumbstickLeft))
            {
                // we are in galaxy menu move up otherwise move ship left
                if (MenuList.Any(menu => menu.IsVisible && menu.Type == MenuType.GalaxyRadio))
                {
                    // Left and right move through menu items only on Galaxy Radio, whose controls
                    // sit in one row. Unlike up and down, they fire only on the press edge, even
                    // during a game.
                    MoveMenuUp();
                }

                // check for media viewer
                if (!IsInGame && m_ScreenShotViewer.IsVisable)
                {
                    // Paging of the viewer happens only outside a game. In a game, this press is
                    // passed to the game instead, if it is unpaused and no alert is up.
                    m_ScreenShotViewer.MoveLeft();
                }

                if (IsInGame && !m_IsPaused)
                {
                    if (m_Alerts.Count == 0)
                    {
                        ActiveGame.HandleAction(playerIndex, GameAction.ReleasedLeft);
                    }
                }

            }
            else if (currentState.IsButtonDown(Buttons.DPadRight) && !oldState.IsButtonDown(Buttons.DPadRight) || 
                     currentState.IsButtonDown(Buttons.LeftThumbstickRight) && !oldState.IsButtonDown(Buttons.LeftThumbstickRight))
            {
                // we are in galaxy menu move down otherwise move ship right
                if (MenuList.Any(menu => menu.IsVisible && menu.Type == MenuType.GalaxyRadio))
                {
                    MoveMenuDown();
                }

                // check for media viewer
                if (!IsInGame && m_ScreenShotViewer.IsVisable)
                {
                    m_ScreenShotViewer.MoveRight();
                }

                if (IsInGame && !m_IsPaused)
                {
                    if (m_Alerts.Count == 0)
                    {
                        ActiveGame.HandleAction(playerIndex, GameAction.ReleasedRight);
                    }
                }
            }
            else if (currentState.IsButtonDown(Buttons.Start) && !oldState.IsButtonDown(Buttons.Start))
            {
                // Start does nothing outside a game.
                if (IsInGame)
                {
                    // see if we are in a tournament with a second player unset
                     if (ActiveGame.GameState == GameState.PreGame && RightPlayer == null)
                     {
                         // Applies in a pre-game still waiting for a second player. A signed-in
                         // pad other than the host's joins as RightPlayer. The host's Start
                         // toggles the pause. An unsigned pad other than the host's gets the
                         // sign-in prompt. Other pads reach this branch only in multiplayer
                         // pre-games, because Update polls them only then.
                         if (m_Alerts.Count == 0)
                         {
                             if (Gamer.SignedInGamers[playerIndex] != null)
                             {
                                 if (playerIndex != LeftPlayer.PlayerIndex)
                                 {
                                   
                                         ActiveGame.HandleAction(playerIndex, GameAction.PressedStart);

                                         // Created after HandleAction, so the game sees the Start
                                         // press before RightPlayer is set. From the next Update,
                                         // this pad is polled through RightPlayer.
                                         RightPlayer = new Player(playerIndex);
                           
                                 }                             
                                 else
                                 {
                                     // Pause the game
                                     if (m_IsPaused)
                                         EndPause(true);
                                     else
                                         BeginPause(true, playerIndex);
                                 }
                             }
                             else
                             {
                                 if (playerIndex != LeftPlayer.PlayerIndex)
                                     LoginPrompt(playerIndex);
                             }
                         }
                     }
                     else
                     {
                         // In every other game state, Start toggles the pause for any polled pad
                         // unless an alert is up. The game's vibration events are cleared before
                         // pausing.
                         if (m_Alerts.Count == 0)
                         {
                             // Pause the game
                             if (m_IsPaused)
                                 EndPause(true);
                             else
                             {
                                 ActiveGame.VibrationManager.ClearEvents();
                                 BeginPause(true, playerIndex);
                             }
                         }
                     }
                }
            } 

            // Check for audio controls
            if (currentState.IsButtonUp(Buttons.RightThumbstickLeft) && oldState.IsButtonDown(Buttons.RightThumbstickLeft))
            {
                // Right-stick flicks left and right skip tracks on release, in menus and in game
                // alike, but only while music tracks are on.
                if (MusicTracksOn)
                    AudioManager.SkipBack();
            }

            if (currentState.IsButtonUp(Buttons.RightThumbstickRight) && oldState.IsButtonDown(Buttons.RightThumbstickRight))
            {
                if (MusicTracksOn)
                    AudioManager.SkipForward();
            }

            // A is handled twice. This release check sends FiringBullet when A is let go in a
            // started, unpaused game. The block below handles presses and holds.
            if (currentState.IsButtonUp(Buttons.A) && IsInGame && ActiveGame.GameState == GameState.Started)
            {
                if (oldState.IsButtonDown(Buttons.A))
                {
                    if (!m_IsPaused)
                    {
                        ActiveGame.HandleAction(playerIndex, GameAction.FiringBullet);
                    }
                }
            }

            // Fires on the press edge. In a started, unpaused game it also fires on every frame A
            // is held, which sends HoldingA each such frame.
            if (currentState.IsButtonDown(Buttons.A) && !oldState.IsButtonDown(Buttons.A) || 
                currentState.IsButtonDown(Buttons.A) && IsInGame && ActiveGame.GameState == GameState.Started && !m_IsPaused)
            {
                // start the game if we are in game select for a new fighter
                if (m_NeedsSignIn)
                {
                    // During sign-in, a pad with no signed-in gamer gets the sign-in prompt, and
                    // otherwise becomes LeftPlayer. LeftPlayer is set before the flag is cleared.
                    // Because the check below reads the flag again, the same press then goes on
                    // into the menu handling in this call.
                    SignedInGamer gamer = Gamer.SignedInGamers[playerIndex];

                    // check for attempting to enter with an invalid gamer tag
                    if (gamer == null)
                    {                        
                        LoginPrompt(playerIndex);
                    }
                    else
                    {
                        LeftPlayer = new Player(playerIndex);
                        NeedsSignIn = false;
                    }
                }

                if (!m_NeedsSignIn)
                {
                    // With a visible menu and no alert, A navigates forward. Otherwise: an alert
                    // outside a game is a purchase prompt; the trial exit slides lead to the
                    // marketplace or a refusal; in a game, the action depends on the game's state.
                    if (MenuList.Any(m => m.IsVisible) && 
                        m_Alerts.Count == 0)
                    {
                        if (!m_ScreenShotViewer.IsVisable)
                        {
                            NavigateMenu(MenuMoveDirection.Forward);
                        }
                    }
                    else if (!IsInGame && m_Alerts.Count > 0)
                    {
                        // Sign-out and tournament-end alerts ignore A and are closed with B. Any
                        // other alert outside a game is treated as a purchase prompt.
                        if (m_Alerts[0].Type != AlertType.SignOutDetected && m_Alerts[0].Type != AlertType.TournamentEnd)
                        {
                            if (IsTrialMode && CanPlayerBuyGame(playerIndex))
                            {
                                Guide.ShowMarketplace(playerIndex);
                                // Restores the screen behind the alert first. ExitActiveAlert
                                // reads m_Alerts, so the list is cleared only afterwards.
                                ExitActiveAlert();
                                m_Alerts.Clear();
                            }
                            else
                            {
                                m_Alerts.Clear();
                                m_Alerts.Add(new AlertDialog(AlertSize.Small, AlertType.PurchaseDenied));
                            }
                        }
                    }
                    else if (!IsInGame && m_ScreenShotViewer.IsVisable && m_ScreenShotViewer.ScreenShotSetType == ScreenShotSet.GameModesExiting)
                    {
                        // Pressing A on the trial exit slides closes them. Then either the
                        // marketplace opens with the main menu restored and its first item
                        // selected, or a PurchaseDenied alert is shown.
                        m_ScreenShotViewer.IsVisable = false;
                        m_ScreenShotViewer.Clear();

                        if (IsTrialMode && CanPlayerBuyGame(playerIndex))
                        {
                            Guide.ShowMarketplace(playerIndex);
                            HideAllMenus();
                            MenuList.First(m => m.Type == MenuType.Main).IsVisible = true;
                            SelectFirstMenuItem();
                        }
                        else
                        {
                            m_Alerts.Clear();
                            m_Alerts.Add(new AlertDialog(AlertSize.Small, AlertType.PurchaseDenied));
                        }
                    }
                    else if (IsInGame)
                    {
                        if (ActiveGame.GameState == GameState.Started)
                        {
                            ActiveGame.HandleAction(playerIndex, GameAction.HoldingA);
                        }
                        else if (ActiveGame.GameState == GameState.PreGame)
                        {
                            // In pre-game, A with no alert up confirms the fighter choice. In
                            // trial mode, a player whose selected fighter is not a trial fighter
                            // gets a TurretLocked alert instead. In a multiplayer pre-game, the
                            // host is checked against the left selection and any other pad against
                            // the right one.
                            if (m_Alerts.Count == 0)
                            {
                                // check if we have the full version if so go to menu screen otherwise ask to purchase
                                if (IsTrialMode)
                                {
                                    if (ActiveGame.IsMultiplayer)
                                    {
                                        bool tryPurchase = false;

                                        if (ActiveGame.LeftPlayerIndex == playerIndex)
                                        {
                                            // PreGameMenu must be a SplitFighterSelectionMenu
                                            // here. The as cast would give null otherwise, and the
                                            // property access would throw.
                                            if (!((ActiveGame.PreGameMenu as SplitFighterSelectionMenu).SelectedTurretLeft.IsTrialFighter))
                                            {
                                                tryPurchase = true;
                                            }
                                        }
                                        else
                                        {
                                            if (!((ActiveGame.PreGameMenu as SplitFighterSelectionMenu).SelectedTurretRight.IsTrialFighter))
                                            {
                                                tryPurchase = true;
                                            }
                                        }

                                        if (tryPurchase)
                                        {
                                            m_Alerts.Add(new AlertDialog(AlertSize.Small, AlertType.TurretLocked));
                                        }
                                        else
                                        {
                                            ActiveGame.HandleAction(playerIndex, GameAction.FiringBullet);
                                        }
                                    }
                                    else
                                    {
                                        // Single-player: only the host's selection is checked, and
                                        // PreGameMenu must be a FighterSelectionMenu.
                                        bool tryPurchase = false;

                                        if (ActiveGame.LeftPlayerIndex == playerIndex)
                                        {
                                            if (!((ActiveGame.PreGameMenu as FighterSelectionMenu).SelectedTurret.IsTrialFighter))
                                            {
                                                tryPurchase = true;
                                            }
                                        }

                                        if (tryPurchase)
                                        {
                                            m_Alerts.Add(new AlertDialog(AlertSize.Small, AlertType.TurretLocked));
                                        }
                                        else
                                        {
                                            ActiveGame.HandleAction(playerIndex, GameAction.FiringBullet);
                                        }
                                    }
                                }
                                else
                                {
                                    ActiveGame.HandleAction(playerIndex, GameAction.FiringBullet);
                                }
                            }
                            else
                            {
                                // With an alert open during pre-game, such as TurretLocked, A
                                // becomes a purchase attempt. The marketplace opens if the gamer
                                // may buy; otherwise the alert is replaced by PurchaseDenied.
                                if (IsTrialMode && CanPlayerBuyGame(playerIndex))
                                {
                                    Guide.ShowMarketplace(playerIndex);
                                    m_Alerts.Clear();
                                }
                                else
                                {
                                    m_Alerts.Clear();
                                    m_Alerts.Add(new AlertDialog(AlertSize.Small, AlertType.PurchaseDenied));
                                }
                            }                           
                        }
                        else if (ActiveGame.GameState == GameState.PostGame)
                        {
                            // After a game, A returns to the main menu for any game whose type is
                            // not exactly Tournament.
                            if (ActiveGame.GetType() != typeof(Tournament))
                            {
                                ExitActiveGame();
                            }
                            else
                            {
                                Tournament tourney = ActiveGame as Tournament;

                                // Example with 5 levels: a win at CurrentLevelNumber 4 gives 5 >=
                                // 5 and advances. A win at 5 gives 5 >= 6, which is false, and
                                // ends the tournament with a TournamentEnd alert. A loss at any
                                // level restarts that level.
                                if (tourney.Levels.Count >= tourney.CurrentLevelNumber + 1 && tourney.DidWinLastRound)
                                {
                                    ActiveGame.IncrementLevel();
                                }
                                else if (!tourney.DidWinLastRound)
                                {
                                    ActiveGame.RestartLevel();
                                }
                                else
                                {
                                    // Menus are hidden after ExitActiveGame has shown the main
                                    // menu, so the TournamentEnd alert is shown alone until B
                                    // closes it. ExitActiveAlert then shows the main menu again.
                                    ExitActiveGame();
                                    HideAllMenus();

                                    m_Alerts.Clear();
                                    m_Alerts.Add(new AlertDialog(AlertSize.Large, AlertType.TournamentEnd));
                                }


                            }
                        }
                    }
                }
            }

            // No longer firing left bumper
            if (currentState.IsButtonUp(Buttons.LeftShoulder) && IsInGame && ActiveGame.GameState == GameState.Started && oldState.IsButtonDown(Buttons.LeftShoulder))
            {
                // Bumper, trigger and X releases are sent only for a started, unpaused game. A
                // release that happens during a pause is never delivered later.
                if (!m_IsPaused)
                {
                    ActiveGame.HandleAction(playerIndex, GameAction.ReleasedLeftBumper);
                }
            }
                                    
            // No longer holding right bumper
            if (currentState.IsButtonUp(Buttons.RightShoulder) && IsInGame && ActiveGame.GameState == GameState.Started && oldState.IsButtonDown(Buttons.RightShoulder))
            {
                if (!m_IsPaused)
                {
                    ActiveGame.HandleAction(playerIndex, GameAction.ReleasedRightBumper);
                }
            }

            // user no longer pressing x
            if (currentState.IsButtonUp(Buttons.X) && IsInGame && !m_IsPaused && ActiveGame.GameState == GameState.Started && oldState.IsButtonDown(Buttons.X))
            {
                ActiveGame.HandleAction(playerIndex, GameAction.ReleasedAltWeapon);
            }

            // user begins firing alt weapon
            if (currentState.IsButtonDown(Buttons.X) && !oldState.IsButtonDown(Buttons.X) || 
                currentState.IsButtonDown(Buttons.X) && IsInGame && ActiveGame.GameState == GameState.Started)
            {

                // This block also fires on a press edge outside a game, hence the null check. In a
                // started, unpaused game, UsingRapidFireWeapon is sent on the press and on every
                // held frame.
                if (ActiveGame != null)
                {
                    if (ActiveGame.GameState == GameState.Started && !m_IsPaused)
                    {
                        ActiveGame.HandleAction(playerIndex, GameAction.UsingRapidFireWeapon);
                    }
                }
            }

            // Leave game only if we are not still in the menu and its not a galaxy radio menu
            if (currentState.IsButtonDown(Buttons.B) && !oldState.IsButtonDown(Buttons.B) || 
                currentState.IsButtonDown(Buttons.B) && IsInGame && ActiveGame.GameState == GameState.Started && !m_IsPaused)
            {
                // B is handled in this order of priority: step back in a visible menu outside a
                // game; close an alert; close the screenshot viewer; pass B to an unpaused game,
                // or close its alert; or step back within the pause menus.
                if (!IsInGame && MenuList.Any(m => m.IsVisible))
                {
                   NavigateMenu(MenuMoveDirection.Back);
                }
                else if (!IsInGame && m_Alerts.Count > 0)
                {                     
                    ExitActiveAlert();
                    m_Alerts.Clear(); 
                }
                else if (!IsInGame && m_ScreenShotViewer.IsVisable)
                {
                    m_ScreenShotViewer.IsVisable = false;

                    // Help pages return to Settings & Help. The trial exit slides and the credits
                    // return to the main menu.
                    if (m_ScreenShotViewer.ScreenShotSetType != ScreenShotSet.GameModesExiting &&
                        m_ScreenShotViewer.ScreenShotSetType != ScreenShotSet.Credits)
                    {
                        MenuList.First(m => m.Type == MenuType.Help).IsVisible = true;
                        SelectFirstMenuItem();
                    }
                    else
                    {
                        MenuList.First(m => m.Type == MenuType.Main).IsVisible = true;
                        SelectFirstMenuItem();
                    }
                }
                else if (IsInGame && !m_IsPaused)
                {
                    // In a game, an alert takes B first, so ReleasedB reaches the game only when
                    // no alert is up. Like A, it is sent on every frame B is held in a started,
                    // unpaused game.
                    if (m_Alerts.Count > 0)
                    {
                        ExitActiveAlert();
                        m_Alerts.Clear();                        
                    }
                    else
                    {
                        ActiveGame.HandleAction(playerIndex, GameAction.ReleasedB);
                    }
                }
                else if (m_IsPaused)
                {
                    // While paused, B steps back through the pause menus. If the Controls page is
                    // up, B closes it first, uncovering the pause menu kept visible under it.
                    if (!m_ScreenShotViewer.IsVisable)
                    {
                        NavigateMenu(MenuMoveDirection.Back);
                    }
                    else if (m_ScreenShotViewer.IsVisable && m_ScreenShotViewer.ScreenShotSetType == ScreenShotSet.Controls)
                    {
                        m_ScreenShotViewer.IsVisable = false;
                        m_ScreenShotViewer.Clear();
                    }
                   
                }
            }

            // if right trigger is down, increase speed
            if (currentState.IsButtonDown(Buttons.RightTrigger) && IsInGame && ActiveGame.GameState == GameState.Started && oldState.IsButtonDown(Buttons.RightTrigger))
            {
                // The outer check needs the trigger down now and in oldState, so
                // HoldingRightTrigger starts on the second frame of a hold and then repeats every
                // frame.
                if (IsInGame && !m_IsPaused)
                {
                    ActiveGame.HandleAction(playerIndex, GameAction.HoldingRightTrigger);
                }
            }
            else
            {
                // Releasing the trigger in a started, unpaused game sends ReleasedRightTrigger
                // once.
                if (currentState.IsButtonUp(Buttons.RightTrigger) && IsInGame && ActiveGame.GameState == GameState.Started && oldState.IsButtonDown(Buttons.RightTrigger))
                {
                    if (IsInGame && !m_IsPaused)
                    {
                        ActiveGame.HandleAction(playerIndex, GameAction.ReleasedRightTrigger);
                    }
                }
            }

            // See if we need to keep track of the old state: before sign-in, and for spare pads
            // polled in pre-game, the per-index fields hold it.
            if (m_NeedsSignIn || (playerIndex != LeftPlayer.PlayerIndex && (RightPlayer == null || playerIndex != RightPlayer.PlayerIndex)))
            {
                // A spare pad keeps its previous state in the field for its index, which Update
                // passes back in on the next call. Pads bound to a Player refresh it through
                // UpdateGamePadState instead. The two branches split the cases, so each pad's
                // history is kept in one place.
                if (playerIndex == PlayerIndex.One)
                    m_OldGamePadStateOne = GamePad.GetState(PlayerIndex.One);

                if (playerIndex == PlayerIndex.Two)
                    m_OldGamePadStateTwo = GamePad.GetState(PlayerIndex.Two);

                if (playerIndex == PlayerIndex.Three)
                    m_OldGamePadStateThree = GamePad.GetState(PlayerIndex.Three);

                if (playerIndex == PlayerIndex.Four)
                    m_OldGamePadStateFour = GamePad.GetState(PlayerIndex.Four);
            }
            else
            {
                // LeftPlayer is non-null here, because this branch is reached only when
                // m_NeedsSignIn is false.
                if (playerIndex == LeftPlayer.PlayerIndex)
                {
                    LeftPlayer.UpdateGamePadState();
                }

                if (RightPlayer != null)
                {
                    if (playerIndex == RightPlayer.PlayerIndex)
                        RightPlayer.UpdateGamePadState();
                }
            }
        }

        /// <summary>
        /// Restores the screen an alert covered, by alert type. Radio-locked, sign-out and
        /// tournament-end alerts return to the main menu. PurchaseDenied leaves the game through
        /// ExitActiveGame, which also shows the main menu. The two game-mode-locked alerts return
        /// to their mode menus. TurretLocked and other types restore nothing. It only reads
        /// m_Alerts; callers clear the list afterwards, since clearing it inside this foreach would
        /// throw.
        /// </summary>
        private void ExitActiveAlert()
        {
            foreach (AlertDialog m in m_Alerts)
            {
                if (m.Type == AlertType.GalaxyRadioLocked ||
                                m.Type == AlertType.SignOutDetected ||
                                m.Type == AlertType.TournamentEnd ||
                                m.Type == AlertType.PurchaseDenied)
                {
                    // back for a signedout should go back to main menu
                    if (m.Type == AlertType.PurchaseDenied)
                    {
                        ExitActiveGame();
                    }
                    else
                    {
                        MenuList.First(menu => menu.Type == MenuType.Main).IsVisible = true;
                        SelectFirstMenuItem();
                    }
                }
                else if (m.Type == AlertType.SinglePlayerGameModeLocked)
                {
                    MenuList.First(menu => menu.Type == MenuType.SinglePlayer).IsVisible = true;
                    SelectFirstMenuItem();
                }
                else if (m.Type == AlertType.MultiplayerGameModeLocked)
                {
                    MenuList.First(menu => menu.Type == MenuType.MultiPlayer).IsVisible = true;
                    SelectFirstMenuItem();
                }
            }
        }

        /// <summary>
        /// Acts on the first visible menu and its first selected item. It switches on the menu type
        /// and, for most menus, on the selected item's text, so the labels built in CreateMenus
        /// must match these strings exactly. It first closes the screenshot viewer and clears
        /// alerts. It hides every menu before leaving a menu whose IsInteractive is false. Back on
        /// the main menu does nothing. Afterwards, the first item of the new visible menu is
        /// selected unless both the old and the new menu are interactive.
        /// </summary>
        private void NavigateMenu(MenuMoveDirection moveDirection)
        {
            // get the active menu
            SetupMenu activeSetupMenu = null;
            MenuItem menuItem = null;

            // First throws when no menu is visible. The A path and the out-of-game B path test
            // MenuList.Any before calling this method.
            activeSetupMenu = MenuList.First(m => m.IsVisible);
            m_ScreenShotViewer.IsVisable = false;
            m_ScreenShotViewer.Clear();
            m_Alerts.Clear();
            

            if (activeSetupMenu != null)
            {
                // find the selected menu item
                menuItem = activeSetupMenu.ItemList.First(i => i.IsSelected);

                // backwards or main menu
                if (moveDirection != MenuMoveDirection.Back || (moveDirection == MenuMoveDirection.Back && activeSetupMenu.Type != MenuType.Main))
                {
                    // if the menu is not interactive, turn off all menus for the move to the next menu
                    if (!activeSetupMenu.IsInteractive)
                    {
                        // Without this, the previous menu would stay visible. If it comes earlier
                        // in MenuList, it would keep being drawn and navigated instead of the new
                        // one.
                        HideAllMenus();
                    }

                    AudioMenuItem audioItem;
                    MenuItem audioSelectToggle;

                    switch (activeSetupMenu.Type)
                    {
                        // MAIN
                        case MenuType.Main:

                            if (moveDirection == MenuMoveDirection.Forward)
                            {
                                // Matched against the labels built in CreateMenus. The last item
                                // matches as Unlock Full Game or, after Update has renamed it, as
                                // Credits.
                                if (menuItem.Text == "Single Player")
                                {
                                    MenuList.First(m => m.Type == MenuType.SinglePlayer).IsVisible = true;
                                }
                                else if (menuItem.Text == "Multiplayer")
                                {
                                    MenuList.First(m => m.Type == MenuType.MultiPlayer).IsVisible = true;
                                }
                                else if (menuItem.Text == "Settings & Help")
                                {
                                    MenuList.First(m => m.Type == MenuType.Help).IsVisible = true;
                                }
                                else if (menuItem.Text == "Galaxy Radio")
                                {
                                    if (!IsTrialMode)
                                    {
                                        MenuList.First(m => m.Type == MenuType.GalaxyRadio).IsVisible = true;
                                        // Icons are reset and shuffle is turned off before all
                                        // albums play in order, so each opening of the radio
                                        // starts in sequential play.
                                        MenuList.First(m => m.Type == MenuType.GalaxyRadio).ItemList.ForEach(m => (m as AudioMenuItem).ResetIcon());
                                        AudioManager.IsShuffle = false;
                                        AudioManager.Play(PlayMode.AllAlbums, false);                                        
                                    }
                                    else
                                    {
                                        m_Alerts.Add(new AlertDialog(AlertSize.Large, AlertType.GalaxyRadioLocked));
                                    }
                                }
                                else if (menuItem.Text == "Unlock Full Game")
                                {
                                    // The purchase uses the host's pad, whichever pad pressed A.
                                    // The main menu is shown again in case HideAllMenus ran above.
                                    if (IsTrialMode && CanPlayerBuyGame(LeftPlayer.PlayerIndex))
                                    {
                                        Guide.ShowMarketplace(LeftPlayer.PlayerIndex);
                                    }
                                    else
                                    {
                                        m_Alerts.Clear();
                                        m_Alerts.Add(new AlertDialog(AlertSize.Small, AlertType.PurchaseDenied));
                                    }

                                    MenuList.First(m => m.Type == MenuType.Main).IsVisible = true;
                                }
                                else if (menuItem.Text == "Credits")
                                {
                                    m_ScreenShotViewer.IsVisable = true;
                                    m_ScreenShotViewer.SetType(ScreenShotSet.Credits);
                                }
                            }
                            break;

                        // RADIO
                        case MenuType.GalaxyRadio:
                            // Leaving the radio hides it and stops its playback. If music tracks
                            // are on, it restarts the playlist named Main.
                            if (moveDirection == MenuMoveDirection.Back)
                            {
                                HideAllMenus();
                                MenuList.First(m => m.Type == MenuType.Main).IsVisible = true;
                                AudioManager.StopMusic(true);
                                if (MusicTracksOn)
                                {
                                    AudioManager.Play(m_PlayLists.First(p => p.Name == "Main"), PlayMode.Playlist, true, false);
                                }
                            }
                            else
                            {
                                // Forward on the radio acts on the selected control. Play/pause
                                // and shuffle flip their own item's control state. The two skips
                                // reset the play/pause item's icon.
                                audioItem = (AudioMenuItem)MenuList.First(m => m.Type == MenuType.GalaxyRadio).ItemList.First(i => i.IsSelected);
                                if (menuItem.ControlType == ControlType.PlayPause)
                                {
                                    audioItem.InvertControl();
                                    AudioManager.TogglePlay();
                                }
                                else if (menuItem.ControlType == ControlType.Reverse)
                                {
                                    AudioManager.SkipBack();
                                    audioSelectToggle = (AudioMenuItem)MenuList.First(m => m.Type == MenuType.GalaxyRadio).ItemList.First(i => i.ControlType == ControlType.PlayPause);
                                    (audioSelectToggle as AudioMenuItem).ResetIcon();
                                }
                                else if (menuItem.ControlType == ControlType.Forward)
                                {
                                    AudioManager.SkipForward();
                                    audioSelectToggle = (AudioMenuItem)MenuList.First(m => m.Type == MenuType.GalaxyRadio).ItemList.First(i => i.ControlType == ControlType.PlayPause);
                                    (audioSelectToggle as AudioMenuItem).ResetIcon();
                                }
                                else if (menuItem.ControlType == ControlType.ShuffleSequential)
                                {
                                    audioItem.InvertControl();
                                    AudioManager.ToggleShuffle();
                                }
                            }
                            break;


                        // SINGLE PLAYER
                        case MenuType.SinglePlayer:
                            if (moveDirection == MenuMoveDirection.Back)
                            {
                                MenuList.First(m => m.Type == MenuType.Main).IsVisible = true;
                            }
                            else
                            {
                                // Each new game is given the host's index, PlayerIndex.Four and
                                // its own set of the shared particle systems. In trial mode,
                                // Tournament, Titan Skirmish and Team Defense show a locked alert
                                // instead of starting.
                                if (menuItem.Text == "Tournament")
                                {
                                    if (!IsTrialMode)
                                    {
                                        // Assigning through the ActiveGame setter zeroes the fade
                                        // counter, so the new game's fade starts from 0.
                                        ActiveGame = new Tournament(Content, LeftPlayer.PlayerIndex, PlayerIndex.Four);
                                        ActiveGame.ParticleSystems.Add(m_EnergyExplosionParticleSystem);
                                        ActiveGame.ParticleSystems.Add(m_EnergyExplosionLargeParticleSystem);
                                    }
                                    else
                                    {
                                        m_Alerts.Add(new AlertDialog(AlertSize.Small, AlertType.SinglePlayerGameModeLocked));
                                    }
                                }
                                else if (menuItem.Text == "Meteor Defense")
                                {
                                    ActiveGame = new MeteorDefense(Content, LeftPlayer.PlayerIndex, PlayerIndex.Four);

                                    ActiveGame.ParticleSystems.Add(m_AsteroidExplosionParticleSystem);
                                    ActiveGame.ParticleSystems.Add(m_AsteroidDamageParticleSystem);
                                    ActiveGame.ParticleSystems.Add(m_AsteroidExplosionLargeParticleSystem);
                                    ActiveGame.ParticleSystems.Add(m_EnergyExplosionParticleSystem);
                                    ActiveGame.ParticleSystems.Add(m_EnergyExplosionLargeParticleSystem);
                                    ActiveGame.ParticleSystems.Add(m_PowerupParticleSystem);
                                    ActiveGame.ParticleSystems.Add(m_ExplosionParticleSystem);
                                }
                                else if (menuItem.Text == "Quick Match")
                                {
                                    ActiveGame = new QuickMatch(Content, LeftPlayer.PlayerIndex, PlayerIndex.Four);
                                    ActiveGame.ParticleSystems.Add(m_EnergyExplosionParticleSystem);
                                    ActiveGame.ParticleSystems.Add(m_EnergyExplosionLargeParticleSystem);
                                }
                            }
                            break;

                        // MULTIPLAYER
                        case MenuType.MultiPlayer:
                            if (moveDirection == MenuMoveDirection.Back)
                            {
                                MenuList.First(m => m.Type == MenuType.Main).IsVisible = true;
                            }
                            else
                            {
                                // Multiplayer games also start with just the host's index. The
                                // second player joins later by pressing Start during pre-game.
                                if (menuItem.Text == "Skirmish")
                                {
                                    ActiveGame = new Skirmish(Content, LeftPlayer.PlayerIndex, PlayerIndex.Four);
                                    ActiveGame.ParticleSystems.Add(m_EnergyExplosionParticleSystem);
                                    ActiveGame.ParticleSystems.Add(m_EnergyExplosionLargeParticleSystem);
                                }
                                else if (menuItem.Text == "Titan Skirmish")
                                {
                                    if (!IsTrialMode)
                                    {
                                        ActiveGame = new TitanSkirmish(Content, LeftPlayer.PlayerIndex, PlayerIndex.Four);
                                        ActiveGame.ParticleSystems.Add(m_EnergyExplosionParticleSystem);
                                        ActiveGame.ParticleSystems.Add(m_EnergyExplosionLargeParticleSystem);
                                        ActiveGame.ParticleSystems.Add(m_PowerupParticleSystem);
                                    }
                                    else
                                    {
                                        m_Alerts.Add(new AlertDialog(AlertSize.Small, AlertType.MultiplayerGameModeLocked));    
                                    }
                                }
                                else if (menuItem.Text == "Team Defense")
                                {
                                    if (!IsTrialMode)
                                    {
                                        ActiveGame = new TeamDefense(Content, LeftPlayer.PlayerIndex, PlayerIndex.Four);
                                        ActiveGame.ParticleSystems.Add(m_AsteroidExplosionParticleSystem);
                                        ActiveGame.ParticleSystems.Add(m_AsteroidDamageParticleSystem);
                                        ActiveGame.ParticleSystems.Add(m_AsteroidExplosionLargeParticleSystem);
                                        ActiveGame.ParticleSystems.Add(m_EnergyExplosionParticleSystem);
                                        ActiveGame.ParticleSystems.Add(m_EnergyExplosionLargeParticleSystem);
                                        ActiveGame.ParticleSystems.Add(m_PowerupParticleSystem);
                                        ActiveGame.ParticleSystems.Add(m_ExplosionParticleSystem);
                                    }
                                    else
                                    {
                                        m_Alerts.Add(new AlertDialog(AlertSize.Large, AlertType.MultiplayerGameModeLocked));
                                    }
                                }                                
                            }
                            break;

                        // SETTINGS & HELP
                        case MenuType.Help:
                            if (moveDirection == MenuMoveDirection.Back)
                            {
                                MenuList.First(m => m.Type == MenuType.Main).IsVisible = true;
                            }
                            else
                            {
                                // Help items open the screenshot viewer on one page set. Audio
                                // Options opens the audio menu instead.
                                if (menuItem.Text == "Game Controls")
                                {
                                    m_ScreenShotViewer.IsVisable = true;
                                    m_ScreenShotViewer.SetType(ScreenShotSet.Controls);
                                }
                                else if (menuItem.Text == "Game Modes")
                                {
                                    m_ScreenShotViewer.IsVisable = true;
                                    m_ScreenShotViewer.SetType(ScreenShotSet.GameModes);
                                }
                                else if (menuItem.Text == "Fighter Specs")
                                {
                                    m_ScreenShotViewer.IsVisable = true;
                                    m_ScreenShotViewer.SetType(ScreenShotSet.Fighters);
                                }
                                else if (menuItem.Text == "Powerups & Tips")
                                {
                                    m_ScreenShotViewer.IsVisable = true;
                                    m_ScreenShotViewer.SetType(ScreenShotSet.PowerUpsTips);
                                }
                                else if (menuItem.Text == "Audio Options")
                                {
                                    MenuList.First(m => m.Type == MenuType.Audio).IsVisible = true;
                                }
                            }
                            break;

                        case MenuType.Audio:
                            // Back from the audio menu returns to where it was opened from:
                            // Settings & Help when no game exists, or the pause menu during a
                            // game.
                            if (moveDirection == MenuMoveDirection.Back)
                            {
                                if (ActiveGame == null)
                                {
                                    MenuList.First(m => m.Type == MenuType.Help).IsVisible = true;
                                }
                                else
                                {
                                    HideAllMenus();
                                    MenuList.First(m => m.Type == MenuType.Pause).IsVisible = true;
                                }
                            }
                            else
                            {
                               // Forward toggles the selected setting. Turning music on has no
                               // effect while the game lacks media player control, because the
                               // MusicTracksOn setter only stores true then.
                               MenuItem audioToggle = MenuList.First(m => m.Type == MenuType.Audio).ItemList.First(i => i.IsSelected);
                                if (audioToggle.ControlType == ControlType.MusicTracks)
                                {
                                    if (MusicTracksOn)
                                    {
                                        MusicTracksOn = false;                                        
                                    }
                                    else
                                    {
                                        MusicTracksOn = true;
                                    }
                                }
                                else if (audioToggle.ControlType == ControlType.SoundFX)
                                {
                                    if (SoundFXOn)
                                    {
                                        SoundFXOn = false;
                                    }
                                    else
                                    {
                                        SoundFXOn = true;
                                    }
                                }
                            }
                            break;

                        // PAUSE
                        case MenuType.Pause:
                            // On the pause menu, Forward resumes, leaves the game, opens audio
                            // options or shows the controls page. Back resumes.
                            if (moveDirection == MenuMoveDirection.Forward)
                            {
                                if (menuItem.Text == "Return to Game")
                                {
                                    EndPause(true);
                                }
                                else if (menuItem.Text == "Leave Game")
                                {
                                    // EndPause runs first, so the pause state is cleared and all
                                    // menus are hidden before the main menu is shown and the game
                                    // is dropped.
                                    EndPause(true);
                                    ActiveGame = Game.None;
                                    MenuList.First(m => m.Type == MenuType.Main).IsVisible = true;
                                    RightPlayer = null;
                                    ActiveGame = Game.None;
                                }
                                else if (menuItem.Text == "Audio Options")
                                {
                                    MenuList.First(m => m.Type == MenuType.Audio).IsVisible = true;
                                    if (IsInGame)
                                    {
                                        // The backdrop flag is set only when the audio menu is
                                        // opened from a running game.
                                        MenuList.First(m => m.Type == MenuType.Audio).ShowBackdrop = true;
                                    }
                                }
                                else if (menuItem.Text == "Controls")
                                {                                   
                                    m_ScreenShotViewer.IsVisable = true;
                                    m_ScreenShotViewer.SetType(ScreenShotSet.Controls);
                                    // Keeps the pause menu visible under the Controls page in case
                                    // HideAllMenus ran above. B then closes the page back to it.
                                    MenuList.First(m => m.Type == MenuType.Pause).IsVisible = true;
                                    SelectFirstMenuItem();
                                }
                            }
                            else
                            {
                                EndPause(true);
                            }
                            break;
                    }

                    // FirstOrDefault, because the switch can leave no menu visible, for example
                    // when a game was started or a viewer page opened after the menus were hidden.
                    SetupMenu activeMenu = MenuList.FirstOrDefault(m => m.IsVisible);

                    if (activeMenu != null)
                    {
                        // The condition reduces to "reselect unless both menus are interactive",
                        // so acting on items within an interactive menu keeps the current
                        // selection.
                        if (!activeMenu.IsInteractive || (activeMenu.IsInteractive && !activeSetupMenu.IsInteractive))
                        {
                            SelectFirstMenuItem();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only sets the first item's flag on the first visible menu, leaving the other items'
        /// flags as they are. MoveMenuUp and MoveMenuDown move from the first selected item they
        /// meet.
        /// </summary>
        private void SelectFirstMenuItem()
        {
            // select the first menu item
            if (MenuList.Any(m => m.IsVisible))
            {
                MenuList.First(m => m.IsVisible).ItemList.First().IsSelected = true;
            }
        }

        /// <summary>
        /// Hides menus only. The screenshot viewer and the alerts are separate and are closed by
        /// their own code.
        /// </summary>
        private void HideAllMenus()
        {
            MenuList.ForEach(m => m.IsVisible = false);
        }

        /// <summary>
        /// Builds every menu once, with fixed layouts. Each menu sits at (447, 180) except the
        /// radio at (320, 120). Item borders are placed from the main menu's position, in 80 px
        /// rows at Y offsets 12, 92, 172, 252 and 332. The order of ItemList.Add, not of
        /// declaration, sets the up and down order. It also creates the screenshot viewer, and sets
        /// DidCreateMenus last so Draw shows menus only once all of them exist.
        /// </summary>
        private void CreateMenus(ContentManager content)
        {
            SetupMenu mainMenu = new SetupMenu(new Vector2(447, 180), MenuContentManager.MenuLarge, MenuContentManager.MenuLargeGlow, string.Empty);
            mainMenu.Type = MenuType.Main;
            mainMenu.IsVisible = true;
            MenuItem singlePlayerItem = new MenuItem("Single Player", ButtonType.Standard, ControlType.None);
            singlePlayerItem.IsSelected = true;
            // Example: with the main menu at (447, 180), this border lands at (458, 192) and the
            // next one at (458, 272).
            singlePlayerItem.BorderPosition = new Vector2(mainMenu.Position.X + 11, mainMenu.Position.Y + 12);
            MenuItem multiplayerItem = new MenuItem("Multiplayer", ButtonType.Standard, ControlType.None);
            multiplayerItem.IsSelected = false;
            multiplayerItem.BorderPosition = new Vector2(mainMenu.Position.X + 11, mainMenu.Position.Y + 92);
            MenuItem galaxyRadioItem = new MenuItem("Galaxy Radio", ButtonType.Standard, ControlType.None);
            galaxyRadioItem.IsSelected = false;
            galaxyRadioItem.BorderPosition = new Vector2(mainMenu.Position.X + 11, mainMenu.Position.Y + 172);
            MenuItem settingsAndHelpItem = new MenuItem("Settings & Help", ButtonType.Standard, ControlType.None);
            settingsAndHelpItem.IsSelected = false;
            settingsAndHelpItem.BorderPosition = new Vector2(mainMenu.Position.X + 11, mainMenu.Position.Y + 252);
            MenuItem unlockFullGameItem = new MenuItem("Unlock Full Game", ButtonType.Standard, ControlType.None);
            unlockFullGameItem.IsSelected = false;
            unlockFullGameItem.BorderPosition = new Vector2(mainMenu.Position.X + 11, mainMenu.Position.Y + 332);
            mainMenu.ItemList.Add(singlePlayerItem);
            mainMenu.ItemList.Add(multiplayerItem);
            mainMenu.ItemList.Add(galaxyRadioItem);
            mainMenu.ItemList.Add(settingsAndHelpItem);
            mainMenu.ItemList.Add(unlockFullGameItem);
            MenuList.Add(mainMenu);

            // The labels built here are matched by text in NavigateMenu, so renaming one means
            // changing the matching string there too.
            SetupMenu singlePlayerMenu = new SetupMenu(new Vector2(447, 180), MenuContentManager.MenuSmall, MenuContentManager.MenuSmallGlow, "Single Player");
            singlePlayerMenu.Type = MenuType.SinglePlayer;
            singlePlayerMenu.IsVisible = false;
            MenuItem tournamentItem = new MenuItem("Tournament", ButtonType.Standard, ControlType.None);
            tournamentItem.IsSelected = false;
            tournamentItem.BorderPosition = new Vector2(mainMenu.Position.X + 11, mainMenu.Position.Y + 12);
            MenuItem meteorDefenseItem = new MenuItem("Meteor Defense", ButtonType.Standard, ControlType.None);
            // Each menu's starting IsSelected flags come from here. NavigateMenu may also select
            // the first item when the menu is shown.
            meteorDefenseItem.IsSelected = true;
            meteorDefenseItem.BorderPosition = new Vector2(mainMenu.Position.X + 11, mainMenu.Position.Y + 92);
            MenuItem quickMatchItem = new MenuItem("Quick Match", ButtonType.Standard, ControlType.None);
            quickMatchItem.IsSelected = false;
            quickMatchItem.BorderPosition = new Vector2(mainMenu.Position.X + 11, mainMenu.Position.Y + 172);
            singlePlayerMenu.ItemList.Add(tournamentItem);
            singlePlayerMenu.ItemList.Add(meteorDefenseItem);
            singlePlayerMenu.ItemList.Add(quickMatchItem);
            MenuList.Add(singlePlayerMenu);

            SetupMenu multiPlayerMenu = new SetupMenu(new Vector2(447, 180), MenuContentManager.MenuSmall, MenuContentManager.MenuSmallGlow, "Multiplayer");
            multiPlayerMenu.Type = MenuType.MultiPlayer;
            multiPlayerMenu.IsVisible = false;
            MenuItem skirmishItem = new MenuItem("Skirmish", ButtonType.Standard, ControlType.None);
            skirmishItem.IsSelected = false;
            skirmishItem.BorderPosition = new Vector2(mainMenu.Position.X + 11, mainMenu.Position.Y + 12);
            MenuItem titanSkirmishItem = new MenuItem("Titan Skirmish", ButtonType.Standard, ControlType.None);
            titanSkirmishItem.IsSelected = true;
            titanSkirmishItem.BorderPosition = new Vector2(mainMenu.Position.X + 11, mainMenu.Position.Y + 92);
            MenuItem teamDefenseItem = new MenuItem("Team Defense", ButtonType.Standard, ControlType.None);
            teamDefenseItem.IsSelected = false;
            teamDefenseItem.BorderPosition = new Vector2(mainMenu.Position.X + 11, mainMenu.Position.Y + 172);
            multiPlayerMenu.ItemList.Add(skirmishItem);
            multiPlayerMenu.ItemList.Add(titanSkirmishItem);
            multiPlayerMenu.ItemList.Add(teamDefenseItem);
            MenuList.Add(multiPlayerMenu);

            SetupMenu helpMenu = new SetupMenu(new Vector2(447, 180), MenuContentManager.MenuLarge, MenuContentManager.MenuLargeGlow, "Settings & Help");
            helpMenu.Type = MenuType.Help;
            helpMenu.IsVisible = false;
            MenuItem gameControlsItem = new MenuItem("Game Controls", ButtonType.Standard, ControlType.None);
            gameControlsItem.IsSelected = false;
            gameControlsItem.BorderPosition = new Vector2(mainMenu.Position.X + 11, mainMenu.Position.Y + 12);

            MenuItem fighterSpecsItem = new MenuItem("Fighter Specs", ButtonType.Standard, ControlType.None);
            fighterSpecsItem.IsSelected = false;
            fighterSpecsItem.BorderPosition = new Vector2(mainMenu.Position.X + 11, mainMenu.Position.Y + 172);

            MenuItem gameModesItem = new MenuItem("Game Modes", ButtonType.Standard, ControlType.None);
            gameModesItem.IsSelected = true;
            gameModesItem.BorderPosition = new Vector2(mainMenu.Position.X + 11, mainMenu.Position.Y + 92);

            MenuItem powerupsAndTipsItem = new MenuItem("Powerups & Tips", ButtonType.Standard, ControlType.None);
            powerupsAndTipsItem.IsSelected = true;
            powerupsAndTipsItem.BorderPosition = new Vector2(mainMenu.Position.X + 11, mainMenu.Position.Y + 252);

            MenuItem audioOptionsItem = new MenuItem("Audio Options", ButtonType.Standard, ControlType.None);
            audioOptionsItem.IsSelected = false;
            audioOptionsItem.BorderPosition = new Vector2(mainMenu.Position.X + 11, mainMenu.Position.Y + 332);
            helpMenu.ItemList.Add(gameControlsItem);
            // Game Modes is added second although it is declared third, which matches its Y offset
            // of 92. Fighter Specs, at 172, comes third.
            helpMenu.ItemList.Add(gameModesItem);            
            helpMenu.ItemList.Add(fighterSpecsItem);
            helpMenu.ItemList.Add(powerupsAndTipsItem);
            helpMenu.ItemList.Add(audioOptionsItem);
            MenuList.Add(helpMenu);

            // The viewer gets a menu type but is not added to MenuList. HideAllMenus and DrawMenus
            // never touch it, and it is drawn and hidden on its own.
            m_ScreenShotViewer = new ScreenShotViewer(content, null, null);
            m_ScreenShotViewer.Type = MenuType.ScreenShotViewer;

            SetupMenu audioMenu = new SetupMenu(new Vector2(447, 180), MenuContentManager.MenuTiny, MenuContentManager.MenuTinyGlow, "Audio Options");
            audioMenu.Type = MenuType.Audio;
            audioMenu.IsVisible = false;
            MenuItem audioTracksItem = new MenuItem("Audio Tracks", ButtonType.Control, ControlType.MusicTracks);
            audioTracksItem.IsSelected = false;
            audioTracksItem.BorderPosition = new Vector2(mainMenu.Position.X + 11, mainMenu.Position.Y + 12);
            MenuItem soundFXItem = new MenuItem("Sound FX", ButtonType.Control, ControlType.SoundFX);
            soundFXItem.IsSelected = true;
            soundFXItem.BorderPosition = new Vector2(mainMenu.Position.X + 11, mainMenu.Position.Y + 92);
            audioMenu.ItemList.Add(audioTracksItem);
            audioMenu.ItemList.Add(soundFXItem);
            MenuList.Add(audioMenu);

            // Built as an AudioMenu holding only AudioMenuItems, so the casts to AudioMenuItem in
            // NavigateMenu hold for every radio item.
            AudioMenu galaxyRadioMenu = new AudioMenu(new Vector2(320, 120), MenuContentManager.AudioPlayer, MenuContentManager.AudioPlayerGlow, string.Empty);
            galaxyRadioMenu.Type = MenuType.GalaxyRadio;
            galaxyRadioMenu.IsVisible = false;
            AudioMenuItem playPauseItem = new AudioMenuItem(ControlType.PlayPause);
            playPauseItem.IsSelected = false;
            // The radio controls share one row at Y offset 348, at X offsets -119, 31, 181 and 330
            // from the main menu, which is why left and right move through them.
            playPauseItem.BorderPosition = new Vector2(mainMenu.Position.X - 119, mainMenu.Position.Y + 348);
            AudioMenuItem reverseItem = new AudioMenuItem(ControlType.Reverse);
            reverseItem.IsSelected = true;
            reverseItem.BorderPosition = new Vector2(mainMenu.Position.X + 31, mainMenu.Position.Y + 348);
            AudioMenuItem forwardItem = new AudioMenuItem(ControlType.Forward);
            forwardItem.IsSelected = false;
            forwardItem.BorderPosition = new Vector2(mainMenu.Position.X + 181, mainMenu.Position.Y + 348);
            AudioMenuItem shuffleItem = new AudioMenuItem(ControlType.ShuffleSequential);
            shuffleItem.IsSelected = true;
            shuffleItem.BorderPosition = new Vector2(mainMenu.Position.X + 330, mainMenu.Position.Y + 348);
            galaxyRadioMenu.ItemList.Add(playPauseItem);
            galaxyRadioMenu.ItemList.Add(reverseItem);
            galaxyRadioMenu.ItemList.Add(forwardItem);
            galaxyRadioMenu.ItemList.Add(shuffleItem);
            MenuList.Add(galaxyRadioMenu);

            // pause
            SetupMenu pausedMenu = new SetupMenu(new Vector2(447, 180), MenuContentManager.MenuMedium, MenuContentManager.MenuMediumGlow, "Paused");
            pausedMenu.Type = MenuType.Pause;
            pausedMenu.IsVisible = false;
            MenuItem returnToGameItem = new MenuItem("Return to Game", ButtonType.Standard, ControlType.None);
            returnToGameItem.IsSelected = false;
            returnToGameItem.BorderPosition = new Vector2(mainMenu.Position.X + 11, mainMenu.Position.Y + 12);
            MenuItem pausedAudioOptionsItem = new MenuItem("Audio Options", ButtonType.Standard, ControlType.None);
            pausedAudioOptionsItem.IsSelected = false;
            pausedAudioOptionsItem.BorderPosition = new Vector2(mainMenu.Position.X + 11, mainMenu.Position.Y + 92);
            MenuItem controlsItem = new MenuItem("Controls", ButtonType.Standard, ControlType.None);
            controlsItem.IsSelected = false;
            controlsItem.BorderPosition = new Vector2(mainMenu.Position.X + 11, mainMenu.Position.Y + 172);
            MenuItem leaveGameItem = new MenuItem("Leave Game", ButtonType.Standard, ControlType.None);
            leaveGameItem.IsSelected = true;
            leaveGameItem.BorderPosition = new Vector2(mainMenu.Position.X + 11, mainMenu.Position.Y + 252);
            pausedMenu.ItemList.Add(returnToGameItem);
            pausedMenu.ItemList.Add(pausedAudioOptionsItem);
            pausedMenu.ItemList.Add(controlsItem);
            pausedMenu.ItemList.Add(leaveGameItem);
            // The pause menu comes last in MenuList. If the audio menu is opened from it and both
            // stay visible, the audio menu, earlier in the list, is the one drawn and navigated.
            MenuList.Add(pausedMenu);

            DidCreateMenus = true;
        }

        /// <summary>
        /// Moves the first visible menu's selection up one item, wrapping from the first item to
        /// the last. With five items, index 2 moves to 1 and index 0 moves to 4. Nothing changes if
        /// no item is selected.
        /// </summary>
        private void MoveMenuUp()
        {
            int index;
                      
                foreach (SetupMenu menu in MenuList)
                {
                    if (menu.IsVisible)
                    {
                        index = 0;
                        foreach (MenuItem item in menu.ItemList)
                        {
                            if (item.IsSelected)
                            {
                                item.IsSelected = false;

                                if (item == menu.ItemList.First())
                                {
                                    menu.ItemList.Last().IsSelected = true;
                                }
                                else
                                {
                                    // index counts the items before the selected one, so index - 1
                                    // is the previous item. The first-item case is handled above,
                                    // so it is never -1.
                                    menu.ItemList[index - 1].IsSelected = true;
                                }
                                break;
                            }
                            index++;
                        }
                        break;
                    }
                }            
        }

        /// <summary>
        /// Mirror of MoveMenuUp: wraps from the last item to the first. With five items, index 4
        /// moves to 0 and index 1 moves to 2.
        /// </summary>
        private void MoveMenuDown()
        {
            int index;
            foreach (SetupMenu menu in MenuList)
            {
                if (menu.IsVisible)
                {
                    index = 0;
                    foreach (MenuItem item in menu.ItemList)
                    {
                        if (item.IsSelected)
                        {
                            item.IsSelected = false;

                            if (item == menu.ItemList.Last())
                            {
                                menu.ItemList.First().IsSelected = true;
                            }
                            else
                            {
                                menu.ItemList[index + 1].IsSelected = true;
                            }
                            // The break matters here. Without it, the loop would meet the item
                            // just selected and move the selection again, all the way to the end.
                            break;
                        }
                        index++;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Opens the platform sign-in panel with one pane and online-only off, unless the Guide is
        /// already showing. It marks the login as started so SignIn accepts the result. The
        /// playerIndex argument does not choose the pane.
        /// </summary>
        private void LoginPrompt(PlayerIndex playerIndex)
        {
            if (!Guide.IsVisible)
            {                
                m_StartedLogin = true;
                Guide.ShowSignIn(1, false);
            }
        }
        
        /// <summary>
        /// Event handler. The new gamer's pad becomes LeftPlayer only while no host is signed in
        /// and a prompt from LoginPrompt is still marked. As on the A path, LeftPlayer is assigned
        /// before the flag clears.
        /// </summary>
        private void SignIn(object sender, SignedInEventArgs e)
        {
            if (m_NeedsSignIn)
            {
                if (m_StartedLogin)
                {
                    LeftPlayer = new Player(e.Gamer.PlayerIndex);
                    m_NeedsSignIn = false;
                }
            }
        }

        /// <summary>
        /// Handles any gamer's sign-out, not only the host's, by returning to the sign-in stage. It
        /// drops the game and the second player, clears the menus, viewer and pause, stops
        /// vibration, and leaves a single SignOutDetected alert, which B closes back to the main
        /// menu.
        /// </summary>
        private void SignOut(object sender, SignedOutEventArgs e)
        {
            // if we are in a game, need to end
            ActiveGame = null;

            // we need to reset the menu stack
            m_NeedsSignIn = true;
            HideAllMenus();
            m_ScreenShotViewer.IsVisable = false;
            m_IsPaused = false;
            RightPlayer = null;
            m_Alerts.Clear();
            ClearVibrations();
            m_Alerts.Add(new AlertDialog(AlertSize.Small, AlertType.SignOutDetected));                        
        }

        /// <summary>
        /// Sets both motors of all four pads to 0, whichever pads are in use.
        /// </summary>
        internal void ClearVibrations()
        {
            // clear any vibrations
            GamePad.SetVibration(PlayerIndex.One, 0, 0);
            GamePad.SetVibration(PlayerIndex.Two, 0, 0);
            GamePad.SetVibration(PlayerIndex.Three, 0, 0);
            GamePad.SetVibration(PlayerIndex.Four, 0, 0);
        }

        #region Methods

        /// <summary>
        /// Read from the Guide on every access, so the code sees the change as soon as the platform
        /// reports the full version.
        /// </summary>
        internal static bool IsTrialMode
        {
            get { return Guide.IsTrialMode; }
        }

        /// <summary>
        /// Every marketplace path calls this first. A pad with no signed-in gamer can never buy.
        /// </summary>
        private static bool CanPlayerBuyGame(PlayerIndex player)
        {
            SignedInGamer gamer = Gamer.SignedInGamers[player];
            
            if (gamer == null)
                return false;

            return gamer.Privileges.AllowPurchaseContent;
        }

        /// <summary>
        /// Leaves any game and shows the main menu with its first item selected, the same step as
        /// SelectFirstMenuItem done inline, and stops all vibration.
        /// </summary>
        internal void ExitActiveGame()
        {
            ActiveGame = null;
            RightPlayer = null;
            MenuList.First(m => m.Type == MenuType.Main).IsVisible = true;
            ClearVibrations();
            if (MenuList.Any(m => m.IsVisible))
            {
               MenuList.First(m => m.IsVisible).ItemList.First().IsSelected = true;
            }
        }

        /// <summary>
        /// NextDouble returns a value in [0, 1), so the result lies in [min, max). Example: min 2,
        /// max 6 and a draw of 0.25 give 3.
        /// </summary>
        internal static float RandomBetween(float min, float max)
        {
            return min + (float)m_RandomGen.NextDouble() * (max - min);
        }
        #endregion

        #region Properties

        internal static AudioManager AudioManager
        {
            get { return m_AudioManager; }
            set { m_AudioManager = value; }
        }

        internal static bool SoundFXOn
        {
            get { return m_SoundFXOn; }
            set { m_SoundFXOn = value; }
        }

        /// <summary>
        /// Turning music off always stores false and stops the music. Turning it on takes effect
        /// only while the game has media player control: it then stores true and restarts the Main
        /// playlist. Otherwise the flag stays false, and a later toggle simply tries again.
        /// </summary>
        internal static bool MusicTracksOn
        {
            get { return m_MusicTracksOn; }
            set
            {
                if (value == false)
                {
                    m_MusicTracksOn = value;
                    AudioManager.StopMusic(true);
                }
                else
                {
                    if (MediaPlayer.GameHasControl)
                    {
                        m_MusicTracksOn = value;
                        AudioManager.Play(m_PlayLists.First(p => p.Name == "Main"), PlayMode.Playlist, true, false);
                    }
                }
            }
        }

        internal SpriteBatch SpriteBatch
        {
            get { return spriteBatch; }
        }

        internal bool NeedsSignIn
        {
            get { return m_NeedsSignIn; }
            set { m_NeedsSignIn = value; }
        }

        internal Player LeftPlayer
        {
            get { return m_LeftPlayer; }
            set { m_LeftPlayer = value; }
        }

        internal Player RightPlayer
        {
            get { return m_RightPlayer; }
            set { m_RightPlayer = value; }
        }

        /// <summary>
        /// Clamps to 60..255 and flips direction at each bound. Steps of 3 from 60 land exactly on
        /// the top: 252 + 3 = 255 turns the pulse down.
        /// </summary>
        internal int AlphaSeed
        {
            get { return m_AlphaSeed; }
            set
            {
                m_AlphaSeed = MathHelper.Clamp(value, m_MinAlpha, m_MaxAlpha);

                if (m_AlphaSeed == m_MaxAlpha)
                    m_IsIncreasingAlpha = false;
                else if (m_AlphaSeed == m_MinAlpha)
                    m_IsIncreasingAlpha = true;
            }
        }

        internal Game ActiveGame
        {
            get { return m_ActiveGame; }
            // Every assignment, including null, zeroes the fade counter, so each game's fade
            // starts from 0.
            set { m_ActiveGame = value; screenTransparencyCounter = 0f; }
        }
                
        internal bool IsInGame
        {
            get
            {
                if (ActiveGame == null)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Clamps to m_MinSunAlpha..m_MaxSunAlpha. The field starts at 0, so the first step gives
        /// 1, which clamps to 175 and keeps the pulse rising.
        /// </summary>
        internal int SunSeed
        {
            get { return m_SunAlphaSeed; }
            set
            {
                m_SunAlphaSeed = MathHelper.Clamp(value, m_MinSunAlpha, m_MaxSunAlpha);

                if (m_SunAlphaSeed == m_MaxSunAlpha)
                    m_IsIncreasingSunAlpha = false;
                else if (m_SunAlphaSeed == m_MinSunAlpha)
                    m_IsIncreasingSunAlpha = true;
            }
        }

        /// <summary>
        /// True while the main menu is visible, whatever else is shown with it. It needs
        /// CreateMenus to have run, since First throws on an empty MenuList; Draw and the input
        /// code reach it only after that.
        /// </summary>
        internal bool OnHomeScreen
        {
            get
            {
                if (MenuList.First(m => m.Type == MenuType.Main).IsVisible)
                    return true;
                else
                    return false;
                
            }
        }

        #endregion   
    }
}
