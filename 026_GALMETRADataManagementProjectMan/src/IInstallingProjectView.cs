/*
 * Lets an install report progress text and a final success flag, and exposes the project settings.
 */
using GALMETRA.DataManagement.DomainModel.Entities;

namespace GALMETRA.DataManagement.ProjectManager
{
	public interface IInstallingProjectView
	{
		void UpdateProgress(string message);
		void FinishAction(bool success);
		NewProjectSettings Settings { get; }
	}
}
