namespace Light_Fighters
{
    /// <summary>
    /// Indicates which way a turret is facing along the X-axis.
    /// </summary>
    enum FaceDirection
    {
        /// <summary>
        /// The values are signs, so casting to int gives -1 or 1, usable as an X-axis multiplier.
        /// </summary>
        Left = -1,
        Right = 1,
    }
}
