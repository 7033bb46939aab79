/*
 * Callback that receives import results keyed by string.
 */
using System.Collections.Generic;
using GALMETRA.DataManagement.ImportData.Interfaces;

namespace GALMETRA.DataManagement.ImportData
{
	public delegate void UpdateResultsDelegate(Dictionary<string, IDataImportResult> results);
}
