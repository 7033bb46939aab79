namespace GALMETRA.DataManagement.Core.Data
{
  /// <summary>
  /// Descibes the settings necessary to create an OleDb connection in .Net
  /// </summary>
  public interface IConnectionSettings
  {
    /// <summary>
    /// These values are combined by GetConnectionString.
    /// </summary>
    string DataSourceType { get; set; }
    string DataSource { get; set; }
    string Database { get; set; }
    string UserName { get; set; }
    string Password { get; set; }
    /// <summary>
    /// Returns a connection string suitable for using with an OleDbConnection.
    /// </summary>
    /// <returns></returns>
    string GetConnectionString();
  }
}
