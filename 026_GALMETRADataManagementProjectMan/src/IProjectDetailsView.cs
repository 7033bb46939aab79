/*
 * Read-only project name and path supplied by a project details view.
 */
namespace GALMETRA.DataManagement.ProjectManager
{
	public interface IProjectDetailsView
	{
		string ProjectName { get; }
		string ProjectPath { get; }
	}
}
