/*
 * Four settable flags for image import: by station ID or name, and per image name or per selected
 * station.
 */
namespace GALMETRA.DataManagement.ImportData.Views
{
	public interface IConfigureImages
	{
		bool IsImportUsingStationID { get; set; }

		bool IsImportUsingStationName { get; set; }

		bool IsPerImageName { get; set; }

		bool IsPerSelectedStation { get; set; }
	}
}
