/*
 * Read-only data source, database and credentials supplied by a view.
 */
namespace GALMETRA.DataManagement.ProjectManager
{
	public interface IDataSourceView
	{
		string DataSource { get; }
		string Database { get; }
		string UserName { get; }
		string Password { get; }
	}
}
