/*
 * Read-only values from a demo install view: project name and path, plus connection settings.
 */
namespace GALMETRA.DataManagement.ProjectManager
{
	public interface IDemoInstallView
	{
		string ProjectName { get; }
		string ProjectPath { get; }
		string DataSourceType { get; }
		string DataSource { get; }
		string Database { get; }
		string UserName { get; }
		string Password { get; }
	}
}
