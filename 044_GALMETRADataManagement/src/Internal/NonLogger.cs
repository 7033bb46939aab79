/*
 * An ILogger whose every method does nothing. Passing it to Logger.SetLogger satisfies Logger's
 * must-be-set check and silently discards all exception, information, warning and verbose
 * messages.
 */
using System;

namespace GALMETRA.DataManagement.Internal
{
    public class NonLogger : ILogger
    {
        public void LoggerException(Exception ex)
        {
        }

        public void LoggerException(Exception ex, string message)
        {
        }

        public void LogInformation(string message)
        {
        }

        public void LogVerbose(string message)
        {
        }

        public void LogVerbose(string message, params object[] args)
        {
        }

        public void LogWarning(string message)
        {
        }
    }
}
