/*
 * Saves and deletes trend test settings as ModuleDataRecord entries, lists all of them, and
 * returns trend test data for one station and parameter as a DataTable.
 */
using System.Collections.Generic;
using System.Data;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.Chemistry.Services
{
	public interface ITrendTestService
	{
		List<ModuleDataRecord<TrendTestSettings>> GetAllTrendTests();
		void SaveTrendTest( ModuleDataRecord<TrendTestSettings> settings );
		void DeleteTrendTest( ModuleDataRecord<TrendTestSettings> settings );
		DataTable GetTrendTestData( IStation station, IParameter parameter );
	}
}
