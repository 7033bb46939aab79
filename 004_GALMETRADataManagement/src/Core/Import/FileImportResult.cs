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

}
