/*
 * Holds one table definition of a template: its fields, its primary, unique and foreign keys, its
 * display settings and the hints used to map imported data to it. Each foreign and unique key is
 * stored in the table's own lists and also in the internal lists of the fields it touches, and the
 * add and remove methods update both sides together. Fields are sorted by their Order value, which
 * is renumbered when a field is removed, and the Move methods reorder tables inside their
 * category. Merge copies another definition into this one, matching fields and tables by name.
 * IsSimilar compares two tables at the depth chosen by a CompareType, and Equals is built on it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace GALMETRA.DataManagement.Data
{
    /// <summary>
    /// Only members marked DataMember are serialized: name, exposed flag, mapping hints, fields,
    /// foreign keys, unique keys and required flag. The view state marked IgnoreDataMember is
    /// rebuilt in OnDeserialized, and PrimaryKeyName has no DataMember, so it is not stored.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/ALTALIX.DataAccess")]
    public class Table: IMergable<Table>, ITemplateComponent
    {
        internal bool Aliased = false;
        /// <summary>
        /// Order value of a table or field that has no position; RemoveField gives it to a detached
        /// field.
        /// </summary>
        internal const int UNORDERED = -1;
        /// <summary>
        /// Id value of a table that has not been given one.
        /// </summary>
        internal const int NO_ID = -1;
        /// <summary>
        /// The fields marked IgnoreDataMember from here on are not stored, and OnDeserialized
        /// resets most of them after loading.
        /// </summary>
        [IgnoreDataMember]
        private string m_originalName = string.Empty;
        [IgnoreDataMember]
        private int m_id = NO_ID;
        [IgnoreDataMember]
        private bool m_visible = true;        
        [IgnoreDataMember]
        private int m_order = UNORDERED;
        [IgnoreDataMember]
        private Category m_category;
        [IgnoreDataMember]
        private string m_alias = string.Empty;
        [IgnoreDataMember]
        private string m_description = string.Empty;
        /// <summary>
        /// The fields marked DataMember from here on are the serialized structure of the table.
        /// </summary>
        [DataMember]
        private string m_name = string.Empty;
        [DataMember]
        private bool m_exposed = true;
        [DataMember]
        private List<string> m_mappingHints = new List<string>();
        [DataMember]
        private List<Field> m_fields = new List<Field>();
        [DataMember]
        private List<ForeignKey> m_foreignKeys = new List<ForeignKey>();
        [DataMember]
        private List<UniqueKey> m_uniqueKeys = new List<UniqueKey>();
        [DataMember]
        private bool m_required = false;


        #region Properties

        [IgnoreDataMember]
        [Category("View Properties")]
        [Description("The display name of the table")]
        public string Alias
        {
            get 
            {
                // A blank alias means "use the name", so a table that never got an alias shows its
                // Name.
                if (string.IsNullOrWhiteSpace(m_alias))
                {
                    return m_name;
                }
                return m_alias;
            }
            set
            {
                // Blank input is stored as empty, so the getter falls back to Name. For example,
                // setting "  " and then reading Alias gives Name.
                if (string.IsNullOrWhiteSpace(value))
                {
                    m_alias = string.Empty;
                }
                else
                {
                    m_alias = value;
                }
            }
        }
        [IgnoreDataMember]
        [Category("View Properties")]
        [Description("The group this table belongs to")]
        public Category Category
        {
            get { return m_category; }
            internal set { m_category = value; }
        }

        [IgnoreDataMember]
        [Category("View Properties")]
        [Description("A description of the table")]
        public string Description
        {
            get
            {
                // A whitespace-only value held in the field is turned into empty here, so readers
                // never get whitespace back.
                if (string.IsNullOrWhiteSpace(m_description))
                {
                    m_description = string.Empty;
                }
                return m_description;
            }
            set
            {
                // The 255 limit is checked on the trimmed text, but the untrimmed value is stored.
                // For example, 250 characters plus 10 trailing spaces pass the check and are
                // stored as 260 characters.
                if (value != null && value.Trim().Length > 255)
                {
                    throw new ArgumentOutOfRangeException(Properties.Resources.TableDescriptionLenghtExceeded);
                }
                if (string.IsNullOrWhiteSpace(value))
                {
                    m_description = string.Empty;
                }
                else
                {
                    m_description = value;
                }
            }
        }

        [IgnoreDataMember]
        [Category("Template Properties")]
        [Description("Whether or not this table can be viewed by the user")]
        public bool Exposed
        {
            get { return m_exposed; }
            set { m_exposed = value; }
        }

        [IgnoreDataMember]
        [Category("Database Properties")]
        [Description("The list of fields this table contains")]
        public System.Collections.ObjectModel.ReadOnlyCollection<Field> Fields
        {
            // The result is sorted by Order each time it is read, so code that adds fields with
            // out-of-sequence Order values still gets them in position order here.
            get
            {
                // sanity check, fields should always be returned in their
                // proper order
                var c = from f in 
                            (from f in m_fields
                             select f)
                        orderby f.Order
                        select f;

                // Returns a new list on each call. Callers may therefore change fields or m_fields
                // while looping over it, but repeated calls rebuild and re-sort the list.
                return c.ToList().AsReadOnly();
            }
        }

        [IgnoreDataMember]
        [Category("Database Properties")]
        [Description("The foreign keys of this table")]
        [Browsable(false)]
        public System.Collections.ObjectModel.ReadOnlyCollection<ForeignKey> ForeignKeys
        {
            get
            {
                // This wrapper reads the live key list. Calling RemoveForeignKey while looping
                // over it changes the list that is being enumerated.
                return  m_foreignKeys.AsReadOnly();
            }
        }

        [IgnoreDataMember]
        [Browsable(false)]
        public int Id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        [IgnoreDataMember]
        [Category("Template Properties")]
        [Description("List of strings for mapping imported data to this table")]
        [TypeConverter(typeof(CsvConverter))]
        public List<string> MappingHints
        {
            // The live list is returned, so callers can add or remove hints directly, and Merge
            // and the Name setter do so.
            get { return m_mappingHints; }
            internal set { m_mappingHints = value; }
        }

        [IgnoreDataMember]
        [Category("Database Properties")]
        [Description("Name of the table")]
        [ReadOnly(true)]
        public string Name
        {
            get { return m_name; }
            set 
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    m_name = string.Empty;
                }
                else
                {
                    // Before a non-blank rename, the current name is kept as a mapping hint. For
                    // example, renaming "Cust" to "Customer" adds "Cust" to MappingHints unless it
                    // is already there. A blank value clears the name and records no hint.
                    if (!MappingHints.Contains(m_name))
                    {
                        MappingHints.Add(m_name);
                    }
                    m_name = value;
                }
            }
        }

        [IgnoreDataMember]
        [Category("View Properties")]
        [Description("The relative order of this table within its category")]
        public int Order
        {
            get { return m_order; }
            internal set { m_order = value; }
        }

        [IgnoreDataMember]
        [Category("Database Properties")]
        [Description("The primary key fields of this table")]
        [Browsable(false)]
        public System.Collections.ObjectModel.ReadOnlyCollection<Field> PrimaryKeyFields
        {
            get
            {
                // The primary key is not stored as its own list. It is every field flagged
                // PartOfPrimaryKey, taken from Fields, so it comes out in field Order.
                var c = from @field in Fields.Cast<Field>()
                        where @field.PartOfPrimaryKey
                        select @field;
                return c.ToList().AsReadOnly();
            }
        }

        [IgnoreDataMember]
        [Category("Database Properties")]
        [Description("Whether or not the table has a primary key")]
        [Browsable(false)]
        public bool HasPrimaryKey
        {
            get
            {
                // Builds the sorted field list twice per call, because PrimaryKeyFields is
                // recomputed on each access.
                return (PrimaryKeyFields != null && PrimaryKeyFields.Count > 0);
            }
        }

        [IgnoreDataMember]
        [Category("Database Properties")]
        [Description("The name of the primary key constraint of this table, if one exists")]
        [Browsable(false)]
        public string PrimaryKeyName
        {
            get;
            set;
        }

        [IgnoreDataMember]
        [Category("Template Properties")]
        [Description("Whether or not this table is required")]
        public bool Required
        {
            get { return m_required; }
            // Setting false clears Required on every field before the table flag changes. Setting
            // true leaves the fields' flags as they are.
            set 
            {
                // if the table is no longer required, make sure no fields are required.
                if (!value)
                {
                    foreach (Field f in Fields)
                    {
                        f.Required = false;
                    }
                }
                m_required = value; 
            }
        }
        
        [IgnoreDataMember]
        [Category("Database Properties")]
        [Description("The unique keys of this table")]
        [Browsable(false)]
        public System.Collections.ObjectModel.ReadOnlyCollection<UniqueKey> UniqueKeys
        {
            get
            {
                // Like ForeignKeys, this wrapper reads the live list rather than a copy.
                return m_uniqueKeys.AsReadOnly();
            }
        }

        [IgnoreDataMember]
        [Category("Database Properties")]
        [Description("True if table has unique key(s)")]
        [Browsable(false)]
        public bool HasUniqueKeys
        {
            get
            {
                return (m_uniqueKeys != null && m_uniqueKeys.Count > 0);
            }
        }

        [IgnoreDataMember]
        [Category("View Properties")]
        [Description("Whether or not this table is visible outside the template manager")]
        public bool Visible
        {
            get { return m_visible; }
            set { m_visible = value; }
        }

        [IgnoreDataMember]
        [Browsable(false)]
        public string OriginalName
        {
            get { return m_originalName; }
            set { m_originalName = value; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Internal, so tables are created inside this assembly. The parameterless form leaves the
        /// name empty.
        /// </summary>
        internal Table()
        {

        }

        /// <summary>
        /// Assigns the name fields directly, so, unlike the Name setter, no mapping hint is added.
        /// The OriginalName starts out equal to the name.
        /// </summary>
        internal Table(string name)
        {
            m_name = name;
            m_originalName = name;
        }
        #endregion

        /// <summary>
        /// Resets the non-serialized view state after loading: OriginalName becomes the loaded
        /// name, Category is detached, and Description and Alias are blank, so Alias falls back to
        /// the name.
        /// </summary>
        [OnDeserialized]
        void OnDeserialized(StreamingContext context)
        {
            m_originalName = m_name;
            m_description = string.Empty;
            m_visible = true;
            m_category = null;
            m_alias = string.Empty;
        }

        #region Public Methods

        /// <summary>
        /// Compares against each field's OriginalName using a current-culture, case-insensitive
        /// comparison, so a field renamed since load is still found under its old name.
        /// </summary>
        public bool ContainsFieldByOriginalName(string fieldOriginalName)
        {
            foreach (Field f in Fields)
            {
                if (f.OriginalName.Equals(fieldOriginalName, StringComparison.CurrentCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        public Field GetFieldByName(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                return null;
            }
            // Every '[' and ']' is stripped, wherever it appears, so "[Price]" and "Price" find
            // the same field. The name comparison ignores case, and the first match in insertion
            // order wins.
            string fieldName = name.Replace("[", "");
            fieldName = fieldName.Replace("]", "");
            return m_fields.Cast<Field>().Where(f => (f != null && string.Compare(f.Name, fieldName, true) == 0)).FirstOrDefault();
        }

        public Field GetFieldByAlias(string alias)
        {
            // Unlike GetFieldByName, brackets are not stripped here. The match ignores case, and
            // null entries in the list are skipped.
            return m_fields.Cast<Field>().Where(f => (f != null && string.Compare(f.Alias, alias, true) == 0)).FirstOrDefault();
        }

        /// <summary>
        /// Registers a foreign key on this table and on every field it touches. The key must come
        /// from this table and must name a referenced table.
        /// </summary>
        public ForeignKey AddForeignKey(ForeignKey key)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key", "Cannot add a null foreignkey to the table.");
            }
            if (key.ReferencingTable != this)
            {
                throw new ArgumentException("key", "Cannot add a foreignkey whose referencing table is not this table.");
            }
            if (key.ReferencedTable == null)
            {
                throw new ArgumentNullException("key", "Cannot add a foreignkey with a null referenced table.");
            }
            //Check to see if the foreign key already exists
            foreach (ForeignKey tableKey in m_foreignKeys)
            {
                // A key counts as already present when an existing key joins the same two tables
                // by name, whatever its fields are. In that case the existing key is used from
                // here on and returned, so callers should keep the returned key and not the one
                // they passed in.
                if (tableKey.ReferencedTable.Name.Equals(key.ReferencedTable.Name) && tableKey.ReferencingTable.Name.Equals(key.ReferencingTable.Name))
                {
                    key = tableKey;
                    break;
                }
            }

            //Check to see if the foreign key already exists in the table's list of foreign keys.
            //If it does, we don't need to add it.
            //Then check to see if foreign key is already in each field's internal list of foreign keys
            //If not, add it.
            if (!m_foreignKeys.Contains(key))
            {
                m_foreignKeys.Add(key);
            }

            // The Contains checks mean that calling this again with the same key does not register
            // it twice on a field.
            foreach (Field refField in key.ReferencingFields)
            {
                if (refField != null)
                {
                    if (!refField.InternalForeignKeys.Contains(key))
                    {
                        refField.InternalForeignKeys.Add(key);
                    }
                }
            }

            // Fields of the other table record the key as a reference. Their Referenced state is
            // what blocks RemoveField and primary key changes.
            foreach (Field refedField in key.ReferencedFields)
            {
                if (refedField != null)
                {
                    if (!refedField.InternalReferences.Contains(key))
                    {
                        refedField.InternalReferences.Add(key);
                    }
                }
            }
            return key;
        }

        /// <summary>
        /// The two lists are paired by index: referencingFields[i] points at referencedFields[i].
        /// referencedFields must be at least as long as referencingFields, and any extra entries
        /// are ignored.
        /// </summary>
        public ForeignKey AddForeignKey(List<Field> referencingFields, Table referencedTable, List<Field> referencedFields)
        {
            ForeignKey newForeignKey = new ForeignKey(this, referencedTable);
            for (int i = 0; i < referencingFields.Count; i++)
            {
                newForeignKey.AddReferenceFields(referencingFields[i], referencedFields[i]);
            }
            return AddForeignKey(newForeignKey);
        }

        /// <summary>
        /// Single-column form: wraps both fields in one-element lists and uses the list overload.
        /// </summary>
        public ForeignKey AddForeignKey(Field referencingField, Table referencedTable, Field referencedField)
        {
            var list1 = new List<Field>();
            list1.Add(referencingField);
            var list2 = new List<Field>();
            list2.Add(referencedField);
            return AddForeignKey(list1, referencedTable, list2);
        }

        /// <summary>
        /// Undoes AddForeignKey: drops the key from this table's list and from the lists of every
        /// field on both sides.
        /// </summary>
        public void RemoveForeignKey(ForeignKey key)
        {
            m_foreignKeys.Remove(key);
            foreach (Field refField in key.ReferencingFields)
            {
                if (refField != null)
                {
                    refField.InternalForeignKeys.Remove(key);
                }
            }
            foreach (Field refedField in key.ReferencedFields)
            {
                if (refedField != null)
                {
                    refedField.InternalReferences.Remove(key);
                }
            }
        }

        /// <summary>
        /// Adds a unique key unless one already covers the same field names. For each existing key,
        /// it counts how many of the new key's fields have a name match in that key. If the count
        /// equals the new key's size, the passed key is returned without being added.
        /// </summary>
        public UniqueKey AddUniqueKey(UniqueKey key)
        {
            //We use a loop to check if the key being added is the same as any other key in the list
            int count = 0;
            // Because the test only checks that the new key's names appear in the existing key, a
            // new key on {A} counts as present when a key on {A, B} exists. A new key with no
            // fields matches the first existing key.
            foreach (UniqueKey keyCheck in m_uniqueKeys)
            {
                count = 0;
                foreach (Field keyField in key.UniqueFields)
                {
                    foreach (Field keyCheckField in keyCheck.UniqueFields)
                    {
                        if (keyField.Name.Equals(keyCheckField.Name))
                        {
                            count++;
                            break;
                        }
                    }
                }
                if (count == key.UniqueFields.Count)
                {
                    return key;
                }
            }

            // Once the key is accepted, each of its fields records it. RemoveField checks that
            // record before letting the field go.
            m_uniqueKeys.Add(key);
            foreach (Field field in key.UniqueFields)
            {
                if (field != null)
                {
                    field.InternalUniqueKeys.Add(key);
                }
            }

            return key;
        }

        public UniqueKey AddUniqueKey(List<Field> fields)
        {
            // Copies the list to an array for the UniqueKey constructor, then applies the same
            // duplicate check.
            Field[] fieldsArray = fields.ToArray();
            UniqueKey newKey = new UniqueKey(this, fieldsArray);
            return AddUniqueKey(newKey);
        }

        public UniqueKey AddUniqueKey(params Field[] fields)
        {
            UniqueKey newKey = new UniqueKey(this, fields);
            return AddUniqueKey(newKey);
        }

        /// <summary>
        /// Replaces the primary key with the given fields. Every check runs before any flag
        /// changes, so a failed call leaves the old key in place.
        /// </summary>
        public void SetPrimaryKey(params Field[] fields)
        {
            foreach (Field f in fields)
            {
                if (f.Table != this)
                {
                    throw new InvalidOperationException("Cannot set primary key with field that belongs to another table.");
                }
            }
            // The current key is taken as an array before flags are cleared, because
            // PrimaryKeyFields is recomputed from the flags.
            Field[] pkFields = PrimaryKeyFields.ToArray();

            foreach (Field requestedField in pkFields)
            {
                if (requestedField.Referenced)
                {
                    throw new InvalidOperationException(string.Format("Cannot change primary key of table '{0}'. The field '{1}' is part of a foreign key. Remove the foreign key first before changing the primary key.", Name, requestedField.Name));
                }
            }

            // Old key fields are unflagged first, so a field that is in both the old and the new
            // set ends up flagged.
            foreach (Field f in pkFields)
            {
                f.PartOfPrimaryKey = false;
            }
            foreach (Field f in fields)
            {
                if (f != null)
                {
                    f.PartOfPrimaryKey = true;
                }
            }

            //Give the primary key constraint a name, if it doesn't already have one.
            if (string.IsNullOrWhiteSpace(PrimaryKeyName))
            {
                // Only a table with no key name gets a default. For example, the table "Orders"
                // gets "pk_Orders". A later table rename does not change a name that is already
                // set.
                PrimaryKeyName = "pk_" + Name;
            }
        }

        /// <summary>
        /// Unflags the key fields after the same referenced-field check that SetPrimaryKey makes.
        /// PrimaryKeyName is kept.
        /// </summary>
        public void ClearPrimaryKey()
        {
            Field[] pkFields = PrimaryKeyFields.ToArray();
            foreach (Field requestedField in pkFields)
            {
                if (requestedField.Referenced)
                {
                    throw new InvalidOperationException(string.Format("Cannot change primary key of table '{0}'. The field '{1}' is part of a foreign key. Remove the foreign key first before changing the primary key.", Name, requestedField.Name));
                }
            }
            foreach (Field f in pkFields)
            {
                f.PartOfPrimaryKey = false;
            }
        }

        /// <summary>
        /// Undoes AddUniqueKey on the table and on each member field.
        /// </summary>
        public void RemoveUniqueKey(UniqueKey key)
        {
            m_uniqueKeys.Remove(key);
            foreach (Field field in key.UniqueFields)
            {
                if (field != null)
                {
                    field.InternalUniqueKeys.Remove(key);
                }
            }
        }

        /// <summary>
        /// Moves a field that already exists into this table. RemoveField on the old table runs
        /// first, so the move throws if the field is still in a key there.
        /// </summary>
        public void AcquireField(Field field)
        {
            //First, get orphaned from the old parent instance
            if (field.Table != null)
            {
                field.Table.RemoveField(field);
            }
            // Appends after the current fields. For example, with three fields ordered 0 to 2, the
            // new field gets 3.
            field.Order = m_fields.Count;
            m_fields.Add(field);
            field.Table = this;

            //Don't need to clear out any references here. The field does not get removed from properties other than parent.
        }

        /// <summary>
        /// Makes a new field in this table that copies the settings and mapping hints of the given
        /// field. The given field is not attached.
        /// </summary>
        public Field AddNewField(Field field)
        {
            Field newField = AddNewField(field.Name, field.DataType, field.Alias, field.Description);
            newField.Exposed = field.Exposed;
            newField.Visible = field.Visible;
            newField.Required = field.Required;
            newField.Nullable = field.Nullable;
            newField.DefaultValue = field.DefaultValue;
            newField.Identity = field.Identity;
            newField.ListId = field.ListId;
            newField.ListStyle = field.ListStyle;
            newField.Size = field.Size;
            newField.UnitId = field.UnitId;
            newField.Hyperlink = field.Hyperlink;
            foreach (string mappingHint in field.MappingHints)
            {
                newField.MappingHints.Add(mappingHint);
            }
            // Recomputes the same position the inner AddNewField gave the field, which is the last
            // index. For example, with 4 fields after the add, the value is 3.
            newField.Order = m_fields.Count - 1;
            newField.Table = this;

            return newField;
        }

        /// <summary>
        /// Base overload. The other AddNewField forms build on it and then set extra properties.
        /// </summary>
        public Field AddNewField(string name, DataType type)
        {
            Field newField = new Field(name);
            newField.DataType = type;
            // The Order is taken before the Add, so it equals the field's index at the end of the
            // list.
            newField.Order = m_fields.Count;
            m_fields.Add(newField);
            newField.Table = this;
            return newField;
        }

        public Field AddNewField(string name, DataType type, string alias)
        {
            Field newField = AddNewField(name, type);
            newField.Alias = alias;
            return newField;
        }

        public Field AddNewField(string name, DataType type, string alias, string description)
        {
            Field newField = AddNewField(name, type, alias);
            newField.Description = description;
            return newField;
        }

        public bool HasIdentityField()
        {
            foreach (Field f in Fields)
            {
                if (f.Identity)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Lists the fields that must receive a value: not nullable and not identity. Unlike
        /// NotNullableFieldsOtherThanPks, key fields and fields with defaults are included.
        /// </summary>
        public List<Field> GetNotNullableFields()
        {
            List<Field> nnFields = new List<Field>();
            foreach (Field f in Fields)
            {
                if (!f.Nullable && !f.Identity)
                {
                    nnFields.Add(f);
                }
            }
            return nnFields;
        }

        /// <summary>
        /// True when at least one key field is an identity field, even in a composite key.
        /// </summary>
        public bool PKIsIdentityField()
        {
            foreach (Field f in PrimaryKeyFields)
            {
                if (f.Identity)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The checks run in this order: foreign key, referenced, unique key, then primary key. A
        /// field in several keys reports the first of these that applies.
        /// </summary>
        public void RemoveField(Field field)
        {
            //remove the field from the table
            //But first see if field is a key
            //If it is, throw an exception with a good description
            //the caller must remove the key(s) first before removing the field
            if (field.PartOfForeignKey)
            {
                throw new InvalidOperationException("Cannot remove field: It is part of a foreign key. To remove the field, the foreign key must be removed first.");
            }
            if (field.Referenced)
            {
                throw new InvalidOperationException("Cannot remove field: It is referenced by a foreign key. To remove the field, the foreign key must be removed first.");
            }
            if (field.PartOfUniqueKey)
            {
                throw new InvalidOperationException("Cannot remove field: It is part of a unique key. To remove the field, the unique key must be removed first.");
            }
            if (field.PartOfPrimaryKey)
            {
                throw new InvalidOperationException("Cannot remove field: It is part of the primary key. To remove the field, it must be removed from the primary key first.");
            }

            // After removal the field is detached and unordered. The remaining fields are
            // renumbered in their current order, so Order stays a gap-free 0..n-1. For example,
            // removing order 1 from 0,1,2,3 leaves 0,1,2.
            m_fields.Remove(field);
            field.Table = null;
            field.Order = UNORDERED;
            int fieldOrder = 0;
            // Loops over a copy of the sorted snapshot while changing Order values.
            foreach (Field f in Fields.ToArray())
            {
                f.Order = fieldOrder;
                fieldOrder++;
            }
        }

        public void RemoveAllFields()
        {
            // Clears only the list. The removed fields keep their Table and Order values, and the
            // key lists on the table and its fields are not changed.
            m_fields.Clear();
        }

        /// <summary>
        /// Looks through the other tables of this table's template for a foreign key whose
        /// referenced fields include every primary key field of this table by name. On success it
        /// returns true and this table's own name. This requires Category and its Template to be
        /// set.
        /// </summary>
        public bool IsPKUsedAsFKToAnotherTable(out string referencedTableName)
        {
            referencedTableName = string.Empty;
            if (PrimaryKeyFields != null && PrimaryKeyFields.Count > 0)
            {
                foreach (Table t in this.Category.Template.Tables)
                {
                    // Other tables are skipped by a case-insensitive name match, while the
                    // referenced-table check below is case-sensitive.
                    if (!t.Name.Equals(this.Name, StringComparison.CurrentCultureIgnoreCase) && (t.ForeignKeys != null && t.ForeignKeys.Count > 0))
                    {
                        bool foundMatch = true;
                        foreach (ForeignKey fk in t.ForeignKeys)
                        {
                            // Key fields are compared by name, ignoring case. The key may
                            // reference extra fields beyond this table's key.
                            if (fk.ReferencedTable.Name.Equals(this.Name))
                            {
                                foreach (Field pkField in PrimaryKeyFields)
                                {
                                    if (fk.ReferencedFields.Where(oo => oo.Name.Equals(pkField.Name, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault() == null)
                                    {
                                        foundMatch = false;
                                        break;
                                    }
                                }
                                if (foundMatch)
                                {
                                    referencedTableName = fk.ReferencedTable.Name;
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// One entry per foreign key, in key order, with no removal of duplicates.
        /// </summary>
        public List<Table> GetParentTables()
        {
            List<Table> parents = new List<Table>();
            foreach (ForeignKey key in m_foreignKeys)
            {
                parents.Add(key.ReferencedTable);
            }
            return parents;
        }

        #endregion

        #region IMergable<Table> Members
        /// <summary>
        /// Fields that must be filled on insert and that nothing fills automatically: not in the
        /// key, not nullable, with no default value and not identity.
        /// </summary>
        public List<Field> NotNullableFieldsOtherThanPks
        {
            get
            {
                List<Field> nonKeyNotNullableFields = new List<Field>();
                foreach (Field f in Fields)
                {
                    if (!f.PartOfPrimaryKey && !f.Nullable && string.IsNullOrEmpty(f.DefaultValue) && !f.Identity)
                    {
                        nonKeyNotNullableFields.Add(f);
                    }
                }
                return nonKeyNotNullableFields;
            }
        }

        public List<string> NotNullableFieldNamesOtherThanPks
        {
            get
            {
                List<string> nonKeyNotNullableFields = new List<string>();
                foreach (Field f in NotNullableFieldsOtherThanPks)
                {
                    // Returns the aliases, which fall back to the field name, rather than Name.
                    // This makes the list fit for showing to a user.
                    nonKeyNotNullableFields.Add(f.Alias);
                }
                return nonKeyNotNullableFields;
            }
        }

        #region ITemplateComponent member
        /// <summary>
        /// Full merge: every field of the source is considered.
        /// </summary>
        public MergeResult Merge(Table item)
        {
            return Merge(item, false);
        }

        /// <summary>
        /// With mergeRequirementsOnly, only the source fields marked Required are added or merged,
        /// but name, flags, hints and keys are still taken from the source. The result is Changes
        /// when a table property, a hint or a field changed. Key merging never changes the result.
        /// </summary>
        public MergeResult Merge(Table item, bool mergeRequirementsOnly)
        {
            MergeResult result = MergeResult.NoChanges;

            if (!Name.Equals(item.Name))
            {
                // Uses the Name setter, so the old name is kept as a mapping hint.
                Name = item.Name;
                result = MergeResult.Changes;
            }
            if (Required != item.Required)
            {
                Required = item.Required;
                result = MergeResult.Changes;
            }
            if (Exposed != item.Exposed)
            {
                Exposed = item.Exposed;
                result = MergeResult.Changes;
            }
            foreach (string hint in item.MappingHints)
            {
                // Hints are merged by union. Hints that exist only in this table are kept.
                if (!m_mappingHints.Contains(hint))
                {
                    m_mappingHints.Add(hint);
                    result = MergeResult.Changes;
                }
            }

            Field fieldSource = null;
            bool clearCurrentPrimaryKey = false;
            // The primary key is rebuilt when the source key names a field this table lacks or
            // that is not in this table's key, or when the key sizes differ. Keys with the same
            // count and the same field names are kept as they are.
            foreach (Field fPk in item.PrimaryKeyFields)
            {
                fieldSource = this.GetFieldByName(fPk.Name);
                if (fieldSource == null || !fieldSource.PartOfPrimaryKey)
                {
                    clearCurrentPrimaryKey = true;
                }
            }
            // For example, when this key is {Id} and the source key is {Id, Code}, the sizes
            // differ, so the key is rebuilt.
            if (item.PrimaryKeyFields.Count != this.PrimaryKeyFields.Count)
            {
                clearCurrentPrimaryKey = true;
            }

            List<Field> newPkFields = new List<Field>();
            foreach (Field field in item.Fields)
            {
                //First, check to see if the current field is a required field, but only if we are only merging required fields
                if (!mergeRequirementsOnly || field.Required)
                {
                    // Source fields are matched to this table's fields by name, ignoring case.
                    fieldSource = this.GetFieldByName(field.Name);
                    if (fieldSource == null)
                    {
                        //Checks to see if another field already has the alias.
                        //If so, make a unique alias
                        if (GetFieldByAlias(field.Alias) != null)
                        {
                            // Gives a unique alias to the source field itself before it is copied,
                            // so the source table is changed too. For example, "Amount" becomes
                            // "Amount1" when the alias "Amount" is taken.
                            field.Alias = GetUniqueFieldAlias(field.Name);
                        }
                        //If the field doesn't exist, add it
                        fieldSource = AddNewField(field);
                        // AddNewField copies the basic settings, and Merge then brings over
                        // anything else that Field.Merge handles.
                        fieldSource.Merge(field);
                        result = MergeResult.Changes;
                        if (clearCurrentPrimaryKey && field.PartOfPrimaryKey)
                        {
                            newPkFields.Add(fieldSource);
                        }
                    }
                    else
                    {
                        if (clearCurrentPrimaryKey && fieldSource.PartOfPrimaryKey)
                        {
                            // When the key is rebuilt, every foreign key that references a current
                            // key field is removed from its referencing table. Otherwise
                            // SetPrimaryKey below would throw because the field is still
                            // referenced. Each RemoveForeignKey call drops one reference, until
                            // none are left.
                            while (fieldSource.Referenced)
                            {
                                fieldSource.References[0].ReferencingTable.RemoveForeignKey(fieldSource.References[0]);
                            }
                        }
                        // The new key is built from this table's fields that match source key
                        // fields, in the source's field order.
                        if (clearCurrentPrimaryKey && field.PartOfPrimaryKey)
                        {
                            newPkFields.Add(fieldSource);
                        }
                        // Existing fields count as a change only when Field.Merge reports one.
                        if (fieldSource.Merge(field) == MergeResult.Changes)
                        {
                            result = MergeResult.Changes;
                        }
                    }
                }
            }
            if (clearCurrentPrimaryKey)
            {
                // Applied after all fields exist, so key fields that were just added can be
                // included.
                SetPrimaryKey(newPkFields.ToArray());
            }

            // Unique keys are matched by field name against this table. A key naming a field this
            // table lacks is skipped. A key with the same
            // field names as an existing key is not added twice.
            foreach (UniqueKey key in item.UniqueKeys)
            {
                //First, We've got to get source fields to add to the key
                List<Field> matchFields = new List<Field>();
                // GetFieldByName gives null for a name this table lacks, and the null then
                // excludes the key below.
                foreach (Field f in key.UniqueFields)
                {
                    matchFields.Add(GetFieldByName(f.Name));
                }
                if (!matchFields.Contains(null))
                {
                    AddUniqueKey(matchFields);
                }
            }

            foreach (ForeignKey key in item.ForeignKeys)
            {
                /*Iterate through each foriegnkey in the merge source and verify the destination has it
                 * That means the referenced tables, referncing tables, and referenced fields must match*/
                Table sourceTable = this.Category.Template.GetTableByName(key.ReferencedTable.Name);
                // The referenced table is found by name in this table's own template, not in the
                // source's. This requires Category and Template to be set, and the referenced
                // fields are matched by name in that table.
                List<Field> destFields = new List<Field>();
                List<Field> sourceFields = new List<Field>();
                foreach (Field f in key.ReferencedFields)
                {
                    destFields.Add(sourceTable.GetFieldByName(f.Name));
                }
                foreach (Field f in key.ReferencingFields)
                {
                    sourceFields.Add(this.GetFieldByName(f.Name));
                }
                // When a key between the two tables already exists, AddForeignKey returns it
                // instead, and the cascade settings from the source are copied onto whichever key
                // is returned.
                ForeignKey testKey = AddForeignKey(sourceFields, sourceTable, destFields);
                testKey.CascadeOnDelete = key.CascadeOnDelete;
                testKey.CascadeOnUpdate = key.CascadeOnUpdate;
            }
            return result;
        }

        /// <summary>
        /// Checks only that every field in item exists here by name with the same DataType, as
        /// Template.ContainsSubset does for its tables.
        /// </summary>
        public bool ContainsSubset(Table item)
        {
            foreach (Field field in item.Fields)
            {
                // The lookup ignores case and strips brackets, the same as the other name lookups.
                Field existingField = GetFieldByName(field.Name);
                if (existingField == null || !existingField.ContainsSubset(field))
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #endregion

        #region Public Methods
        /// <summary>
        /// Swaps position with the table just before this one. It relies on Tables being indexed so
        /// that a table's index equals its Order. For example, order 2 trades places with
        /// Tables[1], which becomes 2 while this table becomes 1.
        /// </summary>
        public void MoveUp()
        {
            if (m_category == null || m_order == 0)
            {
                return;
            }
            m_category.Tables[m_order - 1].Order = m_order;
            m_order--;
        }

        public void MoveDown()
        {
            // The last table in the category, or a table with no category, stays where it is.
            if (m_category == null || m_order >= m_category.Tables.Count - 1)
            {
                return;
            }
            m_category.Tables[m_order + 1].Order = m_order;
            m_order++;
        }

        /// <summary>
        /// Places this table at position, clamped to the category's range, and renumbers the others
        /// around it.
        /// </summary>
        public void MoveTo(int position)
        {
            if (m_category == null)
            {
                return;
            }
            if (position < 0)
            {
                position = 0;
            }
            if (position >= m_category.Tables.Count)
            {
                position = m_category.Tables.Count - 1;
            }
            // Walks a copy of the category's list, giving the other tables increasing orders and
            // skipping the target slot. For example, with A,B,C,D and B moved to 2: A=0, C=1, D
            // skips 2 and gets 3, then B gets 2.
            int newOrder = 0;
            foreach (Table t in m_category.Tables.ToArray())
            {
                if (newOrder == position)
                {
                    newOrder++;
                }
                if (t != this)
                {
                    t.Order = newOrder;
                    newOrder++;
                }
            }

            Order = position;
        }
        #endregion

        #region Other
        /// <summary>
        /// Checks run in a fixed order, and the first mismatch sets reason and returns false.
        /// StructureAndView adds the display properties. Everything adds those plus Required,
        /// Exposed and hints. StructureAndRelationships and Everything add keys and fields. Name is
        /// checked at every level.
        /// </summary>
        public bool IsSimilar(Table tableToCompare, CompareType compareType, out string reason)
        {
            if (tableToCompare == null)
            {
                reason = "The table to compare to is null.";
                return false;
            }

            if (compareType == CompareType.StructureAndView || compareType == CompareType.Everything)
            {
                // The XOR is true when exactly one side is null. The text comparison that follows
                // ignores case.
                if (Alias == null ^ tableToCompare.Alias == null)
                {
                    reason = "Field 'Alias' does not match.";
                    return false;
                }
                else if (Alias != null && !Alias.Equals(tableToCompare.Alias, StringComparison.InvariantCultureIgnoreCase))
                {
                    reason = "Field 'Alias' does not match.";
                    return false;
                }

                if (Description == null ^ tableToCompare.Description == null)
                {
                    reason = "Field 'Description' does not match.";
                    return false;
                }
                else if (Description != null && !Description.Equals(tableToCompare.Description, StringComparison.InvariantCultureIgnoreCase))
                {
                    reason = "Field 'Description' does not match.";
                    return false;
                }
                // Order is compared exactly, so the same table at another position in its category
                // does not match at this level.
                if (Order != tableToCompare.Order)
                {
                    reason = "Field 'Order' does not match.";
                    return false;
                }


                if (Category == null ^ tableToCompare.Category == null)
                {
                    reason = "Field 'Category' does not match.";
                    return false;
                }
                else if (Category != null && !Category.Name.Equals(tableToCompare.Category.Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    reason = "Field 'Category' does not match.";
                    return false;
                }
            }
            if (Name == null ^ tableToCompare.Name == null)
            {
                reason = "Field 'Name' does not match.";
                return false;
            }
            else if (Name != null && !Name.Equals(tableToCompare.Name, StringComparison.InvariantCultureIgnoreCase))
            {
                reason = "Field 'Name' does not match.";
                return false;
            }

            if (compareType == CompareType.Everything)
            {
                if (Required != tableToCompare.Required)
                {
                    reason = "Field 'Required' does not match.";
                    return false;
                }
                if (Exposed != tableToCompare.Exposed)
                {
                    reason = "Field 'Exposed' does not match.";
                    return false;
                }

                // Only one direction is checked: every hint here must exist in the other table,
                // but extra hints there are allowed.
                foreach (string s in MappingHints)
                {
                    if (!tableToCompare.MappingHints.Contains(s))
                    {
                        reason = "The table to compare to is missing the mapping hint '" + s + "'.";
                        return false;
                    }
                }
            }

            if (compareType == CompareType.StructureAndRelationships || compareType == CompareType.Everything)
            {

                if (this.PrimaryKeyFields.Count != tableToCompare.PrimaryKeyFields.Count)
                {
                    reason = "The number of primary key fields do not match.";
                    return false;
                }
                foreach (Field f in this.PrimaryKeyFields)
                {
                    Field f2 = tableToCompare.GetFieldByName(f.Name);
                    if (f2 == null)
                    {
                        reason = "The table to compare to is missing the [" + f.Name + "] primary key field.";
                        return false;
                    }
                    // GetFieldByName ignores case, while this check does not. For example, key
                    // fields "Id" and "ID" fail here with the "in the primary key" message.
                    if (!f.Name.Equals(f2.Name))
                    {
                        reason = "The table to compare to is missing the [" + f.Name + "] field in the primary key.";
                        return false;
                    }
                    if (!tableToCompare.PrimaryKeyFields.Contains(f2))
                    {
                        reason = "The table to compare to has the [" + f.Name + "] field but it is not part of the primary key.";
                        return false;
                    }
                }

                if (this.ForeignKeys.Count != tableToCompare.ForeignKeys.Count)
                {
                    reason = "The number of foreign keys do not match.";
                    return false;
                }

                // Foreign keys are matched as a multiset through ForeignKey.Equals after the
                // counts are compared. Each key here must equal some key there.
                bool foundMatch = true;
                foreach (ForeignKey key in this.ForeignKeys)
                {
                    foundMatch = false;
                    foreach (ForeignKey key2 in tableToCompare.ForeignKeys)
                    {
                        if (key.Equals(key2))
                        {
                            foundMatch = true;
                            break;
                        }
                    }
                    if (!foundMatch)
                    {
                        reason = "The table to compare to does not have a foreign key that matches: " + key.ToString() + ".";
                        return false;
                    }
                }

                if (this.UniqueKeys.Count != tableToCompare.UniqueKeys.Count)
                {
                    reason = "The number of unique keys do not match.";
                    return false;
                }
                foundMatch = true;
                // Unique keys use the same count-then-match scheme as foreign keys.
                foreach (UniqueKey key in this.UniqueKeys)
                {
                    foundMatch = false;
                    foreach (UniqueKey key2 in tableToCompare.UniqueKeys)
                    {
                        if (key.Equals(key2))
                        {
                            foundMatch = true;
                            break;
                        }
                    }
                    if (!foundMatch)
                    {
                        reason = "The table to compare to does not have a unique key that matches: " + key.ToString() + ".";
                        return false;
                    }
                }

                //Check fields
                if (this.Fields.Count != tableToCompare.Fields.Count)
                {
                    reason = "The number of fields do not match.";
                    return false;
                }
                else
                {
                    // Fields are paired by name. Each pair is compared with Field.IsSimilar at the
                    // same level, and its reason is prefixed with the field name.
                    foreach (Field thisField in this.Fields)
                    {
                        Field targetField = tableToCompare.GetFieldByName(thisField.Name);
                        if (targetField == null)
                        {
                            reason = "The table to compare to is missing the [" + thisField.Name + "] field.";
                            return false;
                        }
                        if (!thisField.IsSimilar(targetField, compareType, out reason))
                        {
                            reason = "The [" + thisField.Name + "] fields do not match: " + reason;
                            return false;
                        }
                    }
                }
            }
            reason = null;
            return true;
        }

        /// <summary>
        /// Appends 1, 2, 3 and so on until no field alias matches, ignoring case. For example, with
        /// aliases "Amount" and "Amount1" present, "Amount" gives "Amount2". A free name is
        /// returned unchanged.
        /// </summary>
        public string GetUniqueFieldAlias(string potentialAlias)
        {
            int aliasModifier = 0;
            string retVal = potentialAlias;
            bool aliasIsUnique = false;
            while (!aliasIsUnique)
            {
                if (aliasModifier > 0)
                {
                    // Each new candidate is built from the original text, so suffixes are not
                    // stacked, as in "Amount12".
                    retVal = string.Format("{0}{1}", potentialAlias, aliasModifier);
                }
                aliasIsUnique = true;
                foreach (Field f in this.Fields)
                {
                    if (f.Alias.Equals(retVal, StringComparison.InvariantCultureIgnoreCase))
                    {
                        aliasModifier++;
                        aliasIsUnique = false;
                        break;
                    }
                }
            }
            return retVal;
        }
        #endregion

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Equality is the deepest IsSimilar comparison, and the mismatch reason is discarded.
        /// </summary>
        public override bool Equals(object obj)
        {
            Table t = obj as Table;
            if (t == null)
            {
                return false;
            }
            string reason;
            return IsSimilar(t, CompareType.Everything, out reason);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// The indexer uses GetFieldByName, so table["[Price]"] and table["price"] both find the
        /// field Price.
        /// </summary>
        public Field this[string fieldName]
        {
            get
            {
                return GetFieldByName(fieldName);
            }
        }
    }
}
