/*
 * Holds the rail textures as static fields, a plain and a glow version for each side, which
 * LoadContent loads once from the content pipeline.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Light_Fighters
{
    internal static class StructureContentManager
    {
        // Rails
        internal static Texture2D LeftRailTexture;
        internal static Texture2D LeftRailTextureGlow;
        internal static Texture2D RightRailTexture;
        internal static Texture2D RightRailTextureGlow;

        /// <summary>
        /// Must run before any field is read; until then each field is null. The paths are relative
        /// to the ContentManager's root directory.
        /// </summary>
        internal static void LoadContent(ContentManager content)
        {
            LeftRailTexture = content.Load<Texture2D>("Images\\NonGlow\\Structures\\LeftRail");
            LeftRailTextureGlow = content.Load<Texture2D>("Images\\Glow\\Structures\\LeftRailGlow");
            RightRailTexture = content.Load<Texture2D>("Images\\NonGlow\\Structures\\RightRail");
            RightRailTextureGlow = content.Load<Texture2D>("Images\\Glow\\Structures\\RightRailGlow");
        }
    }
}
