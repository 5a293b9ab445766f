namespace Light_Fighters
{
    /// <summary>
    /// Defines the different asteroid sizes.
    /// </summary>
    enum AsteroidSize
    {
        /// <summary>
        /// Values run 0 to 2 in increasing size order.
        /// </summary>
        Small,
        Medium,
        Large
    }
}
