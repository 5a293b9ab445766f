/*
 * Carries no data or behaviour; its only member is a constructor that does nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Turret_Battlefield_Reloaded
{
    public class Level
    {
        public Level()
        {
        }
    }
}
