/*
 * Describes a relationship in which fields of a referencing table point at fields of a referenced
 * table. Fields are added in pairs through AddReferenceFields, which keeps the two lists the same
 * length and aligned by index, so entry i of ReferencingFields matches entry i of
 * ReferencedFields. Equals compares table names and field names in order rather than object
 * identity, so keys held by different Template instances can be matched, as
 * Template.ApplyTemplateProperties does. ToString renders the pairs as Referenced{a, b} ->
 * Referencing{c, d}.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace GALMETRA.DataManagement.Data
{
	/// <summary> 
	/// Allows for the data to denote tables that rely on other tables
	/// </summary>
	/// <creation date="Aug 27, 2010" />
	[Serializable]
    [DataContract]
    public class ForeignKey
    {
		#region Private Fields

		/// <summary>
		/// Index-aligned with m_referencedFields: AddReferenceFields is the only place either list
		/// grows, and it always appends to both together.
		/// </summary>
		[DataMember]
        private List<Field> m_referencingFields = new List<Field>();
		[DataMember]
        private List<Field> m_referencedFields = new List<Field>();
		[DataMember]
        private Table m_referencingTable;
		[DataMember]
        private Table m_referencedTable;
		/// <summary>
		/// Whether the relationship is flagged as required. Template.ApplyTemplateProperties clears
		/// it and then copies it from an equal key in another template.
		/// </summary>
		[DataMember]
        private bool m_required;

		#endregion Private Fields

		#region Default Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ForeignKey"/> class.
        /// </summary>
		/// <param name="referencingTable">The referencing table.</param>
		/// <param name="referencedTable">The referenced table.</param>
		/// <creation date="Aug 27, 2010" />
        public ForeignKey(Table referencingTable, Table referencedTable)
        {
            // Neither table is checked for null here, but AddReferenceFields reads both tables'
            // Fields, so both must be set before any pair is added.
            m_referencingTable = referencingTable;
            m_referencedTable = referencedTable;
        }

		#endregion Default Constructor		

		#region Public Properties
		[IgnoreDataMember]
		public Table ReferencingTable
        {
            get { return m_referencingTable; }
            // Only ReferencingTable can change after construction, and only from inside the
            // assembly; ReferencedTable stays as the constructor set it.
            internal set { m_referencingTable = value; }
        }
		[IgnoreDataMember]
		public Table ReferencedTable
        {
            get { return m_referencedTable; }
        }
		[IgnoreDataMember]
		public ReadOnlyCollection<Field> ReferencingFields
        {
            // A read-only wrapper over the live list, so callers see later additions but cannot
            // add an unpaired field themselves.
            get { return m_referencingFields.AsReadOnly(); }
        }
		[IgnoreDataMember]
		public ReadOnlyCollection<Field> ReferencedFields
        {
            get { return m_referencedFields.AsReadOnly(); }
        }

		[IgnoreDataMember]
		public bool IsRequired
        {
            get { return m_required; }
            set { m_required = value; }
        }
		#endregion Public Properties

		#region Public Methods
        
        /// <summary>
        /// Adds a reference between a field of the referenced table and a field of the referencing table.
        /// </summary>
		/// <param name="referencingField">The referencing field.</param>
		/// <param name="referencedField">The referenced field.</param>
        /// <creation date="Aug 27, 2010" />
        public void AddReferenceFields(Field referencingField, Field referencedField)
        {
            // Each field must be non-null and must already belong to its own table; any failure
            // throws before anything is added.
            if (referencingField == null || referencedField == null)
            {
                throw new ArgumentNullException("Cannot add a null field to a foreign key.");
            }

            // Membership is tested against the table passed to the constructor, so a field from
            // any other table is rejected.
            if (m_referencingTable.Fields.Contains(referencingField) == false)
            {
                throw new ArgumentException("referencingField", "Cannot add a referencing field that belongs to a different table.");
            }

            if (m_referencedTable.Fields.Contains(referencedField) == false)
            {
                throw new ArgumentException("referencingField", "Cannot add a referenced field that belongs to a different table.");
            }

            // Both appends happen only after every check passes, so a failed call never leaves the
            // lists with different lengths.
            m_referencingFields.Add(referencingField);
            m_referencedFields.Add(referencedField);
        }

		/// <summary>
		/// Checks referenced table name, referenced field names in order, then referencing table
		/// name and referencing field names in order. Order matters: keys listing the same columns
		/// in a different order are unequal. Example: Customer{Id} -&gt; Order{CustomerId} equals
		/// another key with those same names even if its Table and Field objects come from another
		/// template.
		/// </summary>
		public override bool Equals(object obj)
		{
			ForeignKey fk = obj as ForeignKey;
			if (fk == null)
			{
				return false;
			}

			// XOR is true when exactly one side has a table, which makes the keys unequal; when
			// both are null this part counts as matching.
			if( this.ReferencedTable == null ^ fk.ReferencedTable == null )
			{
				return false;
			}

			if( this.ReferencedTable != null && fk.ReferencedTable != null )
			{
				if( this.ReferencedTable.Name.Equals(fk.ReferencedTable.Name) == false )
				{
					return false;
				}
			}
			if (this.ReferencedFields == null ^ fk.ReferencedTable == null)
			{
				return false;
			}

			if (this.ReferencedFields != null && fk.ReferencedFields != null)
			{
				// The count check comes first so the index loop below can never read past the end
				// of the shorter list.
				if (this.ReferencedFields.Count != fk.ReferencedFields.Count)
				{
					return false;
				}

				for (int i = 0; i < this.ReferencedFields.Count; i++)
				{
					// string.Equals here is ordinal and case-sensitive, so Id and ID are different
					// field names.
					if (this.ReferencedFields[i].Name.Equals(fk.ReferencedFields[i].Name) == false)
					{
						return false;
					}
				}
			}

			if (this.ReferencingTable == null ^ fk.ReferencingTable == null)
			{
				return false;
			}

			if (this.ReferencingTable != null && fk.ReferencingTable != null)
			{
				if (this.ReferencingTable.Name.Equals(fk.ReferencingTable.Name) == false)
				{
					return false;
				}
			}
			if (this.ReferencingFields == null ^ fk.ReferencingTable == null)
			{
				return false;
			}

			if (this.ReferencingFields != null && fk.ReferencingFields != null)
			{
				if (this.ReferencingFields.Count != fk.ReferencingFields.Count)
				{
					return false;
				}

				for (int i = 0; i < this.ReferencingFields.Count; i++)
				{
					if (this.ReferencingFields[i].Name.Equals(fk.ReferencingFields[i].Name) == false)
					{
						return false;
					}
				}
			}

			return true;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Both tables must be set, since their names are read directly. Example: referenced
		/// Customer with field Id and referencing Order with field CustomerId give "Customer{Id}
		/// -&gt; Order{CustomerId}".
		/// </summary>
		public override string ToString()
		{
			string retVal = ReferencedTable.Name + "{";
			for (int i = 0; i < m_referencedFields.Count; i++)
			{
				Field fld = m_referencedFields[i];
				// The separator goes before every name except the first, so there is no trailing
				// comma.
				if (i > 0)
				{
					retVal += ", ";
				}
				retVal += fld.Name;
			}
			retVal += "} -> " + ReferencingTable.Name + "{";
			for (int i = 0; i < m_referencingFields.Count; i++)
			{
				Field fld = m_referencingFields[i];
				if (i > 0)
				{
					retVal += ", ";
				}
				retVal += fld.Name;
			}

			retVal += "}";

			return retVal;
		}
		#endregion Public Methods
	}
}
