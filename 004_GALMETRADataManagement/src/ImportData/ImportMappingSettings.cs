/*
 * Holds the mapping choices for an import. ImportMappingSettings keeps global flags, unit and
 * chemical parameter mappings, and a list of TableMappingSettings. Each table entry maps one
 * target table alias to FieldMappingSettings entries, each pairing a source column and unit with a
 * target field alias. The constructors fill every list with an empty one, so callers can add
 * entries without null checks, though the setters can still replace them with null.
 */
using System.Collections.Generic;
using GALMETRA.DataManagement.Core.Import;

namespace GALMETRA.DataManagement.ImportData
{
    public class ImportMappingSettings
    {
        public ImportMappingSettings()
        {
            UseStationId = false;
            AllowMapIdentityField = false;
            // Only AutoMapParentTable starts true; the other flags start false and the
            // parameter-unit column name starts empty.
            AutoMapParentTable = true;
            SouceColunmForParameterUnit = string.Empty;

            ChemicalParameterMappings = new List<ChemicalParameterMapping>();
            UnitMappings = new List<UnitMapping>();
            TableMappingSettings = new List<TableMappingSettings>();
        }

        public bool UseStationId { get; set; }

        public bool AllowMapIdentityField { get; set; }

        public bool AutoMapParentTable { get; set; }

        public List<UnitMapping> UnitMappings { get; set; }

        public List<ChemicalParameterMapping> ChemicalParameterMappings { get; set; }

        public string SouceColunmForParameterUnit { get; set; }

        public List<TableMappingSettings> TableMappingSettings { get; set; }

        public bool HasData()
        {
            // The null-conditional makes a null list compare as null > 0, which is false, so a
            // null or empty list both report no data.
            return this.TableMappingSettings?.Count > 0;
        }
    }

    public class TableMappingSettings
    {
        public TableMappingSettings()
        {
            this.FieldsMappingSettings = new List<FieldMappingSettings>();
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
