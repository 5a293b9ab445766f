/*
 * A named, mutable list of GameSong objects. Songs starts empty, and its setter can replace the
 * whole list.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Light_Fighters
{
    class Playlist
    {
        #region Fields

        private List<GameSong> m_Songs;
        private string m_Name;

        #endregion

        #region Constructors

        internal Playlist(string name)
        {
            Name = name;
            m_Songs = new List<GameSong>();
        }

        #endregion

        #region Properties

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
        

        #endregion
    }
}
