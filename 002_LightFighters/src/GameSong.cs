/*
 * Wraps a MediaPlayer Song with its display name and artist, plus a back-reference to its Album
 * that AudioManager.SetSongData fills in after loading.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace Light_Fighters
{
    internal class GameSong
    {
        /// <summary>
        /// The constructor leaves this null; it is set from outside.
        /// </summary>
        private Album m_Album;
        private Song m_VideoGameSong;
        private string m_Name;
        private string m_ArtistName;

        internal GameSong(Song song, string name, string artistName)
        {
            this.Song = song;
            this.Name = name;
            this.ArtistName = artistName;
        }

        internal Album Album
        {
            get { return m_Album; }
            set { m_Album = value; }
        }

        internal Song Song
        {
            get { return m_VideoGameSong; }
            set { m_VideoGameSong = value; }
        }

        internal string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        internal string ArtistName
        {
            get { return m_ArtistName; }
            set { m_ArtistName = value; }
        }

        /// <summary>
        /// Returns the name, so the song prints as its title.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }
    }
}
