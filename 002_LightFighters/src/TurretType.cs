namespace Light_Fighters
{
    /// <summary>
    /// Specifies the value of each turret.
    /// </summary>
    enum TurretType
    {
        /// <summary>
        /// Implicit values 0 to 5; Banshee is the default turret.
        /// </summary>
        Banshee,
        Falcon,
        Corsair,
        Blaze,
        Pariah,
        Aurora,
    }
}
