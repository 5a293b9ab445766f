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
    /// Single-player mode that uses the base game's loading, updating and drawing and adds a
    /// pre-game screen.
    /// </summary>
    public class MeteorDefense : Game
    {
        #region Constructors

        public MeteorDefense(ContentManager content, PlayerIndex leftPlayerIndex, PlayerIndex rightPlayerIndex)
                       : base(leftPlayerIndex, rightPlayerIndex)
        {
            // This version is single player only gameplay.

            IsMultiplayer = false;

            // Set the game type for our parent.

            GameType = GameType.MeteorDefense;

            // Load the content.

            LoadContent(content);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Load our content specific to Meteor Defense Mode.
        /// </summary>
        
        internal override void LoadContent(ContentManager content)
        {
            base.LoadContent(content);
        }

        /// <summary>
        /// Update all game items associated with Meteor Defense mode.
        /// </summary>
        
        internal override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        /// <summary>
        /// Draw all game items associated with Meteor Defense mode.
        /// </summary>
        
        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch, int alphaSeed)
        {
            // Draw the pre-game screen before the game starts.
            
            if (GameState == GameState.PreGame || GameState == GameState.FadingOut)
            {
                DrawSinglePlayerPreGame(gameTime, spriteBatch, alphaSeed);
            }

            // Call our parents drawing methods.

            base.Draw(gameTime, spriteBatch, alphaSeed);
        }

        #endregion

        #region Virtual/Abstract Methods

        /// <summary>
        /// Left empty, so in this mode no player action has any effect here.
        /// </summary>
        internal override void HandleAction(PlayerIndex playerIndex, GameAction action)
        {
        }

        #endregion
    }
}
