/*
 * Plays the game's music through MediaPlayer, either album by album in order or from a randomly
 * ordered playlist. It also exposes the current track's name, album, artist, artwork, link and
 * remaining time. The position is kept in three indexes plus m_ShuffledSongList, and whether that
 * list is null decides which source the display properties read. The increment and decrement
 * helpers wrap these indexes, and the MediaStateChanged handler uses them to start the next track
 * when a song stops on its own. m_WasUserInitiated marks stops and track changes made by code so
 * that the handler does not advance on them, and each state change clears it again.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Light_Fighters
{
    internal class AudioManager
    {
        private List<Album> m_Albums;
        /// <summary>
        /// Position within m_Albums in AllAlbums mode: the song index inside the album at
        /// m_AlbumIndex.
        /// </summary>
        private int m_SongIndex = 0;
        private int m_AlbumIndex = 0;
        private PlayMode m_PlayMode;
        private bool m_IsShuffle = false;
        private Random m_RandomGen;
        /// <summary>
        /// Set before code-driven stops and track changes so the next Stopped state is not taken as
        /// a song ending. It is cleared at the end of each state-change event and after each skip.
        /// </summary>
        private bool m_WasUserInitiated;
        /// <summary>
        /// Randomly ordered songs for Playlist mode, indexed by m_PlayListIndex. StopMusic sets it
        /// to null, and whether it is null selects the source the display properties read.
        /// </summary>
        private List<GameSong> m_ShuffledSongList;
        private int m_PlayListIndex = 0;
        /// <summary>
        /// Holds MediaPlayer.GameHasControl as seen at the last state change; the DoesHaveControl
        /// setter can also change it.
        /// </summary>
        private bool m_DoesHaveGameControl = true;

        internal AudioManager()
        {
            this.m_Albums = new List<Album>();
            this.m_RandomGen = new Random();
            this.m_ShuffledSongList = new List<GameSong>();

            // Subscribes to the static MediaPlayer event; moving on to the next track depends on
            // it, because repeating is turned off next.
            MediaPlayer.MediaStateChanged += new EventHandler<EventArgs>(MediaPlayer_MediaStateChanged);
            MediaPlayer.IsRepeating = false;
            MediaPlayer.Volume = 1.2f;
        }

        /// <summary>
        /// Runs on every MediaPlayer state change. Losing control to other music turns
        /// GameMain.MusicTracksOn off. A stop that was not flagged as code-driven then advances to
        /// the next track in the current mode and plays it.
        /// </summary>
        void MediaPlayer_MediaStateChanged(object sender, EventArgs e)
        {
            if (MediaPlayer.GameHasControl)
            {
                m_DoesHaveGameControl = true;
            }
            else
            {
                GameMain.MusicTracksOn = false;
                m_DoesHaveGameControl = false;
            }

            if (MediaState.Stopped == MediaPlayer.State && !this.m_WasUserInitiated)
            {
                if (this.PlayMode == PlayMode.AllAlbums)
                {
                    // IncrementIndexes also sets m_WasUserInitiated; the last statement of this
                    // handler clears it again.
                    this.IncrementIndexes();

                    MediaPlayer.Play(this.m_Albums[this.m_AlbumIndex].Songs[this.m_SongIndex].Song);
                }
                else if (this.PlayMode == PlayMode.Playlist)
                {
                    this.IncrementIndexes();

                    // In Playlist mode the wrapped m_PlayListIndex picks the next entry of the
                    // shuffled list.
                    MediaPlayer.Play(this.m_ShuffledSongList[this.m_PlayListIndex].Song);
                }
            }

            // Cleared on every state change, so one code-driven stop suppresses only one
            // auto-advance.
            m_WasUserInitiated = false;
        }

        /// <summary>
        /// Pauses when playing; from any other state, Stopped included, it calls Resume.
        /// </summary>
        internal void TogglePlay()
        {
            if (MediaPlayer.State == MediaState.Playing)
            {
                MediaPlayer.Pause();
            }
            else
            {
                MediaPlayer.Resume();
            }
        }

        /// <summary>
        /// Advances to the next track, wrapping at the ends. Example: with two albums of 3 songs
        /// each, album 0 song 2 moves to album 1 song 0, and album 1 song 2 wraps to album 0 song
        /// 0. In Playlist mode the index wraps from the last entry to 0, and it is left alone while
        /// the list is null.
        /// </summary>
        private void IncrementIndexes()
        {
            // Marks the track change as code-driven for MediaPlayer_MediaStateChanged.
            this.m_WasUserInitiated = true;

            if (this.PlayMode == PlayMode.AllAlbums)
            {

                if (this.m_SongIndex + 1 < this.m_Albums[this.m_AlbumIndex].Songs.Count)
                {
                    this.m_SongIndex++;
                }
                else
                {
                    this.m_SongIndex = 0;

                    if (this.m_AlbumIndex + 1 < this.m_Albums.Count)
                    {
                        this.m_AlbumIndex++;
                    }
                    else
                    {
                        this.m_AlbumIndex = 0;
                    }
                }
            }
            else
            {
                if (this.m_ShuffledSongList != null)
                {
                    if (this.m_PlayListIndex + 1 < this.m_ShuffledSongList.Count)
                    {
                        this.m_PlayListIndex++;
                    }
                    else
                    {
                        this.m_PlayListIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Steps back one track, the reverse of IncrementIndexes. Example: at album 0 song 0 with
        /// two albums, the album index wraps to 1 and the song index becomes that album's last
        /// song. In Playlist mode index 0 wraps to the last entry.
        /// </summary>
        private void DecrementIndexes()
        {
            this.m_WasUserInitiated = true;

            if (this.PlayMode == PlayMode.AllAlbums)
            {
                if (this.m_SongIndex - 1 < 0)
                {
                    if (this.m_AlbumIndex - 1 < 0)
                    {
                        this.m_AlbumIndex = this.m_Albums.Count - 1;
                    }
                    else
                    {
                        this.m_AlbumIndex--;
                    }

                    // Set after the album index changes, so it uses the song count of the new
                    // album.
                    this.m_SongIndex = this.m_Albums[this.m_AlbumIndex].Songs.Count - 1;
                }
                else
                {
                    this.m_SongIndex--;
                }
            }
            else
            {
                if (this.m_ShuffledSongList != null)
                {
                    if (this.m_PlayListIndex - 1 < 0)
                    {
                        this.m_PlayListIndex = this.m_ShuffledSongList.Count - 1;
                    }
                    else
                    {
                        this.m_PlayListIndex--;
                    }
                }
            }
        }

        /// <summary>
        /// Starts album playback from the first song of the first album. StopMusic nulls the
        /// shuffled list, so the display properties read from m_Albums afterwards. With isShuffle
        /// true, nothing is started here.
        /// </summary>
        internal void Play(PlayMode pMode, bool isShuffle)
        {
            // Passing true keeps the resulting Stopped state from triggering an auto-advance.
            this.StopMusic(true);

            this.m_SongIndex = 0;
            this.m_AlbumIndex = 0;
            this.m_PlayListIndex = 0;

            this.PlayMode = pMode;
            this.IsShuffle = isShuffle;

            if (pMode == PlayMode.AllAlbums)
            {
                if (!this.IsShuffle)
                {
                    MediaPlayer.Play(this.m_Albums[this.m_AlbumIndex].Songs[this.m_SongIndex].Song);
                }
            }
        }

        /// <summary>
        /// Replaces the playlist with a random order of pList's songs and plays its first entry.
        /// m_PlayListIndex is 0 at that point because StopMusic has just reset it.
        /// </summary>
        internal void Play(Playlist pList, PlayMode pMode, bool isShuffle, bool isInitialStart)
        {
            this.StopMusic(true);

            this.m_ShuffledSongList = new List<GameSong>();
            this.PlayMode = pMode;
            this.IsShuffle = isShuffle;
            this.m_ShuffledSongList = BuildRandomList(pList);

            // On the first start, each song named Entrance is swapped to the front. Every match
            // swaps with whatever is at index 0, so with several matches the last one found ends
            // up first.
            if (isInitialStart)
            {
                for (int i = 0; i < this.m_ShuffledSongList.Count; i++)
                {
                    if (this.m_ShuffledSongList[i].Name == "Entrance")
                    {
                        GameSong tempSong = this.m_ShuffledSongList[0];
                        this.m_ShuffledSongList[0] = this.m_ShuffledSongList[i];
                        this.m_ShuffledSongList[i] = tempSong;
                    }
                }
            }

            MediaPlayer.Play(this.m_ShuffledSongList[this.m_PlayListIndex].Song);
        }

        /// <summary>
        /// Shuffles by drawing random indexes and keeping only those not drawn before, until every
        /// index from 0 to Count-1 has been used once. Example for 3 songs: the draws 1, 1, 0, 2
        /// give the order [1, 0, 2], with the repeated 1 skipped. An empty playlist returns an
        /// empty list, because the do-while ends after one draw.
        /// </summary>
        private List<GameSong> BuildRandomList(Playlist pList)
        {
            List<int> remainingIndexes = new List<int>();

            List<GameSong> songList = new List<GameSong>();

            for (int i = 0; i < pList.Songs.Count; i++)
            {
                remainingIndexes.Add(i);
            }

            //Random.
            do
            {
                int randomNumber = 0;

                randomNumber = m_RandomGen.Next(0, pList.Songs.Count);

                if (remainingIndexes.Contains(randomNumber))
                {
                    remainingIndexes.Remove(randomNumber);
                    songList.Add(pList.Songs[randomNumber]);
                }


            } while (remainingIndexes.Count > 0);

            return songList;
        }

        /// <summary>
        /// Flips shuffle. Turning it on gathers every song of every album, in album order, into one
        /// playlist and plays it shuffled in Playlist mode. Turning it off restarts album order
        /// from the first song.
        /// </summary>
        internal void ToggleShuffle()
        {
            this.StopMusic(true);

            if (this.IsShuffle)
                this.IsShuffle = false;
            else
                this.IsShuffle = true;

            if (this.IsShuffle)
            {
                this.m_ShuffledSongList = new List<GameSong>();

                Playlist dynamicList = new Playlist("dynamicPlaylist");

                foreach (Album album in this.Albums)
                {
                    foreach (GameSong song in album.Songs)
                    {
                        dynamicList.Songs.Add(song);
                    }
                }

                this.Play(dynamicList, PlayMode.Playlist, true, false);
            }
            else
            {
                this.Play(PlayMode.AllAlbums, false);
            }
        }

        /// <summary>
        /// Stops playback, rewinds all indexes to 0 and drops the shuffled list. Passing true for
        /// wasUserInitiated keeps the state-change handler from auto-advancing on this stop.
        /// </summary>
        internal void StopMusic(bool wasUserInitiated)
        {
            this.m_WasUserInitiated = wasUserInitiated;

            MediaPlayer.Stop();

            this.m_SongIndex = 0;
            this.m_AlbumIndex = 0;
            this.m_PlayListIndex = 0;

            // Setting the list to null switches the display properties back to reading from
            // m_Albums.
            this.m_ShuffledSongList = null;


        }

        /// <summary>
        /// Moves to the next track through IncrementIndexes and starts it at once; in Playlist mode
        /// nothing plays while the list is null.
        /// </summary>
        internal void SkipForward()
        {
            this.IncrementIndexes();

            if (this.PlayMode == PlayMode.AllAlbums)
            {
                if (this.m_PlayMode == PlayMode.AllAlbums)
                {
                    MediaPlayer.Play(this.m_Albums[this.m_AlbumIndex].Songs[this.m_SongIndex].Song);
                }
            }
            else
            {
                if (this.m_ShuffledSongList != null)
                {
                    MediaPlayer.Play(this.m_ShuffledSongList[this.m_PlayListIndex].Song);
                }
            }

            // Play on a playing song raises no state change to clear the flag.
            this.m_WasUserInitiated = false;
        }

        /// <summary>
        /// Sets each song's Album back-reference. Playlist-mode properties read song.Album, which
        /// the GameSong constructor leaves unset, so this must run after Albums has been filled.
        /// </summary>
        internal void SetSongData()
        {
            foreach (Album album in this.m_Albums)
            {
                foreach (GameSong song in album.Songs)
                {
                    song.Album = album;
                }
            }
        }

        /// <summary>
        /// Takes the current track's duration minus MediaPlayer.PlayPosition and formats it with
        /// the Format extension; for example, 3:30 minus 1:10 leaves 2:20. It reads the shuffled
        /// list when one exists, otherwise the current album's song.
        /// </summary>
        internal string RemainingTime
        {
            get
            {
                if (this.m_ShuffledSongList != null)
                {
                    TimeSpan remainingTime = this.m_ShuffledSongList[this.m_PlayListIndex].Song.Duration - MediaPlayer.PlayPosition;

                    return remainingTime.Format("m", "ss");
                }
                else
                {
                    TimeSpan remainingTime = this.Albums[this.m_AlbumIndex].Songs[this.m_SongIndex].Song.Duration - MediaPlayer.PlayPosition;

                    return remainingTime.Format("m", "ss");
                }
            }
        }

        /// <summary>
        /// Moves to the previous track through DecrementIndexes and plays it.
        /// </summary>
        internal void SkipBack()
        {
            this.DecrementIndexes();

            if (this.PlayMode == PlayMode.AllAlbums)
            {
                MediaPlayer.Play(this.m_Albums[this.m_AlbumIndex].Songs[this.m_SongIndex].Song);
            }
            else
            {
                if (this.m_ShuffledSongList != null)
                {
                    MediaPlayer.Play(this.m_ShuffledSongList[this.m_PlayListIndex].Song);
                }
            }

            // Play on a playing song raises no state change to clear the flag.
            this.m_WasUserInitiated = false;
        }

        /// <summary>
        /// In playlist mode the artwork comes from the current song's Album, so it relies on
        /// SetSongData; otherwise it comes from the current album.
        /// </summary>
        internal Texture2D AlbumArtwork
        {
            get
            {
                if (this.m_ShuffledSongList != null)
                {
                    return this.m_ShuffledSongList[this.m_PlayListIndex].Album.ArtWork;

                }
                else
                {
                    return this.m_Albums[this.m_AlbumIndex].ArtWork;
                }
            }
        }

        /// <summary>
        /// Same source choice as AlbumArtwork: the song's Album while a shuffled list exists, the
        /// current album otherwise.
        /// </summary>
        internal string AlbumName
        {
            get
            {
                if (this.m_ShuffledSongList != null)
                {
                    return this.m_ShuffledSongList[this.m_PlayListIndex].Album.Name;

                }
                else
                {
                    return this.m_Albums[this.m_AlbumIndex].Name;
                }
            }
        }

        /// <summary>
        /// The artist comes from the album in both branches, not from GameSong.ArtistName.
        /// </summary>
        internal string ArtistName
        {
            get
            {
                if (this.m_ShuffledSongList != null)
                {
                    return this.m_ShuffledSongList[this.m_PlayListIndex].Album.ArtistName;
                }
                else
                {
                    return this.m_Albums[this.m_AlbumIndex].ArtistName;
                }
            }
        }

        /// <summary>
        /// Song name from the shuffled list entry, or from the current album's song at m_SongIndex.
        /// </summary>
        internal string SongName
        {
            get
            {

                if (this.m_ShuffledSongList != null)
                {
                    return this.m_ShuffledSongList[this.m_PlayListIndex].Name;
                }
                else
                {
                    return this.m_Albums[this.m_AlbumIndex].Songs[this.m_SongIndex].Name;
                }
            }
        }

        public string WebLink
        {
            get
            {
                if (this.m_ShuffledSongList != null)
                {
                    return this.m_ShuffledSongList[this.m_PlayListIndex].Album.WebLink;
                }
                else
                {
                    return this.m_Albums[this.m_AlbumIndex].WebLink;
                }
            }
        }

        internal List<Album> Albums
        {
            get
            {
                return m_Albums;
            }
            set
            {
                m_Albums = value;
            }
        }

        internal PlayMode PlayMode
        {
            get
            {
                return m_PlayMode;
            }
            set
            {
                m_PlayMode = value;
            }
        }

        /// <summary>
        /// Setting true after control was lost turns GameMain.MusicTracksOn back on; any other
        /// change only stores the value.
        /// </summary>
        public bool DoesHaveControl
        {
            get
            {
                return m_DoesHaveGameControl;
            }
            set
            {
                if (!m_DoesHaveGameControl && value)
                {
                    GameMain.MusicTracksOn = true;
                }
                
                m_DoesHaveGameControl = value;
            }
        }

        internal bool IsShuffle
        {
            get
            {
                return m_IsShuffle;
            }
            set
            {
                m_IsShuffle = value;
            }
        }
    }
}
