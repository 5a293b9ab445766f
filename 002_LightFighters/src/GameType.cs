/*
 * Enumerates four game types, valued 0 to 3 by declaration order.
 */
namespace Light_Fighters
{
    enum GameType
    {
        QuickMatch,
        Skirmish,
        Tournament,
        MeteorDefense
    }
}
