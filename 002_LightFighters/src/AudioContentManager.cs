/*
 * Holds three album cover textures as static fields that LoadContent fills from the given
 * ContentManager; each stays null until LoadContent has run.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Light_Fighters
{
    static class AudioContentManager
    {
        internal static Texture2D PulseArtwork;
        internal static Texture2D XICCArtwork;
        internal static Texture2D EPArtwork;

        internal static void LoadContent(ContentManager content)
        {
            PulseArtwork = content.Load<Texture2D>("Albums\\Pulse\\pulse_small");
            XICCArtwork = content.Load<Texture2D>("Albums\\XIIC\\xiic_small");
            EPArtwork = content.Load<Texture2D>("Albums\\EP\\EP_cover");
        }
    }
}
