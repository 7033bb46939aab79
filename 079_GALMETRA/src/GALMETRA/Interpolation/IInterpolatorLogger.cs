/*
 * Declares a single-method contract that receives text log messages.
 */
namespace GALMETRA.Interpolation
{
    public interface IInterpolatorLogger
    {
        void Log(string message);
    }
}
