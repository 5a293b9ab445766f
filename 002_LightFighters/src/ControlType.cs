namespace Light_Fighters
{
    /// <summary>
    /// Specifies different kinds of controls, some of which can be used for changing 
    /// the GalaxyRadio music track, while others are for use in the PauseMenu class.
    /// </summary>
    public enum ControlType
    {
        /// <summary>
        /// None is 0, so a default-initialised ControlType means no control.
        /// </summary>
        None,
        SoundFX,
        MusicTracks,
        PlayPause,
        Forward,
        Reverse,
        ShuffleSequential
    }
}
