using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using GALMETRA.DataManagement.ImportChemicalData;
using GALMETRA.DataManagement.ImportData.Interfaces;

namespace GALMETRA.DataManagement.Core.Import
{
    /// <summary>
    /// Represents the results of an import.
    /// </summary>
    public class ImportSummary
    {
        /// <summary>
        /// Results for individual files being imported.
        /// </summary>
        public List<ImportFileResult> Results { get; private set; } = new List<ImportFileResult>();

        /// <summary>
        /// Count of all successful file imports.
        /// </summary>
        /// <value>The files imported.</value>
        public int FilesImported
        {
            get
            {
                // Only Success counts here. A PartialSuccess file falls into FilesFailed.
                return Results.Where(x => x.Result == FileImportResult.Success).Count();
            }
        }

        /// <summary>
        /// Count of all failed file imports.
        /// </summary>
        /// <value>The files failed.</value>
        public int FilesFailed
        {
            get
            {
                // Every result other than Success counts here, including PartialSuccess, so
                // FilesImported plus FilesFailed always equals Results.Count. The report prints
                // this count as "skipped".
                return Results.Where(x => x.Result != FileImportResult.Success).Count();
            }
        }        

        /// <summary>
        /// Generates the report.
        /// </summary>
        /// <returns>System.String.</returns>
        public string GenerateReport()
        {
            var text = new StringBuilder();

            // The timestamp uses local time and the current culture's format.
            text.AppendLine($"{DateTime.Now}");

            text.AppendLine($"Total files:   \t{Results.Count}");
            text.AppendLine($"Files imported:\t{FilesImported}");
            text.AppendLine($"Files skipped: \t{FilesFailed}");

            for (int i = 0; i < Results.Count; i++)
            {
                ImportFileResult fileResult = Results[i];

                text.AppendLine();
                // File numbers start at 1, in the order the files appear in Results.
                text.AppendLine($"-= File {i + 1} - {Path.GetFileName(fileResult.File)} =-");

                text.AppendLine("Full path: " +  fileResult.File);
                // This prints the enum member name, not the text from GetDescription.
                text.AppendLine($"Result: {fileResult.Result}");
                
                // The heading is written only when there is at least one error. Without errors,
                // the loop below writes nothing.
                if (fileResult.ValidationErrors.Count > 0)
                {
                    text.AppendLine();
                    text.AppendLine("File errors");
                }

                foreach (ValidationLog validation in fileResult.ValidationErrors)
                {
                    text.AppendLine(" " + validation.ValidationIssue);
                }

                // Tables are printed in the dictionary's enumeration order, which is not
                // guaranteed to match the order they were added.
                foreach (string tableName in fileResult.TableResults.Keys)
                {
                    ITableImportResult tableResult = fileResult.TableResults[tableName];
                    
                    text.AppendLine();
                    text.AppendLine($"{tableName} results");
                    text.AppendLine($" Records imported: {tableResult.NumberOfImportedRecords}");
                    text.AppendLine($" Records inserted: {tableResult.NumberOfInserts}");
                    text.AppendLine($" Records updated: {tableResult.NumberOfUpdates}");
                    text.AppendLine($" Records failed: {tableResult.NumberOfFailedRecords}");

                    // ImportingErrors may be null, so it is checked before its rows are read. Only
                    // the first column of each error row is printed.
                    if (tableResult.ImportingErrors != null && tableResult.ImportingErrors.Rows.Count > 0)
                    {
                        text.AppendLine();
                        text.AppendLine($" {tableName} import errors:");
                        foreach (System.Data.DataRow row in tableResult.ImportingErrors.Rows)
                        {
                            text.AppendLine($"  {row[0]}");
                        }
                    }
                }

            }

            return text.ToString();
        }
    }

    /// <summary>
    /// Represents the result of the import for an individual file.
    /// </summary>
    public class ImportFileResult
    {
        /// <summary>
        /// Gets or sets the import result code
        /// </summary>
        /// <value>The result.</value>
        public FileImportResult Result { get; set; }

        /// <summary>
        /// Gets or sets the exception.
        /// </summary>
        /// <value>The exception.</value>
        public Exception ImportException { get; set; }

        /// <summary>
        /// Gets or sets the file.
        /// </summary>
        /// <value>The file.</value>
        public string File { get; set; }

        /// <summary>
        /// Gets or sets the validation errors for the file.
        /// </summary>
        /// <value>The validation errors.</value>
        public List<ValidationLog> ValidationErrors { get; private set; } = new List<ValidationLog>();

        /// <summary>
        /// Gets or sets the import result for each table being imported.
        /// </summary>
        /// <value>The table results.</value>
        public Dictionary<string, ITableImportResult> TableResults { get; set; } = new Dictionary<string, ITableImportResult>();
    }

    /// <summary>
    /// Enumeration representing the result of an import for a file.
    /// </summary>
    public enum FileImportResult
    {
        /// <summary>
        /// Success is the first member and so has the value 0. A new ImportFileResult therefore
        /// counts as a success until Result is set.
        /// </summary>
        Success,
        PartialSuccess,
        FileError,
        MappingError,
        DataError
    }

    /// <summary>
    /// File Import result extensions
    /// </summary>
    public static class FileImportResultExtensions
    {
        /// <summary>
        /// Gets the textual description of an enum item.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <returns>System.String.</returns>
        public static string GetDescription(this FileImportResult result)
        {
            // Only Success and MappingError have their own text. PartialSuccess, FileError and
            // DataError all return "Unknown".
            switch (result)
            {
                case FileImportResult.Success: 
                    return "Success";
                case FileImportResult.MappingError:
                    return "Mapping Error";
                default:
                    return "Unknown";
            }
        }
    }
}
