namespace GALMETRA.Common
{
    /// <summary>
    /// Values rise from Error (0) to Verbose (3), so a higher level includes more detail.
    /// </summary>
    public enum LoggingLevel
    {
        Error,
        Warning,
        Information,
        Verbose,
        /// <summary>
        /// The levels below follow Verbose, so each is written only when the logging level is at
        /// least as detailed: Medium and Low for minor progress notes, Debug and Analyze for
        /// developer traces.
        /// </summary>
        Medium,
        Low,
        Debug,
        Analyze
    }
}
