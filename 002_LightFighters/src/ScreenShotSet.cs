namespace Light_Fighters
{
    /// <summary>
    /// Specifies which set of game function screenshots is shown.
    /// </summary>
    public enum ScreenShotSet
    {
        /// <summary>
        /// Implicit values 0 to 5; Controls is the default set.
        /// </summary>
        Controls,
        GameModes,
        GameModesExiting,
        Fighters,
        PowerUpsTips,
        Credits,
    }
}
