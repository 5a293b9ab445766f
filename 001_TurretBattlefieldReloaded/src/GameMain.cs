using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace Turret_Battlefield_Reloaded
{
    /// <summary>
    /// Main game loop. Update polls the gamepads, moves the menus and the active match, and tracks
    /// the trial state. Draw layers the backdrop, then the match, then the fade overlay, then the
    /// first visible menu.
    /// </summary>
    public class GameMain : Microsoft.Xna.Framework.Game
    {

        


        /// <summary>
        /// The title fade runs between 60 and 255. With a step of 3 per update, each sweep takes
        /// (255 - 60) / 3 = 65 updates, so one full in-and-out cycle is 130 updates.
        /// </summary>
        private const int m_MinAlpha = 60;
        private const int m_MaxAlpha = 255;

        /// <summary>
        /// Alpha of the fade overlay, from 0 (clear) to about 1 (opaque). It is reset to 0 whenever
        /// ActiveGame is assigned.
        /// </summary>
        float screenTransparencyCounter = 0.0f;
        /// <summary>
        /// While true, DrawFade raises the overlay alpha. Once it passes 1, DrawFade lowers it back
        /// toward 0.
        /// </summary>
        bool IsFadingOut = false;

        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        Sprite spaceBackground; //space background progression
        Sprite backgroundSprite1; //controls movement of first background graphic
        Sprite backgroundSprite2; // like above
        bool m_IsIncreasingAlpha; //used for the "pressing to start" into the games main menu to fade the title sprite in and out

        Sprite ScreenOverlaySprite; //for making the screen become visible relative to how the screenTransparencyCounter variable is
        
        /// <summary>
        /// Previous states for all four pads. They are used for edge detection only while no left
        /// player has signed in, and for the controllers that are not the left player's.
        /// </summary>
        GamePadState m_OldGamePadStateOne; //game pad states for the x-boxes controllers
        GamePadState m_OldGamePadStateTwo;
        GamePadState m_OldGamePadStateThree;
        GamePadState m_OldGamePadStateFour;

        List<SetupMenu> MenuList; //list of all the menus using in the title menus


        /// <summary>
        /// While true, every pad is polled and pressing A either opens sign-in or claims the left
        /// player slot.
        /// </summary>
        bool m_NeedsSignIn; //needed signed-in account to play multiplayer game

        Player m_LeftPlayer; //player 1
        Player m_RightPlayer; //player 2, how games get structured, are two plays per game
        GamePadState m_LeftPlayerOldState; //both gamepad states are used to determine input in-game
        GamePadState m_RightPlayerOldState;



        int m_AlphaSeed; //seed value for title menu fade in and out
        /// <summary>
        /// Set when this code opens the sign-in guide. SignIn accepts the event only while this is
        /// set, and DoGuideChecks clears it once the guide closes.
        /// </summary>
        bool m_StartedLogin; //used to determine login/signed-in status through xbox gamer tags
        /// <summary>
        /// Starts true so that a first update in trial mode sets it false. Only a later change from
        /// trial to full triggers the one-time relabel of the main menu.
        /// </summary>
        bool m_HasPurchased; //determines if this game is trial (free version) or full version

        Game m_ActiveGame; //the game itself, pointer to whatever instance is being run

        bool m_IsPaused; //detemines if the game is paused to bring up pause menus
        bool m_PausedKeyDown; //used for proper input determination
        /// <summary>
        /// Set when the pause was started by the guide overlay rather than by the user's Start
        /// press.
        /// </summary>
        bool m_PausedForGuide; //initiated user "battle.net" xbox menu

        public GameMain()
        {

            // The gamer services component is registered here, before any use of Guide,
            // SignedInGamer or Gamer.SignedInGamers in this class.
            GamerServicesComponent component = new GamerServicesComponent(this); //used for this gamer table in game, retrieves template of the user's player
            Components.Add(component); //registers component with game's component manager and can use it

            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            // The backdrop tiles and scroll wrap points assume this 1280-pixel width.
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;

            //below handle evenets when the sign-out/sign-in events occur by the xbox
            SignedInGamer.SignedOut += new EventHandler<SignedOutEventArgs>(SignOut);
            SignedInGamer.SignedIn += new EventHandler<SignedInEventArgs>(SignIn);

            // This makes Guide.IsTrialMode report true, so the Purchase path and the trial check
            // in Update run as they would in the trial build.
            Guide.SimulateTrialMode = true; //allow beta testers access of trial game

        }

        protected override void Initialize()
        { //intialized all the states
            // base.Initialize runs first and calls LoadContent, so the sprites exist before the
            // fields below are set.
            base.Initialize();
            NeedsSignIn = true; //requies login

            MenuList = new List<SetupMenu>(); //instnatiate the menu list for holding menus

            m_AlphaSeed = m_MinAlpha; //the auto-pausing seed value

            m_IsIncreasingAlpha = true;

            m_StartedLogin = false;
            // This is overwritten on the first Update by the trial check, which sets it from
            // Guide.IsTrialMode.
            m_HasPurchased = true;

            ActiveGame = Game.None; //intitalize the game to NONE for terms of being used when not playing a match/game
        }

        protected override void LoadContent()
        { //loading the game's content
            spriteBatch = new SpriteBatch(GraphicsDevice);


            spaceBackground = new Sprite(Content.Load<Texture2D>(@"Images\Background\Space\Background"), null, new Vector2(0,0));
            backgroundSprite1 = new Sprite(Content.Load<Texture2D>(@"Images\Background\Space\MainBackground1"), null, new Vector2(0, 0));
            // The second tile starts one screen width to the right of the first, so together the
            // two cover a 2560-pixel strip that ScrollBackground cycles.
            backgroundSprite2 = new Sprite(Content.Load<Texture2D>(@"Images\Background\Space\MainBackground2"), null, new Vector2(1280, 0));

            ScreenOverlaySprite = new Sprite(Content.Load<Texture2D>(@"Images\Background\ScreenOverlay"), null, new Vector2(0, 0));

            
        }

        protected override void UnloadContent()
        {

        }

        protected override void Update(GameTime gameTime)
        { 

            // Menus are built lazily on the first update. Index 0 must stay the main menu, because
            // the trial relabel reads MenuList[0].
            if(MenuList.Count == 0) //setting up the moves pre-game
            {
                CreateMenus(Content); //sets up each and every button, fonts, and imagery graphics
            }

            // Once signed in, the left player's pad is read with its own stored state. The right
            // player's pad is read too, if one has joined.
            if(!NeedsSignIn)
            {
                GetPlayerInput(LeftPlayer.PlayerIndex, LeftPlayer.OldGamePadState); //get input, LeftPlayer's OldGamePadSate allows for proper xbox input calibration

                if(RightPlayer != null)
                {
                    GetPlayerInput(RightPlayer.PlayerIndex, RightPlayer.OldGamePadState); //allow for multiplayer support as far as input
                }
            }

            // Spare controllers are also polled before sign-in, and during pre-game while the
            // second slot is empty, so another pad can press Start to join.
            if(NeedsSignIn || (IsInGame && ActiveGame.GameState == GameState.PreGame && RightPlayer == null))
            {

                if(NeedsSignIn) //needs a sign-in and is not an IsinGame instnace
                {
                    GetPlayerInput(PlayerIndex.One, m_OldGamePadStateOne); //all player input statees of the xbox controlelrs
                    GetPlayerInput(PlayerIndex.Two, m_OldGamePadStateTwo);
                    GetPlayerInput(PlayerIndex.Three, m_OldGamePadStateThree); 
                    GetPlayerInput(PlayerIndex.Four, m_OldGamePadStateFour); //four player support for multiplayer
                }
                else
                {
                    // The left player's pad was already read above, so it is skipped here to avoid
                    // handling its input twice in one update.
                    if(LeftPlayer.PlayerIndex != PlayerIndex.One)
                        GetPlayerInput(PlayerIndex.One, m_OldGamePadStateOne); //further controller input tracked
                    if(LeftPlayer.PlayerIndex != PlayerIndex.Two)
                        GetPlayerInput(PlayerIndex.Two, m_OldGamePadStateTwo);
                    if(LeftPlayer.PlayerIndex != PlayerIndex.Three)
                        GetPlayerInput(PlayerIndex.Three, m_OldGamePadStateThree);
                    if(LeftPlayer.PlayerIndex != PlayerIndex.Four)
                        GetPlayerInput(PlayerIndex.Four, m_OldGamePadStateFour);
                }
            }

            // The guide pause check runs every update, so opening the system overlay mid-match
            // pauses it without any pad input.
            CheckPauseGuide(); //verifies if user brought up the guide

            //updates all menus
            MenuList.ForEach(m => m.Update());

            IncrementAlphaSeed(); //seed value used for automatic fading

            DoGuideChecks();

            ScrollBackground(); //scrolls title menu background

            //are still in an instance of the game and not paused
            if (IsInGame && !m_IsPaused)
            {
                ActiveGame.Update(gameTime);
                if (ActiveGame.GameState == GameState.PreGame)
                    IsFadingOut = true; //if is preGame fading is out... for completeness
            }

            // Guide.IsTrialMode is read every update. A purchase made during play flips it to
            // false and swaps the last main menu item once.
            if(!Guide.IsTrialMode) //retrieves if game is trial or not by makers definition to determine if the user paid for the content/game or excess parts of the game
            {
                if (!m_HasPurchased)//if is full version and hasn't already changed the title menu to refelct "full version"
                {
                    m_HasPurchased = true;

                    SetupMenu t = MenuList[0];//find the main menu
                    // The last main menu item is "Purchase" as built in CreateMenus. It becomes
                    // "Credits" once the game is no longer a trial.
                    t.ItemList.Last().Text = "Credits"; //changes settings to credits, only avaialble to non-trial-mode games
                    MenuList[0] = t; //replacing mainmenu with the "Credits" main menu
                }
            }
            else
                m_HasPurchased = false; //otherwise the user hasn't purchased the game and doesn't have the features it hodls

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);

            // Immediate mode draws in call order, so everything after the background lands on top
            // of it, and the fade is drawn over the match.
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);

            DrawBackground(spriteBatch,gameTime); //parallax scrolling background menu

            if(IsInGame) //if is in a game draw in that game
            {
                // The fade overlay is drawn only while the match reports FadingIn or FadingOut.
                ActiveGame.Draw(gameTime, spriteBatch, AlphaSeed); //Alphaseed is for fading the title menu screens game
                // when transitioning through screens
                if(ActiveGame.GameState == GameState.FadingIn || ActiveGame.GameState == GameState.FadingOut)
                {
                    DrawFade();//then draw the fading overlay on top of the game
                }
            }

            // Menus are drawn last so that the pause menu appears over the match.
            DrawMenus(gameTime, spriteBatch);

            spriteBatch.End();
            base.Draw(gameTime);
        }
        
        void ScrollBackground()//every time called move background slightly and if it needs to be reset when it scrolls off the viewport, then scroll it back over to the top
        {
            // Each update moves both tiles 0.25 pixels left. A tile travels from 1280 to below
            // -1280, which is 2560 pixels, in 10240 updates before it wraps back to the right
            // edge.
            backgroundSprite1.Position = new Vector2(backgroundSprite1.Position.X - .25f, 0); 
            backgroundSprite2.Position = new Vector2(backgroundSprite2.Position.X - .25f, 0);

            // The wrap uses < -1280, so a tile is reset only after it is fully off screen. It moves
            // on by the 2560-pixel strip, so the gap to the other tile stays at 1280.
            if (backgroundSprite1.Position.X < -1280) backgroundSprite1.Position = new Vector2(backgroundSprite1.Position.X + 2560, 0);
            if (backgroundSprite2.Position.X < -1280) backgroundSprite2.Position = new Vector2(backgroundSprite2.Position.X + 2560, 0);
        }

        void DoGuideChecks()
        {
            // Sign-in is treated as finished once the guide closes. From then on, SignIn events no
            // longer take the left player slot.
            if(m_StartedLogin && !Guide.IsVisible)//if can't see the guide (user isn't pausing via xbox), not in the menus,logged-in, instantiate login variable to false
            {
                m_StartedLogin = false;
            }
        }

        void IncrementAlphaSeed() //verify if alpha is increasing/decreasing (fading in and outside)
        {
            // AlphaSeed's setter clamps the value to 60..255 and reverses the direction at either
            // end.
            if(m_IsIncreasingAlpha) //if is increassin alpha of the game screen then fade in faster otherwise same with fade out
                AlphaSeed += 3;
            else
                AlphaSeed -= 3;
        }

        void BeginPause(bool userInitiated) //for pausing instnace from single-player or multiplayer quick match
        {
            //if in a pre-game and pressing pause, paused instantly
            if ((IsInGame &&
                ActiveGame.GameState == GameState.PreGame
                && userInitiated)
                ||
                (IsInGame && ActiveGame.GameState == GameState.Started))
            {
                m_IsPaused = true;
                m_PausedForGuide = !userInitiated; //is not paused by selecting it

                // MenuList.First throws if no pause menu exists, so CreateMenus must always add
                // one.
                MenuList.First(m => m.Type == MenuType.Pause).IsVisible = true; //display menus for paused instance
                // The last pause item, "Return to Game", is marked selected so a quick A press
                // resumes play.
                MenuList.First(m => m.Type == MenuType.Pause).ItemList.Last().IsSelected = true;
            }
        }

        void EndPause(bool userInitiated)
        {
            // Only a user-initiated call clears the pause. A call with false leaves the pause and
            // the menu as they are.
            if(userInitiated) //if returning to a paused game
            {
                m_PausedForGuide = false; //return to game directly
                m_IsPaused = false;//no longer paused

                MenuList.First(m => m.Type == MenuType.Pause).IsVisible = false; //menus no longer visible
            }
        }

        void CheckPauseGuide()
        {
            // Only an unpaused match is paused for the guide. The second branch handles a pause
            // that the guide itself started.
            if(!m_IsPaused && Guide.IsVisible && IsInGame)BeginPause(false); //if guide is visible in game, pause on command of xbox gamer slider

            else if(m_IsPaused &&m_PausedForGuide && !Guide.IsVisible) EndPause(false); //if returning from guide screen unpause
        }

        void DrawFade()
        {
            // Each draw call moves the overlay by 0.006. Reaching 1 from 0 takes about 167 frames,
            // and returning to 0 takes about as many.
            if (screenTransparencyCounter <= 1 && IsFadingOut)
            {
                screenTransparencyCounter += .006f; //increase the value of the overlay counter relative to the time frame of the game 
            }
            else //fade us
            {
                // Once the overlay is past 1, or fading out has stopped, the match is switched to
                // FadingIn and the overlay fades back down.
                ActiveGame.GameState = GameState.FadingIn; //if no longer fading out then keep faded in
                IsFadingOut = false;
                screenTransparencyCounter -= .006f; //decrease the transparent value then
                if (screenTransparencyCounter <= 0)
                {
                    // When the overlay reaches 0 the match starts, and IsFadingOut is set again
                    // for the next transition.
                    ActiveGame.GameState = GameState.Started; // fade back to game
                    IsFadingOut = true;
                }
            }

            // The white channels are fixed at 1, and only the alpha carries the fade.
            spriteBatch.Draw(ScreenOverlaySprite.Texture, ScreenOverlaySprite.Position, new Color(1, 1, 1, screenTransparencyCounter));//draw based on above characteristics
        }

        void DrawBackground(SpriteBatch spriteBatch, GameTime gameTime)
        { //drawing tabk=es scrolls overtop eahc other in rosion to create effect of contious scroll as one or the ohther isn't on scrren

            // The static space layer is drawn first and the two scrolling tiles are drawn over it.
            spriteBatch.Draw(spaceBackground.Texture, spaceBackground.Position, Color.White);
            spriteBatch.Draw(backgroundSprite1.Texture, backgroundSprite1.Position, Color.White);
            spriteBatch.Draw(backgroundSprite2.Texture, backgroundSprite2.Position, Color.White);
            
        }


        void DrawMenus(GameTime gameTime, SpriteBatch spriteBatch)
        {
            foreach(SetupMenu menu in MenuList)
            {
                // Only the first visible menu in list order is drawn. All menus start visible, so
                // the main menu at index 0 shows first.
                if (menu.IsVisible) //each menu in list
                {
                    menu.Draw(gameTime, spriteBatch, m_AlphaSeed); //drawn in reference the the title game's fade-in/out ratio
                    break; //break when no more menus in list
                }
            }
        }

        /// <summary>
        /// oldState is a struct copy taken when the call is made. Every "just pressed" test
        /// compares the current pad against that copy.
        /// </summary>
        void GetPlayerInput(PlayerIndex playerIndx, GamePadState oldState)
        {
            // Back on the left player's pad exits the game whichever pad is being read.
            if(LeftPlayer != null)
            { //if the left player's selected back then exit the game
                if (GamePad.GetState(LeftPlayer.PlayerIndex).Buttons.Back == ButtonState.Pressed)
                    this.Exit();
            }

            // In menus only a new press moves the selection. In an unpaused match a held Up
            // repeats every update.
            if ((GamePad.GetState(playerIndx).IsButtonDown(Buttons.DPadUp) && !oldState.IsButtonDown(Buttons.DPadUp)) //if up on the directional pad was just pressed
                 ||
                (GamePad.GetState(playerIndx).IsButtonDown(Buttons.DPadUp) && IsInGame && !m_IsPaused) //or is held while playing and not paused
                 ||
                (GamePad.GetState(playerIndx).IsButtonDown(Buttons.LeftThumbstickUp) && !oldState.IsButtonDown(Buttons.LeftThumbstickUp)) //or the left thumbstick was just pushed up (substitute for up key)
                 ||
                (GamePad.GetState(playerIndx).IsButtonDown(Buttons.LeftThumbstickUp) && IsInGame && !m_IsPaused))
            {
                if (MenuList.Any(menu => menu.IsVisible))//if is a menu visible then move menu up
                {
                    MoveMenuUp();
                }
                else if (IsInGame)
                {
                    // In a match, Up is forwarded to the game only when no menu is visible.
                    ActiveGame.HandleAction(playerIndx, GameAction.ReleasedUp); //otherwise handle the generic released-up action
                }
            }

            // Down DPad or Left Thumbstick on gamepad down
            else if ((GamePad.GetState(playerIndx).IsButtonDown(Buttons.DPadDown) && !oldState.IsButtonDown(Buttons.DPadDown))
                 ||
                (GamePad.GetState(playerIndx).IsButtonDown(Buttons.DPadDown) && IsInGame && !m_IsPaused)
                 ||
                (GamePad.GetState(playerIndx).IsButtonDown(Buttons.LeftThumbstickDown) && !oldState.IsButtonDown(Buttons.LeftThumbstickDown))
                 ||
                (GamePad.GetState(playerIndx).IsButtonDown(Buttons.LeftThumbstickDown) && IsInGame && !m_IsPaused))//same as in above comments but with down toggled
            {
                if (MenuList.Any(menu => menu.IsVisible))
                {
                    MoveMenuDown(); //move the menu down
                }
                else if (IsInGame)
                {
                    ActiveGame.HandleAction(playerIndx, GameAction.ReleasedDown);
                }
            }

            // Left DPad or Left Thumbstick on gamepad left
            else if ((GamePad.GetState(playerIndx).IsButtonDown(Buttons.DPadLeft) && !oldState.IsButtonDown(Buttons.DPadLeft))
                ||
                (GamePad.GetState(playerIndx).IsButtonDown(Buttons.LeftThumbstickLeft) && !oldState.IsButtonDown(Buttons.LeftThumbstickLeft))) //same as above comments but applied to left direction
            {

                if (IsInGame)
                {
                    ActiveGame.HandleAction(playerIndx, GameAction.ReleasedLeft);
                }
            }

            // Right DPad or Left Thumbstick on gamepad right
            else if ((GamePad.GetState(playerIndx).IsButtonDown(Buttons.DPadRight) && !oldState.IsButtonDown(Buttons.DPadRight))
                ||
                (GamePad.GetState(playerIndx).IsButtonDown(Buttons.LeftThumbstickRight) && !oldState.IsButtonDown(Buttons.LeftThumbstickRight)))
            {
                if (IsInGame)
                {
                    ActiveGame.HandleAction(playerIndx, GameAction.ReleasedRight); //same as above comments but applied to right direction
                }
            }

            // B on xbox
            else if (GamePad.GetState(playerIndx).IsButtonDown(Buttons.B) && !oldState.IsButtonDown(Buttons.B))
            {
                // B steps back through menus only outside a match. Inside a match it is forwarded
                // to the game.
                if (!IsInGame && MenuList.Any(menu => menu.IsVisible)) //if a menu is visible and isn't in game then pressing B, goes back
                {
                    NavigateMenu(MenuMoveDirection.Back);
                }
                else if (IsInGame)
                {
                    ActiveGame.HandleAction(playerIndx, GameAction.ReleasedB); //otherwise is generic "B" action
                }
            }

            // Start on gamepad
            else if (GamePad.GetState(playerIndx).IsButtonDown(Buttons.Start) && !oldState.IsButtonDown(Buttons.Start))
            {
                if (IsInGame)
                {
                    // In pre-game with the second slot empty, Start from another pad either lets a
                    // signed-in gamer join as the right player or opens sign-in.
                    if (ActiveGame.GameState == GameState.PreGame && RightPlayer == null && playerIndx != LeftPlayer.PlayerIndex)
                    {
                        if (Gamer.SignedInGamers[playerIndx] != null) //if is in pre-game and the gamer has signed-in then the game starts whiwh the actions from above pre-game statement, if a gamer is present, then start hte game
                        {
                            // The left player's own Start toggles the pause below, so it cannot
                            // take the right slot too.
                            if (playerIndx != LeftPlayer.PlayerIndex)
                            {
                                ActiveGame.HandleAction(playerIndx, GameAction.PressedStart);
                                RightPlayer = new Player(playerIndx);
                            }
                        }
                        else//otherwise load-in the user's xbox profile (This is for multiplayer or for level progression?)
                        {
                            if (playerIndx != LeftPlayer.PlayerIndex)
                            {
                                LoginPrompt(playerIndx);
                            }
                        }
                    }
                    else
                    {
                        // Otherwise Start toggles the pause. BeginPause itself decides whether the
                        // current match state may be paused.
                        if (m_IsPaused) //if it is paused and start is engaged then unpause game
                        {
                            EndPause(true);
                        }
                        else
                        {
                            BeginPause(true); //either pause the game for the user if playing in a game, otherwise unpause the game
                        }
                    }
                }
            }

            // A on xbox
            if ((GamePad.GetState(playerIndx).IsButtonDown(Buttons.A) && !oldState.IsButtonDown(Buttons.A))
                ||
                (GamePad.GetState(playerIndx).IsButtonDown(Buttons.A) && IsInGame && !m_IsPaused && ActiveGame.GameState == GameState.Started))
            {
                // The pad that first presses A while signed in becomes the left player.
                if (NeedsSignIn) //couldn't bring up a login (user profile) at game start
                {
                    SignedInGamer signedInGamer = Gamer.SignedInGamers[playerIndx];
                    if (signedInGamer == null)
                    {
                        LoginPrompt(playerIndx); //login
                    }
                    else
                    {
                        LeftPlayer = new Player(playerIndx); //determined by the nawx type which controller "y" to be main
                        NeedsSignIn = false;//needs sign-in variblethree now false
                    }
                }

                // This is checked again after the block above, so the same A press that claims the
                // left slot also activates the selected menu item.
                if (!NeedsSignIn)
                {
                    if (MenuList.Any(m => m.IsVisible)) //if any of the menus are visible and is button is pressed the navigate them
                    {
                        NavigateMenu(MenuMoveDirection.Forward);
                    }
                    else
                    {
                        if (IsInGame)
                        {
                            // A started match gets HoldingA on every update while A is down.
                            // Pre-game gets ReleasedA only on a new press.
                            if (ActiveGame.GameState == GameState.Started) //if in the game while pressing a then pass holding down action, wiehreas while released it passes released version
                            {
                                ActiveGame.HandleAction(playerIndx, GameAction.HoldingA);
                            }
                            else if (ActiveGame.GameState == GameState.PreGame)
                            {
                                ActiveGame.HandleAction(playerIndx, GameAction.ReleasedA);
                            }
                            else if (ActiveGame.GameState == GameState.PostGame)
                            {
                                // A leaves the post-game screen as the pause menu's "Leave Game" does.
                                ActiveGame = Game.None;
                                MenuList.First(m => m.Type == MenuType.Main).IsVisible = true;
                                MenuList.First(m => m.IsVisible).ItemList.First().IsSelected = true;
                                RightPlayer = null;
                            }
                        }
                    }
                }
            }
            else if (GamePad.GetState(playerIndx).IsButtonUp(Buttons.A) && IsInGame && !m_IsPaused && ActiveGame.GameState == GameState.Started && oldState.IsButtonDown(Buttons.A))
            {
                ActiveGame.HandleAction(playerIndx, GameAction.ReleasedA); //make sure if buton is up but was down previously then register the button pressnot holded down
            }

            // The stored state is saved after all tests, so the next update compares against this
            // one. Before sign-in, and for spare pads polled in pre-game, the per-index fields hold
            // it; afterwards the player objects do.
            if (NeedsSignIn || (playerIndx != LeftPlayer.PlayerIndex && (RightPlayer == null || playerIndx != RightPlayer.PlayerIndex))) //if game is signed in then set the state of the controller ot reconsider button pressings
            {
                if(playerIndx == PlayerIndex.One)m_OldGamePadStateOne = GamePad.GetState(PlayerIndex.One);
                if(playerIndx == PlayerIndex.Two)m_OldGamePadStateTwo = GamePad.GetState(PlayerIndex.Two);
                if(playerIndx == PlayerIndex.Three)m_OldGamePadStateThree = GamePad.GetState(PlayerIndex.Three);
                if(playerIndx == PlayerIndex.Four)m_OldGamePadStateFour = GamePad.GetState(PlayerIndex.Four);
            }
            else
            {
                if(playerIndx == LeftPlayer.PlayerIndex)
                {
                    LeftPlayer.UpdateGamePadState();
                }
                if(RightPlayer != null && playerIndx == RightPlayer.PlayerIndex)RightPlayer.UpdateGamePadState(); //updating the playere's menu state apporpriately
            }
        }

        void NavigateMenu(MenuMoveDirection moveDirection)
        {
            SetupMenu menu = null;
            MenuItem menuItem = null;

            //menu state based on the current visible state (select ... for displaying appropraite menu)
            menu = MenuList.First(m => m.IsVisible);

            if (menu != null)
            {
                // Exactly one item per menu is expected to be selected, otherwise First throws.
                menuItem = menu.ItemList.First(i => i.IsSelected);
                // Back on the main menu does nothing. Any other move hides every menu, and the
                // switch below shows the next one.
                if (!(moveDirection == MenuMoveDirection.Back && menu.Type == MenuType.Main)) //if using the back key then we wnat to change back to the previous selected menu
                {
                    HideAllMenus();

                    switch (menu.Type) //which menu should be selected based on the active button pressed
                    {
                        case MenuType.Main:
                            if (moveDirection == MenuMoveDirection.Forward)
                            {
                                if (menuItem.Text == "Single Player") //switches to single player menu from input of A
                                {
                                    MenuList.First(m => m.Type == MenuType.SinglePlayer).IsVisible = true;
                                }
                                else if (menuItem.Text == "Multiplayer")
                                {
                                    MenuList.First(m => m.Type == MenuType.MultiPlayer).IsVisible = true; //switches to multiplayer menu
                                }
                                else if (menuItem.Text == "Purchase") //switches to purchase menu
                                {
                                    // The marketplace opens only in trial mode and only when the
                                    // left gamer may purchase content. The main menu is shown
                                    // again either way.
                                    if (Guide.IsTrialMode && CanPlayerBuyGame(LeftPlayer.PlayerIndex))
                                    {
                                        Guide.ShowMarketplace(LeftPlayer.PlayerIndex); //brings user to menu to purchase game
                                    }
                                    MenuList.First(m => m.Type == MenuType.Main).IsVisible = true;
                                }
                            }
                            break;
                        case MenuType.SinglePlayer:
                            if (moveDirection == MenuMoveDirection.Back) //if single back then go back one menu, to the main menu
                            { 
                                MenuList.First(m => m.Type == MenuType.Main).IsVisible = true;
                            }
                            else
                            {
                                if (menuItem.Text == "Tournament") //if loading up a new game Tournament
                                {
                                    // Starting a match leaves every menu hidden, so later input
                                    // goes to the match.
                                    ActiveGame = new Tournament(Content, LeftPlayer.PlayerIndex, PlayerIndex.Four); //tournament map
                                }
                                else if (menuItem.Text == "Meteor Defense") //Meteordefense (protect base from incoming meteors) map
                                {
                                    ActiveGame = new MeteorDefense(Content, LeftPlayer.PlayerIndex, PlayerIndex.Four);
                                }
                                else if (menuItem.Text == "Quick Match") //quick start match - so user doesn't have to wait for login profiles
                                {
                                    ActiveGame = new QuickMatch(Content, LeftPlayer.PlayerIndex, PlayerIndex.Four);
                                }
                            }
                            break;
                        case MenuType.MultiPlayer:
                            if (moveDirection == MenuMoveDirection.Back) //if back then go back one menu
                            {
                                MenuList.First(m => m.Type == MenuType.Main).IsVisible = true;
                            }
                            else
                            {
                                if (menuItem.Text == "Skirmish") //if a new game multiplayer Skirmish
                                {
                                    ActiveGame = new Skirmish(Content, LeftPlayer.PlayerIndex, PlayerIndex.Four);	
                                }
                            }
                            break;
                        case MenuType.Pause:
                            if (moveDirection == MenuMoveDirection.Forward)
                            {
                                if (menuItem.Text == "Return to Game") //if pausing then return to game
                                {
                                    EndPause(true);
                                }
                                else if (menuItem.Text == "Leave Game") //leaving game return to main menu
                                {
                                    EndPause(true);
                                    // ActiveGame is assigned here, which also resets the fade
                                    // overlay, before the main menu is shown again.
                                    ActiveGame = Game.None; 
                                    MenuList.First(m => m.Type == MenuType.Main).IsVisible = true;

                                    // Clearing the right player lets a new second player join the
                                    // next match.
                                    RightPlayer = null;
                                    ActiveGame = Game.None;
                                }
                                else if (menuItem.Text == "Settings")
                                {

                                }
                            }
                            break;
                    }
                    // An item that opens nothing (Help, Settings, Credits, Point Match, Team
                    // Defense) leaves its menu up with the item still selected, outside a match
                    // or while paused.
                    if (!MenuList.Any(m => m.IsVisible) && (!IsInGame || m_IsPaused))
                    {
                        menu.IsVisible = true;
                        menuItem.IsSelected = true;
                    }
                    // Otherwise the first item of the newly shown menu is selected, which gives
                    // the menu a selection to act on.
                    else if (MenuList.Any(m => m.IsVisible)) //if menu is visible then set as selected appropraitely
                    {
                        MenuList.First(m => m.IsVisible).ItemList.First().IsSelected = true;
                    }
                }
            }
        }

        void HideAllMenus()
        {
            MenuList.ForEach(m => m.IsVisible = false);  //for initilization set to not visible
        }

        void CreateMenus(ContentManager content)
        { //game menu screens findable here
            // All four menus share the position 447,180. Only the first visible one is drawn, so
            // they never overlap on screen.
            SetupMenu mainMenu = new SetupMenu(new Vector2(447, 180), @"Images\NonGlow\Menus\MainMenu", @"Images\Glow\Menus\MainMenuGlow", content)//adds new size to menu by filepath and what content to search
            {
                Type = MenuType.Main,
                IsVisible = true
            };

            // Item borders are placed from the main menu's position. The Y offsets are 12, 92,
            // 172, 252 and 332, so the steps after the first are 80 pixels.
            MenuItem singlePlayerItem = new MenuItem("Single Player", content, FontType.MenuFont) //specifics the text font and border (on glow in bckground), the text, is it visible or not
            {
                IsSelected = true,
                BorderPosition = new Vector2(mainMenu.Position.X + 11, mainMenu.Position.Y + 12)
            };
            MenuItem multiplayerItem = new MenuItem("Multiplayer", content, FontType.MenuFont)
            {
                IsSelected = false,
                BorderPosition = new Vector2(mainMenu.Position.X + 11, mainMenu.Position.Y + 145 - 53)
            };
            MenuItem helpItem = new MenuItem("Help", content, FontType.MenuFont)
            {
                IsSelected = false,
                BorderPosition = new Vector2(mainMenu.Position.X + 11, mainMenu.Position.Y + 145 + 27)
            };
            MenuItem settingsItem = new MenuItem("Settings", content, FontType.MenuFont)
            {
                IsSelected = false,
                BorderPosition = new Vector2(mainMenu.Position.X + 11, mainMenu.Position.Y + 145 + 107)
            };
            MenuItem purchaseItem = new MenuItem("Purchase", content, FontType.MenuFont)
            {
                IsSelected = false,
                BorderPosition = new Vector2(mainMenu.Position.X + 11, mainMenu.Position.Y + 145 + 187)
            };
            
            mainMenu.ItemList.Add(singlePlayerItem);
            mainMenu.ItemList.Add(multiplayerItem);
            mainMenu.ItemList.Add(helpItem);
            mainMenu.ItemList.Add(settingsItem);
            mainMenu.ItemList.Add(purchaseItem);

            MenuList.Add(mainMenu);

            SetupMenu singlePlayerMenu = new SetupMenu(new Vector2(447, 180), @"Images\NonGlow\Menus\SmallMenu", @"Images\Glow\Menus\SmallMenuGlow", content)
            {
                Type = MenuType.SinglePlayer,
                IsVisible = true
            };
            MenuItem tournamentItem = new MenuItem("Tournament", content, FontType.MenuFont)
            {
                IsSelected = false,
                BorderPosition = new Vector2(mainMenu.Position.X + 11, mainMenu.Position.Y + 12)
            };
            MenuItem meteorDefenseItem = new MenuItem("Meteor Defense", content, FontType.MenuFont)
            {
                IsSelected = true,
                BorderPosition = new Vector2(mainMenu.Position.X + 11, mainMenu.Position.Y + 145 - 53)
            };
            MenuItem quickMatchItem = new MenuItem("Quick Match", content, FontType.MenuFont)
            {
                IsSelected = false,
                BorderPosition = new Vector2(mainMenu.Position.X + 11, mainMenu.Position.Y + 145 + 27)
            };

            singlePlayerMenu.ItemList.Add(tournamentItem);
            singlePlayerMenu.ItemList.Add(meteorDefenseItem);
            singlePlayerMenu.ItemList.Add(quickMatchItem);

            MenuList.Add(singlePlayerMenu);

            SetupMenu multiPlayerMenu = new SetupMenu(new Vector2(447, 180), @"Images\NonGlow\Menus\SmallMenu", @"Images\Glow\Menus\SmallMenuGlow", content)
            {
                Type = MenuType.MultiPlayer,
                IsVisible = true
            };
            MenuItem skirmishItem = new MenuItem("Skirmish", content, FontType.MenuFont)
            {
                IsSelected = false,
                BorderPosition = new Vector2(mainMenu.Position.X + 11, mainMenu.Position.Y + 12)
            };
            MenuItem pointMatchItem = new MenuItem("Point Match", content, FontType.MenuFont)
            {
                IsSelected = true,
                BorderPosition = new Vector2(mainMenu.Position.X + 11, mainMenu.Position.Y + 145 - 53)
            };
            MenuItem teamDefenseItem = new MenuItem("Team Defense", content, FontType.MenuFont)
            {
                IsSelected = false,
                BorderPosition = new Vector2(mainMenu.Position.X + 11, mainMenu.Position.Y + 145 + 27)
            };

            multiPlayerMenu.ItemList.Add(skirmishItem);
            multiPlayerMenu.ItemList.Add(pointMatchItem);
            multiPlayerMenu.ItemList.Add(teamDefenseItem);

            MenuList.Add(multiPlayerMenu);

            SetupMenu pausedMenu = new SetupMenu(new Vector2(447, 180), @"Images\NonGlow\Menus\SmallMenu", @"Images\Glow\Menus\SmallMenuGlow", content)
            {
                Type = MenuType.Pause,
                IsVisible = true
            };

            MenuItem leaveGameItem = new MenuItem("Leave Game", content, FontType.MenuFont)
            {
                IsSelected = true,
                BorderPosition = new Vector2(mainMenu.Position.X + 11, mainMenu.Position.Y + 12)
            };
            MenuItem pausedSettingsItem = new MenuItem("Settings", content, FontType.MenuFont)
            {
                IsSelected = false,
                BorderPosition = new Vector2(mainMenu.Position.X + 11, mainMenu.Position.Y + 145 - 53)
            };
            MenuItem returnToGameItem = new MenuItem("Return to Game", content, FontType.MenuFont)
            {
                IsSelected = false,
                BorderPosition = new Vector2(mainMenu.Position.X + 11, mainMenu.Position.Y + 145 + 27)
            };

            pausedMenu.ItemList.Add(leaveGameItem);
            pausedMenu.ItemList.Add(pausedSettingsItem);
            pausedMenu.ItemList.Add(returnToGameItem);

            MenuList.Add(pausedMenu);
        }

        /// <summary>
        /// Moves the selection up in the first visible menu, wrapping from the first item to the
        /// last. If no item is selected, nothing changes.
        /// </summary>
        void MoveMenuUp()
        {
            int moveToIndx;

            foreach(SetupMenu menu in MenuList)
            { //each menu in the menu list is checked for input pressings, if not visible, move onto the next.  if is visible break out of loop and accept which menu item based on if is selected.  after move index of the menuItems up and down accordingly
                if(menu.IsVisible)
                {
                    moveToIndx =0;
                    foreach(MenuItem item in menu.ItemList)
                    {
                        if(item.IsSelected)
                        {
                            item.IsSelected = false;
                            if(item == menu.ItemList.First())
                            {
                                menu.ItemList.Last().IsSelected = true;
                            }
                            else
                            {
                                // moveToIndx counts the items before the selected one, so
                                // moveToIndx - 1 is the item above it.
                                menu.ItemList[moveToIndx - 1].IsSelected = true;
                            }
                            break;
                        }
                        moveToIndx++;
                    }
                    break;
                }
            }
        }
        /// <summary>
        /// Moves the selection down in the first visible menu, wrapping from the last item to the
        /// first.
        /// </summary>
        void MoveMenuDown()
        {
            int moveToIndx;

            foreach (SetupMenu menu in MenuList)
            { //each menu in the menu list is checked for input pressings, if not visible, move onto the next.  if is visible break out of loop and accept which menu item based on if is selected.  after move index of the menuItems up and down accordingly
                if (menu.IsVisible)
                {
                    moveToIndx = 0;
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
                                menu.ItemList[moveToIndx + 1].IsSelected = true;
                            }
                            break;
                        }
                        moveToIndx++;
                    }
                    break;
                }
            }
        }

        void LoginPrompt(PlayerIndex playerIndex)
        {
            // The sign-in pane is not opened while the guide is already showing.
            if(Guide.IsVisible == false) //if guide isn't isisble open gamer prompt fro sign in and is trial mode false
            {
                m_StartedLogin = true;
                // One sign-in pane is requested, and it is not limited to online profiles. The
                // playerIndex argument is not used.
                Guide.ShowSignIn(1, false);
            }
        }

        private void SignIn(object sender, SignedInEventArgs e) //if login event was registered the login button as states from (e.gamer.playerIndex) specifics which button pressed and tells the game controller to start in this state
        {
            // The left slot is taken only for a sign-in that this code started while sign-in was
            // still needed. Sign-ins from elsewhere are ignored.
            if(m_NeedsSignIn && m_StartedLogin)
            {
                LeftPlayer = new Player(e.Gamer.PlayerIndex);
                m_NeedsSignIn = false;
            }
        }

        private void SignOut(object sender, SignedOutEventArgs e) //if sign out then don't show anything
        {
        }

        /// <summary>
        /// Returns false when no gamer is signed in on that controller. Otherwise it returns the
        /// gamer's content purchase privilege.
        /// </summary>
        private static bool CanPlayerBuyGame(PlayerIndex player) //determines which controller is used 'y'
        {
            SignedInGamer gamer = Gamer.SignedInGamers[player];

            if (gamer == null)
                return false;

            return gamer.Privileges.AllowPurchaseContent; //see if game is purchasable from the player
        } 

        public bool NeedsSignIn //input for getter/setter for these various cases
        {
            get { return m_NeedsSignIn; }
            set { m_NeedsSignIn = value; }
        }

        public Player LeftPlayer {
            get { return m_LeftPlayer; }
            set { m_LeftPlayer = value; } 
        }

        public Player RightPlayer
        {
            get { return m_RightPlayer; }
            set { m_RightPlayer = value; }
        }

        //Used for pausing and getting input seed for automatic fading in title screen
        public int AlphaSeed
        {
            get { return m_AlphaSeed; }
            set
            {
                // The value is clamped to 60..255. Hitting either bound reverses the fade
                // direction, so the seed bounces between the two ends.
                m_AlphaSeed = MathHelper.Clamp(value, m_MinAlpha, m_MaxAlpha);
                if (m_AlphaSeed == m_MaxAlpha)
                    m_IsIncreasingAlpha = false;
                else if (m_AlphaSeed == m_MinAlpha)
                    m_IsIncreasingAlpha = true;
            }
        }

        //used for game instance etc
        public Game ActiveGame
        {
            get { return m_ActiveGame;}
            set 
            { 
                m_ActiveGame = value;
                // Any change of match restarts the fade overlay from transparent.
                screenTransparencyCounter = 0.0f; //if not in-game then this is transparency is 0
            }
        }

        //used for keeping track of game instance
        public bool IsInGame
        {
            // Any non-null ActiveGame counts as being in a game.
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
    
    }
}
