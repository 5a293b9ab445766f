// Stand-in for XNA's Xbox Live Guide overlay and its GamerServicesComponent: the Guide button
// (Buttons.BigButton) opens and closes it, X on a pad signs that pad in or out while it is open,
// ShowSignIn opens a sign-in pane for the free connected pad whose press opened it (else the lowest
// free connected pad), which signs that pad in once it lets go of its buttons, so the press that
// opened it never reaches the game; the marketplace never sells: trial stays on.
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        private static PlayerIndex? m_SignInPad;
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
            m_SignInPad = FreePad(true) ?? FreePad(false);
            m_ClosesOnUpdate = true;
        }

        /// <summary>
        /// The lowest connected pad without a gamer; with pressing, only one with a button down.
        /// </summary>
        private static PlayerIndex? FreePad(bool pressing)
        {
            for (PlayerIndex pad = PlayerIndex.One; pad <= PlayerIndex.Four; pad++)
            {
                GamePadState state = GamePad.GetState(pad);
                if (state.IsConnected && Gamer.SignedInGamers[pad] == null && (!pressing || state.Buttons != new GamePadButtons()))
                    return pad;
            }
            return null;
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
            IsVisible = true;
            m_ClosesOnUpdate = true;
        }

        internal static void Update(GamePadState[] oldStates)
        {
            if (m_ClosesOnUpdate && (m_SignInPad == null || GamePad.GetState(m_SignInPad.Value).Buttons == new GamePadButtons()))
            {
                if (m_SignInPad != null && Gamer.SignedInGamers[m_SignInPad.Value] == null)
                    SignedInGamer.SignIn(m_SignInPad.Value);
                m_SignInPad = null;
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
