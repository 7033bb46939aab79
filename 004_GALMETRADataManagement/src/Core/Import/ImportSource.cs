/*
 * Internal holder for a single IDataMapping.
 */
using GALMETRA.DataManagement.ImportData;

namespace GALMETRA.DataManagement.Core.Import
{
    class ImportSource
    {
        public IDataMapping DataMapping { get; set; }


    }
}
