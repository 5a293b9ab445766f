namespace Light_Fighters
{
    /// <summary>
    /// Specifies the available user actions for GameMain.
    /// </summary>
    enum GameAction
    {
        /// <summary>
        /// FiringBullet through ReleasedRight take the values 0 to 7.
        /// </summary>
        FiringBullet,
        ReleasedB,
        ReleasedAltWeapon,
        ReleasedY,
        ReleasedUp,
        ReleasedDown,
        ReleasedLeft,
        ReleasedRight,
        FireAltActive = 8,
        /// <summary>
        /// Explicitly 9, after FireAltActive at 8; the members after it continue from 10 to 15.
        /// </summary>
        ReleasedLeftBumper = 9,
        HoldingA,
        UsingRapidFireWeapon,
        PressedStart,
        HoldingRightTrigger,
        ReleasedRightTrigger,
        ReleasedRightBumper,
    }
}
