namespace Light_Fighters
{
    /// <summary>
    /// Specifies the kinds of alerts that can be shown.
    /// </summary>
    public enum AlertType
    {
        /// <summary>
        /// The members take implicit values 0 to 6, so adding one in the middle shifts every later
        /// value.
        /// </summary>
        GalaxyRadioLocked,
        TurretLocked,
        SinglePlayerGameModeLocked,
        MultiplayerGameModeLocked,
        TournamentEnd,
        SignOutDetected,
        PurchaseDenied
    }
}
