/*
 * Loads every asteroid texture from the content pipeline and groups them by size into three lists
 * that other code reads. LoadContent fills the per-image fields first and then builds
 * LargeAsteroids (5 textures), MediumAsteroids (10) and SmallAsteroids (10), each in the order
 * Asteroid1, Asteroid2 and so on. The lists stay null until LoadContent has run, so it must be
 * called with a working ContentManager before anything reads them. Each call builds new lists, so
 * a repeated call replaces the old lists rather than adding to them.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace Light_Fighters
{
    /// <summary>
    /// Static holder, so every caller shares one set of textures for the whole game.
    /// </summary>
    static class AsteroidContentManager
    {
        #region Fields
        /// <summary>
        /// Large images, one field per asset; they are read only while building LargeAsteroids.
        /// </summary>
        static Texture2D Large1Texture;
        static Texture2D Large2Texture;
        static Texture2D Large3Texture;
        static Texture2D Large4Texture;
        static Texture2D Large5Texture;

        /// <summary>
        /// Medium images; there are ten of them against five large ones.
        /// </summary>
        static Texture2D Medium1Texture;
        static Texture2D Medium2Texture;
        static Texture2D Medium3Texture;
        static Texture2D Medium4Texture;
        static Texture2D Medium5Texture;
        static Texture2D Medium6Texture;
        static Texture2D Medium7Texture;
        static Texture2D Medium8Texture;
        static Texture2D Medium9Texture;
        static Texture2D Medium10Texture;

        /// <summary>
        /// Small images, also ten, numbered like the medium set.
        /// </summary>
        static Texture2D Small1Texture;
        static Texture2D Small2Texture;
        static Texture2D Small3Texture;
        static Texture2D Small4Texture;
        static Texture2D Small5Texture;
        static Texture2D Small6Texture;
        static Texture2D Small7Texture;
        static Texture2D Small8Texture;
        static Texture2D Small9Texture;
        static Texture2D Small10Texture;

        /// <summary>
        /// Size-grouped lists that other code reads; index 0 holds Asteroid1 of that size, so a
        /// list of n textures takes indexes 0 to n-1.
        /// </summary>
        internal static List<Texture2D> LargeAsteroids;
        internal static List<Texture2D> MediumAsteroids;
        internal static List<Texture2D> SmallAsteroids;
        #endregion

        #region Methods

        /// <summary>
        /// Loads all the textures for the 'Asteroids'.
        /// </summary>
        /// <param name="content"></param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "This method is only intended to be called by the GameMain class. No need for additional Object.IsNull() insertion.")]
        internal static void LoadContent(ContentManager content)
        {
            // Asset names are relative to the ContentManager's root and leave out the file
            // extension. ContentManager.Load throws if an asset is missing, which stops the method
            // partway, and caches assets by name.
            Large1Texture = content.Load<Texture2D>(@"Images\Asteroids\Large\Asteroid1");
            Large2Texture = content.Load<Texture2D>(@"Images\Asteroids\Large\Asteroid2");
            Large3Texture = content.Load<Texture2D>(@"Images\Asteroids\Large\Asteroid3");
            Large4Texture = content.Load<Texture2D>(@"Images\Asteroids\Large\Asteroid4");
            Large5Texture = content.Load<Texture2D>(@"Images\Asteroids\Large\Asteroid5");

            // The medium folder reuses the file names Asteroid1 to Asteroid10, so the folder alone
            // tells a medium image from a small or large one with the same name.
            Medium1Texture = content.Load<Texture2D>(@"Images\Asteroids\Medium\Asteroid1");
            Medium2Texture = content.Load<Texture2D>(@"Images\Asteroids\Medium\Asteroid2");
            Medium3Texture = content.Load<Texture2D>(@"Images\Asteroids\Medium\Asteroid3");
            Medium4Texture = content.Load<Texture2D>(@"Images\Asteroids\Medium\Asteroid4");
            Medium5Texture = content.Load<Texture2D>(@"Images\Asteroids\Medium\Asteroid5");
            Medium6Texture = content.Load<Texture2D>(@"Images\Asteroids\Medium\Asteroid6");
            Medium7Texture = content.Load<Texture2D>(@"Images\Asteroids\Medium\Asteroid7");
            Medium8Texture = content.Load<Texture2D>(@"Images\Asteroids\Medium\Asteroid8");
            Medium9Texture = content.Load<Texture2D>(@"Images\Asteroids\Medium\Asteroid9");
            Medium10Texture = content.Load<Texture2D>(@"Images\Asteroids\Medium\Asteroid10");

            Small1Texture = content.Load<Texture2D>(@"Images\Asteroids\Small\Asteroid1");
            Small2Texture = content.Load<Texture2D>(@"Images\Asteroids\Small\Asteroid2");
            Small3Texture = content.Load<Texture2D>(@"Images\Asteroids\Small\Asteroid3");
            Small4Texture = content.Load<Texture2D>(@"Images\Asteroids\Small\Asteroid4");
            Small5Texture = content.Load<Texture2D>(@"Images\Asteroids\Small\Asteroid5");
            Small6Texture = content.Load<Texture2D>(@"Images\Asteroids\Small\Asteroid6");
            Small7Texture = content.Load<Texture2D>(@"Images\Asteroids\Small\Asteroid7");
            Small8Texture = content.Load<Texture2D>(@"Images\Asteroids\Small\Asteroid8");
            Small9Texture = content.Load<Texture2D>(@"Images\Asteroids\Small\Asteroid9");
            Small10Texture = content.Load<Texture2D>(@"Images\Asteroids\Small\Asteroid10");

            // Lists are built only after every load has succeeded, so a failed load leaves the
            // older lists (or null) in place.
            LargeAsteroids = new List<Texture2D>();
            LargeAsteroids.Add( Large1Texture );
            LargeAsteroids.Add( Large2Texture );
            LargeAsteroids.Add( Large3Texture );
            LargeAsteroids.Add( Large4Texture );
            LargeAsteroids.Add( Large5Texture );

            // The order of Add calls sets the index, e.g. Medium3Texture ends up at index 2.
            MediumAsteroids = new List<Texture2D>();
            MediumAsteroids.Add( Medium1Texture );
            MediumAsteroids.Add( Medium2Texture );
            MediumAsteroids.Add( Medium3Texture );
            MediumAsteroids.Add( Medium4Texture );
            MediumAsteroids.Add( Medium5Texture );
            MediumAsteroids.Add( Medium6Texture );
            MediumAsteroids.Add( Medium7Texture );
            MediumAsteroids.Add( Medium8Texture );
            MediumAsteroids.Add( Medium9Texture );
            MediumAsteroids.Add( Medium10Texture );

            // Same layout as the medium list: ten entries, Asteroid1 at index 0.
            SmallAsteroids = new List<Texture2D>();
            SmallAsteroids.Add( Small1Texture );
            SmallAsteroids.Add( Small2Texture );
            SmallAsteroids.Add( Small3Texture );
            SmallAsteroids.Add( Small4Texture );
            SmallAsteroids.Add( Small5Texture );
            SmallAsteroids.Add( Small6Texture );
            SmallAsteroids.Add( Small7Texture );
            SmallAsteroids.Add( Small8Texture );
            SmallAsteroids.Add( Small9Texture );
            SmallAsteroids.Add( Small10Texture );
        }

        #endregion
    }
}
