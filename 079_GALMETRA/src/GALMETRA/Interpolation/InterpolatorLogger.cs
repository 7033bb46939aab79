namespace GALMETRA.Interpolation
{
    /// <summary>
    /// Process-wide log of the engine: messages go to the logger the host set, and are dropped
    /// while none is set.
    /// </summary>
    public class InterpolatorLogger : IInterpolatorLogger
    {
        private static readonly InterpolatorLogger _instance = new InterpolatorLogger();
        private IInterpolatorLogger _logger;

        private InterpolatorLogger()
        {
        }

        public static InterpolatorLogger Instance { get { return _instance; } }

        public void SetLogger(IInterpolatorLogger logger)
        {
            _logger = logger;
        }

        public void Log(string message)
        {
            IInterpolatorLogger logger = _logger;
            if (logger != null && !ReferenceEquals(logger, this))
            {
                logger.Log(message);
            }
        }
    }
}
