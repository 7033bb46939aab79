/*
 * A flat record pairing one source field and its unit with a target table alias and field alias.
 */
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
