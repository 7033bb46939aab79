/*
 * Read-only connection settings from a view, including the data source type.
 */
namespace GALMETRA.DataManagement.ProjectManager
{
	public interface IDataSourceSettingsView
	{
		string DataSourceType { get; }
		string DataSource { get; }
		string Database { get; }
		string UserName { get; }
		string Password { get; }
	}
}
