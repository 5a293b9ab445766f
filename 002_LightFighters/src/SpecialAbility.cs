namespace Light_Fighters
{
    /// <summary>
    /// Defines the types of special abilities that a class of turret might have.
    /// </summary>
    enum SpecialAbility
    {
        /// <summary>
        /// None is 0 and is the default for turrets without an ability.
        /// </summary>
        None,
        Phase,
        Absorb,
        Heal,
        Agility,
        Distortion,
        Reflect
    }
}
