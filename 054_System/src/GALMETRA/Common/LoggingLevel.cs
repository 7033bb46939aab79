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
        Verbose
    }
}
