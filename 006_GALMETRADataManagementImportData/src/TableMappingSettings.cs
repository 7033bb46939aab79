/*
 * Two settable records: a target table alias that owns a list of field mappings, each pairing a
 * source column and unit with a target field alias.
 */
using System.Collections.Generic;

namespace GALMETRA.DataManagement.ImportData
{
    public class TableMappingSettings
    {
        public TableMappingSettings()
        {
            // The list starts non-null so entries can be added at once, though the setter can
            // still replace it with null.
            FieldsMappingSettings = new List<FieldMappingSettings>();
        }

        public string TargetTableAlias { get; set; }
        public List<FieldMappingSettings> FieldsMappingSettings { get; set; }
    }

    public class FieldMappingSettings
    {
        public string SourceColumnName { get; set; }
        public string SourceUnit { get; set; }
        public string TargetFieldAlias { get; set; }
    }
}
