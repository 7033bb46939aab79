/*
 * Declares a logger for plain messages, debug messages, and exceptions with or without text.
 */
namespace GALMETRA.V3D.Interface
{
    public interface I3DViewLogger
    {
        void LogDebug(string message);
        void Log(string message);
        void Log(System.Exception ex);
        void Log(System.Exception ex, string message);
    }
}
