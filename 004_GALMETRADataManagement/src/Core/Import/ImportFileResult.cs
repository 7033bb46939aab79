/*
 * Outcome of importing one file: overall result, any exception, per-table results keyed by name,
 * and validation errors; ImportSummary reports these.
 */
using System;
using System.Collections.Generic;
using GALMETRA.DataManagement.ImportChemicalData;
using GALMETRA.DataManagement.ImportData.Interfaces;

namespace GALMETRA.DataManagement.Core.Import
{
    public class ImportFileResult
    {
        public FileImportResult Result { get; set; }

        public Exception ImportException { get; set; }
        public Dictionary<string, ITableImportResult> TableResults { get; set; } = new Dictionary<string, ITableImportResult>();
        public string File { get; set; }

        /// <summary>
        /// The private setter keeps the list itself fixed; callers add entries to it.
        /// </summary>
        public List<ValidationLog> ValidationErrors { get; private set; } = new List<ValidationLog>();

    }
}
