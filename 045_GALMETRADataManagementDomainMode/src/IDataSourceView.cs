namespace GALMETRA.DataManagement.DomainModel
{
    /// <summary>
    /// Raised by a connection view when the user changes its data source.
    /// </summary>
    public delegate void DataSourceChangedHandler(object sender);

    /// <summary>
    /// A connection view of the data source picker (SQL Server, cloud SQL, Access, LocalDB):
    /// the connection values it shows and the refresh of its server and database lists.
    /// </summary>
    public interface IDataSourceView
    {
        string DataSource { get; }
        string Database { get; }
        string UserName { get; }
        string Password { get; }
        bool ShowFileLocation { get; set; }
        void RefreshDataSources();
        void CancelOperations();
        event DataSourceChangedHandler OnDataSourceChanged;
    }
}
