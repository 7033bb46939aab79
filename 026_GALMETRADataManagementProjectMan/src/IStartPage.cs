using System.Collections.Generic;

namespace GALMETRA.DataManagement.ProjectManager
{
	/// <summary>
	/// Interface for view that is used with start page presenter.
	/// </summary>
	public interface IStartPage
	{
		/// <summary>
		/// Loads the list of previously accessed projects.
		/// </summary>
		/// <param name="historyItems">Project history items.</param>
		void LoadHistoryList(List<IHistoryItem> historyItems);

		/// <summary>
		/// Gets or sets a value indicating whether the start page is to be displayed when the application opens.
		/// Returns true if it should be displayed.
		/// </summary>
		bool ShowOnStartUp { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to close start page when a project is opened
		/// Returns true if it should be closed.
		/// </summary>
		bool CloseOnProjectOpen { get; set; }
	}
}
