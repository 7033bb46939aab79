/*
 * Delegate type for a callback that receives one problem message string.
 */
namespace GALMETRA.DataManagement.ProjectManager.Services
{
	public delegate void ProblemRecorderEventHandler(string message);
}
