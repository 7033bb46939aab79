using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Collections.ObjectModel;
using GALMETRA.DataManagement.Data.Properties;
using System.Globalization;

namespace GALMETRA.DataManagement.Data
{
    /// <summary>
    /// Represents a field in a table.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/ALTALIX.DataAccess")]
    public class Field : ITemplateComponent, IMergable<Field>, IQueryField
    {
        /// <summary>
        /// Marks a field that has no position in a table yet. It is the initial Order of every new
        /// field.
        /// </summary>
        internal const int UNORDERED = -1;
        
        #region Private Fields (not serialized)

        [IgnoreDataMember]
        private string m_originalName = string.Empty;
        [IgnoreDataMember]
        private int m_id = -1;
        [IgnoreDataMember]
        private string m_alias = string.Empty;
        [IgnoreDataMember]
        private string m_description = string.Empty;
        [IgnoreDataMember]
        private string m_displayFormat = string.Empty;
        [IgnoreDataMember]
        private int m_order = Field.UNORDERED;
        [IgnoreDataMember]
        private int m_unitId = -1;
        [DataMember]
        private string m_defaultValue = string.Empty;
        [DataMember]
        private string m_name = string.Empty;
        [DataMember]
        private List<ForeignKey> m_foreignKeys = new List<ForeignKey>();
        [DataMember]
        private List<ForeignKey> m_foreignKeyReferences = new List<ForeignKey>();
        [DataMember]
        private List<string> m_mappingHints = new List<string>();
        [DataMember]
        private List<UniqueKey> m_uniqueKeys = new List<UniqueKey>();
        [DataMember]
        private bool m_exposed = true;
        [IgnoreDataMember]
        private bool m_visible = true;
        [DataMember]
        private bool m_nullable = true;
        [DataMember]
        private DataType m_dataType = DataType.Integer;
        [IgnoreDataMember]
        private bool m_hyperlink = false;
        [IgnoreDataMember]
        private int? m_listId = null;
        [IgnoreDataMember]
        private bool m_comparable = true;
        [IgnoreDataMember]
        private ListStyle m_listStyle;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the alias of the field.
        /// </summary>
        /// <value>The alias, or the name of the field if no alias is set.</value>
        [IgnoreDataMember]
        [System.ComponentModel.Category("View Properties")]
        [Description("The alias of the field")]
        public string Alias
        {
            get
            {
                // An unset or whitespace-only alias falls back to Name, so Alias is never blank
                // while Name is set. Comparisons and duplicate checks therefore see the name when
                // no alias exists.
                if (string.IsNullOrWhiteSpace(m_alias))
                    return m_name;
                else
                    return m_alias;
            }
            set
            {
                // Blank input clears the alias rather than storing whitespace, which brings back
                // the fallback to Name.
                if (string.IsNullOrWhiteSpace(value))
                    m_alias = string.Empty;
                else
                {
                    // The check runs before the assignment, so a rejected alias leaves the
                    // previous alias unchanged.
                    VerifyDuplicatedAlias(value);
                    m_alias = value;
                }
            }
        }

        [IgnoreDataMember]
        public string Parent
        {
            get { return m_table?.Name; }
        }

        [IgnoreDataMember]
        [Category("Database Properties")]
        [Description("The type of data this field holds")]
        public DataType DataType
        {
            get
            {
                return m_dataType;
            }
            set
            {
                // Changing the type clears the default value, because a default valid for the old
                // type may not parse under the new one. Example: "abc" on a String field cannot
                // stay once the field becomes Integer.
                if (m_dataType != value)
                {

                    m_dataType = value;
                    m_defaultValue = string.Empty;

                }
                else
                {
                    // Assigning String to a field that is already String resets Size to 255.
                    if (m_dataType == DataType.String)
                        m_size = 255;
                }
            }
        }

        /// <summary>
        /// Gets or sets the default value for this field.
        /// </summary>
        /// <value>The default value.</value>
        [IgnoreDataMember]
        [Category("Database Properties")]
        [Description("The default value for this field if no value is given")]
        public string DefaultValue
        {
            get
            {
                return m_defaultValue;
            }
            set
            {
                string errorMessage = string.Empty;

                if (string.IsNullOrWhiteSpace(value))
                    m_defaultValue = string.Empty;
                else
                {
                    // Blank input clears the default. Anything else must pass IsValidDefaultValue
                    // for the current DataType or the setter throws ArgumentException and the old
                    // default stays.
                    if (IsValidDefaultValue(this.DataType, value, out errorMessage))
                        m_defaultValue = value;
                    else
                        throw new ArgumentException(errorMessage, "default value");
                }
            }
        }

        /// <summary>
        /// Gets or sets the description of the field.
        /// </summary>
        /// <value>The description of the field.</value>
        [IgnoreDataMember]
        [Category("View Properties")]
        [Description("A description of this field and the data it holds")]
        public string Description
        {
            get
            {
                // The getter normalises whitespace-only text to empty so comparisons see one form.
                if (string.IsNullOrWhiteSpace(m_description))
                    m_description = string.Empty;

                return m_description;
            }
            set
            {
                // The 255-character limit is measured after trimming. A value of spaces only is
                // stored as empty.
                if (value != null && value.Trim().Length > 255)
                    throw new ArgumentOutOfRangeException(Resources.FieldDescriptionLenghtExceeded);

                if (string.IsNullOrWhiteSpace(value))
                    m_description = string.Empty;
                else
                    m_description = value;
            }
        }

        /// <summary>
        /// Gets or sets the display format.
        /// </summary>
        /// <value>The display format.</value>
        [IgnoreDataMember]
        [Category("View Properties")]
        [Description("The way in which this field is formatted for display.")]
        public string DisplayFormat
        {
            get
            {
                return m_displayFormat;
            }
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                    m_displayFormat = string.Empty;
                else
                    m_displayFormat = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether data user edits are visible to this field.
        /// </summary>
        /// <value>
        ///     <c>true</c> if [exposed]; otherwise, <c>false</c>.
        ///  </value>
        [IgnoreDataMember]
        [Category("Template Properties")]
        [Description("Whether or not this field can be viewed by the user")]
        public bool Exposed
        {
            get
            {
                return m_exposed;
            }
            set
            {
                m_exposed = value;
            }
        }

        /// <summary>
        /// Gets all the <see cref="ForeignKey"/>s to which this <see cref="Field"/> belongs.
        /// </summary>
        /// <value>The foreign keys.</value>
        [IgnoreDataMember]
        [Category("Database Properties")]
        [Description("The foreign keys to which this field belongs")]
        [Browsable(false)]
        public ReadOnlyCollection<ForeignKey> ForeignKeys
        {
            get
            {
                return m_foreignKeys.AsReadOnly();
            }
        }

        /// <summary>
        /// Gets all the <see cref="ForeignKey"/>s by which this <see cref="Field"/> is referenced.
        /// </summary>
        /// <value>The references.</value>
        [IgnoreDataMember]
        [Category("Database Properties")]
        [Description("The foreign keys by which this field is referenced")]
        [Browsable(false)]
        public ReadOnlyCollection<ForeignKey> References
        {
            get
            {
                return m_foreignKeyReferences.AsReadOnly();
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
        [Category("Database Properties")]
        [Description("Whether or not this field is an identity")]
        public bool Identity
        {
            get
            {
                return m_identity;
            }

            set
            {
                // Identity is allowed only on integer types. Turning it on also makes the field
                // non-nullable. Turning it off leaves nullability as it was.
                if (value && !m_dataType.IsInteger())
                    throw new InvalidOperationException(string.Format(Resources.InvalidIdentityDataType, m_dataType.ToString()));
                m_identity = value;

                if (m_identity)
                    m_nullable = false;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not the content of the field is a hyperlink to a website.
        /// </summary>
        /// <value><see langword="true"/> if the field has a hyperlink; otherwise <see langword="false"/>.</value>
        [IgnoreDataMember]
        [Category("View Properties")]
        [Description("Whether or not the content of this field should be used as a hyperlink")]
        public bool Hyperlink
        {
            get
            {
                return m_hyperlink;
            }
            set
            {
                // Only String fields may be hyperlinks. Clearing the flag is always allowed.
                if (value && (m_dataType != DataType.String))
                    throw new InvalidOperationException(Resources.InvalidHyperlinkDataType);

                m_hyperlink = value;
            }
        }

        /// <summary>
        /// Gets or sets the ID of the list with which the field is associated.
        /// </summary>
        /// <value>The list ID.</value>
        [IgnoreDataMember]
        [Category("View Properties")]
        [Description("The list that this field is bound to")]
        public int? ListId
        {
            get
            {
                return m_listId;
            }
            set
            {
                m_listId = value;
            }
        }

        /// <summary>
        /// Gets or sets the list style.
        /// </summary>
        /// <value>The list style.</value>
        [IgnoreDataMember]
        [Category("View Properties")]
        [Description("The manner in which this field is bound to a list")]
        public ListStyle ListStyle
        {
            get
            {
                return m_listStyle;
            }
            set
            {
                m_listStyle = value;

                // Choosing ListStyle.None also drops the bound list id, so a field without list
                // style never keeps a stale list.
                if (m_listStyle == ListStyle.None && m_listId != null)
                    m_listId = null;
            }
        }

        /// <summary>
        /// Gets all the mapping hints for the field. These are the entries that the data manager will use to align
        /// imported data to this field.
        /// </summary>
        /// <value>The mapping hints.</value>
        [IgnoreDataMember]
        [Category("Template Properties")]
        [TypeConverter(typeof(CsvConverter))]
        [Description("List of strings for mapping imported data to this field")]
        public List<string> MappingHints
        {
            get
            {
                return m_mappingHints;
            }
        }

        /// <summary>
        /// Gets or sets the name of the field.
        /// </summary>
        /// <value>The name.</value>
        [IgnoreDataMember]
        [Category("Database Properties")]
        [Description("Name of the field")]
        public string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                // A blank name clears the field without recording a hint.
                if (string.IsNullOrWhiteSpace(value))
                    m_name = string.Empty;
                else
                {
                    // The outgoing name is kept as a mapping hint before it is replaced, so
                    // imports keyed by the former name keep matching this field. Duplicate hints
                    // are not added.
                    if (!MappingHints.Contains(m_name))
                        MappingHints.Add(m_name);

                    m_name = value;
                }
            }
        }

        [IgnoreDataMember]
        [Browsable(false)]
        public string OriginalName
        {
            get { return m_originalName; }
            set { m_originalName = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this field is nullable.
        /// </summary>
        /// <value><see langword="true"/> if this field is nullable; otherwise, <see langword="false"/>.</value>
        /// <exception cref="InvalidOperationException">This field cannot have nullability set to <see langword="true"/>
        /// because this is part of a primary key.</exception>
        [IgnoreDataMember]
        [Category("Database Properties")]
        [Description("Whether or not this field can be empty")]
        public bool Nullable
        {
            get
            {
                return m_nullable;
            }
            set
            {
                // Primary-key fields may only be made non-nullable. Asking for nullable throws and
                // leaves the value unchanged.
                if (PartOfPrimaryKey)
                {
                    if (value)       // in this case we don't want to allow this.  Should have thought about it first
                        throw new InvalidOperationException("A field cannot be nullable if it is part of a primary key.");
                    m_nullable = value;
                }
                else
                    m_nullable = value;
            }
        }

        /// <summary>
        /// Gets or sets the order of the field within its <see cref="Table"/>.
        /// </summary>
        /// <value>The order of the field within its <see cref="Table"/>.</value>
        [IgnoreDataMember]
        [Category("View Properties")]
        [Description("The relative order of this field within its parent table")]
        public int Order
        {
            get
            {
                return m_order;
            }
            internal set
            {
                m_order = value;
            }
            
        }

        /// <summary>
        /// Gets a value indicating whether or not this field belongs to a foreign key.
        /// </summary>
        /// <value>
        ///  <see langword="true" /> if part of foreign key; otherwise, <see langword="false" />.
        ///  </value>
        [IgnoreDataMember]
        [Category("Database Properties")]
        [Description("Whether or not this field belongs to a foreign key")]
        public bool PartOfForeignKey
        {
            get
            {
                return m_foreignKeys.Count > 0;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not this field belongs to the table's primary key.
        /// </summary>
        /// <value>
        ///     <see langword="true" /> if this field is part of the primary key for the table; otherwise, <see langword="false" />.
        /// </value>
        [IgnoreDataMember]
        [Category("Database Properties")]
        [Description("Whether or not this field is part of the primary key")]
        public bool PartOfPrimaryKey
        {
            get
            {
                return m_partOfPrimaryKey;
            }
            internal set
            {
                // Joining the primary key forces the field to non-nullable. The flag is set first
                // so the Nullable setter sees the new state.
                m_partOfPrimaryKey = value;
                Nullable = false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether or not this <see cref="Field"/> belongs to a unique key.
        /// </summary>
        /// <value>
        ///     <see langword="true" /> if part of unique key; otherwise, <see langword="false" />.
        ///  </value>
        [IgnoreDataMember]
        [Category("Database Properties")]
        [Description("Whether or not this field belongs to a unique key")]
        public bool PartOfUniqueKey
        {
            get
            {
                return m_uniqueKeys.Count > 0;
            }
        }

        /// <summary>
        /// Gets a value indicating whether or not this <see cref="Field"/> is referenced by another table.
        /// </summary>
        /// <value>
        ///     <see langword="true" /> if this field is referenced by another table; otherwise, <see langword="false" />.
        ///  </value>
        [IgnoreDataMember]
        [Category("Database Properties")]
        [Description("Whether or not this field is referenced by another table")]
        public bool Referenced
        {
            get
            {
                return m_foreignKeyReferences.Count > 0;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not this field is required for a user to enter data.
        /// </summary>
        /// <value>
        ///     <see langword="true" /> if required; otherwise, <see langword="false" />.
        ///  </value>
        [IgnoreDataMember]
        [Category("Template Properties")]
        [Description("Whether or not this field is required")]
        public bool Required
        {
            get
            {
                return m_required;
            }
            set
            {

                // Marking a field required needs a parent table that is itself required, and Table
                // must be set. Clearing the flag has no such check.
                if (value && !this.Table.Required)
                    throw new InvalidOperationException("A field cannot be required if it's table is not required.");

                m_required = value;
            }
        }

        /// <summary>
        /// Gets or sets the size of the field.
        /// </summary>
        /// <value>The size of the field.</value>
        [IgnoreDataMember]
        [Category("General")]
        [Description("The size of this field")]
        public int Size
        {
            get
            {
                return m_size;
            }
            set
            {
                m_size = value;
            }
        }

        /// <summary>
        /// Gets the table to which this field belongs.
        /// </summary>
        /// <value>The parent <see cref="Table"/> of this field.</value>
        [IgnoreDataMember]
        [Category("Database Properties")]
        [Description("The parent table to which this field belongs")]
        public Table Table
        {
            get
            {
                return m_table;
            }
            internal set
            {
                m_table = value;
            }
        }

        /// <summary>
        /// Gets all the <see cref="UniqueKey"/>s to which this <see cref="Field"/> belongs.
        /// </summary>
        /// <value>The unique keys.</value>
        [IgnoreDataMember]
        [Category("Database Properties")]
        [Description("The unique keys to which this field belongs")]
        [Browsable(false)]
        public ReadOnlyCollection<UniqueKey> UniqueKeys
        {
            get
            {
                return m_uniqueKeys.AsReadOnly();
            }
        }

        /// <summary>
        /// Gets or sets the unit ID.
        /// </summary>
        /// <value>The unit ID.</value>
        [IgnoreDataMember]
        [Category("View Properties")]
        [Description("The ID of the unit that this field's data is in.")]
        public int UnitId
        {
            get
            {
                return m_unitId;
            }
            set
            {
                m_unitId = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not the field is visible in the <b>public database</b>.
        /// </summary>
        /// <value><see langword="true" /> if visible; otherwise, <see langword="false" />.</value>
        [IgnoreDataMember]
        [Category("View Properties")]
        [Description("Whether or not this field is visible outside the template manager")]
        public bool Visible
        {
            get
            {
                // A field counts as visible only while it is also exposed. Setting Visible true on
                // an unexposed field still reads false.
                return m_visible && m_exposed;
            }
            set
            {
                m_visible = value;
            }
        }

        /// <summary>
        /// Gets or sets the display field.
        /// </summary>
        /// <value>The display field.</value>
        [IgnoreDataMember]
        [Category("View Properties")]
        [Description("The field to show in place of this field. Applies only when this field references another in a foreign key.")]
        public Field DisplayField
        {
            get
            {
                return m_displayField;
            }
            set
            {
                if (value != null && value.Table == this.Table)
                    m_displayField = value;
                else
                    m_displayField = null;
            }
        }
        #endregion

        #region Private Members
        [DataMember]
        private int m_size;
        [DataMember]
        private bool m_identity;
        [DataMember]
        private bool m_partOfPrimaryKey;
        [DataMember]
        private bool m_required;
        [DataMember]
        private Table m_table;
        [DataMember]
        private Field m_displayField;



        /// <summary>
        /// Throws DuplicateAliasException when another Field in this table already answers to the
        /// alias. It needs Table set, because the lookup goes through it. A match counts only if it
        /// is a different instance with the same table name and a different field name, so
        /// re-applying a field's own alias never throws.
        /// </summary>
        private void VerifyDuplicatedAlias(string fieldAlias)
        {
            Field fieldWithSameAlias = Table.GetFieldByAlias(fieldAlias);

            if (fieldWithSameAlias != null && fieldWithSameAlias != this && (fieldWithSameAlias.Table.Name == this.Table.Name) && (fieldWithSameAlias.Name != this.Name))
                throw new DuplicateAliasException(
                        string.Format(Properties.Resources.TableCannotHaveFieldsWithSameAlias, fieldAlias, fieldWithSameAlias.Name), Table.Name, this.Name, fieldWithSameAlias.Name);

        }
        #endregion


        #region Constructors
        internal Field()
        {
        }

        internal Field(string name)
        {
            m_name = name;
            m_originalName = m_name;
        }

        internal Field(string name, string alias)
        {
            m_name = name;
            m_originalName = m_name;
            m_alias = alias;
        }

        /// <summary>
        /// DataContract deserialization does not run constructors or field initializers. Every
        /// member marked IgnoreDataMember would otherwise come back as its type default (null
        /// strings, 0 instead of -1). This restores the same values the initializers give.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // Older payloads may lack the key lists, so they are recreated empty to keep
            // ForeignKeys, References and PartOfForeignKey from dereferencing null.
            if (m_foreignKeyReferences == null)
                m_foreignKeyReferences = new List<ForeignKey>();

            if (m_foreignKeys == null)
                m_foreignKeys = new List<ForeignKey>();

            m_alias = string.Empty;
            m_description = string.Empty;
            m_unitId = -1;
            // OriginalName is not serialized. After loading it equals the serialized name, so a
            // later rename can be detected against it.
            m_originalName = m_name;
            m_displayFormat = string.Empty;
            m_hyperlink = false;
            m_listId = null;
            m_visible = true;
            m_listStyle = ListStyle.None;
            m_comparable = true;
        }
        #endregion

        #region Internal Members

        [IgnoreDataMember]
        [Browsable(false)]
        internal bool Comparable { get { return m_comparable; } set { m_comparable = value; } }

        internal List<ForeignKey> InternalForeignKeys
        {
            get
            {
                return m_foreignKeys;
            }
        }

        internal List<ForeignKey> InternalReferences
        {
            get
            {
                return m_foreignKeyReferences;
            }
        }

        internal List<UniqueKey> InternalUniqueKeys
        {
            get
            {
                return m_uniqueKeys;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [flexible data type].
        /// </summary>
        /// <value><c>true</c> if [flexible data type]; otherwise, <c>false</c>.</value>
        [IgnoreDataMember]
        [Browsable(false)]
        internal bool FlexibleDataType { get; set; }
        #endregion

        #region Overridden Methods

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Without a table only the bare name is returned. With one, the name is qualified, as
            // in [Orders].[Id].
            if (this.Table != null)
                return "[" + this.Table.Name + "].[" + this.Name + "]";
            else
                return this.Name;
        }

        /// <summary>
        /// Format letters are substituted in one pass (letters of the names put in are kept): T becomes the bracketed table name, t the bare
        /// table name, F the bracketed field name and f the bare field name. Example with table
        /// Orders and field Id: "T.F" gives "[Orders].[Id]". A non-blank format needs Table set.
        /// </summary>
        public string ToString(string format)
        {
            if (string.IsNullOrWhiteSpace(format))
                return ToString();
            else
                return System.Text.RegularExpressions.Regex.Replace(format, "[TtFf]", m =>
                    m.Value == "T" ? "[" + this.Table.Name + "]" :
                    m.Value == "t" ? this.Table.Name ?? "" :
                    m.Value == "F" ? "[" + this.Name + "]" : this.Name);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Determines whether the specified <see cref="Object"/> is equal to the current <see cref="Object"/>.
        /// </summary>
        /// <param name="obj">The <see cref="Object"/> to compare with the current <see cref="Object"/>.</param>
        /// <returns>
        /// <see langword="true"/> if the specified <see cref="Object"/> is equal to the current <see cref="Object"/>;
        /// otherwise, <see langword="false"/>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Equality is structural, using the strictest comparison (CompareType.Everything), so
            // two distinct instances with matching settings are equal.
            Field fieldToCompare = obj as Field;
            if (fieldToCompare == null)
                return false;

            return this.IsSimilar(fieldToCompare, CompareType.Everything, out string reason);
        }

        #endregion

        /// <summary>
        /// Null matches only null. Non-null strings compare case-insensitively under the invariant
        /// culture, so "ID" equals "id".
        /// </summary>
        private bool CompareStrings(string string1, string string2)
        {
            if ((string1 == null && string2 != null) ||
                (string1 != null && string2 == null))
                return false;

            if (string1 == null && string2 == null)
                return true;
            else
                return string1.Equals(string2, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Moves the field within its <see cref="Table"/> up 
        /// one position. Has no effect if the field has no parent 
        /// table or is the first in its table.
        /// </summary>
        public void MoveUp()
        {
            // Swaps order numbers with the field one position earlier. It assumes the table's
            // Fields list is indexed in Order sequence, so Fields[order - 1] is the neighbour. The
            // chained assignment gives the neighbour this field's old order before this field
            // takes order - 1. Example: orders 2 and 1 become 1 and 2.
            if (m_table == null || m_order == 0)
                return;

            int existingOrder = m_order;
            m_order = m_table.Fields[existingOrder - 1].Order = existingOrder;
            m_order = existingOrder - 1;     // move this field up one position.
        }

        /// <summary>
        /// Moves the field within its <see cref="Table"/> down 
        /// one position. Has no effect if the field has no parent 
        /// table or is the last in its table.
        /// </summary>
        public void MoveDown()
        {
            // Mirror of MoveUp. Fields[order + 1] is taken as the next field and the last position
            // is excluded, so the index stays in range.
            if (m_table == null || m_order >= m_table.Fields.Count - 1)
                return;

            int existingOrder = m_order;
            m_order = m_table.Fields[existingOrder + 1].Order = existingOrder;
            m_order = existingOrder + 1;     // move this field down one position.
        }

        /// <summary>
        /// Moves the field within its <see cref="Table"/> to the position
        /// indicated. Has no effect if the field has no parent 
        /// table.
        /// </summary>
        /// <param name="position">The position to which the field should be moved.</param>
        /// <remarks>This operation updates the <see cref="Order"/> property 
        /// of all the fields in the containing <see cref="Table"/>.
        /// </remarks>
        public void MoveTo(int position)
        {
            // Renumbers every field so this one lands at position and the rest keep their relative
            // sequence around it. The position is clamped to the valid range first. Example: four
            // fields A,B,C,D, moving D to 1 gives A=0, D=1, B=2, C=3. Enumerating a snapshot array
            // keeps the loop unaffected by any change to the list.
            if (m_table == null)
                return;

            if (position < 0)
                position = 0;
            if (position >= m_table.Fields.Count)
                position = m_table.Fields.Count - 1;
            int i = 0;

            foreach (Field field in m_table.Fields.ToArray())
            {
                // Skips the target slot so no other field receives the number reserved for this
                // one.
                if (i == position)
                    i++;
                if (field != this)
                {
                    field.Order = i;
                    i++;
                }
            }

            this.Order = position;
        }

        #region IMergable<Field> Members

        /// <summary>
        /// Determines whether this instance has the same database structure as the item provided, without taking into account any 
        /// of the extended properties.
        /// </summary>
        /// <param name="fieldToCompare">The field to compare against.</param>
        /// <param name="compareType">Type of the compare.</param>
        /// <param name="reason">The reason for the equality failure.</param>
        /// <returns>
        ///   <c>true</c> if this instance has the same database structure as the specified <see cref="Field"/>; otherwise, <c>false</c>.
        /// </returns>
        public bool IsSimilar(Field fieldToCompare, CompareType compareType, out string reason)
        {
            // Checks run in a fixed order and stop at the first difference, whose property is
            // named in reason. reason is null only when the fields match. View properties are
            // checked only for StructureAndView or Everything, key membership only for
            // StructureAndRelationships or Everything, and the core columns for every compare
            // type.
            if (fieldToCompare == null)
            {
                reason = "The field to compare to is null.";
                return false;
            }

            if (compareType == CompareType.StructureAndView || compareType == CompareType.Everything)
            {
                if (!CompareStrings(this.Alias, fieldToCompare.Alias))
                {
                    reason = "Field 'Alias' does not match.";
                    return false;
                }

                if (!CompareStrings(this.Description, fieldToCompare.Description))
                {
                    reason = "Field 'Description' does not match.";
                    return false;
                }

                if (this.Order != fieldToCompare.Order)
                {
                    reason = "Field 'Order' does not match.";
                    return false;
                }

                if (this.UnitId != fieldToCompare.UnitId)
                {
                    reason = "Field 'UnitId' does not match.";
                    return false;
                }

                if (this.Hyperlink != fieldToCompare.Hyperlink)
                {
                    reason = "Field 'Hyperlink' does not match.";
                    return false;
                }

                if (this.ListId != fieldToCompare.ListId)
                {
                    reason = "Field 'ListId' does not match.";
                    return false;
                }

                if (this.ListStyle != fieldToCompare.ListStyle)
                {
                    reason = "Field 'ListStyle' does not match.";
                    return false;
                }
            }

            if (compareType == CompareType.StructureAndRelationships || compareType == CompareType.Everything)
            {
                if (this.PartOfPrimaryKey != fieldToCompare.PartOfPrimaryKey)
                {
                    reason = "Field 'PartOfPrimaryKey' does not match.";
                    return false;
                }

                if (this.PartOfForeignKey != fieldToCompare.PartOfForeignKey)
                {
                    reason = "Field 'PartOfForeignKey' does not match.";
                    return false;
                }

                if (this.PartOfUniqueKey != fieldToCompare.PartOfUniqueKey)
                {
                    reason = "Field 'PartOfUniqueKey' does not match.";
                    return false;
                }

                if (this.Referenced != fieldToCompare.Referenced)
                {
                    reason = "Field 'Referenced' does not match.";
                    return false;
                }
            }

            if (!CompareStrings(this.Name, fieldToCompare.Name))
            {
                reason = "Field 'Name' does not match.";
                return false;
            }

            if (!this.DataType.Equals(fieldToCompare.DataType))
            {
                reason = "Field 'DataType' does not match.";
                return false;
            }

            // Exactly one of the two fields lacking a table is a mismatch. When both have one,
            // table names compare case-insensitively.
            if (this.Table == null ^ fieldToCompare.Table == null)
            {
                reason = "Field 'Table' does not match.";
                return false;
            }

            if (this.Table != null && !this.Table.Name.Equals(fieldToCompare.Table.Name, StringComparison.InvariantCultureIgnoreCase))
            {
                reason = "Field 'Table' does not match.";
                return false;
            }

            if (this.Identity != fieldToCompare.Identity)
            {
                reason = "Field 'Identity' does not match.";
                return false;
            }

            if (!CompareStrings(this.DefaultValue, fieldToCompare.DefaultValue))
            {
                reason = "Field 'DefaultValue' does not match.";
                return false;
            }

            if (this.Nullable != fieldToCompare.Nullable)
            {
                reason = "Field 'Nullable' does not match.";
                return false;
            }

            if (compareType == CompareType.Everything)
            {
                if (this.Required != fieldToCompare.Required)
                {
                    reason = "Field 'Required' does not match.";
                    return false;
                }

                if (this.Exposed != fieldToCompare.Exposed)
                {
                    reason = "Field 'Exposed' does not match.";
                    return false;
                }

                // This field's hints must all appear in the other field's hints. Extra hints on
                // the other field do not cause a mismatch.
                foreach (string hint in this.MappingHints)
                {
                    if (!fieldToCompare.MappingHints.Contains(hint))
                    {
                        reason = "The table to compare to is missing the mapping hint '" + hint + "'.";
                        return false;
                    }
                }
            }

            reason = null;
            return true;
        }

        #endregion

        #region IMergable<Field> Members


        /// <summary>
        /// Copies the structural and template settings of item onto this field. It returns Changes
        /// if any reported property differed. item must not be null, and setters may throw, for
        /// example Required when this field's table is not required.
        /// </summary>
        public MergeResult Merge(Field item)
        {
            MergeResult retVal = MergeResult.NoChanges;
            if (!this.Name.Equals(item.Name))
            {
                // Renaming through the property appends the previous name to the mapping hints, so
                // data imported under the old column name still maps here.
                this.Name = item.Name;
                retVal = MergeResult.Changes;
            }

            if (this.Required != item.Required)
            {
                this.Required = item.Required;
                retVal = MergeResult.Changes;
            }

            if (this.Exposed != item.Exposed)
            {
                this.Exposed = item.Exposed;
                retVal = MergeResult.Changes;
            }

            // DataType is merged before Identity and DefaultValue, which are checked against the new
            // type; the type change wipes the default. Reversing the order could reject a valid
            // identity or default, or lose the default.
            if (this.DataType != item.DataType)
                this.DataType = item.DataType;

            if (this.Identity != item.Identity)
            {
                this.Identity = item.Identity;
                retVal = MergeResult.Changes;
            }

            if (this.Nullable != item.Nullable)
            {
                // A field that is already non-nullable and part of the primary key keeps that
                // state. The Nullable setter would throw if asked to become nullable, and the
                // skipped step is not reported as a change.
                if (this.Nullable || !this.PartOfPrimaryKey)
                {
                    this.Nullable = item.Nullable;
                    retVal = MergeResult.Changes;
                }
            }

            // Size only grows during a merge and a size of 0 is left alone. Example: 50 merged
            // with 100 becomes 100, 100 merged with 50 stays 100, and 0 merged with 100 stays 0.
            // Type and size adjustments do not set the Changes result.
            if ((this.Size != 0) && (this.Size < item.Size))
                this.Size = item.Size;

            if (!this.DefaultValue.Equals(item.DefaultValue))
            {
                this.DefaultValue = item.DefaultValue;
                retVal = MergeResult.Changes;
            }

            // Merged after Nullable because setting PartOfPrimaryKey forces Nullable to false.
            // Done earlier, it could make the Nullable step throw or be skipped.
            if (this.PartOfPrimaryKey != item.PartOfPrimaryKey)
            {
                this.PartOfPrimaryKey = item.PartOfPrimaryKey;
                retVal = MergeResult.Changes;
            }

            if (this.ListId != item.ListId)
            {
                this.ListId = item.ListId;
                retVal = MergeResult.Changes;
            }

            if (this.ListStyle != item.ListStyle)
            {
                this.ListStyle = item.ListStyle;
                retVal = MergeResult.Changes;
            }

            // Hints are only added, never removed, so a merge widens the set of import names this
            // field accepts.
            foreach (string hint in item.MappingHints)
            {
                if (!this.m_mappingHints.Contains(hint))
                {
                    this.m_mappingHints.Add(hint);
                    retVal = MergeResult.Changes;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Checks only that item has this field's name and DataType, as Template.ContainsSubset
        /// does for the fields of its tables.
        /// </summary>
        public bool ContainsSubset(Field item)
        {
            return this.Name.Equals(item.Name) && this.DataType == item.DataType;
        }

        #endregion

        /// <summary>
        /// Verifies that the value provided is valid for this field.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns><see langword="true"/> if the value is valid for this field; otherwise, <see langword="false"/>.</returns>
        public bool IsValidDefault(string value)
        {
            // Checks a value against this field's own type. Boolean accepts only "0" or "1".
            // Integer is parsed as a double here, so "1.5" passes. Types not listed accept
            // anything. value must not be null.
            switch (m_dataType)
            {
                case DataType.Boolean:
                    return value.Equals("0") || value.Equals("1");
                case DataType.DateTime:
                    DateTime dateTemp;
                    return DateTime.TryParse(value, out dateTemp);
                case DataType.Double:
                    double paramDouble;
                    return double.TryParse(value, out paramDouble);
                case DataType.Integer:
                    double paramInt;
                    return double.TryParse(value, out paramInt);
                default:
                    return true;
            }
        }

        /// <summary>
        /// Verifies that the value provided is valid for the given data type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="errorMessage">If the value is invalid, this is the reason why.</param>
        /// <returns><see langword="true"/> if the type and value are valid; otherwise, <see langword="false"/>.</returns>
        public static bool IsValidDefaultValue(DataType type, string defaultValue, out string errorMessage)
        {
            // An empty or whitespace default is valid for every type. Date and time types accept
            // any text, because no parsing is done for them.
            errorMessage = string.Empty;

            if (string.IsNullOrWhiteSpace(defaultValue))
                return true;

            if (type.IsDateAndOrTime())
                return true;

            if (type.IsInteger())
            {
                int iVal = 0;
                // Integer defaults are parsed with int.TryParse under the current culture, so a
                // value outside the Int32 range, such as "3000000000", is rejected.
                if (!int.TryParse(defaultValue, out iVal))
                {
                    errorMessage = string.Format("{0} is not a valid {1}", defaultValue, type.ToString());
                    return false;
                }
            }
            else if (type.IsDecimal())
            {
                double dVal;
                // Decimal defaults are parsed with the invariant culture, so "1.5" is accepted and
                // "1,5" is rejected whatever the machine's culture.
                if (!double.TryParse(defaultValue, NumberStyles.Float, CultureInfo.InvariantCulture, out dVal))
                {
                    errorMessage = string.Format("{0} is not a valid {1}", defaultValue, type.ToString());
                    return false;
                }
            }
            else if (type == DataType.Boolean)
            {
                bool bVal;
                int iVal;
                // Boolean defaults accept "true" or "false" (any case) or any integer text such as
                // "0", "1" or "7".
                if (bool.TryParse(defaultValue, out bVal) == false &&
                    int.TryParse(defaultValue, out iVal) == false)
                {
                    errorMessage = string.Format("{0} is not a valid {1}", defaultValue, type.ToString());
                    return false;
                }
            }
            else if (type == DataType.Geography || type == DataType.Geometry || type == DataType.Image)
            {
                // Geography, Geometry and Image never accept a non-blank default. Other types not
                // matched above accept any text.
                errorMessage = string.Format("{0} doesn't accept default values", defaultValue, type.ToString());
                return false;
            }

            return true;
        }

        #region IQueryField

        /// <summary>
        /// As a query field, a plain Field has no support fields, condition, function or value, and
        /// it resolves to itself as the base field.
        /// </summary>
        [IgnoreDataMember]
        [Browsable(false)]
        public IQueryField[] SupportFields => null;

        [IgnoreDataMember]
        [Browsable(false)]
        public Condition Condition => null;

        [IgnoreDataMember]
        [Browsable(false)]
        public FunctionType Type => FunctionType.None;

        [IgnoreDataMember]
        [Browsable(false)]
        public object Value => null;

        [IgnoreDataMember]
        [Browsable(false)]
        public Field BaseField => this;

        [IgnoreDataMember]
        [Browsable(false)]
        public bool ForceAlias => false;
        #endregion
    }

    /// <summary>
    /// An exception that describes two fields in a <see cref="Table"/> having the same alias.
    /// </summary>
    public class DuplicateAliasException : Exception
    {
        /// <summary>
        /// Gets the name of the table containing the duplicate fields.
        /// </summary>
        /// <value>The name of the table.</value>
        public string TableName { get; private set; }

        /// <summary>
        /// Gets the first field with the duplicated alias.
        /// </summary>
        /// <value>The name of the field.</value>
        public string DuplicateFieldName1 { get; private set; }

        /// <summary>
        /// Gets the second field with the duplicated alias.
        /// </summary>
        /// <value>The name of the field.</value>
        public string DuplicateFieldName2 { get; private set; }

        /// <summary>
        /// field1WithDuplicateAlias is the field being changed and field2WithDuplicatedAlias is the
        /// one already holding the alias.
        /// </summary>
        public DuplicateAliasException(string message, string tableName, string field1WithDuplicateAlias, string field2WithDuplicatedAlias)
            : base(message)
        {
            this.TableName = tableName;
            this.DuplicateFieldName1 = field1WithDuplicateAlias;
            this.DuplicateFieldName2 = field2WithDuplicatedAlias;
        }
    }
}
