/*
 * A plain settable record that pairs one source field and unit with a target table and field
 * alias.
 */
using System.Xml.Serialization;

namespace GALMETRA.DataManagement.ImportData
{
    public class ImportSettings
    {
        public string TargetTableAlias { get; set; }
        public string SourceFieldName { get; set; }
        public string SourceUnit { get; set; }
        public string TargetFieldAlias { get; set; }
    }
}
