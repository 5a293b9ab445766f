namespace Light_Fighters
{
    /// <summary>
    /// Represents the available weapons in the game.
    /// </summary>
    enum Weapon
    {
        /// <summary>
        /// None is 0, so a default Weapon value means no weapon; PulseCannon is 2.
        /// </summary>
        None,
        StaticBlaster,
        PulseCannon,
        CorrosiveAcid,
        NanoOrb,
        EmeraldBeam,
        EnergyCyclone,
        NebulaWave,
        DrainingVortex,
        VampireRing,
        IceBlast,
        PlasmaBeam,
        CrimsonBolt
    }
}
