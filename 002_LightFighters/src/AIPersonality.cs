namespace Light_Fighters
{
    /// <summary>
    /// Indicates which personality models are available.
    /// </summary>
    enum AIPersonality
    {
        /// <summary>
        /// Values are implicit from 0; reordering changes any stored or cast value.
        /// </summary>
        Defensive,
        Aggressive,
        Beserk
    }
}
