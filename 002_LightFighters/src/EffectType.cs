namespace Light_Fighters
{
    /// <summary>
    /// Specifies which type of particle effect is, or are, being used.
    /// </summary>
    enum EffectType
    {
        /// <summary>
        /// Implicit values 0 to 5; TurretExplosion is the default value.
        /// </summary>
        TurretExplosion,
        BulletExplosion,
        Damage,
        Explosion,
        PowerUpExplosion,
        FireExplosion
    }
}
