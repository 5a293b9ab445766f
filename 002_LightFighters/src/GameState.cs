namespace Light_Fighters
{
    /// <summary>
    /// Represents the current state of GameMain.
    /// </summary>
    enum GameState
    {
        /// <summary>
        /// Paused is 0, so a default GameState is Paused, not PreGame.
        /// </summary>
        Paused,
        PreGame,
        FadingOut,
        FadingIn,
        Started,
        PostGame,
    }
}
