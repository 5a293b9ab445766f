/*
 * Bundles an album's artwork texture, name, artist, web link and its list of GameSong entries into
 * one record. The constructor fills the first four through their properties and starts with an
 * empty song list, to which songs are added afterwards.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace Light_Fighters
{
    class Album
    {
        #region Fields
        /// <summary>
        /// Each field is internal and also wrapped by a property, so code in this assembly sees the
        /// same value through either route.
        /// </summary>
        internal List<GameSong> m_Songs;
        internal string m_Name;
        internal string m_ArtistName;
        internal string m_WebLink;
        #endregion

        #region Constructors
        internal Album(Texture2D artwork, string name, string artist, string webLink)
        {
            ArtWork = artwork;
            Name = name;
            ArtistName = artist;
            WebLink = webLink;

            m_Songs = new List<GameSong>();
        }
        #endregion

        #region Properties
        public Texture2D ArtWork { get; set; }

        public List<GameSong> Songs
        {
            get { return m_Songs; }
            set { m_Songs = value; }
        }

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public string ArtistName
        {
            get { return m_ArtistName; }
            set { m_ArtistName = value; }
        }

        public string WebLink
        {
            get { return m_WebLink; }
            set { m_WebLink = value; }
        }
        #endregion
    }
}
