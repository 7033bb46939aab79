/*
 * Identifies one failing cell by tab page index, row index and column name and carries its
 * message. The validator creates one per checked cell with an empty message and fills ErrorMessage
 * only on failure, while duplicate findings use the four-argument constructor and set
 * IsUniqueValueError.
 */
namespace GALMETRA.DataManagement.QuickChecker
{
    public class CellError
    {
        #region Properties
        public int TabPageIndex { get; set; }
        public string ColumnName { get; set; }
        public int RowIndex { get; set; }
        public string ErrorMessage { get; set; }
        public bool IsUniqueValueError { get; set; }

        #endregion

        #region Constructors and Destructors
        /// <summary>
        /// The argument order differs from the other constructor: row index comes before column
        /// name here.
        /// </summary>
        public CellError(int tabIndex, int rowIndex, string columnName)
        {
            this.TabPageIndex = tabIndex;
            this.ColumnName = columnName;
            this.RowIndex = rowIndex;
            this.ErrorMessage = string.Empty;
            this.IsUniqueValueError = false; 
        }

        public CellError(int tabPageIndex, string columnName, int rowIndex, string errorMessage)
        {
            this.TabPageIndex = tabPageIndex;
            this.ColumnName = columnName;
            this.RowIndex = rowIndex;
            this.ErrorMessage = errorMessage;
            this.IsUniqueValueError = false;
        }

        #endregion
    }
}
