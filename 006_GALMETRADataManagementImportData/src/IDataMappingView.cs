/*
 * Mapping view that also disambiguates stations, adds parent and table tabs for an alias from a
 * saved mapping, and exposes its wizard.
 */
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.ImportData
{
	public interface IDataMappingView : IStationDisambiguator
	{
		void AddParentAndTableTabs(string tableAlias, ImportMappingSettings savedMapping);

		IFormWizard FormWizard { get; }
	}
}
