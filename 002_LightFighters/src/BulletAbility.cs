/*
 * Enumerates four bullet abilities, valued 0 to 3 by declaration order.
 */
namespace Light_Fighters
{
    enum BulletAbility
    {
        Tracking,
        Freezing,
        EnergyLeech,
        HealthLeech
    }
}
