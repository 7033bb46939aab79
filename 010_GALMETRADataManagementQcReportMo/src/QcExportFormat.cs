namespace GALMETRA.DataManagement.QcReportModule
{
    /// <summary>Output formats of the QC report export.</summary>
    public enum QcExportFormat
    {
        /// <summary>
        /// Carried by ExportRequested and passed back into RunExport.
        /// </summary>
        Print,
        Pdf,
        Image,
        Word
    }
}
