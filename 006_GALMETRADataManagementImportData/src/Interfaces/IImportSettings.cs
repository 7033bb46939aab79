namespace GALMETRA.DataManagement.ImportData.Interfaces
{
    /// <summary>
    /// A named set of mappings for one data source, one entry per mapped table.
    /// </summary>
    public interface IImportSettings
    {
        string Name { get; set; }
        string DataSourceName { get; set; }
        /// <summary>
        /// Data mapping for each individual 
        /// </summary>
        IDataMapping[] DataMappings { get; set; }
    }
}
