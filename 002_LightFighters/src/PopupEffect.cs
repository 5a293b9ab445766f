namespace Light_Fighters
{
    /// <summary>
    /// Indicates what mode of particles a turret should produce, if any.
    ///     None: No smoke, or particles should be produced
    ///     Danger: Smoke from a turret on the verge of being destroyed.
    ///     Flash: Turret has recently been damaged, and a smoke flash is drawn.
    /// </summary>
    enum PopupEffect
    {
        /// <summary>
        /// None is 0, so a default PopupEffect produces no particles.
        /// </summary>
        None,
        Danger,
        Flash
    }
}
