/*
 * Holds shared tuning values as writable statics, among them a 150 energy cap, a 25 boost
 * requirement and a 0.34 shield requirement.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace Light_Fighters
{
    class GameConstants
    {
        internal static float BoostEnergyRequirement = 25f;

        internal static float MaxEnergy = 150f;

        internal static float EnergyLeechAmount = 7.0f;

        internal static float ShieldEnergyRequirement = 0.34f;

        public GameConstants()
        {
            
        }
    }
}
