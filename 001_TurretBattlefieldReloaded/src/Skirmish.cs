/*
 * Runs a two-player match on one screen. It starts with a pre-game phase in which each player
 * picks a turret in a split selection menu, then a fight in which each pad steers, charges and
 * fires its own turret. HandleAction turns pad events into menu moves, ready flags or turret
 * calls, depending on GameState and on which PlayerIndex sent them. Update and Draw branch on the
 * same states. The ready flags are kept both here and on the menu, and when both are set the state
 * moves to FadingOut. During FadingIn the chosen turrets are pinned to their battle positions
 * before Update starts driving them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Turret_Battlefield_Reloaded
{
    /// <summary>
    /// Every pre-game branch casts PreGameMenu with "as" and uses the result without a null check,
    /// so PreGameMenu must be a SplitTurretSelectionMenu.
    /// </summary>
    public class Skirmish : Game
    {
        /// <summary>
        /// Background rails, drawn as a plain layer and a glow layer during FadingIn and Started.
        /// </summary>
        private Sprite m_RailsSprite;

        /// <summary>
        /// Local copies of the ready flags, set together with the menu's IsLeftPlayerReady and
        /// IsRightPlayerReady; these copies are the ones tested before the fade starts.
        /// </summary>
        private bool m_IsLeftPlayerReady;
        private bool m_IsRightPlayerReady;

        /// <summary>
        /// Marks the match as multiplayer and as a Skirmish before loading content; both pad
        /// indexes are passed on to the base Game.
        /// </summary>
        public Skirmish(ContentManager content, PlayerIndex leftPlayerIndex, PlayerIndex rightPlayerIndex)
            : base(leftPlayerIndex, rightPlayerIndex)
        {
            IsMultiplayer = true;
            GameType = GameType.Skirmish;

            LoadContent(content);
        }

        internal override void LoadContent(ContentManager content)
        {
            // Both rails textures share one position at the screen origin.
            m_RailsSprite = new Sprite(content.Load<Texture2D>("Images\\NonGlow\\Structures\\Rails"), content.Load<Texture2D>("Images\\Glow\\Structures\\RailsGlow"), new Vector2(0, 0));
            // The rails load first, then the base class loads its own content.
            base.LoadContent(content);
        }

        internal override void Update(GameTime gameTime)
        {
            // Re-pins both turrets on every frame of the fade-in, so the spot a turret had inside
            // the selection menu is replaced by its battle spot at (170,300) or (1110,300).
            if (GameState == GameState.FadingIn)
            {
                LeftTurret.Position = new Vector2(170, 300);
                RightTurret.Position = new Vector2(1110, 300);
            }
            else if (GameState == GameState.Started)
            {
                // Turrets are updated only once the match has started; in the other states they
                // are not advanced here.
                LeftTurret.Update(gameTime);
                RightTurret.Update(gameTime);
            }
            else if (GameState == GameState.PreGame)
            {
                PreGameMenu.Update();
            }

            // The base update runs after the state-specific work, whatever the state.
            base.Update(gameTime);
        }

        /// <summary>
        /// Routes one pad event. The same button means different things in PreGame and in game, and
        /// the sender's PlayerIndex decides which side is affected; a pad that matches neither side
        /// changes nothing, except through PressedStart.
        /// </summary>
        internal override void HandleAction(PlayerIndex playerIndex, GameAction action)
        {
            switch (action)
            {
                case GameAction.ReleasedA:
                    if (GameState == GameState.PreGame)
                    {
                        // Let player choose his weapon.
                        if (playerIndex == LeftPlayerIndex)
                        {
                            // SelectedTurretLeft returns the menu's own Turret object, so the
                            // turret picked here is the one later moved and driven in the match;
                            // pressing A again before the fade simply picks again.
                            LeftTurret = (PreGameMenu as SplitTurretSelectionMenu).SelectedTurretLeft;
                            (PreGameMenu as SplitTurretSelectionMenu).IsLeftPlayerReady = true;
                            m_IsLeftPlayerReady = true;
                        }
                        else if (playerIndex == RightPlayerIndex)
                        {
                            RightTurret = (PreGameMenu as SplitTurretSelectionMenu).SelectedTurretRight;
                            (PreGameMenu as SplitTurretSelectionMenu).IsRightPlayerReady = true;
                            m_IsRightPlayerReady = true;
                        }

                        // The fade starts only once both local flags are set; if either player
                        // backs out with B first, the state stays PreGame.
                        if (m_IsLeftPlayerReady && m_IsRightPlayerReady)
                        {
                            GameState = GameState.FadingOut;
                        }
                    }
                    else if (IsInGame)
                    {
                        // Player fires
                        if (playerIndex == LeftPlayerIndex)
                        {
                            // Releasing A fires and then clears the charge flag that HoldingA set.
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
                case GameAction.ReleasedB:
                    // B clears a player's ready flag only during PreGame; the turret already
                    // assigned stays until that player presses A again.
                    if (GameState == GameState.PreGame)
                    {
                        if (playerIndex == LeftPlayerIndex)
                        {
                            (PreGameMenu as SplitTurretSelectionMenu).IsLeftPlayerReady = false;
                            m_IsLeftPlayerReady = false;
                        }
                        else if (playerIndex == RightPlayerIndex)
                        {
                            (PreGameMenu as SplitTurretSelectionMenu).IsRightPlayerReady = false;
                            m_IsRightPlayerReady = false;
                        }
                    }
                    break;
                case GameAction.ReleasedX:
                    break;
                case GameAction.ReleasedY:
                    break;
                case GameAction.ReleasedLeft:
                    if (GameState == GameState.PreGame)
                    {
                        // The selection moves only while the player is not ready, so a locked
                        // choice can't change. The first MoveSelection argument is the direction
                        // (true means left), the second is the side (true means the left panel).
                        if (playerIndex == LeftPlayerIndex && !m_IsLeftPlayerReady)
                        {
                            (PreGameMenu as SplitTurretSelectionMenu).MoveSelection(true, true);
                        }
                        else if (playerIndex == RightPlayerIndex && !m_IsRightPlayerReady)
                        {
                            (PreGameMenu as SplitTurretSelectionMenu).MoveSelection(true, false);
                        }
                    }
                    break;
                case GameAction.ReleasedRight:
                    if (GameState == GameState.PreGame)
                    {
                        // Same as ReleasedLeft, but moving the selection the other way.
                        if (playerIndex == LeftPlayerIndex && !m_IsLeftPlayerReady)
                        {
                            (PreGameMenu as SplitTurretSelectionMenu).MoveSelection(false, true);
                        }
                        else if (playerIndex == RightPlayerIndex && !m_IsRightPlayerReady)
                        {
                            (PreGameMenu as SplitTurretSelectionMenu).MoveSelection(false, false);
                        }
                    }
                    break;
                case GameAction.ReleasedUp:
                    // Up and Down move the sender's turret only while IsInGame holds.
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
                case GameAction.ReleasedLeftBumper:
                    break;
                case GameAction.HoldingA:
                    // IsCharging is set before BeginCharge, so the turret is already marked as
                    // charging when its BeginCharge override picks a weapon and calls the base.
                    if (IsInGame)
                    {
                        // Player charges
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
                case GameAction.PressedStart:
                    // Player 2 joined.
                    if (GameState == GameState.PreGame && playerIndex != LeftPlayerIndex)
                    {
                        RightPlayerIndex = playerIndex;
                        (PreGameMenu as SplitTurretSelectionMenu).IsRightValidated = true;
                    }
                    break;
            }
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch, int alphaSeed)
        {
            // The selection menu is still drawn during FadingOut, so it stays on screen while the
            // fade runs.
            if (GameState == GameState.PreGame || GameState == GameState.FadingOut)
            {
                DrawSinglePlayerPreGame(gameTime, spriteBatch, alphaSeed);
            }
            else if (GameState == GameState.FadingIn || GameState == GameState.Started)
            {
                // Rails
                spriteBatch.Draw(m_RailsSprite.Texture, m_RailsSprite.Position, Color.White);
                // The glow layer is drawn white with alphaSeed as its alpha, so the caller sets
                // how strong the glow is on each frame.
                spriteBatch.Draw(m_RailsSprite.GlowTexture, m_RailsSprite.Position, Color.FromNonPremultiplied(255, 255, 255, alphaSeed));

                LeftTurret.Draw(gameTime, spriteBatch, alphaSeed);
                RightTurret.Draw(gameTime, spriteBatch, alphaSeed);
            }
            // The base draw runs last, after whichever branch drew.
            base.Draw(gameTime, spriteBatch, alphaSeed);
        }
    }
}
