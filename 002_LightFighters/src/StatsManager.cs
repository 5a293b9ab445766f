/*
 * Holds a named list of Stat entries for one category, seeded by the constructor with
 * category-specific entries at zero or empty values, plus an accuracy figure. Callers read and
 * replace the list and name through properties; the category is fixed at construction.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace Light_Fighters
{
    class StatsManager
    {
        #region Constants
        #endregion

        #region Fields
        List<Stat> m_Stats;
        string m_Name;

        StatsCategory m_Category;
        float m_Accuracy;
        #endregion

        #region Initialization
        internal StatsManager(StatsCategory category)
        {
            m_Stats = new List<Stat>();
            m_Category = category;
            // Accuracy starts at -1 and keeps that value until a caller sets it; it is not derived
            // from the bullet stats here.
            m_Accuracy = -1f;

            // Entries are added in list order, not creation order: for turrets, Preferred Weapon
            // comes first, then Bullets Hit, Damage Dealt, Times Boosted and Bullets Fired. Any
            // other category leaves the list empty.
            if (category == StatsCategory.Turret)
            {
                Stat bh = new Stat(0, StatType.BulletsHit, "Bullets Hit:", true);
                // Stat accepts first values of different types: an int zero, a Weapon, or a zero
                // TimeSpan. Only Bullets Hit passes true as the last argument.
                Stat pw = new Stat(Weapon.None, StatType.PreferredWeapon, "Preferred Weapon:", false); //None                  
                Stat dd = new Stat(0, StatType.DamageDealt, "Damage Dealt:", false);
                Stat tb = new Stat(0, StatType.TimesBoosted, "Times Boosted:", false);
                Stat bf = new Stat(0, StatType.BulletsFired, "Bullets Fired:", false);

                Stats.Add(pw);
                Stats.Add(bh);
                Stats.Add(dd);
                Stats.Add(tb);
                Stats.Add(bf);

            }
            else if (category == StatsCategory.Game)
            {
                Stat tt = new Stat(new TimeSpan(), StatType.TotalTime, "Total Time:", false);
                Stat wi = new Stat(0, StatType.Winner, "Winner:", false);
                Stat bf = new Stat(0, StatType.BulletsFired, "Bullets Fired:", false);

                Stats.Add(wi);
                Stats.Add(tt);
                Stats.Add(bf);
            }
            else if (category == StatsCategory.MeteorDefense)
            {
                Stat tt = new Stat(new TimeSpan(), StatType.TotalTime, "Survival Time:", false);
                Stat ad = new Stat(0, StatType.AsteroidsDestroyed, "Asteroids Destroyed:", false);

                Stats.Add(ad);
                Stats.Add(tt);
            }
        }

        #endregion

        #region Update/Draw
        #endregion

        #region XNA Environment/Control

        #endregion

        #region Accessors/Mutators

        internal float Accuracy
        {
            get { return m_Accuracy; }
            set { m_Accuracy = value; }
        }

        internal List<Stat> Stats
        {
            get { return m_Stats; }
            set { m_Stats = value; }
        }

        internal string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        internal StatsCategory Category
        {
            get { return m_Category; }
        }
        #endregion

        #region Helpers
        #endregion
    }

    #region Helpers
    #endregion
}
