namespace Light_Fighters
{
    /// <summary>
    /// Represents the types of Spritefonts that this game uses.
    /// </summary>
    enum FontType
    {
        /// <summary>
        /// MenuFont is 0 and therefore the default value.
        /// </summary>
        MenuFont,
        SmallMenuFont
    }
}
