namespace GALMETRA.Interpolation
{
    /// <summary>
    /// Use this interface if you are interested in the messages that the interpolator produces during
    /// interpolation operations.
    /// </summary>
    public interface IInterpolatorLogger
    {
        /// <summary>
        /// Receives progress and diagnostic messages as plain text.
        /// </summary>
        void Log(string message);
    }
}
