using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace GALMETRA.DataManagement.Data
{
    /// <summary>
    /// Fields are serialized through their private backing members; the public properties are
    /// marked to be ignored, so a renamed field changes the serialized contract.
    /// </summary>
    [Serializable, DataContract(Namespace = "http://schemas.datacontract.org/2004/07/ALTALIX.DataAccess")]
    public class ForeignKey
    {
        /// <summary>
        /// Referenced table of this key: This table is foreigh key to other table
        /// </summary>
        [DataMember]
        private Table m_referencedTable;

        /// <summary>
        /// Referencing table of this key: This table is foregin key of other table
        /// </summary>
        [DataMember]
        private Table m_referencingTable;
        [DataMember]
        private bool m_cascadeOnDelete;
        [DataMember]
        private bool m_cascadeOnUpdate;
        


        /// <summary>
        /// REferenced Table of this key
        /// </summary>
        [IgnoreDataMember]
        public Table ReferencedTable
        {
            get { return m_referencedTable; }
        }
        /// <summary>
        /// Referencing Table of this key
        /// </summary>
        [IgnoreDataMember]
        public Table ReferencingTable
        {
            get { return m_referencingTable; }
        }
        

        [DataMember]
        private List<Field> m_referencedFields = new List<Field>();
        /// <summary>
        /// Referenced fields of this foreign key in the referenced table
        /// This fields of the referenced table realize the Primary-Key or the Unique index
        /// </summary>
        [IgnoreDataMember]
        public System.Collections.ObjectModel.ReadOnlyCollection<Field> ReferencedFields
        {
            get { return m_referencedFields.AsReadOnly(); }
        }
       

        [DataMember]
        private List<Field> m_referencingFields = new List<Field>();
        /// <summary>
        /// Referencing fields of this foriegn key in the referencing table.
        /// </summary>
        [IgnoreDataMember]
        public System.Collections.ObjectModel.ReadOnlyCollection<Field> ReferencingFields
        {
            get { return m_referencingFields.AsReadOnly(); }
        }
        

        

        /// <summary>
        /// Is this a cacade on delete foreign key
        /// </summary>
        [IgnoreDataMember]
        public bool CascadeOnDelete
        {
            get { return m_cascadeOnDelete; }
            set { m_cascadeOnDelete = value; }
        }

        /// <summary>
        /// Is this a cascade on update foreign key
        /// </summary>
        [IgnoreDataMember]
        public bool CascadeOnUpdate
        {
            get { return m_cascadeOnUpdate; }
            set { m_cascadeOnUpdate = value; }
        }

        [DataMember]
        private string m_foreignKeyName;
        /// <summary>
        /// Foreign key constraint name
        /// </summary>
        [IgnoreDataMember]
        public string ForeignKeyName
        {
            get { return m_foreignKeyName; }
            set { m_foreignKeyName = value; }
        }

        /// <summary>
        /// Parameterless constructor for serialization; it leaves both tables null, which Equals
        /// tolerates but AddReferenceFields and ToString do not.
        /// </summary>
        private ForeignKey()
        {
        }

        public ForeignKey(Table referencingTable, Table referencedTable)
        {
            if (referencingTable == null)
            {
                throw new ArgumentNullException(
                    "referencingTable",
                    "A reference table is required to create a foreign key."
                    );
            }
            if (referencedTable == null)
            {
                throw new ArgumentNullException(
                    "referencedTable",
                    "A referencing table is required to create a foreign key."
                    );
            }

            this.m_referencingTable = referencingTable;
            this.m_referencedTable = referencedTable;
        }

        /// <summary>
        /// Adds a pair referencingField and a reference field into this foreign key.
        /// The reference field must be a field of the reference table
        /// </summary>
        public void AddReferenceFields(Field referencingField, Field referencedField)
        {
            // Membership uses the table's Fields collection, so a field with the same name from
            // another table instance is rejected.
            if (!m_referencingTable.Fields.Contains(referencingField))
            {
                throw new ArgumentException("Cannot add referencing field to the foreign key. The field does not belong to the referencing table.", "referencingField");
            }
            if (!m_referencedTable.Fields.Contains(referencedField))
            {
                throw new ArgumentException("Cannot add referenced field to the foreign key. The field does not belong to the referenced table.", "referencedField");
            }
            // Paired fields must have identical data types; there is no implicit widening between
            // referencing and referenced columns.
            if (referencingField.DataType != referencedField.DataType)
            {
                throw new ArgumentException(String.Format("Cannot add foreign key to table '{0}': The referencing field '{1}' of type {2} does not match the referenced field '{3}' of type {4}.", m_referencingTable.Name, referencingField.Name, referencingField.DataType.ToString(), referencedField.Name, referencedField.DataType.ToString()));
            }

            // Both lists grow together so index k in one always pairs with index k in the other;
            // every reordering below must move both entries.
            m_referencedFields.Add(referencedField);
            m_referencingFields.Add(referencingField);

            //sort the referenced fields and the referencing fields to follow 
            //the sequence of the referenced table's primary keys fields or thier unique keys fields
            bool found = false;

            //Firstly, check if there are primary key fields and if they all have the same list as referenced fields
            if (m_referencedTable.PrimaryKeyFields.Count == m_referencedFields.Count)
            {
                found = !m_referencedTable.PrimaryKeyFields.Except(m_referencedFields).Any();
                if (found)
                {
                    // For each key position i, the matching field is moved to i together with its
                    // partner. Example: key (A,B), added (B,A) → after i=0 the lists read (A,B)
                    // with partners swapped in step.
                    for (int i = 0; i < m_referencedTable.PrimaryKeyFields.Count; i++)
                    {
                        for (int k = 0; k < m_referencedFields.Count; k++)
                        {
                            if (m_referencedFields[k] == m_referencedTable.PrimaryKeyFields[i])
                            {
                                Field f = m_referencedFields[k];
                                m_referencedFields.Remove(f);
                                m_referencedFields.Insert(i, f);

                                // Relies on the paired index k from before the referenced move;
                                // Remove drops the first equal field, so duplicate referencing
                                // fields could shift the wrong entry.
                                f = m_referencingFields[k];
                                m_referencingFields.Remove(f);
                                m_referencingFields.Insert(i, f);
                                break;
                            }
                        }

                        //move the found primary key field to its position in the list 
                        foreach (Field f in m_referencedFields)
                        {
                            if (f == m_referencedTable.PrimaryKeyFields[i])
                            {
                                m_referencedFields.Remove(f);
                                m_referencedFields.Insert(i, f);
                                break;
                            }
                        }
                    }
                }                
            }

            //check if the list of fields is the same as one of the reference table's
            //unique keys
            if (!found)
            {
                // Only tried when the primary key did not match; the first unique key whose field
                // set equals the referenced fields decides the order.
                foreach (UniqueKey k in m_referencedTable.UniqueKeys)
                {
                    //check if the list membership is equal
                    if (k.UniqueFields.Count == m_referencedFields.Count)
                    {
                        found = !k.UniqueFields.Except(m_referencedFields).Any();
                        if (found)
                        {
                            //move the unique field to its position in the
                            //list
                            for (int i = 0; i < k.UniqueFields.Count; i++)
                            {
                                // Enumeration stops at break right after the list is modified, so
                                // the foreach never advances past the change.
                                foreach (Field f in m_referencedFields)
                                {
                                    if (f == k.UniqueFields[i])
                                    {
                                        // The index is read before the move so the referencing
                                        // partner can be moved from the same position.
                                        int index = m_referencedFields.IndexOf(f);
                                        m_referencedFields.Remove(f);
                                        m_referencedFields.Insert(i, f);

                                        Field pairedField = m_referencingFields[index];
                                        m_referencingFields.RemoveAt(index);
                                        m_referencingFields.Insert(i, pairedField);
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    if (found)
                    {
                        break;
                    }
                }
            }
        }

        [DataMember]
        private bool m_required;

        public bool IsRequired
        {
            get
            {
                return m_required;
            }
            set
            {
                m_required = value;
            }
        }

        /// <summary>
        /// Checks only the field count and case-insensitive name membership, not order; the primary
        /// key is tried first and unique keys only when the counts differ there.
        /// </summary>
        public bool ReferencedFieldsHasUniqueIndex()
        {
            if (!ReferencedTable.HasPrimaryKey && !ReferencedTable.HasUniqueKeys)
            {
                return false;
            }

            // With a primary key of equal size but different names this returns false without
            // consulting unique keys.
            if (ReferencedTable.HasPrimaryKey && ReferencedTable.PrimaryKeyFields.Count == this.ReferencedFields.Count)
            {
                foreach (Field field in this.ReferencedFields)
                {
                    // Comparison uses the current culture, unlike Equals which uses the invariant
                    // culture.
                    if (ReferencedTable.PrimaryKeyFields.Where(oo => oo.Name.Equals(field.Name, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault() == null)
                    {
                        return false;
                    }
                }

                return true;
            }
            else if (ReferencedTable.HasUniqueKeys)
            {
                bool found = false;
                foreach (UniqueKey key in ReferencedTable.UniqueKeys)
                {
                    // found is reset only inside this branch, but a true value always breaks out
                    // first, so a size mismatch never carries a stale true forward.
                    if (key.UniqueFields.Count == this.ReferencedFields.Count)
                    {
                        found = true;

                        foreach (Field field in this.ReferencedFields)
                        {
                            if (key.UniqueFields.Where(oo => oo.Name.Equals(field.Name, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault() == null)
                            {
                                found = false;
                                break;
                            }
                        }
                    }

                    if (found)
                    {
                        break;
                    }
                }

                if (found)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Equality is by table names and field-name membership, ignoring order, cascade flags,
        /// name and IsRequired. Each list is checked one way after comparing counts, so (A) does
        /// not equal (A,B).
        /// </summary>
        public override bool Equals(object obj)
        {
            ForeignKey key = obj as ForeignKey;
            if (key == null)
            {
                return false;
            }

            // The table checks are null-tolerant because a serialization-constructed instance may
            // have no tables.
            if ((this.ReferencedTable == null) ^ (key.ReferencedTable == null))
            {
                return false;
            }
            else if (this.ReferencedTable != null && key.ReferencedTable != null && !this.ReferencedTable.Name.Equals(key.ReferencedTable.Name, StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }

            if ((this.ReferencingTable == null) ^ (key.ReferencingTable == null))
            {
                return false;
            }
            else if (this.ReferencingTable != null && key.ReferencingTable != null && !this.ReferencingTable.Name.Equals(key.ReferencingTable.Name, StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }

            if (this.m_referencedFields.Count != key.ReferencedFields.Count || this.m_referencingFields.Count != key.ReferencingFields.Count)
            {
                return false;
            }

            bool keyFound = false;
            foreach (Field f in this.m_referencedFields)
            {
                keyFound = false;
                foreach (Field s in key.ReferencedFields)
                {
                    if (f.Name.Equals(s.Name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        keyFound = true;
                        break;
                    }
                }

                if(!keyFound)
                {
                    return false;
                }
            }

            foreach (Field f in this.m_referencingFields)
            {
                keyFound = false;
                foreach (Field s in key.ReferencingFields)
                {
                    if (f.Name.Equals(s.Name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        keyFound = true;
                        break;
                    }
                }

                if (!keyFound)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Equals is name-based and the hash uses the table names only, so two equal keys land in
        /// the same hash bucket.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;
            if (this.ReferencedTable != null && this.ReferencedTable.Name != null)
            {
                hash = hash * 31 + StringComparer.InvariantCultureIgnoreCase.GetHashCode(this.ReferencedTable.Name);
            }
            if (this.ReferencingTable != null && this.ReferencingTable.Name != null)
            {
                hash = hash * 31 + StringComparer.InvariantCultureIgnoreCase.GetHashCode(this.ReferencingTable.Name);
            }
            return hash;
        }

        public override string ToString()
        {
            string referencingFieldNames = "";
            string referencedFieldNames = "";
            // Iterates by the referenced count and indexes both lists, relying on their equal
            // length.
            for (int i = 0; i < m_referencedFields.Count; i++)
            {
                if (i > 0)
                {
                    referencingFieldNames += ", ";
                    referencedFieldNames += ", ";
                }
                referencingFieldNames += m_referencingFields[i].Name;
                referencedFieldNames += m_referencedFields[i].Name;
            }
            string fkName = this.ForeignKeyName;
            if (string.IsNullOrWhiteSpace(fkName))
            {
                // A blank or whitespace constraint name is shown as a placeholder.
                fkName = "<Un-named>";
            }

            // The referenced table is formatted through its own ToString, while the referencing
            // table uses Name.
            return String.Format("{0}: {1}({2}) References {3}({4})", fkName, m_referencingTable.Name, referencingFieldNames, m_referencedTable, referencedFieldNames);
        }
    }
}
