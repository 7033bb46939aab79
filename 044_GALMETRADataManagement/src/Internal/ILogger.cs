/*
 * Logging contract with warning, information and verbose levels, plus exception logging with an
 * optional message.
 */
using System;

namespace GALMETRA.DataManagement.Internal
{
    public interface ILogger
    {
        void LogWarning(string message);

        void LogInformation(string message);

        void LogVerbose(string message);
        /// <summary>
        /// Overload taking extra arguments alongside the message.
        /// </summary>
        void LogVerbose(string message, params object[] args);
        void LoggerException(Exception ex);
        void LoggerException(Exception ex, string message);
    }
}
