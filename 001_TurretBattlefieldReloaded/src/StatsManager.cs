#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace Turret_Battlefield_Reloaded
{
    /// <summary>
    /// Manages a set of Stat objects for a turret or a game
    /// </summary>
    public class StatsManager
    {
        #region Member Variables

        List<Stat> m_Stats;
        string m_Name;
        StatsCategory m_Category;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="StatsManager"/> class.
        /// </summary>
        public StatsManager(StatsCategory category)
        {
            m_Stats = new List<Stat>();
            m_Category = category;

            // Turret stats and game stats have different fixed sets. Any other category gives an
            // empty list.
            if (category == StatsCategory.Turret)
            {
                // Bullets Hit is the only stat here flagged as metadata.
                Stat bulletsHit = new Stat(0, StatType.BulletsHit, "Bullets Hit:", true);
                Stat preferredWeapon = new Stat(Weapon.RedLaser, StatType.PreferredWeapon, "Preferred Weapon:", false);
                Stat damageDealt = new Stat(0, StatType.DamageDealt, "Damage Dealt:", false);
                Stat damageTaken = new Stat(0, StatType.DamageTaken, "Damage Taken:", false);
                Stat bulletsFired = new Stat(0, StatType.BulletsFired, "Bullets Fired:", false);

                // The list order, not the order of creation, sets the order in which the stats are
                // listed, with Preferred Weapon first.
                Stats.Add(preferredWeapon);
                Stats.Add(bulletsHit);
                Stats.Add(damageDealt);
                Stats.Add(damageTaken);
                Stats.Add(bulletsFired);
            }
            else if (category == StatsCategory.Game)
            {
                // TotalTime holds a TimeSpan and the two weapon stats hold Weapon values.
                // Stat.IncrementValue resets any of these to an int.
                Stat totalTime = new Stat(TimeSpan.Zero, StatType.TotalTime, "Total Time:", false);
                Stat winner = new Stat(0, StatType.Winner, "Winner:", false);
                Stat bulletsFired = new Stat(0, StatType.BulletsFired, "Bullets Fired:", false);
                Stat mostDamagingWeapon = new Stat(Weapon.RedLaser, StatType.MostDamagingWeapon, "Most Dangerous Weapon:", false);

                Stats.Add(totalTime);
                Stats.Add(winner);
                Stats.Add(bulletsFired);
                Stats.Add(mostDamagingWeapon);
            }
        }

        #region Properties

        #region Easy Access Getters & Setters

        /// <summary>
        /// Gets or sets the stats.
        /// </summary>
        /// <value>
        /// The stats.
        /// </value>
        public List<Stat> Stats
        {
            get { return m_Stats; }
            set { m_Stats = value; }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>
        /// Gets the category.
        /// </summary>
        /// <value>
        /// The category.
        /// </value>
        public StatsCategory Category
        {
            get { return m_Category; }
        }

        #endregion
        #endregion
    }
}
