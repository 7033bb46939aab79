/*
 * Two validator contracts that run Validate and report outcomes through a validated event; one
 * also exposes an EDD-instance flag.
 */
namespace GALMETRA.DataManagement.ImportChemicalData
{
	public interface IValidateData
	{
		event ValidatationEventHandler validated;

		void Validate(DataFormat data, FileFormat file);
	}

	public interface IValidateMandatoryFields
	{
		bool IsEDDInstance
		{
			get;
			set;
		}

		event ValidatationEventHandler validated;

		void Validate(DataFormat argument);
	}
}
