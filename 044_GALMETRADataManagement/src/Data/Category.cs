using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace GALMETRA.DataManagement.Data
{
	/// <summary>
	/// Represents a category for organization tables within a template.
	/// </summary>
	[Serializable]
	[DataContract(Namespace = "http://schemas.datacontract.org/2004/07/ALTALIX.DataAccess")]
	public class Category : ITemplateComponent
	{

		#region variables

		/// <summary>
		/// A constant value indicating that this category is not yet ordered within its template.
		/// </summary>
		[DataMember] internal const int UNORDERED = -1;
		[DataMember] private int m_id = -1;
		[DataMember] private string m_description = string.Empty;
		[DataMember] private string m_name = string.Empty;
		[DataMember] private int m_order = UNORDERED;
		[DataMember] private bool m_visible = true;
		[DataMember] private List<Table> m_tables = new List<Table>();
		[DataMember] bool m_isDefault = false;
		[DataMember] Template m_template = null;

		#endregion

		#region properties

		/// <summary>
		/// Gets/sets the description of the category.
		/// </summary>
		[IgnoreDataMember]
		[Category("View Properties")]
		[Description("A description of the category")]
		public string Description
		{
			get { return m_description; }
			set
			{
				// Null throws a NullReferenceException here; the 255 limit counts trimmed length,
				// but the untrimmed value is what gets stored.
				if (value.Trim().Length > 255)
				{
					throw new ArgumentOutOfRangeException("The maximum length of the description has been exceeded.");
				}
				m_description = value;
			}
		}

		/// <summary>
		/// Gets/sets the unique identifier of the category.
		/// </summary>
		[IgnoreDataMember]
		[Category("Database Properties")]
		[Description("The unique Id of the category")]
		public int Id
		{
			get { return m_id; }
			set
			{
				m_id = value;
			}
		}

		/// <summary>
		/// Gets/sets the name of the category. Names are unique to the owning template, and cannot be null or empty.
		/// </summary>
		[IgnoreDataMember]
		[Category("View Properties")]
		[Description("The name the category")]
		public string Name
		{
			get { return m_name; }
			set
			{
				// Null throws a NullReferenceException, and this setter checks only the 255 limit
				// on trimmed length, not uniqueness or emptiness.
				if (value.Trim().Length > 255)
				{
					throw new ArgumentOutOfRangeException("The maximum length has been exceeded.");
				}
				m_name = value;
			}
		}

		/// <summary>
		/// Gets the relative position of the category within the template.
		/// </summary>
		[IgnoreDataMember]
		[Category("View Properties")]
		[Description("The relative order the category within a template")]
		public int Order
		{
			get { return m_order; }
			internal set { m_order = value; }
		}

		/// <summary>
		/// Gets the tables for this category.
		/// </summary>
		[IgnoreDataMember]
		[Category("Template Properties")]
		[Description("A description of the category")]
		public ReadOnlyCollection<Table> Tables
		{
			// Each read builds a new sorted copy, so callers that change a table's Order while
			// iterating this list do not change the iteration.
			get { return m_tables.Select(t => t).OrderBy(t => t.Order).ToList().AsReadOnly(); }
		}

		/// <summary>
		/// Gets/sets the template that contains the category.
		/// </summary>
		[IgnoreDataMember]
		[Category("Template Properties")]
		[Description("The template to which the category belongs")]
		public Template Template
		{
			get { return m_template; }
			internal set { m_template = value; }
		}

		/// <summary>
		/// Gets/sets whether or not the category should be exposed in a client-server environment.
		/// </summary>
		[IgnoreDataMember]
		[Category("View Properties")]
		[Description("Whether or not the category is visible outside of template design scenarios")]
		public bool Visible
		{
			get { return m_visible; }
			set { m_visible = value; }
		}

		/// <summary>
		/// If true, this category is a default instance that depends on table categories.
		/// </summary>
		[IgnoreDataMember]
		[Category("View Properties")]
		[Description("Whether or not new tables are added to this category by default")]
		public bool IsDefault
		{
			get { return m_isDefault; }
			set { m_isDefault = value; }
		}

		#endregion

		#region constructor

		/// <summary>
		/// Constructs a new, unnamed Category. This function should only be used through
		/// the Template.AddNewCategory() functions to ensure that the correct InternalHandler is
		/// invoked.
		/// </summary>
		internal Category()
		{

		}

		/// <summary>
		/// Constructs a new Category with the given name. This function should only be used through
		/// the Template.AddNewCategory() functions to ensure that the correct InternalHandler is
		/// invoked.
		/// </summary>
		/// <param name="name"></param>
		internal Category(string name)
		{
			this.Name = name;
		}

		/// <summary>
		/// Construct a new Category with the given name and description. This function should only be used through
		/// the Template.AddNewCategory() functions to ensure that the correct InternalHandler is
		/// invoked.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="description"></param>
		internal Category(string name, string description)
			: this(name)
		{
			this.m_description = description;
		}

		#endregion

		#region methods

		/// <summary>
		/// Acquires the specified table into the category.
		/// </summary>
		/// <param name="table"></param>
		public void AcquireTable(Table table)
		{
			// Re-acquiring a table already in this category is a no-op, before any of the
			// duplicate-name checks.
			if (table != null && table.Category != null && table.Category == this) return;

			if (table == null)
			{
				throw new ArgumentNullException("table", "Cannot add a null table to the category.");
			}

			// The name check only looks in this category, so a table moving in from another
			// category of the same template passes here.
			if (GetTableByName(table.Name) != null)
			{
				throw new ArgumentException(string.Format("A table by the name '{0}' already exists in the category.", table.Name), "table");
			}
			if(table.Category != null)
			{
				// Constraints are ignored so a table that other tables reference can still move
				// between categories without losing its foreign keys.
				table.Category.RemoveTable(table, true);
			}
			//Remove it from the old category if it had one
			table.Order = m_tables.Count;
			m_tables.Add(table);
			// A table moving between categories of the same template may still be in the template
			// list, so it is added only when absent.
			if(!m_template.InternalTables.Contains(table))
			{
				m_template.InternalTables.Add(table);
			}
			table.Category = this;
		}

		/// <summary>
		/// Adds a new table to the category.
		/// </summary>
		/// <param name="name">The name of the table to add in this category.</param>
		public Table AddNewTable(string name)
		{
			Table table = GetTableByName(name);
			if(table != null)
			{
				throw new ArgumentException(string.Format("A table by the name {0} already exists in the category.", name));
			}
			// Names must be unique across the whole template, not only within this category.
			table = m_template.GetTableByName(name);
			if(table != null)
			{
				throw new ArgumentException(string.Format("A table by the name {0} already exists in the template.", name));
			}
			table = new Table(name);
			// The order must be taken before the add so it is the zero-based index of the new last
			// entry.
			table.Order = m_tables.Count;
			m_tables.Add(table);
			table.Category = this;
			m_template.InternalTables.Add(table);
			return table;
		}

		/// <summary>
		/// Adds a new table to the category.
		/// </summary>
		/// <param name="name">The name of the table to add in this category.</param>
		/// <param name="alias">The short name of the table to add in this category.</param>
		public Table AddNewTable(string name, string alias)
		{
			//Validate table alias doesn't already exist in category
			if (GetTableByAlias(alias) != null)
			{
				throw new ArgumentException(string.Format("A table with the alias {0} already exists" + 
					" in the category.", alias));
			}
			//Validate table name doesn't already exist in template
			if(m_template.GetTableByName(name) != null)
			{
				throw new ArgumentException(string.Format("A table with the name {0} already exists" +
					" in the template.", name));
			}
				//Otherwise, proceed with table adding
			Table table = AddNewTable(name);
			table.Alias = alias;
			return table;
		}

		/// <summary>
		/// Adds a new table to the category.
		/// </summary>
		/// <param name="name">The name of the table to add in this category.</param>
		/// <param name="alias">The short name of the table to add in this category.</param>
		/// <param name="description">A textual description of the table to add in this category.</param>
		public Table AddNewTable(string name, string alias, string description)
		{	//Others validation steps will be handled by calls to Category.AddNewTable(name, alias)
			Table table = AddNewTable(name, alias);
			table.Description = description;
			return table;
		}

		public Table AddNewTable(Table table)
		{	//Others validation steps will be handled by calls to Category.AddNewTable(name, alias)
			// A new table is built from the given one's name, alias and description; the given
			// instance itself is never added.
			Table retVal = AddNewTable(table.Name, table.Alias, table.Description);
			
			retVal.Exposed = table.Exposed;
			retVal.Required = table.Required;
			retVal.Visible= table.Visible;

			// Hints are copied one by one so the new table owns a separate list.
			foreach(string s in table.MappingHints)
			{
				retVal.MappingHints.Add(s);
			}
			return retVal;
		}

		/// <summary>
		/// Removes the specified table from the category.
		/// </summary>
		/// <param name="table"></param>
		public void RemoveTable(Table table)
		{
			RemoveTable(table, false);
		}

		/// <summary>
		/// Removes the specified table from the category.
		/// </summary>
		/// <param name="table"></param>
		/// <param name="ignoreConstraints">If true, does not check for constraints that may prevent removal of the table.</param>
		internal void RemoveTable(Table table, bool ignoreConstraints)
		{
			// A null table is ignored, whereas AcquireTable throws on null.
			if (table == null) return;

			if (!ignoreConstraints)
			{
				//	Cannot remove a table that is referenced by another table.
				foreach (Field field in table.Fields)
				{
					// Any incoming reference on any field blocks removal, and the exception names
					// the first referencing table found.
					foreach (ForeignKey reference in field.References)
					{
						throw new InvalidOperationException("Cannot remove table. It is referenced by " +
							"another table: " + reference.ReferencingTable.Name);
					}
				}

				// The table's own outgoing keys are removed before it leaves, always taking index
				// 0 because each removal shrinks the list.
				while (table.ForeignKeys.Count > 0)
				{
					table.RemoveForeignKey(table.ForeignKeys[0]);
				}
			}

			table.Category = null;
			table.Order = UNORDERED;
			m_tables.Remove(table);
			if(m_template.InternalTables.Contains(table))
			{
				m_template.InternalTables.Remove(table);
			}

			// Renumbering walks the sorted view so the remaining tables close the gap and stay
			// 0..n-1 in their old relative order.
			int i = 0;
			foreach (Table t in Tables.ToArray())
			{
				t.Order = i;
				i++;
			}
		}

		/// <summary>
		/// Gets the table with the specified name, or null if no table with that name is in the category.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public Table GetTableByName(string name)
		{
			return Tables
				.Cast<Table>()
				.Where(table => table != null && table.Name != null && table.Name.Equals(name))
				.FirstOrDefault();
		}

		/// <summary>
		/// Gets the table with the specified alias, or null if no table with that name is in the category.
		/// </summary>
		/// <param name="alias"></param>
		/// <returns></returns>
		public Table GetTableByAlias(string alias)
		{
			return Tables
				.Cast<Table>()
				.Where(table => table != null && table.Alias != null && table.Alias.Equals(alias))
				.FirstOrDefault();
		}

		/// <summary>
		/// Moves the category up one position within the order in the template.
		/// </summary>
		public void MoveUp()
		{
			// A category already at the top, or with no template, stays where it is.
			if (m_template == null || m_order == 0) return;

			int index = m_order;
			// This assumes Categories is indexed by Order: the neighbour above takes this index,
			// then this category takes index - 1. For example, order 2 swaps with order 1.
			m_order = m_template.Categories[index - 1].Order = index;
			m_order -= 1;
		}

		/// <summary>
		/// Moves the category down one position within the order in the template.
		/// </summary>
		public void MoveDown()
		{
			// A category already at the bottom, or with no template, stays where it is.
			if (m_template == null || m_order >= m_template.Categories.Count - 1) return;

			int index = m_order;
			m_order = m_template.Categories[index + 1].Order = index;
			m_order += 1;
		}

		/// <summary>
		/// Moves the category to the specified position within the order in the template.
		/// </summary>
		public void MoveTo(int position)
		{
			if (m_template == null) return;

			// Out-of-range positions are clamped, so -3 becomes 0 and a position past the end
			// becomes the last index.
			if (position < 0) position = 0;
			if (position >= m_template.Categories.Count) position = m_template.Categories.Count - 1;

			int i = 0;
			// The other categories are numbered 0 upwards, skipping the target slot; for example,
			// with four categories and position 1 they get 0, 2, 3 and this one gets 1.
			foreach (Category c in m_template.Categories.ToArray())
			{
				if (i == position)
				{
					i++;
				}
				if (c != this)
				{
					c.Order = i;
					i++;
				}
			}
			this.Order = position;
		}

		/// <summary>
		/// Returns true if this category and the given object represent the same category.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			string reason;
			// Equality means similar contents, not the same instance, so two separate categories
			// with matching fields count as equal.
			return IsSimilar(obj as Category, out reason);
		}

		/// <summary>
		/// Returns true if the properties of the given category object are similar to the categories of this object.
		/// </summary>
		/// <param name="category"></param>
		/// <param name="reason"></param>
		/// <returns></returns>
		public bool IsSimilar(Category category, out string reason)
		{
			if (category == null)
			{
				reason = "The comparison object is null.";
				return false;
			}
			// If exactly one side is null, they differ; if both are null, they match.
			if (this.Description == null ^ category.Description == null)
			{
				reason = "Field 'Description' does not match.";
				return false;
			}
			if (this.Description != null && !this.Description.Equals(category.Description))
			{
				reason = "Field 'Description' does not match.";
				return false;
			}
			if (this.Name == null ^ category.Name == null)
			{
				reason = "Field 'Name' does not match.";
				return false;
			}
			if (this.Name != null && !this.Name.Equals(category.Name))
			{
				reason = "Field 'Name' does not match.";
				return false;
			}
			// Order is part of similarity, so two categories with the same contents in different
			// template slots are not equal.
			if (this.Order != category.Order)
			{
				reason = "Field 'Order' does not match.";
				return false;
			}
			// Only this side's tables are checked, so a comparison category with extra tables can
			// still be similar.
			foreach (Table table1 in this.Tables)
			{
				Table table2 = category.GetTableByName(table1.Name);
				if (table2 == null)
				{
					reason = "The comparison category does not contain a table named [" + table1.Name + "].";
					return false;
				}
				string reason2;
				if (!table1.IsSimilar(table2, CompareType.Everything, out reason2))
				{
					reason = "The [" + table1.Name + "] tables do not match: " + reason2;
					return false;
				}
			}
			reason = null;
			return true;
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		public override int GetHashCode()
		{
			// The hash is per instance while Equals compares contents, so equal categories may
			// hash differently.
			return base.GetHashCode();
		}

		/// <summary>
		/// Returns a string representation of the category.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return m_name;
		}

		#endregion

	}
}
