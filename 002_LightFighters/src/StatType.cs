namespace Light_Fighters
{
    /// <summary>
    /// Specifies the different stat types that are currently being recorded.
    /// </summary>
    enum StatType
    {
        /// <summary>
        /// Implicit values 0 to 8; adding a member mid-list shifts every later stat value.
        /// </summary>
        BulletsFired,
        BulletsHit,
        DamageDealt,
        TimesBoosted,
        PreferredWeapon,
        TotalTime,
        Winner,
        MostDamagingWeapon,
        AsteroidsDestroyed
    }
}
