namespace Light_Fighters
{
    /// <summary>
    /// Represents different Menu types for getting the correct order for scrolling.
    /// </summary>
    enum MenuType
    {
        /// <summary>
        /// None is 0 and is the default; the other values follow the declared order.
        /// </summary>
        None,
        Main,
        SinglePlayer,
        MultiPlayer,
        Help,
        Settings,
        Pause,
        ScreenShotViewer,
        Audio,
        GalaxyRadio
    }
}
