namespace Light_Fighters
{
    /// <summary>
    /// Specifies the different stats categories available.
    /// </summary>
    enum StatsCategory
    {
        /// <summary>
        /// Implicit values 0 to 2; Game is the default category.
        /// </summary>
        Game,
        Turret,
        MeteorDefense
    }
}
