/*
 * Gathers one ImportFileResult per file and renders a plain-text report. It starts with a
 * timestamp and totals, then writes a section per file with its result, validation issues and, for
 * each table, record counts and error rows.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace GALMETRA.DataManagement.Core.Import
{
    public class ImportSummary
    {
        #region Properties

        public List<ImportFileResult> Results { get; private set; } = new List<ImportFileResult>();

        /// <summary>
        /// Recounted with LINQ on each access; any result other than Success counts as failed, so
        /// the two totals always add up to Results.Count.
        /// </summary>
        public int FilesImported => Results.Where(x => x.Result == FileImportResult.Success).Count();
        public int FilesFailed => Results.Where(x => x.Result != FileImportResult.Success).Count();

        #endregion

        #region Functions

        public string GenerateReport()
        {

            StringBuilder report = new StringBuilder();

            // Uses the local time and the current culture's default format.
            report.AppendLine($"{System.DateTime.Now}");
            report.AppendLine($"Total files:   \t{Results.Count}");
            report.AppendLine($"Files imported:\t{FilesImported}");
            // The "skipped" line shows FilesFailed.
            report.AppendLine($"Files skipped: \t{FilesFailed}");

            for (int i = 0; i < Results.Count; i++)
            {
                ImportFileResult importFileResult = Results[i];

                report.AppendLine();
                // Files are numbered from 1, and only the file name appears in the heading, with
                // the full path on the next line.
                report.AppendLine($"-= File {i + 1} - {Path.GetFileName(importFileResult.File)} =-");
                report.AppendLine("Full path: " + importFileResult.File);
                report.AppendLine($"Result: {importFileResult.Result}");

                // The heading is written only when there are errors to list under it.
                if (importFileResult.ValidationErrors.Count > 0)
                {
                    report.AppendLine();
                    report.AppendLine("File errors");
                }
                foreach (var validationLog in importFileResult.ValidationErrors)
                {
                    report.AppendLine(" " + validationLog.ValidationIssue);
                }

                // Tables appear in the dictionary's enumeration order.
                foreach (string dataEntityName in importFileResult.TableResults.Keys)
                {
                    var tableResult = importFileResult.TableResults[dataEntityName];

                    report.AppendLine();
                    report.AppendLine(dataEntityName + " results");
                    report.AppendLine($" Records imported: {tableResult.NumberOfImportedRecords}");
                    report.AppendLine($" Records inserted: {tableResult.NumberOfInserts}");
                    report.AppendLine($" Records updated: {tableResult.NumberOfUpdates}");
                    report.AppendLine($" Records failed: {tableResult.NumberOfFailedRecords}");

                    // ImportingErrors is a DataTable that may be null; only the first column of
                    // each row is written.
                    if (tableResult.ImportingErrors != null && tableResult.ImportingErrors.Rows.Count > 0)
                    {
                        report.AppendLine();
                        report.AppendLine(" " + dataEntityName + " import errors:");
                        foreach (System.Data.DataRow row in tableResult.ImportingErrors.Rows)
                        {
                            report.AppendLine($"  {row[0]}");
                        }
                    }
                }



            }

            return report.ToString();

        }
        #endregion


    }
}
