namespace Light_Fighters
{
    /// <summary>
    /// Specifies types of buttons that can be used on a GameMenu class.
    /// </summary>
    public enum ButtonType
    {
        /// <summary>
        /// Implicit values 0 to 2; reordering changes any cast or stored values.
        /// </summary>
        Standard,
        Control,
        MediaPlayer
    }
}
