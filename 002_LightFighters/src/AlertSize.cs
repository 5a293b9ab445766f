namespace Light_Fighters
{
    /// <summary>
    /// Specifies the sizes an alert can be shown in.
    /// </summary>
    public enum AlertSize
    {
        /// <summary>
        /// Small is 0 and Large is 1; keep the order if values are cast.
        /// </summary>
        Small,
        Large
    }
}
