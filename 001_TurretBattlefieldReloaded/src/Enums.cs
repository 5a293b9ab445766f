using Microsoft.Xna.Framework;

namespace Turret_Battlefield_Reloaded
{
    /// <summary>
    /// An enum representing the 3 weapons in the game.
    /// </summary>
    
    public enum Weapon 
    { 
        /// <summary>
        /// The order sets the underlying values 0 to 2; reordering changes any stored or cast
        /// values.
        /// </summary>
        RedLaser, Lightnining, PurpleLaser
    }

    /// <summary>
    /// An enum representing the two directions we can face.
    /// Right = 1, Left = -1.
    /// </summary>

    public enum FaceDirection { Left = -1, Right = 1}

    /// <summary>
    /// An enum representing the 3 different sizes of every weapon,
    /// which also corresponds to its overall weapon strength and speed.
    /// </summary>

    public enum WeaponSize { Small = 1, Medium, Large }

    /// <summary>
    /// An enum representing the various possible gameplay actions
    /// that can be performed.
    /// </summary>

    public enum GameAction
    {
            ReleasedA,ReleasedB, ReleasedX, ReleasedY, ReleasedUp,
            ReleasedDown, ReleasedLeft, ReleasedRight,
            /// <summary>
            /// Value 8 is skipped: ReleasedLeftBumper is fixed at 9, and the members after it run
            /// 10, 11 and 12.
            /// </summary>
            ReleasedLeftBumper = 9, HoldingA, HoldingX, PressedStart,
    };

    /// <summary>
    /// An enum representing the 6 different turret types in the
    /// game.
    /// </summary>
    
    public enum TurretType
    {
        Banshee, Falcon, Corsair, Blaze, Dart, Mantis
    }

    /// <summary>
    /// An enum representing the current phase of gameplay,
    /// through which the game transitions between,
    /// sometimes with fade effects.
    /// </summary>
    
    public enum GameState
    {
        /// <summary>
        /// The order sets the underlying values; Paused is the default value 0.
        /// </summary>
        Paused, PreGame, FadingOut, FadingIn, Started, PostGame
    }

    /// <summary>
    /// An enum represeting the various Menu types that are available
    /// for access.
    /// </summary>
    
    public enum MenuType { None, Main, SinglePlayer, MultiPlayer, Help, Settings, Pause }

    public enum StatType { BulletsFired, BulletsHit, DamageDealt, DamageTaken,
                           TimesBoosted, PreferredWeapon, TotalTime, Winner, MostDamagingWeapon }
    
    public enum StatsCategory { Game, Turret }

    /// <summary>
    /// An enum representing the types of fonts that
    /// we can load, play around with.
    /// </summary>
    
    public enum FontType { MenuFont, SmallMenuFont }

    /// <summary>
    /// An enum representing the move direction of a game menu
    /// when fading one in and another one out.
    /// </summary>
    
    public enum MenuMoveDirection { Forward, Back }

    /// <summary>
    /// MeteorDefense sets this in its constructor to tell the base game which mode is running.
    /// </summary>
    public enum GameType { QuickMatch, Skirmish, Tournament, MeteorDefense }
}
