/*
 * Internal duplicate-check contracts, each reporting through an event; the DB variant also takes a
 * project ID, the file variant does not.
 */
namespace GALMETRA.DataManagement.ImportChemicalData
{
	internal interface IValidateDBDuplication
	{
		event ValidatationEventHandler Validated;

		void Validate(string projectID, DataFormat data, FileFormat file);
	}

	internal interface IValidateFileDuplication
	{
		event ValidatationEventHandler validated;

		void Validate(DataFormat data, FileFormat file);
	}
}
