/*
 * View contract for a status indicator with maximum, increments, value, label and visibility, plus
 * the selected site's index.
 */
namespace GALMETRA.DataManagement.ImportData.Views
{
	public interface IMobileGetFileView
	{
		void SetStatusMax(int max);

		void IncrementStatus(int inc);

		void MaxStatus();

		void ShowStatus();

		void HideStatus();

		void SetStatusValue(int n);

		void SetStatusLabel(string msg);

		int SelectedSiteIndex { get; }
	}
}
