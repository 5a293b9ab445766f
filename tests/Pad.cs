using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace Tests
{
    /// <summary>
    /// A virtual game controller attached through SDL, which MonoGame reads as a real pad.
    /// Attach it after the game's constructor (SDL is initialised there).
    /// </summary>
    public sealed class Pad
    {
        public const int A = 0, B = 1, X = 2, Y = 3, Back = 4, Guide = 5, Start = 6,
            LeftBumper = 9, RightBumper = 10, Up = 11, Down = 12, Left = 13, Right = 14;
        public const int RightStickX = 2, RightTrigger = 5;

        const string Sdl = "libSDL2-2.0.so.0";
        [DllImport(Sdl)] static extern int SDL_JoystickAttachVirtual(int type, int axes, int buttons, int hats);
        [DllImport(Sdl)] static extern IntPtr SDL_JoystickOpen(int index);
        [DllImport(Sdl)] static extern int SDL_JoystickDetachVirtual(int index);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

        readonly IntPtr m_Joystick;
        readonly int m_Index;
        readonly Dictionary<int, int> m_Releases = new Dictionary<int, int>();

        public Pad()
        {
            m_Index = SDL_JoystickAttachVirtual(1, 6, 15, 0);
            m_Joystick = SDL_JoystickOpen(m_Index);
        }

        /// <summary>Holds a button down; returns the frames to wait for the game to see it.</summary>
        public int Hold(int button, bool down = true)
        {
            SDL_JoystickSetVirtualButton(m_Joystick, button, (byte)(down ? 1 : 0));
            return 10;
        }

        public int Release(int button)
        {
            return Hold(button, false);
        }

        /// <summary>Presses a button for some frames and releases it; returns the frames to wait.</summary>
        public int Tap(int button, int frames = 10)
        {
            Hold(button);
            m_Releases[button] = frames;
            return frames + 10;
        }

        public int Axis(int axis, short value)
        {
            SDL_JoystickSetVirtualAxis(m_Joystick, axis, value);
            return 10;
        }

        /// <summary>Unplugs the pad.</summary>
        public void Detach()
        {
            SDL_JoystickDetachVirtual(m_Index);
        }

        internal void Tick()
        {
            foreach (int button in m_Releases.Keys.ToList())
            {
                if (--m_Releases[button] == 0)
                {
                    m_Releases.Remove(button);
                    Release(button);
                }
            }
        }
    }

    /// <summary>
    /// Runs a game with a script of pad actions: a yielded number is the frames to wait before the
    /// script goes on, a yielded script runs in place. The game exits when the script ends; a
    /// script that runs too long fails.
    /// </summary>
    public sealed class Driver : GameComponent
    {
        readonly Stack<IEnumerator<object>> m_Scripts = new Stack<IEnumerator<object>>();
        readonly List<Pad> m_Pads = new List<Pad>();
        int m_Wait;
        int m_Frames;

        Driver(Game game, Func<Driver, IEnumerable<object>> script)
            : base(game)
        {
            m_Scripts.Push(script(this).GetEnumerator());
            // Before the stand-in's component, so the script sees the marketplace guide, which
            // opens and closes within one update.
            UpdateOrder = -1;
        }

        public Pad AddPad()
        {
            Pad pad = new Pad();
            m_Pads.Add(pad);
            return pad;
        }

        public override void Update(GameTime gameTime)
        {
            m_Pads.ForEach(p => p.Tick());
            if (++m_Frames > 20000)
                throw new TimeoutException("script still running after 20000 frames");
            if (m_Wait > 0 && --m_Wait > 0)
                return;
            while (m_Scripts.Count > 0)
            {
                if (!m_Scripts.Peek().MoveNext())
                    m_Scripts.Pop();
                else if (m_Scripts.Peek().Current is IEnumerable<object> inner)
                    m_Scripts.Push(inner.GetEnumerator());
                else
                {
                    m_Wait = (int)m_Scripts.Peek().Current;
                    return;
                }
            }
            Game.Exit();
        }

        /// <summary>
        /// Runs the game until the script ends, then signs every profile out of the stand-in so
        /// the next game starts with nobody signed in.
        /// </summary>
        public static void Run(Game game, Func<Driver, IEnumerable<object>> script)
        {
            try
            {
                Driver driver = new Driver(game, script);
                driver.AddPad();
                game.Components.Add(driver);
                // One update a drawn frame, so a pad change is seen by exactly the next update.
                game.IsFixedTimeStep = false;
                game.Run();
            }
            finally
            {
                for (PlayerIndex pad = PlayerIndex.One; pad <= PlayerIndex.Four; pad++)
                    if (Gamer.SignedInGamers[pad] != null)
                        SignedInGamer.SignOut(pad);
                game.Dispose();
                // The disposed game's GL context is queued for deletion on the next game's
                // device, after its X display has closed, which crashes: leave it instead.
                ((List<IntPtr>)typeof(GraphicsDevice).GetField("_disposeContexts", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
                // The games subscribe to these static events and never leave them: a disposed
                // game must not answer the next game's events.
                ClearEvent(typeof(SignedInGamer), "SignedIn");
                ClearEvent(typeof(SignedInGamer), "SignedOut");
                ClearEvent(typeof(MediaPlayer), "MediaStateChanged");
                MediaPlayer.Stop();
            }
        }

        public Pad this[int pad]
        {
            get { return m_Pads[pad]; }
        }

        static void ClearEvent(Type type, string name)
        {
            type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }

        /// <summary>Reads a private field of the game's own objects.</summary>
        public static T Field<T>(object target, string name)
        {
            return (T)FindField(target, name).GetValue(target);
        }

        /// <summary>Sets a private field of the game's own objects, to place them for a test.</summary>
        public static void SetField(object target, string name, object value)
        {
            FindField(target, name).SetValue(target, value);
        }

        static FieldInfo FindField(object target, string name)
        {
            Type type = target.GetType();
            while (type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic) == null)
                type = type.BaseType;
            return type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
        }
    }
}
