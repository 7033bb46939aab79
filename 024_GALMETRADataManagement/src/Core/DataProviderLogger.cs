using System;
using GALMETRA.Common;
using GALMETRA.DataManagement.Internal;
using Logger = GALMETRA.Common.Logger;

namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// A logger to use with the data library
    /// </summary>
    public class DataProviderLogger : ILogger
    {
        #region Interface

        /// <summary>
        /// Logs the exception.
        /// </summary>
        /// <param name="ex">The exception object.</param>
        public void LoggerException(Exception ex)
        {
            // Adapter that forwards the data library's ILogger calls to the application-wide
            // Logger. It adds no filtering or formatting of its own.
            Logger.LogException(ex);
        }

        /// <summary>
        /// Logs the exception.
        /// </summary>
        /// <param name="ex">The exception object.</param>
        /// <param name="message">The message to log.</param>
        public void LoggerException(Exception ex, string message)
        {
            Logger.LogException(ex, message);
        }

        /// <summary>
        /// Logs an information message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void LogInformation(string message)
        {
            Logger.LogInformation(message);
        }

        /// <summary>
        /// Logs the verbose.
        /// </summary>
        /// <param name="message">The message.</param>
        public void LogVerbose(string message)
        {
            Logger.LogVerbose(message);
        }

        /// <summary>
        /// Logs the verbose.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="args">extra arguments.</param>
        public void LogVerbose(string message, params object[] args)
        {
            // The arguments are passed through unchanged, so any formatting of message with args
            // happens inside Logger.LogVerbose.
            Logger.LogVerbose(message, args);
        }

        /// <summary>
        /// Logs the warning.
        /// </summary>
        /// <param name="message">The message.</param>
        public void LogWarning(string message)
        {
            Logger.LogWarning(message);
        }

        #endregion Interface
    }
}
