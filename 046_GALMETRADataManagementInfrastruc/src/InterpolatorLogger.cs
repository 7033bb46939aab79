/*
 * Adapts interpolation logging to the common logger, writing every message at verbose level.
 */
using GALMETRA.Interpolation;

namespace GALMETRA.DataManagement.Infrastructure.Library
{
    public class InterpolatorLogger : IInterpolatorLogger
    {
        public void Log(string message)
        {
            Common.Logger.LogVerbose(message);
        }

    }
}
