/*
 * Runs EDD, MON and LAS imports; only the EDD import returns a bool.
 */
namespace GALMETRA.DataManagement.ImportData
{
	public interface IInterfaceImportDataRunners
	{
		bool ImportEDDData();

		void ImportMONData();

		void ImportLASData();
	}
}
