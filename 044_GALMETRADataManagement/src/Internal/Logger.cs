/*
 * A static front end that passes log calls to one shared ILogger, set through SetLogger. Every
 * logging method throws InvalidOperationException until a logger has been set, so SetLogger must
 * be called before any logging. To discard log output without errors, pass a NonLogger.
 */
using System;

namespace GALMETRA.DataManagement.Internal
{
    public class Logger
    {        
        /// <summary>
        /// A single static instance shared by all callers. The last SetLogger call wins, and
        /// setting null brings back the throwing behaviour.
        /// </summary>
        private static ILogger m_logger;

        public static void SetLogger(ILogger logger)
        {
            m_logger = logger;
        }

        /// <summary>
        ///     Log an exception to the log file.
        /// </summary>
        /// <param name="ex">Exception being logged</param>
        public static void LogException(Exception ex)
        {
            if (m_logger == null)
                throw new InvalidOperationException(
                    "No logger imlementation has been set. If no logging is required, use Logger.SetLogger(NonLogger());");

            // Exceptions are passed to the implementation's LoggerException method.
            m_logger.LoggerException(ex);
        }

        public static void LogException(Exception ex, string message)
        {
            if (m_logger == null)
                throw new InvalidOperationException(
                    "No logger imlementation has been set. If no logging is required, use Logger.SetLogger(NonLogger());");

            m_logger.LoggerException(ex, message);
        }

        public static void LogInformation(string message)
        {
            if (m_logger == null)
                throw new InvalidOperationException(
                    "No logger imlementation has been set. If no logging is required, use Logger.SetLogger(NonLogger());");

            m_logger.LogInformation(message);
        }

        public static void LogWarning(string message)
        {
            if (m_logger == null)
                throw new InvalidOperationException(
                    "No logger imlementation has been set. If no logging is required, use Logger.SetLogger(NonLogger());");

            m_logger.LogWarning(message);
        }

        public static void LogVerbose(string message)
        {
            if (m_logger == null)
                throw new InvalidOperationException(
                    "No logger imlementation has been set. If no logging is required, use Logger.SetLogger(NonLogger());");
            
            m_logger.LogVerbose(message);
        }

        public static void LogVerbose(string message, params object[] args)
        {
            if (m_logger == null)
                throw new InvalidOperationException(
                    "No logger imlementation has been set. If no logging is required, use Logger.SetLogger(NonLogger());");

            // The format arguments are passed on unchanged to the implementation's LogVerbose
            // overload.
            m_logger.LogVerbose(message, args);
        }
    }
}
