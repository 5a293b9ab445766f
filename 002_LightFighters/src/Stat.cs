/*
 * A single named statistic whose value is held as an object, along with layout data: a screen
 * Position and a ValueLength. ValueLength starts at Int32.MinValue and Position at zero until they
 * are assigned. StatData stays null unless set.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Light_Fighters
{
    class Stat
    {
        #region Fields

        private object m_StatData;
        private object m_Value;
        private StatType m_StatType;
        private string m_Name;
        private bool m_IsMetaData;
        private int m_ValueLength;
        private Vector2 m_Position;

        #endregion

        #region Constructors

        internal Stat(Object defaultValue, StatType type, string name, bool isMetaData)
        {
            m_IsMetaData = isMetaData;
            m_StatType = type;
            m_Value = defaultValue;
            m_Name = name;
            m_Position = Vector2.Zero;
            // Starts at Int32.MinValue rather than zero, so any assigned length, including 0, can
            // be told apart from the initial value.
            m_ValueLength = Int32.MinValue;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Only a boxed Int32 is added to. For example, 5 with amount 3 becomes 8. Any other type,
        /// such as long or float, is replaced by an int 0, and a null Value throws when GetType is
        /// called.
        /// </summary>
        internal void IncrementValue(int amount)
        {
            int modifiedValue = 0;

            if (Value.GetType() == typeof(Int32))
            {
                modifiedValue = Convert.ToInt32(Value) + amount;
            }

            Value = modifiedValue;
        }

        #endregion

        #region Properties

        internal int ValueLength
        {
            get { return m_ValueLength; }
            set { m_ValueLength = value; }
        }

        internal bool IsMetaData
        {
            get { return m_IsMetaData; }
            set { m_IsMetaData = value; }
        }

        /// <summary>
        /// Type and StatType read and write the same field, so setting one changes the other.
        /// </summary>
        internal StatType Type
        {
            get { return m_StatType; }
            set { m_StatType = value; }
        }

        internal Object Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }

        internal Object StatData
        {
            get { return m_StatData; }
            set { m_StatData = value; }
        }

        internal StatType StatType
        {
            get { return m_StatType; }
            set { m_StatType = value; }
        }

        internal string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        internal Vector2 Position
        {
            get { return m_Position; }
            set { m_Position = value; }
        }

        #endregion
    }
}
