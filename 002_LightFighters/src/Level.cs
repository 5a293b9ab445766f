/*
 * Stores the System.Type of the enemy fighter for a level; the constructor sets it once and
 * EnemyType reads it.
 */
using System;

namespace Light_Fighters
{
    internal class Level
    {
        private Type m_EnemyType;
        private Popup m_Popup;

        internal Level(Type enemyType)
        {
            m_EnemyType = enemyType;
        }

        internal Type EnemyType
        {
            get
            {
                return m_EnemyType;
            }
        }
    }
}
