namespace GALMETRA.DataManagement.ReportModule
{
    /// <summary>
    /// Office report interface.
    /// </summary>
    public interface IOfficeReport
    {
        /// <summary>
        /// Name of the office report.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The input file path.
        /// </summary>
        string FilePath { get; }

        /// <summary>
        /// Indicates whether a report is a template or fixed report.
        /// </summary>
        bool IsTemplate { get; }
    }
}
