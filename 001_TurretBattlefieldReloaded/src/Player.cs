/*
 * Pairs a controller index with a stored snapshot of that controller's state.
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
    public class Player
    {
        private PlayerIndex m_PlayerIndex;
        private GamePadState m_OldGamePadState;

        public Player(PlayerIndex playerIndex)
        {
            PlayerIndex = playerIndex;
        }

        public void UpdateGamePadState()
        {
            // Reads the pad's current state and stores it as the old state. If this is called once
            // per frame after input is handled, the stored value is the previous frame's state for
            // the next read.
            OldGamePadState = GamePad.GetState(PlayerIndex);
        }

        public PlayerIndex PlayerIndex
        {
            get { return m_PlayerIndex; }
            set { m_PlayerIndex = value; }
        }

        public GamePadState OldGamePadState
        {
            get { return m_OldGamePadState; }
            set { m_OldGamePadState = value; }
        }
    }
}
