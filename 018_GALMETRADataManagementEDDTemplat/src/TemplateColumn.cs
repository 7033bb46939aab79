/*
 * Describes one template column: its table and column name, data and unit type, field ID, size,
 * aliases and validation rules.
 */
using System.Collections.Generic;

namespace GALMETRA.DataManagement.EDDTemplate {
	public class TemplateColumn {
		#region Fields
		public string ColumnName { get; private set; } = string.Empty;
		public string TableName { get; private set; } = string.Empty;
		public string DataType { get; set; } = string.Empty;
		public string UnitType { get; set; } = string.Empty;
		#endregion

		#region Properties
		public string FullColumnName => TableName + "." + ColumnName;
		/// <summary>
		/// The first alias is the display name, and the table-qualified name is used only when
		/// there are no aliases.
		/// </summary>
		public string Name => Aliases.Count > 0 ? Aliases[0] : FullColumnName;
		public int FieldID { get; set; }
		public int Size { get; set; }
		public List<string> Aliases { get; private set; }
		public List<ValidationRule> Rules { get; private set; }

		public bool PrimaryKey { get; set; }

		/// <summary>
		/// Derived rather than stored: a column is required when it is a primary key or has at
		/// least one NotNull rule. For example, a non-key column with a NotNull rule returns true.
		/// </summary>
		public bool IsRequired {
			get {
				if (this.PrimaryKey)
					return true;
				else {
					foreach (ValidationRule rule in this.Rules) {
						if (rule.Type == ValidationRule.ValidationRuleType.NotNull)
							return true;
					}
					return false;
				}
			}
		}
		#endregion

		#region Constructor
		public TemplateColumn(string name, string tableName) {
			this.Rules = new List<ValidationRule>();
			this.Aliases = new List<string>();
			this.ColumnName = name;
			this.TableName = tableName;
		}
		#endregion

		#region Methods
		public void AddAlias(string name) {
			this.Aliases.Add(name);
		}

		public void AddValidationRule(ValidationRule rule) {
			this.Rules.Add(rule);
		}

		public override string ToString() {
			string output = this.FullColumnName + " Aliases:";
			foreach (string alias in this.Aliases) {
				output += " " + alias;
			}
			output += "\nDataType " + this.DataType + " (" + this.UnitType + ") " + this.FieldID.ToString() + " PK: " + this.PrimaryKey.ToString() + " Required: " + this.IsRequired.ToString();
			output += "\nRules:";
			foreach (ValidationRule rule in this.Rules) {
				output += "\n" + rule.ToString();
			}
			return output;
		}
		#endregion

	}
}
