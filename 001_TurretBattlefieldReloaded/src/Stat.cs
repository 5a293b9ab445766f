using System;

namespace Turret_Battlefield_Reloaded
{
    /// <summary>
    /// Used to manage singlular stats and a store
    /// for meta data about that stat
    /// </summary>
    public class Stat
    {
        private object m_StatData;
        private object m_Value;
        private StatType m_StatType;
        private string m_Name;
        private bool m_IsMetaData;

        /// <summary>
        /// Initializes a new instance of the <see cref="Stat"/> class.
        /// </summary>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="type">The type.</param>
        /// <param name="name">The name.</param>
        /// <param name="isMetaData">Whether the stat is meta data.</param>
        public Stat(object defaultValue, StatType type, string name, bool isMetaData)
        {
            m_IsMetaData = isMetaData;
            m_StatType = type;
            // Value is untyped, so it can hold an int, a TimeSpan or a Weapon, depending on the
            // stat.
            m_Value = defaultValue;
            m_Name = name;
        }

        /// <summary>
        /// Increments the value of a member variable by designated amount
        /// </summary>
        /// <param name="amount">The amount.</param>
        public void IncrementValue(int amount)
        {
            // This starting value is what gets stored when Value is not an int.
            int newValue = 0;

            // Convert and add the amounts
            if (Value.GetType() == typeof(Int32))
            {
                newValue = Convert.ToInt32(Value) + amount;
            }

            Value = newValue;
        }

        #region Properties

        #region Easy Access Getters & Setters

        /// <summary>
        /// Gets or sets a value indicating whether this instance is meta data.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is meta data; otherwise, <c>false</c>.
        /// </value>
        public bool IsMetaData
        {
            get { return m_IsMetaData; }
            set { m_IsMetaData = value; }
        }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public StatType Type
        {
            // Type and StatType read and write the same field.
            get { return m_StatType; }
            set { m_StatType = value; }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public object Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }

        /// <summary>
        /// Gets or sets the stat data.
        /// </summary>
        /// <value>
        /// The stat data.
        /// </value>
        public object StatData
        {
            get { return m_StatData; }
            set { m_StatData = value; }
        }

        /// <summary>
        /// Gets or sets the type of the stat.
        /// </summary>
        /// <value>
        /// The type of the stat.
        /// </value>
        public StatType StatType
        {
            get { return m_StatType; }
            set { m_StatType = value; }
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

        #endregion

        #endregion
    }
}
