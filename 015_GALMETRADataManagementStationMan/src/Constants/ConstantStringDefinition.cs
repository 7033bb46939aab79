/*
 * Holds string constants, each equal to its own field name, for column display, selection,
 * copying, record add, save, delete and refresh, report, export and unit.
 */
namespace GALMETRA.DataManagement.StationManager.Constants
{
    /// <summary>
    /// Const values are compiled into the code that uses them, so other assemblies see a changed
    /// value only after a rebuild.
    /// </summary>
    public class ConstantStringDefinition
    {
        public const string HideSelectedColumns = "HideSelectedColumns";
        public const string ShowAllColumns = "ShowAllColumns";
        public const string AutoSizeColumnsToFit = "AutoSizeColumnsToFit";
        public const string SelectAll = "SelectAll";
        public const string Copy = "Copy";
        public const string AddRecords = "AddRecords";
        public const string SaveRecords = "SaveRecords";
        public const string DeleteRecords = "DeleteRecords";
        public const string  Report = "Report";
        public const string RefreshRecords = "RefreshRecords";
        public const string Export = "Export";
        public const string Unit = "Unit";
    }
}
