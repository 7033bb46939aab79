/*
 * Contract with a single method that starts a data import run.
 */
namespace GALMETRA.DataManagement.ImportData
{
	public interface IImportDataInterface
	{
		void RunImportData();
	}
}
