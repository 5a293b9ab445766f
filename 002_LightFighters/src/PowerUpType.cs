namespace Light_Fighters
{
    /// <summary>
    /// Defines different in-game power-up types that can be collected.
    /// </summary>
    enum PowerUpType
    {
        /// <summary>
        /// None is 0, so a default value means no power-up.
        /// </summary>
        None,
        Health,
        Power,
        Energy,
        Bomb
    }
}
