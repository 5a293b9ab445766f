namespace Light_Fighters
{
    /// <summary>
    /// Specifies the music selection mode.
    /// </summary>
    public enum PlayMode
    {
        /// <summary>
        /// AllAlbums is 0 and therefore the default mode.
        /// </summary>
        AllAlbums,
        Playlist
    }
}
