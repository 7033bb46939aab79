/*
 * Runs a chemistry data migration as one database transaction. The sample table migrates first,
 * then the analysis table, and each result is reported to its handler. The old tables are then
 * deleted, hidden, renamed or replaced by views, as the settings ask. Cancellation is checked
 * between steps and throws inside the try, so a cancelled run is rolled back like a failed one. On
 * any exception, the fields both migrations created are also removed before the exception is
 * rethrown.
 */
using System;
using System.Data;
using System.Text;
using System.Threading;
using GALMETRA.DataManagement.Chemistry.Properties;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Chemistry.DataMigration
{
    internal class DataMigrator
    {
        /// <summary>
        /// Shared by every step: PerformMigration runs the migrations it holds, and
        /// PerformResolution and CreateLegacyViews read its flags, tables and mappings.
        /// </summary>
        private DataMigrationSettings m_settings;

        /// <summary>
        /// Filled at the start of PerformResolution, before the delete, hide and rename steps.
        /// CreateLegacyViews uses them as the view names, so the views take the source tables'
        /// names as they stood when resolution began.
        /// </summary>
        private string m_sourceSampleTableName;
        private string m_sourceAnalysisTableName;

        public DataMigrator(DataMigrationSettings settings)
        {
            m_settings = settings;
        }

        /// <summary>
        /// Each handler may be null; the null-conditional calls simply skip reporting then.
        /// </summary>
        public void PerformMigration(CancellationToken cancellationToken, IProgress<string> statusHandler, IProgress<DataTable> sampleDataHandler, IProgress<DataTable> analysisDataHandler)
        {
            try
            {
                Core.Services.CoreServices.Data.General.BeginTransaction();

                cancellationToken.ThrowIfCancellationRequested();

                statusHandler?.Report(Resources.ValidatingSampleTable);

                // New fields are created before Migrate writes any data, and the catch removes
                // them again if anything later fails.
                m_settings.SampleMigration.CreateTableNewFields();

                cancellationToken.ThrowIfCancellationRequested();

                var sampleData = m_settings.SampleMigration.Migrate();

                cancellationToken.ThrowIfCancellationRequested();
                // Reported only after the cancellation check, so a cancelled run never hands out
                // data that is then rolled back.
                sampleDataHandler?.Report(sampleData);

                statusHandler?.Report(Resources.ValidatingAnalysisTable);

                m_settings.AnalysisMigration.CreateTableNewFields();

                cancellationToken.ThrowIfCancellationRequested();
                var analysisdata = m_settings.AnalysisMigration.Migrate();

                cancellationToken.ThrowIfCancellationRequested();
                analysisDataHandler?.Report(analysisdata);

                statusHandler?.Report(Resources.ResolvingDataDuplication);

                // Resolution runs before the commit, so a failure while dropping, renaming or
                // creating views also rolls back the migrated data.
                PerformResolution();

                Core.Services.CoreServices.Data.General.CommitTransaction();
            }
            catch (Exception ex)
            {
                Core.Services.CoreServices.Data.General.RollbackTransaction();

                // Analysis fields are removed before sample fields, the reverse of the order they
                // were created.
                m_settings.AnalysisMigration.DeleteNewlyCreatedFields();
                m_settings.SampleMigration.DeleteNewlyCreatedFields();

                // Rethrown as it is, so the log keeps where it failed.
                throw;
            }
        }

        /// <summary>
        /// The flags are not exclusive: each set flag is applied in the fixed order delete, hide,
        /// rename, views. Within each step the analysis table is handled before the sample table.
        /// </summary>
        private void PerformResolution()
        {
            m_sourceSampleTableName = m_settings.SourceSampleTable.Name;
            m_sourceAnalysisTableName = m_settings.SourceAnalysisTable.Name;

            if (m_settings.DeleteOldTables)
            {
                Core.Services.BaseServices.TemplateService.DeleteTable(m_settings.SourceAnalysisTable, false);
                Core.Services.BaseServices.TemplateService.DeleteTable(m_settings.SourceSampleTable, false);
            }

            if (m_settings.HideOldTables)
            {
                m_settings.SourceSampleTable.Visible = false;
                m_settings.SourceAnalysisTable.Visible = false;

                Core.Services.BaseServices.TemplateService.UpdateTableVisibility(m_settings.SourceSampleTable);
                Core.Services.BaseServices.TemplateService.UpdateTableVisibility(m_settings.SourceAnalysisTable);
            }
                
            if (m_settings.RenameOldTables)
            {
                Core.Services.BaseServices.TemplateService.RenameTable(m_settings.SourceAnalysisTable.Name, m_settings.NewAnalysisTableName, false);
                Core.Services.BaseServices.TemplateService.RenameTable(m_settings.SourceSampleTable.Name, m_settings.NewSampleTableName, false);
            }

            if (m_settings.ReplaceTablesWithViews)
            {
                CreateLegacyViews();
            }
        }

        /// <summary>
        /// Removes the last comma anywhere in the builder. For example, "\tA AS b," followed by a
        /// newline becomes "\tA AS b" followed by a newline. If there is no comma, the builder is
        /// left unchanged.
        /// </summary>
        private static void RemoveLastComma(StringBuilder sql)
        {
            int comma = sql.ToString().LastIndexOf(',');
            if (comma >= 0)
            {
                sql.Remove(comma, 1);
            }
        }

        /// <summary>
        /// Builds one CREATE VIEW per source table that selects the new columns under the old field
        /// names. Both views run together in a single RunScripts call at the end.
        /// </summary>
        private void CreateLegacyViews()
        {
            StringBuilder sbSample = new StringBuilder();

            sbSample.AppendLine("CREATE VIEW " + m_sourceSampleTableName + " AS SELECT");

            // Mappings with no source field have no old name to expose, so they add no column.
            foreach (Core.Import.MappingSourceDestination msd in m_settings.SampleMigration.SourceDestinationMapping)
            {
                if (msd.SourceField != null)
                {
                    sbSample.AppendLine(string.Format("\t{0} AS {1},", msd.DestinationField, msd.SourceField.Name));
                }
            }

            // The last column line's comma goes, leaving valid SQL before FROM (found, not
            // counted back: the newline is one character on Mono, two on Windows).
            RemoveLastComma(sbSample);
            sbSample.AppendLine("FROM SYS_Sample");

            StringBuilder sbAnalysis = new StringBuilder();

            sbAnalysis.AppendLine("CREATE VIEW " + m_sourceAnalysisTableName + " AS SELECT");
     
            foreach (Core.Import.MappingSourceDestination msd in m_settings.AnalysisMigration.SourceDestinationMapping)
            {
                if (msd.SourceField != null)
                {
                    // The first matching case wins. A station foreign key selects the sample's
                    // station id, and the parameter id selects the parameter short name. The
                    // source unit field selects the unit short name, the sample id selects the
                    // sample name as sample_id, and any other field maps straight across.
                    if (msd.SourceField.IsStationFK())
                        sbAnalysis.AppendLine(string.Format("\t{0} as {1},", Core.Data.KnownFields.Sample.StationId, msd.SourceField.Name));
                    else if (msd.DestinationField == Core.Data.KnownFields.SampleAnalysis.ParameterId)
                        sbAnalysis.AppendLine(string.Format("\t{0} as {1},", Core.Data.KnownFields.Parameter.ShortName, msd.SourceField.Name));
                    else if (msd.SourceField == m_settings.AnalysisMigration.SourceUnitField)
                        sbAnalysis.AppendLine(string.Format("\t{0} as  {1},", Core.Data.KnownFields.Unit.ShortName, m_settings.AnalysisMigration.SourceUnitField.Name));
                    else if (msd.DestinationField == Core.Data.KnownFields.SampleAnalysis.SampleId)
                        sbAnalysis.AppendLine(string.Format("\t{0} as sample_id,", Core.Data.KnownFields.Sample.Name));
                    else
                        sbAnalysis.AppendLine(string.Format("\t{0} AS {1},", msd.DestinationField, msd.SourceField.Name));
                }
            }

            // Same trim as the sample view.
            RemoveLastComma(sbAnalysis);
            sbAnalysis.AppendLine("FROM SYS_SampleAnalysis");
            // These joins supply the parameter, sample and unit columns the special cases select.
            // Left joins keep analysis rows that have no match.
            sbAnalysis.AppendLine("\tleft join parameter on SYS_SampleAnalysis.Parameter_Id = parameter.Id");
            sbAnalysis.AppendLine("\tleft join SYS_Sample on SYS_SampleAnalysis.Sample_Id = sys_sample.id");
            sbAnalysis.AppendLine("\tleft join Unit on parameter.Unit_Id = unit.id");

            string sampleViewSQL = sbSample.ToString();
            string analysisVIewSQL = sbAnalysis.ToString();

            // Runs inside the transaction opened in PerformMigration, because it is reached only
            // through PerformResolution.
            Core.Services.CoreServices.Data.General.RunScripts(new System.Collections.Generic.List<string> { sampleViewSQL, analysisVIewSQL }, false);
        }
    }
}
