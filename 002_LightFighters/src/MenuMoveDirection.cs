namespace Light_Fighters
{
    /// <summary>
    /// Settings for direction in which a Menu is animating.
    /// </summary>
    enum MenuMoveDirection
    {
        /// <summary>
        /// Forward is 0 and therefore the default direction.
        /// </summary>
        Forward,
        Back,
    }
}
