// Stand-in for XNA's Xbox Live Guide overlay and its GamerServicesComponent: the Guide button
// (Buttons.BigButton) opens and closes it, X on a pad signs that pad in or out while it is open,
// ShowSignIn signs in the first free connected pad, and the marketplace never sells: trial stays on.
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        private static bool m_SignInPending;
        private static bool m_ClosesOnUpdate;

        public static bool IsVisible { get; private set; }

        /// <summary>
        /// Always true: no purchase completes here. Only a test may switch it off.
        /// </summary>
        public static bool IsTrialMode { get; internal set; } = true;

        public static bool SimulateTrialMode { get; set; }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            IsVisible = true;
            m_SignInPending = true;
            m_ClosesOnUpdate = true;
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
            IsVisible = true;
            m_ClosesOnUpdate = true;
        }

        internal static void Update(GamePadState[] oldStates)
        {
            if (m_ClosesOnUpdate)
            {
                if (m_SignInPending)
                {
                    for (PlayerIndex pad = PlayerIndex.One; pad <= PlayerIndex.Four; pad++)
                    {
                        if (GamePad.GetState(pad).IsConnected && Gamer.SignedInGamers[pad] == null)
                        {
                            SignedInGamer.SignIn(pad);
                            break;
                        }
                    }
                }
                m_SignInPending = false;
                m_ClosesOnUpdate = false;
                IsVisible = false;
            }

            for (PlayerIndex pad = PlayerIndex.One; pad <= PlayerIndex.Four; pad++)
            {
                GamePadState state = GamePad.GetState(pad);
                GamePadState old = oldStates[(int)pad];
                if (state.IsButtonDown(Buttons.BigButton) && old.IsButtonUp(Buttons.BigButton))
                    IsVisible = !IsVisible;
                else if (IsVisible && state.IsButtonDown(Buttons.X) && old.IsButtonUp(Buttons.X))
                {
                    if (Gamer.SignedInGamers[pad] == null)
                        SignedInGamer.SignIn(pad);
                    else
                        SignedInGamer.SignOut(pad);
                }
                oldStates[(int)pad] = state;
            }
        }
    }

    public class GamerServicesComponent : GameComponent
    {
        private readonly GamePadState[] m_OldStates = new Input.GamePadState[4];

        public GamerServicesComponent(Game game)
            : base(game)
        {
        }

        public override void Update(GameTime gameTime)
        {
            Guide.Update(m_OldStates);
            base.Update(gameTime);
        }
    }
}
