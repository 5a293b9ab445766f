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
        /// <summary>
        /// Explicitly 9, so 8 is unused; the members after it continue from 10 to 15.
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
