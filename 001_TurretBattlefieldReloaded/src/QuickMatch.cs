/*
 * Runs a single-player match in which the player's chosen turret on the left faces a randomly
 * chosen AI turret on the right. The constructor marks the game single-player before loading
 * content, so the base class builds the plain selection menu that HandleAction later casts to.
 * Input moves and confirms the menu selection before the match, and moves, charges and fires the
 * left turret during play. Each frame the turrets are placed while fading in, updated while
 * started, and then the base handles collisions, countdown and the end of the match.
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
    public class QuickMatch : Game
    {
// Members

        private Sprite m_RailsSprite;

// Methods

        public QuickMatch(ContentManager content, PlayerIndex leftPlayerIndex, PlayerIndex rightPlayerIndex)
            : base(leftPlayerIndex, rightPlayerIndex)
        {
            // Must come before LoadContent, which picks the menu from this flag.
            IsMultiplayer   = false;
            GameType        = GameType.QuickMatch;

            // Load Content
            LoadContent(content);
            // The right turret exists from construction on, with a zero position that Update later
            // replaces.
            CreateAITurret(content);
        }

        public void CreateAITurret(ContentManager content)
        {
            // The random type is mapped to a turret class facing left; a type with no case leaves
            // RightTurret unassigned.
            TurretType chosenType = Turret.ChooseRandomAITurret();

            // Instantiate the turret chosen by the AI.
            switch (chosenType)
            {
                case TurretType.Banshee:
                    RightTurret = new Banshee(  content, Vector2.Zero, FaceDirection.Left);
                    break;
                case TurretType.Falcon:
                    RightTurret = new Falcon(   content, Vector2.Zero, FaceDirection.Left);
                    break;
                case TurretType.Mantis:
                    RightTurret = new Aurora(  content, Vector2.Zero, FaceDirection.Left);
                    break;
                case TurretType.Corsair:
                    RightTurret = new Corsair(  content, Vector2.Zero, FaceDirection.Left);
                    break;
                case TurretType.Blaze:
                    RightTurret = new Blaze(    content, Vector2.Zero, FaceDirection.Left);
                    break;
                case TurretType.Dart:
                    RightTurret = new Pariah(    content, Vector2.Zero, FaceDirection.Left);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Loads the rails sprite at the screen origin, then the shared base content.
        /// </summary>
        internal override void LoadContent(ContentManager content)
        {
            m_RailsSprite = new Sprite(
                        content.Load<Texture2D>("Images\\NonGlow\\Structures\\Rails"),
                        content.Load<Texture2D>("Images\\Glow\\Structures\\RailsGlow"),
                        new Vector2(0, 0));

            base.LoadContent(content);
        }

        internal override void Update(GameTime gameTime)
        {
            // Fixed spawn positions are reapplied on every FadingIn frame, so both turrets start
            // from the same places each match.
            if (GameState == GameState.FadingIn)
            {
                LeftTurret.Position = new Vector2(170, 300);
                RightTurret.Position= new Vector2(1110, 300);
            }

            if (GameState == GameState.Started)
            {
                // Turrets move before base.Update so the collision checks in the same frame use
                // their new positions.
                LeftTurret.Update(gameTime);
                RightTurret.Update(gameTime);
            }

            base.Update(gameTime);
        }

        internal override void HandleAction(PlayerIndex playerIndex, GameAction action)
        {
            switch (action)
            {
                // Releasing A depends on context: it confirms the selection before the match and
                // fires during play.
                case GameAction.ReleasedA:
                    if (GameState == GameState.PreGame)
                    {
                        // The cast holds because this game is single-player, so the base created a
                        // TurretSelectionMenu.
                        LeftTurret = ((TurretSelectionMenu)PreGameMenu).SelectedTurret;
                        GameState = GameState.FadingOut;
                    }
                    else if (IsInGame)
                    {
                        // Fire runs while IsCharging is still true; the flag is cleared only
                        // afterwards.
                        LeftTurret.Fire(action);
                        LeftTurret.IsCharging = false;
                    }
                    break;
                case GameAction.ReleasedB:
                    break;
                case GameAction.ReleasedX:
                    break;
                case GameAction.ReleasedY:
                    break;
                case GameAction.ReleasedLeft:
                    // true moves the selection one way and false the other; ignored once PreGame
                    // is over.
                    if (GameState == GameState.PreGame)
                        ((TurretSelectionMenu)PreGameMenu).MoveSelection(true);
                    break;
                case GameAction.ReleasedRight:
                    if (GameState == GameState.PreGame)
                        ((TurretSelectionMenu)PreGameMenu).MoveSelection(false);
                    break;
                case GameAction.ReleasedUp:
                    // Up and down move only the player's turret and only while IsInGame.
                    if (IsInGame)
                        LeftTurret.MoveTurret(true);
                    break;
                case GameAction.ReleasedDown:
                    if (IsInGame)
                        LeftTurret.MoveTurret(false);
                    break;
                case GameAction.ReleasedLeftBumper:
                    break;
                case GameAction.HoldingA:
                    // Each HoldingA action sets the flag and calls BeginCharge again while in
                    // play.
                    if (IsInGame)
                    {
                        LeftTurret.IsCharging = true;
                        LeftTurret.BeginCharge(action);
                    }
                    break;
                default:
                    break;
            }
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch, int alphaSeed)
        {
            // FadingOut still shows the selection menu; the field appears from FadingIn on.
            if (GameState == GameState.PreGame || GameState == GameState.FadingOut)
            {
                DrawSinglePlayerPreGame(gameTime, spriteBatch, alphaSeed);
            }
            else if (GameState == GameState.FadingIn || GameState == GameState.Started)
            {
                // Draw the rails with their glow texture.
                spriteBatch.Draw(m_RailsSprite.Texture, m_RailsSprite.Position, Color.White);
                // The glow is drawn over the base image with alphaSeed as its alpha, e.g. 128
                // gives a half-transparent glow.
                spriteBatch.Draw(m_RailsSprite.GlowTexture, m_RailsSprite.Position, Color.FromNonPremultiplied(255, 255, 255, alphaSeed));

                // Draw the Chosen Turret.
                LeftTurret.Draw(gameTime, spriteBatch, alphaSeed);

                // Draw the opposing turret.
                RightTurret.Draw(gameTime, spriteBatch, alphaSeed);
            }

            // Called last so names, countdown and popup overlay the field.
            base.Draw(gameTime, spriteBatch, alphaSeed);
        }
    }
}
