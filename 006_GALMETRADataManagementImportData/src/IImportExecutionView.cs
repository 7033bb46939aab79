/*
 * Lets an import report progress as a current value against a maximum.
 */
namespace GALMETRA.DataManagement.ImportData
{
	public interface IImportExecutionView
	{
		void UpdateProgressBar(int currentValue, int maximum);
	}
}
