namespace GALMETRA.DataManagement.Core.WellProfiles
{
    /// <summary>
    /// Inteface for columns with data
    /// </summary>
    public interface IDataColumn
    {
        /// <summary>
        /// Gets or sets the DataSource
        /// </summary>
        SourceType DataSourceType { get; set; }

        /// <summary>
        /// Gets or sets a location of the data source
        /// </summary>
        string DataSource { get; set; }
    }

    /// <summary>
    /// The type of control used for the data source
    /// </summary>
    public enum SourceType
    {
        /// <summary>
        /// Table value is used as a table on the drop down control
        /// </summary>
        Table,

        /// <summary>
        /// Table value is used as a query on the drop down control
        /// </summary>
        Query
    }
}
