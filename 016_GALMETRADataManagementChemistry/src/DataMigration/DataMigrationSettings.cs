/*
 * Holds the user's choices for one chemistry data migration: which source sample and analysis
 * tables to migrate, what to do afterwards with those old tables, their new names, and the two
 * migration objects that carry the field mappings. DataStructureModified reports whether running
 * the migration would change the database schema.
 */
namespace GALMETRA.DataManagement.Chemistry.DataMigration
{
    public class DataMigrationSettings
    {
        public bool DeleteOldTables { get; set; }

        public bool RenameOldTables { get; set; }

        public bool HideOldTables { get; set; }

        public bool ReplaceTablesWithViews { get; set; }

        public DataManagement.Data.Table SourceSampleTable { get; set; }
        
        public DataManagement.Data.Table SourceAnalysisTable { get; set; }

        public string NewSampleTableName { get; set; }

        public string NewAnalysisTableName { get; set; }

        public SampleMigration SampleMigration { get; set; }

        public SampleAnalysisMigration AnalysisMigration { get; set; }

        /// <summary>
        /// True if any old-table option is set or either migration adds fields. The NewFields
        /// checks run only when all four flags are false, so both migration objects must be
        /// assigned by then.
        /// </summary>
        public bool DataStructureModified
        {
            get
            {
                if (DeleteOldTables || RenameOldTables || HideOldTables || ReplaceTablesWithViews)
                    return true;

                if (SampleMigration.NewFields.Count > 0)
                    return true;

                if (AnalysisMigration.NewFields.Count > 0)
                    return true;

                return false;
            }
        }
    }
}
