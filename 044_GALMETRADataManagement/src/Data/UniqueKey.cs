using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace GALMETRA.DataManagement.Data
{
	/// <summary> 
	/// Used to define fields in a table that are required to be unique.
	/// </summary>
	/// <creation date="Aug 27, 2010" />
	[Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/SWS.DataAccess")]
    public class UniqueKey
    {
		[DataMember]
        private List<Field> m_uniqueFields = new List<Field>();
		[DataMember]
        private Table m_table;
		[DataMember]
        private bool m_required;

        /// <summary>
        /// Parameterless constructor kept private, for use by serialization only.
        /// </summary>
        private UniqueKey()
        {
        }

        public UniqueKey(Table table)
        {
            if (table == null)
            {
                throw new ArgumentNullException("table", "A table is required to create a unique key.");
            }

            m_table = table;
        }

        public UniqueKey(Table table, params Field[] fields)
            : this(table)
        {
            AddFields(fields);
        }

        public UniqueKey(Table table, Field field)
            : this(table)
        {
            AddField(field);
        }

		[IgnoreDataMember]
		public Table Table
        {
            get { return m_table; }

        }

		[IgnoreDataMember]
		public ReadOnlyCollection<Field> UniqueFields
        {
            get { return m_uniqueFields.AsReadOnly(); }
        }

        [IgnoreDataMember]
        public string Name { get; set; }

		[IgnoreDataMember]
		public bool IsRequired
        {
            get { return m_required; }
            set { m_required = value; }

        }

		/// <summary>
		/// Adds the specified field to the key.
		/// </summary>
		/// <param name="field">The field.</param>
		/// <creation date="January 30, 2012" />
		public void AddField(Field field)
        {
            if (m_table.Fields.Contains(field) == false)
            {
                throw new ArgumentException("field", "Cannot add field to the unique key. The field does not belong to the table.");
            }
            // AddField rejects duplicates, but AddFields below does not check for them.
            if (m_uniqueFields.Contains(field) == true)
            {
                throw new ArgumentException("field", "Cannot add the same field twice to the unique key.");
            }

            m_uniqueFields.Add(field);
        }

		/// <summary>
		/// Removes the field.
		/// </summary>
		/// <param name="field">The field.</param>
		/// <creation date="January 30, 2012" />
		public void RemoveField(Field field)
		{
			// Fields that are not in the table are ignored instead of raising an error.
			if (m_table.Fields.Contains(field) == true)
			{
				m_uniqueFields.Remove(field);				
			}
		}

		/// <summary>
		/// Adds the fields.
		/// </summary>
		/// <param name="fields">The fields.</param>
		/// <creation date="January 30, 2012" />
		public void AddFields(params Field[] fields)
        {
            foreach (Field field in fields)
            {
                if (m_table.Fields.Contains(field) == false)
                {
                    throw new ArgumentException("field", "Cannot add field to the unique key. The field does not belong to the table.");
                }
                m_uniqueFields.Add(field);
            }
        }

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns>
		/// true if the specified object  is equal to the current object; otherwise, false.
		/// </returns>
		/// <creation date="January 30, 2012" />
		public override bool Equals(object obj)
        {
            UniqueKey other = obj as UniqueKey;
            if (other == null)
            {
                return false;
            }

            if (this.Table == null ^ other.Table == null)
            {
                return false;
            }

            if (this.Table != null && other.Table != null)
            {
                if(this.Table.Name.Equals(other.Table.Name) == false)
                {
                    return false;
                }
            }

            // Both keys must hold the same set of field names, compared case-sensitively.
            return new HashSet<string>(m_uniqueFields.ConvertAll(f => f.Name)).SetEquals(other.m_uniqueFields.ConvertAll(f => f.Name));
        }

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
		/// </returns>
		/// <creation date="January 30, 2012" />
		public override int GetHashCode()
        {
            int hash = (m_table == null) ? 0 : m_table.Name.GetHashCode();
            foreach (string name in new HashSet<string>(m_uniqueFields.ConvertAll(f => f.Name)))
            {
                hash ^= name.GetHashCode();
            }
            return hash;
        }

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents this instance.
		/// </returns>
		/// <creation date="January 30, 2012" />
		public override string ToString()
        {
            string retVal = "";
            for (int i = 0; i < m_uniqueFields.Count; i++)
            {
                Field field = m_uniqueFields[i];
                if (i > 0)
                {
                    retVal += ", ";
                }
                retVal += field.Name;
            }

            // Renders as "Table(a, b)". An empty key gives "Table()".
            return string.Format("{0}({1})", m_table.Name, retVal);
        }
    }
}
