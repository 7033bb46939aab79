/*
 * Plain holder pairing a source field with a destination field and a destination alias.
 */
using GALMETRA.Common;
using GALMETRA.DataManagement.Data;


namespace GALMETRA.DataManagement.Chemistry.DataMigration
{
    public class MappingSourceDestination : DataErrorInfoBase
    {
        public Field DestinationField { get; set; }
        public string DestinationAlias { get; set; }
        public Field SourceField { get; set; }
    }
}
