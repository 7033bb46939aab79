/*
 * Readable and writable project name and project file of one history entry.
 */
namespace GALMETRA.DataManagement.ProjectManager
{
	public interface IHistoryItem
	{
		string ProjectName { get; set; }
		string ProjectFile { get; set; }
	}
}
