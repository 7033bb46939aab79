/*
 * Pairs a source field with a destination field and an alias for the destination.
 */
using GALMETRA.Common;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Import
{
    public class MappingSourceDestination : DataErrorInfoBase
    {
        public Field DestinationField { get; set; }

        public string DestinationAlias { get; set; }

        public Field SourceField { get; set; }



    }
}
