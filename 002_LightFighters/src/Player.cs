using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Light_Fighters
{
    /// <summary>
    /// A class to hold data pertaining to a particular player
    /// </summary>
    class Player
    {
        #region Fields
        PlayerIndex m_PlayerIndex;                      // xbox identification
        GamePadState m_OldGamePadState;                 // what the controller state was last go-round
        #endregion

        #region Constructors
        internal Player(PlayerIndex playerIndex)
        {
            PlayerIndex = playerIndex;
        }
        #endregion

        #region Properties
        internal PlayerIndex PlayerIndex
        {
            get { return m_PlayerIndex; }
            set { m_PlayerIndex = value; }
        }

        internal GamePadState OldGamePadState
        {
            get { return m_OldGamePadState; }
            set { m_OldGamePadState = value; }
        }
        #endregion

        #region Methods
        internal void UpdateGamePadState()
        {
            // Saved state becomes "previous" for the next frame, so this must run after this
            // frame's input is compared against it.
            OldGamePadState = GamePad.GetState(PlayerIndex);
        }
        #endregion
    }
}
