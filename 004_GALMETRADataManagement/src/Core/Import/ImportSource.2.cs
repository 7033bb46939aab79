/*
 * Holds the IDataMapping that maps an import source's data.
 */
using GALMETRA.DataManagement.ImportData;

namespace GALMETRA.DataManagement.Core.Import
{
    internal class ImportSource
    {
        public IDataMapping DataMapping { get; set; }
    }
}
