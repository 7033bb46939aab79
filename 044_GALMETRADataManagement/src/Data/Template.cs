/*
 * Holds a database template: tables, views, the categories that group the tables, a version number
 * and a list of legacy table names. The string-based AddNewTable overloads all validate through
 * one overload and leave creation to Category.AddNewTable, while AcquireTable registers an
 * existing Table object. Initialize runs from the constructor, after deserialization and after
 * Clear, and guarantees an uncategorized category that receives every table without one. Templates
 * are compared with IsSimilar, combined with Merge and ApplyTemplateProperties, copied with Clone,
 * and round-tripped as XML through DataContractSerializer, with SerializeTemplate raising the
 * version on every call.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.IO;
using System.Xml;
using System.Collections.ObjectModel;
using System.Linq;
using GALMETRA.DataManagement.Data.Properties;
using GALMETRA.DataManagement.Internal;
using GALMETRA.DataManagement.Data.Upgrading;

namespace GALMETRA.DataManagement.Data
{
	/// <summary> 
	/// Contains a template for the data in a database
	/// </summary>
	/// <creation date="Aug 27, 2010" />
	[Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/SWS.DataAccess")]
    public class Template : ITemplate, IMergable<ITemplate>
    {
		#region Private Fields
		/// <summary>
		/// Raised by one on every SerializeTemplate call before writing, so the XML carries the new
		/// value; Clear resets it to zero.
		/// </summary>
		[DataMember]
        private int m_version;
		[DataMember]
        private List<Table> m_tables = new List<Table>();
		/// <summary>
		/// When this template is the item passed to ApplyTemplateProperties, tables in the
		/// receiving template with these names are set not exposed.
		/// </summary>
		[DataMember]
        private List<string> m_legacyTableNames = new List<string>();
		/// <summary>
		/// Categories are not serialized. Initialize rebuilds them from each table's Category
		/// after loading.
		/// </summary>
		[IgnoreDataMember]
		private List<Category> m_categories = new List<Category>();
		/// <summary>
		/// Found or created by Initialize. It receives tables with no category and the tables of a
		/// removed category, RemoveCategory refuses to remove it, and the single-argument
		/// AddNewTable and AcquireTable overloads use it.
		/// </summary>
		[IgnoreDataMember]
        private Category m_uncategorizedCategory;
		/// <summary>
		/// Stays DateTime.MinValue until the internal LoadTime setter assigns it.
		/// </summary>
		[IgnoreDataMember]
        private DateTime m_loadTime = DateTime.MinValue;
		/// <summary>
		/// Kept apart from m_tables and the categories: GetTableOrViewByName falls back to these,
		/// the other lookups ignore them, and Clone does not copy them.
		/// </summary>
		[DataMember]
        private List<View> m_views = new List<View>();
		#endregion Private Fields


		#region Default Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Template"/> class.
        /// </summary>
		/// <creation date="Aug 27, 2010" />
        public Template()
        {
            // A new template therefore already holds its uncategorized category before any table
            // is added.
            Initialize();
        }

        /// <summary>
        /// DataContractSerializer does not run constructors or field initializers, so any list
        /// missing from the XML comes back null and is recreated here before Initialize uses it.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            if (m_categories == null)
            {
                m_categories = new List<Category>();
            }

            if (m_tables == null)
            {
                m_tables = new List<Table>();
            }

            if (m_legacyTableNames == null)
            {
                m_legacyTableNames = new List<string>();
            }

            Initialize();
        }

        #region Initialize

        /// <summary>
        /// Makes sure the uncategorized category exists and is marked default, then puts every
        /// table without a category into it and registers any category a table points to. Iterating
        /// over a copy lets AcquireTable change the table list safely.
        /// </summary>
        private void Initialize()
        {
            // Looked up by name, ignoring case; if none exists it is created, and because
            // m_categories starts empty on every call path shown, it gets Order 0.
            m_uncategorizedCategory = GetCategoryByName(GALMETRA.DataManagement.Data.Properties.Resources.UncategorizedCategory);
            if (m_uncategorizedCategory == null)
            {
                m_uncategorizedCategory = this.AddNewCategory(GALMETRA.DataManagement.Data.Properties.Resources.UncategorizedCategory, "Contains tables that have not been assigned a category.");
                // DefaultCategory returns the first category flagged default, so this one is
                // returned unless another earlier one is flagged too.
                m_uncategorizedCategory.IsDefault = true;
            }

            foreach (Table table in m_tables.ToArray())
            {
                if (table.Category == null)
                {
                    // Tables with a category of their own register it instead; the Contains check
                    // keeps a category shared by several tables from being added more than once.
                    m_uncategorizedCategory.AcquireTable(table);
                }
                else if( !m_categories.Contains(table.Category) )
                {
                    m_categories.Add(table.Category);
                }
            }
        }

        #endregion Initialize

        #endregion Default Constructor

        #region Public Properties

        [IgnoreDataMember]
        public DateTime LoadTime
        {
            get { return m_loadTime; }
            internal set { m_loadTime = value; }
        }
        [IgnoreDataMember]
        public List<string> LegacyTableNames
        {
            // Returns the live list, so callers add or remove legacy names directly.
            get { return m_legacyTableNames; }
        }


		public ReadOnlyCollection<Table> Tables
        {
            get { return m_tables.AsReadOnly(); }
        }
		public ReadOnlyCollection<View> Views
        {
            get { return m_views.AsReadOnly(); }
        }

		[IgnoreDataMember]
		public ReadOnlyCollection<Category> Categories
        {
            // Builds a new list sorted by Order on every call; reordering the result does not
            // affect the template, though the Category objects are shared.
            get { return m_categories.Select( c => c ).OrderBy( c => c.Order ).ToList().AsReadOnly(); }
        }

		[IgnoreDataMember]
		public Category DefaultCategory
        {
            get
            {
                var def = (from c in m_categories where c.IsDefault == true select c);

                // Falls back to the uncategorized category when no category is flagged default.
                if (def != null && def.Count() > 0)
                {
                    return def.First();
                }
                else
                {
                    return m_uncategorizedCategory;
                }
            }
        }

        /// <summary>
        /// Gives assembly code the mutable list that Tables only wraps read-only.
        /// </summary>
        internal List<Table> InternalTables { get { return m_tables; } }

        [IgnoreDataMember]
        public int Version
        {
            get { return m_version; }
            set { m_version = value; }
        }
        #endregion Public Properties


		#region Public Methods
		#region Category Methods

		/// <summary>
		/// Names are unique ignoring case. The new category gets Order equal to the current count,
		/// so it sorts last: with categories ordered 0, 1 and 2 the new one gets 3.
		/// </summary>
		public Category AddNewCategory(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentNullException("Cannot add a category with an empty name.");
            }
            if (GetCategoryByName(name) != null)
            {
                throw new ArgumentException(string.Format("A category with the name '{0}' already exists.", name));
            }

            Category newCategory = new Category(name);
            newCategory.Order = m_categories.Count;
            newCategory.Template = this;
            m_categories.Add(newCategory);

            return newCategory;
        }

        public Category AddNewCategory(string name, string description)
        {
            var newCategory = AddNewCategory(name);
            newCategory.Description = description;

            return newCategory;
        }

        public Category AddNewCategory(string name, string description, int id)
        {
            var newCategory = this.AddNewCategory(name, description);
            newCategory.Id = id;

            return newCategory;
        }

        /// <summary>
        /// Copies name, description, id and visibility from another category but none of its
        /// tables; a name already present still throws.
        /// </summary>
        public Category AddNewCategory(Category category)
        {
            var newCategory = this.AddNewCategory(category.Name, category.Description, category.Id);
            newCategory.Visible = category.Visible;
            newCategory.Description = category.Description;

            return newCategory;
        }

		public void RemoveCategory(Category category)
        {
            if (category == null)
            {
                throw new ArgumentNullException("Cannot remove a category that is null.");
            }

            // Matching is by name, so a Category object from another template with the same name
            // removes this template's category.
            Category categoryToRemove = GetCategoryByName(category.Name);

            if (categoryToRemove == null)
            {
                throw new ArgumentNullException("Cannot remove a category that does not belong to the current template.");
            }

            if (categoryToRemove == m_uncategorizedCategory)
            {
                throw new ArgumentException("Cannot remove the default category. It is required.");
            }

            // Move all tables in this category to the uncategorized category
            foreach (Table table in categoryToRemove.Tables)
            {
                m_uncategorizedCategory.AcquireTable(table);
            }


            m_categories.Remove(categoryToRemove); 

            // Order -1 and a null Template mark the removed object as detached from this template.
            categoryToRemove.Template = null;
            categoryToRemove.Order = -1;

            // Reset the order of the remaining categories
            int order = 0;
            // Categories is already sorted by Order, so renumbering keeps the relative order and
            // closes the gap: orders 0, 1, 2, 3 with 1 removed become 0, 1, 2.
            foreach (Category datacategory in Categories.ToArray())
            {
                datacategory.Order = order;
                order++;
            }
        }

        public Table GetTableOrViewByName(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                return null;
            }

            // Brackets are stripped so a quoted name such as [Orders] matches Orders; the match
            // itself ignores case.
            string tableName = name.Replace("[", "");
            tableName = tableName.Replace("]", "");

            var tables = (from table in (Tables.Cast<Table>()) where table != null && table.Name != null && table.Name.Equals(tableName, StringComparison.OrdinalIgnoreCase) == true select table);

            var table1 = tables.FirstOrDefault();

            if (table1 == null)
            {
                // Views are searched only when no table matches, so a table hides a view with the
                // same name.
                var views = (from table in (m_views.Cast<Table>()) where table != null && table.Name != null && table.Name.Equals(tableName, StringComparison.OrdinalIgnoreCase) == true select table);

                table1 = views.FirstOrDefault();
            }

            return table1;
        }

        public Table GetTableByName(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                return null;
            }

            // Same bracket stripping and case-insensitive match as GetTableOrViewByName, but views
            // are never searched; blank names give null.
            string tableName = name.Replace("[", "");
            tableName = tableName.Replace("]", "");

            var tables = (from table in (Tables.Cast<Table>()) where table != null && table.Name != null && table.Name.Equals(tableName, StringComparison.OrdinalIgnoreCase) == true select table);

            return tables.FirstOrDefault();
	
        }

        public List<Table> GetAllVisibleTables()
        {
            List<Table> tables = new List<Table>();

            foreach (Table table in m_tables)
            {
                if (table.Visible)
                {
                    tables.Add(table);
                }
            }
            return tables;
        }

		public Table GetTableByAlias(string alias)
		{
			// Unlike the name lookups, the alias keeps any brackets, and a null alias matches
			// nothing.
			var tables = (from table in (Tables.Cast<Table>()) where table != null && table.Alias != null && table.Alias.Equals(alias, StringComparison.OrdinalIgnoreCase) == true select table);

			return tables.FirstOrDefault();
		}

		public bool ContainsCategory(string categoryName)
        {
            foreach (Category category in m_categories)
            {
                if (category.Name.Equals(categoryName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

		public bool ContainsTable(string tableName)
        {
            foreach (Table table in m_tables)
            {
                // Matches OriginalName rather than Name, so for the same string its answer can
                // differ from GetTableByName's.
                if (table.OriginalName.Equals(tableName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

		public Category GetCategoryByName(string name)
        {
            // Searches the Order-sorted copy, so with duplicate names the lowest-ordered category
            // wins.
            var categories = (from category in Categories.Cast<Category>() where category.Name != null && category.Name.Equals(name, StringComparison.OrdinalIgnoreCase) == true select category);

            return categories.FirstOrDefault();


		}

		/// <summary>
		/// Lists every table so that a referenced table comes before the tables that reference it,
		/// except inside a cycle. Example: Lines references Orders and Orders references Customers;
		/// whatever their list order, the result is Customers, Orders, Lines.
		/// </summary>
		public List<Table> TablesOrderedByReferences()
        {
            List<Table> returnList = new List<Table>();

            // Copy the tables first so that changes to them do not break the enumeration.
            List<Table> copy = new List<Table>();
            foreach (Table table in this.Tables)
            {
                copy.Add(table);
            }

            foreach (Table table in copy)
            {
                AddTableToList(table, ref returnList);
            }

            return returnList;
        }

		public void AcquireTable(Table table)
        {
            // Uses the uncategorized category.
            AcquireTable(table, m_uncategorizedCategory);
        }

        /// <summary>
        /// Takes an existing Table object: the name must be unused and the category registered,
        /// then the object goes into m_tables and is handed to the category.
        /// </summary>
        public void AcquireTable(Table table, Category category)
        {
            if (table == null)
            {
                throw new ArgumentNullException("table", "Cannot add a null table to the template.");
            }
            if (category == null || GetCategoryByName(category.Name) == null)
            {
                throw new ArgumentNullException("category", "Cannot add a table to a null category or category that does not exist in the template.");
            }

            if (GetTableByName(table.Name) != null)
            {
                throw new ArgumentException("table", string.Format("A table by the name '{0}' already exists in the template.", table.Name));
            }

            m_tables.Add(table);
            category.AcquireTable(table);
        }

        /// <summary>
        /// Builds a new table in this template from another table's definition: category found here
        /// by name (uncategorized if absent), then name, alias, description, flags and fields. The
        /// primary key is rebuilt from the new field objects so it points into the new table.
        /// table.Category must be non-null because its Name is read; foreign and unique keys are
        /// not copied.
        /// </summary>
        public Table AddNewTable(Table table)
        {
            var category = GetCategoryByName(table.Category.Name);

            if (category == null)
            {
                category = m_uncategorizedCategory;
            }

            Table newTable = AddNewTable(table.Name, table.Alias, table.Description, category);

            newTable.Required = table.Required;
            newTable.Exposed = table.Exposed;

            List<Field> newPrimaryKeys = new List<Field>();
            foreach (Field field in table.Fields)
            {
                Field newField = newTable.AddNewField(field);
                if (field.PartOfPrimaryKey)
                {
                    newPrimaryKeys.Add(newField);
                }
            }

            newTable.SetPrimaryKey(newPrimaryKeys.ToArray());

            return newTable;
        }

        /// <summary>
        /// Views take the name as alias too, and skip the blank-name, duplicate and category checks
        /// used for tables.
        /// </summary>
        public View AddNewView(string name)
        {
            View newView = new View();
            newView.Name = name;
            newView.Alias = name;
            m_views.Add(newView);

            return newView;
        }

		public Table AddNewTable(string name)
        {
            return AddNewTable(name, m_uncategorizedCategory);
        }

        public Table AddNewTable(string name, string alias)
        {
            return AddNewTable(name, alias, m_uncategorizedCategory);
        }

        public Table AddNewTable(string name, string alias, string description)
        {
            return AddNewTable(name, alias, description, m_uncategorizedCategory);
        }

		/// <summary>
		/// Every string-based AddNewTable overload ends here: the name must be non-blank, the
		/// category registered by name, and the name unused by any table ignoring case.
		/// </summary>
		public Table AddNewTable(string name, Category category)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentNullException("table", "Cannot add a table with a null or empty name.");
            }
            if (category == null || GetCategoryByName(category.Name) == null)
            {
                throw new ArgumentNullException("category", "Cannot add a table to a null category or category that does not exist in the template.");
            }

            if (GetTableByName(name) != null)
            {
                throw new ArgumentException("table", string.Format("A table by the name '{0}' already exists in the template.", name));
            }

            return category.AddNewTable(name);
        }

		public Table AddNewTable(string name, string alias, Category category)
        {
            var newTable = AddNewTable(name, category);
            newTable.Alias = alias;
            return newTable;
        }

        public Table AddNewTable(string name, string alias, string description, Category category)
        {
            var newTable = AddNewTable(name, alias, category);
            newTable.Description = description;
            return newTable;
        }
		
		public void RemoveTable(Table table)
        {
            // A null table or one without a category is ignored without error; removal goes
            // through the table's category.
            if (table == null || table.Category == null)
            {
                return;
            }

            table.Category.RemoveTable(table); 
        }

		public void MoveTableToCategory(Table table, Category category)
        {
            if (table == null)
            {
                throw new ArgumentNullException("table", "Cannot add a null table to the template.");
            }
            if (category == null || GetCategoryByName(category.Name) == null)
            {
                throw new ArgumentNullException("category", "Cannot move a table to a null category or category that does not exist in the template.");
            }

            // The table is checked by name only; the passed object itself is what the category
            // acquires.
            if (GetTableByName(table.Name) == null)
            {
                throw new ArgumentException("table", "Cannot move a table that does not exist in this template.");
            }

            category.AcquireTable(table);
        }

		#endregion Category Methods	

		#region Comparison
		public bool IsSimilar(ITemplate templateToCompare, CompareType type)
        {
            string reason;
            return IsSimilar(templateToCompare, type, out reason);
        }

		/// <summary>
		/// Compares table count, then each table by name through Table.IsSimilar. For Structure and
		/// StructureAndRelationships it stops there; otherwise each of this template's categories
		/// must exist in the other by name and match through Category.IsSimilar. reason is null on
		/// success and describes the first mismatch otherwise.
		/// </summary>
		public bool IsSimilar(ITemplate templateToCompare, CompareType type, out string reason)
        {
            if (templateToCompare == null)
            {
                reason = "The template to compare to is null.";
                return false;
            }

            if (this.Tables.Count != templateToCompare.Tables.Count)
            {
                reason = "The number of tables are not equal.";
                return false;
            }

            foreach (Table table in m_tables)
            {
                Table tableToCompareTo = templateToCompare.GetTableByName(table.Name);
                if (tableToCompareTo == null)
                {
                    reason = "The comparison template does not contain a table named [" + table.Name + "].";
                    return false;                    
                }
                // Table.IsSimilar writes its own reason into the out variable, which is then
                // prefixed with the table name.
                if (table.IsSimilar(tableToCompareTo, type, out reason) == false)
                {
                    reason = "The [" + table.Name + "] tables do not match: " + reason;
                    return false;
                }
            }

            if (type == CompareType.Structure || type == CompareType.StructureAndRelationships)
            {
                reason = null;
                return true;
            }

            foreach (Category category in Categories)
            {
                Category categoryToCompareTo = templateToCompare.GetCategoryByName(category.Name);
                if (categoryToCompareTo == null)
                {
                    reason = "The comparison template does not contain a category named [" + category.Name + "].";
                    return false;
                }
                if (category.IsSimilar(categoryToCompareTo, out reason) == false)
                {
                    reason = "The [" + category.Name + "] categories do not match: " + reason;
                    return false;
                }
            }

            reason = null;
            return true;
        }

		#endregion Comparison	
		
		#region Serialization

		/// <summary>
		/// PreserveObjectReferences writes shared objects, such as a Category used by many tables
		/// or a Table named by foreign keys, once with an id instead of repeating them. Extension
		/// data is kept and the object count is unlimited.
		/// </summary>
		public string SerializeTemplate()
        {
            DataContractSerializerSettings settings = new DataContractSerializerSettings();
            settings.IgnoreExtensionDataObject = false;
            settings.PreserveObjectReferences = true;
            settings.MaxItemsInObjectGraph = int.MaxValue;

            DataContractSerializer dataContractSerializer = new DataContractSerializer(GetType(),
                 settings);

            // The version rises before writing, so a template at version 4 writes 5, and
            // serializing twice writes two different versions.
            m_version++;

            XmlWriterSettings clientSettings = new XmlWriterSettings();
            clientSettings.Indent = true;
            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(stream, clientSettings))
                {
                    dataContractSerializer.WriteObject(writer, this);
                }

                // The inner using has already disposed the writer, which flushes it, so the stream
                // holds the whole document when read.
                return System.Text.Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        #endregion Serialization

		#region Merging and Upgrading
		public MergeResult Merge(ITemplate item)
        {
            return Merge(item, false);
        }

		/// <summary>
		/// Adds missing categories by name, then walks the other template's tables in reference
		/// order so referenced tables exist before the ones that point at them. Missing tables are
		/// created from the definition, and every matched or new table then merges its own
		/// contents. Returns Changes if anything was added or any table merge reported changes;
		/// with mergeRequirementsOnly, tables not marked Required are skipped.
		/// </summary>
		public MergeResult Merge(ITemplate item, bool mergeRequirementsOnly)
		{
			// by default, there are no updates
			MergeResult result = MergeResult.NoChanges;

			Table newTable;

			foreach (var newCategory in item.Categories)
			{
				var existingCategory = GetCategoryByName( newCategory.Name );

				if(existingCategory == null)
				{
					// Only the name is taken; the incoming category's description, id and
					// visibility are not.
					this.AddNewCategory(newCategory.Name);
					result = MergeResult.Changes;
				}
			}

			foreach (var newTableDef in item.TablesOrderedByReferences())
			{
				if (mergeRequirementsOnly && newTableDef.Required == false)
				{
					continue;
				}

				newTable = GetTableByName(newTableDef.Name);
				if (newTable == null)
				{
					newTable = AddNewTable(newTableDef);
					result = MergeResult.Changes;
				}

				try
				{
					if (newTable.Merge(newTableDef, mergeRequirementsOnly) == MergeResult.Changes)
					{
						result = MergeResult.Changes;
					}
				}
				catch (Exception ex)
				{
					// The exception is logged with the table name and rethrown, so tables merged
					// before it stay merged.
					Logger.LogException(ex, "Exception while merging table '" + newTableDef.Name + "'.");
					throw;
				}
			}

			return result;
		}
		/// <summary>
		/// Copies flags from another template onto tables matched by name, without adding anything.
		/// Legacy names and the _legacy suffix first turn Exposed off; the last pass then copies
		/// Required and Exposed from the other template, so a legacy table that also appears there
		/// takes that template's Exposed value.
		/// </summary>
		public void ApplyTemplateProperties(ITemplate item)
		{
			Table tableToLink = null;

			foreach (var tableName in item.LegacyTableNames)
			{
				tableToLink = GetTableByName(tableName);

				if (tableToLink != null)
				{
					Logger.LogVerbose(string.Format("Table {0} was set to not exposed because it exists in the legacy table list.", tableName));
					tableToLink.Exposed = false;
				}
			}

			foreach (Table existingTable in m_tables)
			{
				// Example: Orders_LEGACY matches because the suffix test ignores case.
				if (existingTable.Name.EndsWith("_legacy", StringComparison.InvariantCultureIgnoreCase))
				{
					existingTable.Exposed = false;
				}
			}

			foreach (var table in item.TablesOrderedByReferences())
			{
				tableToLink = GetTableByName(table.Name);

				if (tableToLink != null)
				{
					tableToLink.Required = table.Required;
					tableToLink.Exposed = table.Exposed;

					Field fieldToLink = null;
					foreach (Field field in table.Fields)
					{
						fieldToLink = tableToLink.GetFieldByName(field.Name);
						if (fieldToLink != null)
						{
							fieldToLink.Required = field.Required;
							fieldToLink.Exposed = field.Exposed;
						}
					}

					foreach (var existingForeignKey in tableToLink.ForeignKeys)
					{
						// Every existing key is first cleared, and becomes required again only if
						// an equal key, by ForeignKey.Equals name comparison, in the other table
						// is required.
						existingForeignKey.IsRequired = false;
						foreach (var newForeignKey in table.ForeignKeys)
						{
							if (existingForeignKey.Equals(newForeignKey))
							{
								existingForeignKey.IsRequired = newForeignKey.IsRequired;
								break;
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// True when every table and field of item exists here by name with the same DataType.
		/// Extra tables or fields here do not matter, and keys are not compared.
		/// </summary>
		public bool ContainsSubset(ITemplate item)
		{
			foreach (Table newTableDef in item.Tables)
			{
				Table existingTable = GetTableByName(newTableDef.Name);
				if (existingTable == null)
				{
					return false;
				}

				foreach (Field field in newTableDef.Fields)
				{
					Field existingField = existingTable.GetFieldByName(field.Name);
					if (existingField == null)
					{
						return false;
					}

					if (existingField.DataType != field.DataType)
					{
						return false;
					}
				}
			}

			return true;
		}
        #region GetUpgrade

        /// <summary>
        /// Gets the upgrade from this verion to the passed in template.
        /// </summary>
        /// <param name="template">The template to upgrade to.</param>
        /// <returns>An upgrade object with all the necessary upgrades found.</returns>
        public TemplateUpgrade GetUpgrade(ITemplate template)
        {
            return GetUpgrade(template, false);
        }
        
        /// <summary>
        /// Gets the upgrade.
        /// </summary>
        /// <param name="template">The template.</param>
        /// <param name="onlyUpgradeRequirements">if set to <c>true</c> [only upgrade requirements].</param>
        /// <returns></returns>
        public TemplateUpgrade GetUpgrade(ITemplate template, bool onlyUpgradeRequirements)
        {
            // All of the comparison work is done by TemplateUpgrade.BuildUpgrade, with this
            // template as the source and the argument as the target.
            return TemplateUpgrade.BuildUpgrade(this, template, onlyUpgradeRequirements);
        }
		#endregion GetUpgrade
		#endregion Merging	

		#region Test Harness
		/// <summary>
		/// Empties tables, categories and views and resets the version, then Initialize recreates
		/// the uncategorized category; legacy table names are kept.
		/// </summary>
		public void Clear()
        {
            m_version = 0;
            m_tables.Clear();
            m_categories.Clear();
            m_views.Clear();

            Initialize();
        }

        #endregion Test Harness
        #region Miscellaneous
        /// <summary>
        /// Accepts Field or Table.Field, with optional brackets around each part. Id returns the Id
        /// field of the first table in list order that has one, while [Orders].[Id] looks only in
        /// Orders. Three or more parts return null.
        /// </summary>
        public Field GetFieldFromSafeName(string safeName)
        {
            var subNames = safeName.Split('.');

            if (subNames.Count() == 1)
            {
                var fieldName = subNames[0].Replace("[", "").Replace("]","");

                foreach (Table tbl in m_tables)
                {
                    var field = tbl.GetFieldByName(fieldName);

                    if (field != null)
                    {
                        return field;
                    }
                }
            }
            else if (subNames.Count() == 2)
            {
                var tableName = subNames[0].Replace("[", "").Replace("]", "");
                var fieldName = subNames[1].Replace("[", "").Replace("]", "");
                var tbl = GetTableByName(tableName);

                if (tbl != null)
                {
                    return tbl.GetFieldByName(fieldName);
                }
            }

            return null;
        }
        #endregion Miscellaneous
        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Depth-first: referenced tables are added before the referencing one. The Contains check
        /// at the top guards against duplicates, and self-references are skipped. A table already
        /// being visited is skipped, so a cycle between different tables ends.
        /// </summary>
        private void AddTableToList(Table table, ref List<Table> tableList)
        {
            AddTableToList(table, ref tableList, new HashSet<Table>());
        }

        private void AddTableToList(Table table, ref List<Table> tableList, HashSet<Table> visiting)
        {
			// The visiting set is shared through one recursion but is new for each top-level
			// table; tables finished by an earlier call are caught by the tableList check instead.
			if(tableList.Contains(table) || !visiting.Add(table))
			{
				return;
			}

            foreach (ForeignKey foreignKey in table.ForeignKeys)
            {
                if (foreignKey.ReferencedTable != table )
                {
                    AddTableToList(foreignKey.ReferencedTable, ref tableList, visiting);
                }
            }
            tableList.Add(table);
        }
		#endregion Private Methods

		#region Overrides

		/// <summary>
		/// Equality is IsSimilar with CompareType.Everything, so two different objects with
		/// matching tables and categories are equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			Template template = obj as Template;
			if (template == null)
			{
				return false;
			}
			
			return this.IsSimilar(template, CompareType.Everything);
		}

		public override int GetHashCode()
		{			
			return base.GetHashCode();
		}

		#region Statics

		public static ITemplate DeserializeTemplate(string serializedString)
		{
			// The string is encoded as UTF-8 and read as a Template; the OnDeserialized callback
			// rebuilds the categories before the object is returned.
			using (MemoryStream memoryStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(serializedString.ToArray())))
			{
				DataContractSerializer dataContractSerializer = new DataContractSerializer(typeof(Template));
				return (Template)dataContractSerializer.ReadObject(memoryStream);
			}			
		}
		
		public static ITemplate DeserializeTemplateFromFile(string path)
		{
			// The file is opened read-only and closed when reading ends; categories are rebuilt by
			// OnDeserialized as in DeserializeTemplate.
			using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
			{
				DataContractSerializer dataContractSerializer = new DataContractSerializer(typeof(Template));
				return (Template)dataContractSerializer.ReadObject(fileStream);
			}
		}
		#endregion Statics

		#region Cloning
		/// <summary>
		/// Deep-copies in two passes: first categories with their tables, fields and primary keys,
		/// then foreign and unique keys, because a key's fields must exist in both tables before
		/// they can be linked. All lookups in the new template are by name, and views, version and
		/// legacy names are not copied.
		/// </summary>
		public ITemplate Clone()
		{
			Template newTemplate = new Template();

			if (newTemplate == null)
			{
				return null;
			}
			foreach (Category cat in this.Categories)
			{
				Category newCat = newTemplate.GetCategoryByName(cat.Name);
				// The new template already has its uncategorized category, so that one is updated
				// in place; adding it again would throw on the duplicate name.
				if( newCat == null )
				{
					newCat = newTemplate.AddNewCategory(cat);
				}
				else
				{
					newCat.Id = cat.Id;
					newCat.Visible = cat.Visible;
					newCat.Description = cat.Description;
				}
				foreach (Table tbl in cat.Tables)
				{
					Table newT = newCat.AddNewTable(tbl);
					List<Field> primaryKeys = new List<Field>();

					foreach (Field fld in tbl.Fields)
					{
						Field newF = newT.AddNewField(fld);
						if (fld.PartOfPrimaryKey)
						{
							primaryKeys.Add(newF);
						}

					}
					if (primaryKeys.Count > 0)
					{
						newT.SetPrimaryKey(primaryKeys.ToArray());
					}
				}
			}

			foreach (Table tbl in Tables)
			{
				foreach (ForeignKey refTable in tbl.ForeignKeys)
				{
					Table newRefTable = newTemplate.GetTableByName(refTable.ReferencedTable.Name);
					Table newRefToTable = newTemplate.GetTableByName(refTable.ReferencingTable.Name);
					ForeignKey newFk = new ForeignKey(newRefToTable, newRefTable);

					// Pairs are rebuilt by index, so field i of the referenced side stays paired
					// with field i of the referencing side.
					for (int i = 0; i < refTable.ReferencingFields.Count; i++)
					{
						Field refTabledField = newRefTable.GetFieldByName(refTable.ReferencedFields[i].Name);
						Field newTableField = newRefToTable.GetFieldByName(refTable.ReferencingFields[i].Name);
						newFk.AddReferenceFields(newTableField, refTabledField);
					}
					newRefToTable.AddForeignKey(newFk);
					newFk.CascadeOnDelete = refTable.CascadeOnDelete;
					newFk.CascadeOnUpdate = refTable.CascadeOnUpdate;
				}

				foreach (UniqueKey key in tbl.UniqueKeys)
				{
					// The key's table is looked up by name in the new template, and each field by
					// name in that table, before the key is attached.
					Table keyTable = newTemplate.GetTableByName(key.Table.Name);
					UniqueKey newKey = new UniqueKey(keyTable);

					foreach (Field fld in key.UniqueFields)
					{
						Field tableFld = keyTable.GetFieldByName(fld.Name);
						newKey.AddField(tableFld);
					}
					keyTable.AddUniqueKey(newKey);

				}
			}

			return newTemplate;

		}
		#endregion Cloning

		#endregion Overrides		
	}
}
