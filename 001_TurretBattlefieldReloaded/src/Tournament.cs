#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
#endregion

namespace Turret_Battlefield_Reloaded
{
    /// <summary>
    /// This class is used for Team battle &amp; health competitive play
    /// </summary>
    public class Tournament : Game
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Tournament"/> class.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="leftPlayerIndex">Index of the left player.</param>
        /// <param name="rightPlayerIndex">Index of the right player.</param>
        public Tournament(ContentManager content, PlayerIndex leftPlayerIndex, PlayerIndex rightPlayerIndex)
            : base(leftPlayerIndex, rightPlayerIndex)
        {
            // A tournament is marked as not multiplayer, even though the base class gets two
            // player indexes.
            IsMultiplayer = false;
            GameType = GameType.Tournament;
            LoadContent(content);
        }

        /// <summary>
        /// Loads the content.
        /// </summary>
        /// <param name="content">The content.</param>
        internal override void LoadContent(ContentManager content)
        {
            base.LoadContent(content);
        }

        /// <summary>
        /// Updates the specified game time.
        /// </summary>
        /// <param name="gameTime">The game time.</param>
        internal override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        /// <summary>
        /// Handles the action.
        /// </summary>
        /// <param name="playerIndex">Index of the player.</param>
        /// <param name="action">The action.</param>
        internal override void HandleAction(PlayerIndex playerIndex, GameAction action)
        {
            // Every case listed is empty, and the base handler is not called, so input has no
            // effect in a tournament.
            switch (action)
            {
                case GameAction.ReleasedA:
                    break;
                case GameAction.ReleasedB:
                    break;
                case GameAction.ReleasedX:
                    break;
                case GameAction.ReleasedY:
                    break;
                case GameAction.ReleasedLeft:
                    break;
                case GameAction.ReleasedRight:
                    break;
                case GameAction.ReleasedUp:
                    break;
                case GameAction.ReleasedDown:
                    break;
                case GameAction.ReleasedLeftBumper:
                    break;
            }
        }

        /// <summary>
        /// Draws the specified game time.
        /// </summary>
        /// <param name="gameTime">The game time.</param>
        /// <param name="spriteBatch">The sprite batch.</param>
        /// <param name="alphaSeed">The alpha seed.</param>
        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch, int alphaSeed)
        {
            if (GameState == GameState.PreGame || GameState == GameState.FadingOut)
            {
                // The pre-game overlay is drawn before the base class draws, so the base drawing
                // ends up on top of it.
                DrawSinglePlayerPreGame(gameTime, spriteBatch, alphaSeed);
            }

            base.Draw(gameTime, spriteBatch, alphaSeed);
        }
    }
}
