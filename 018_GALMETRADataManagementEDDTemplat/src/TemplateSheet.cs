/*
 * One template sheet: a table name, aliases and its columns, with lookups that find a column by
 * alias, by name or by Table.Column text.
 */
using System;
using System.Collections.Generic;

namespace GALMETRA.DataManagement.EDDTemplate {
	public class TemplateSheet {
		#region Fields
		private List<TemplateColumn> m_columns;
		private string m_tableName = string.Empty;
		private List<string> m_aliases;
		#endregion

		#region Properties
		/// <summary>
		/// Display name: the first alias when there is one, otherwise the table name.
		/// </summary>
		public string Name => m_aliases.Count > 0 ? m_aliases[0] : m_tableName;
		public string TableName { get { return this.m_tableName; } }
		public List<string> Aliases { get { return this.m_aliases; } }
		public List<TemplateColumn> Columns { get { return this.m_columns; } }
		#endregion

		#region Constructor
		public TemplateSheet(string name) { 
			this.m_columns = new List<TemplateColumn>();
			this.m_aliases = new List<string>();
			this.m_tableName = name;
		}
		#endregion

		#region Methods
		public void AddAlias(string name) {
			this.m_aliases.Add(name);
		}

		public void AddColumn(TemplateColumn column) {
			this.m_columns.Add(column);
		}

		/// <summary>
		/// Both parts are compared ignoring case under the current culture. Returns the first match
		/// or null.
		/// </summary>
		public TemplateColumn GetColumn(string columnName, string tableName) {
			foreach (TemplateColumn column in this.m_columns) {
				if (column.ColumnName.Equals(columnName, StringComparison.CurrentCultureIgnoreCase) && column.TableName.Equals(tableName, StringComparison.CurrentCultureIgnoreCase))
					return column;
			}
			return null;
		}

		/// <summary>
		/// Checks columns in order. For a column with aliases, any alias matches ignoring case. For
		/// every column, the exact column name and then the full name are also tried.
		/// </summary>
		public TemplateColumn GetColumn(string name) {
			foreach (TemplateColumn column in this.m_columns) {
				if (column.Aliases.Count != 0) {
					foreach (string alias in column.Aliases) {
						if (alias.Equals(name, StringComparison.CurrentCultureIgnoreCase))
							return column;
					}
				} else {
					// At the first column without aliases, a dotted name ends the search with the
					// two-part lookup, split at the first dot: site.depth looks for column depth
					// in table site. That result is returned even when it is null.
					if (name.Contains("."))
						return this.GetColumn(name.Substring(name.IndexOf(".") + 1), name.Substring(0, name.IndexOf(".")));
				}
				// This compare is case-sensitive, unlike every other compare in these lookups.
				if (name.Equals(column.ColumnName))
					return column;
				if (name.Equals(column.FullColumnName, StringComparison.CurrentCultureIgnoreCase))
					return column;
			}
			return null;
		}

		public override string ToString() {
			string output = this.m_tableName + " Aliases:";
			foreach (string alias in this.m_aliases) {
				output += " " + alias;
			}
			output += "\nColumns:";
			foreach (TemplateColumn column in this.m_columns) {
				output += "\n" + column.ToString();
			}
			return output;
		}
		#endregion
	}
}
