namespace GALMETRA.DataManagement.ImportModule
{
    /// <summary>
    /// The report-settings type codes of the sample reports.
    /// </summary>
    public static class ImportModuleProvider
    {
        /// <summary>
        /// The type of the exceedance reports kept in the project's report settings (QC reports are 5).
        /// </summary>
        public const int ReportType_ExceedanceReport = 6;
    }
}
