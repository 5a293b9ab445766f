namespace Light_Fighters
{
    /// <summary>
    ///  Indicates the damage, weight, and size that a bullet should be.
    /// </summary>
    enum WeaponSize
    {
        /// <summary>
        /// Starts at 1, so default(WeaponSize) is 0, which matches neither member and hits the
        /// fallback branches in bullet properties.
        /// </summary>
        Small = 1,
        Large = 2,
    }
}
