// Stand-in for XNA's Xbox Live gamer profiles: a local profile per pad, signed in and out
// through the Guide stand-in (GamerServicesComponent). No network, no real accounts.
using System;
using Microsoft.Xna.Framework;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class Gamer
    {
        private static readonly SignedInGamerCollection m_SignedInGamers = new SignedInGamerCollection();

        public string Gamertag { get; internal set; }

        public static SignedInGamerCollection SignedInGamers
        {
            get { return m_SignedInGamers; }
        }
    }

    public class SignedInGamer : Gamer
    {
        public static event EventHandler<SignedInEventArgs> SignedIn;
        public static event EventHandler<SignedOutEventArgs> SignedOut;

        public PlayerIndex PlayerIndex { get; private set; }

        public GamerPrivileges Privileges { get; } = new GamerPrivileges();

        /// <summary>
        /// Signs a local profile in on the pad; the collection holds it before SignedIn is raised.
        /// </summary>
        internal static void SignIn(PlayerIndex pad)
        {
            SignedInGamer gamer = new SignedInGamer { PlayerIndex = pad, Gamertag = "Player" + ((int)pad + 1) };
            SignedInGamers.Set(pad, gamer);
            SignedIn?.Invoke(null, new SignedInEventArgs(gamer));
        }

        /// <summary>
        /// Signs the pad's profile out; the collection drops it before SignedOut is raised.
        /// </summary>
        internal static void SignOut(PlayerIndex pad)
        {
            SignedInGamer gamer = SignedInGamers[pad];
            SignedInGamers.Set(pad, null);
            SignedOut?.Invoke(null, new SignedOutEventArgs(gamer));
        }
    }

    public class SignedInGamerCollection
    {
        private readonly SignedInGamer[] m_Gamers = new SignedInGamer[4];

        /// <summary>
        /// The profile signed in on the pad, or null.
        /// </summary>
        public SignedInGamer this[PlayerIndex pad]
        {
            get { return m_Gamers[(int)pad]; }
        }

        internal void Set(PlayerIndex pad, SignedInGamer gamer)
        {
            m_Gamers[(int)pad] = gamer;
        }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent
        {
            get { return true; }
        }
    }

    public class SignedInEventArgs : EventArgs
    {
        public SignedInEventArgs(SignedInGamer gamer) { Gamer = gamer; }

        public SignedInGamer Gamer { get; private set; }
    }

    public class SignedOutEventArgs : EventArgs
    {
        public SignedOutEventArgs(SignedInGamer gamer) { Gamer = gamer; }

        public SignedInGamer Gamer { get; private set; }
    }
}
