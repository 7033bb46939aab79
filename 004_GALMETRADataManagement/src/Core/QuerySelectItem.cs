using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core
{
  /// <summary>
  /// Represents an item that is displyed in the queries select fields panel.
  /// Stores the information about the displayed string as well as information about the origin.
  /// </summary>
  public class QuerySelectItem
  {
    /// <summary>
    ///     Initializes a new instance of the <see cref="QuerySelectItem"/> class.
    /// </summary>
    /// <param name="alias">The alias.</param>
    /// <param name="orgTable">The org table.</param>
    /// <param name="orgField">The org field.</param>
    public QuerySelectItem(string alias, string orgTable, string orgField)
    {
      // Neither value is checked. Alias keeps whatever the caller passes, even when that differs
      // from the default table.field form.
      Alias = alias;
      OriginalTable = orgTable;
      OriginalField = orgField;
    }
    
		/// <summary>
		/// Alias of the field. "Source Table + '.' + Source Field" by default.
		/// </summary>
		public string Alias { get; set; }

		/// <summary>
		/// Source table (Project_Cut_Data etc) to differentiate different fields with the same name
		/// </summary>
		public string OriginalTable { get; set; }

		/// <summary>
		/// OriginalField the field is mapped to in style "Project_Cut_Data.Cut_ID".
		/// </summary>
		public string OriginalField { get; set; }
  }
}
