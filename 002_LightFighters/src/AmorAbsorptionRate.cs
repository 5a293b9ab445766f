namespace Light_Fighters
{
    /// <summary>
    /// Defines different percentage that armored turrets take in damage.
    /// </summary>
    enum AmorAbsorptionRate
    {
        /// <summary>
        /// The names give the absorbed percentage; the underlying values are just 0 to 3.
        /// </summary>
        Zero,
        Twenty,
        Fifty,
        SeventyFive
    }
}
