namespace GALMETRA.Interpolation
{
    /// <summary>
    /// Provides a method to log <see cref="string"/> messages.
    /// </summary>
    public interface IInterpolatorLogger
    {
        /// <summary>
        /// Returns nothing, so the caller learns of a failure only through exceptions.
        /// </summary>
        void Log(string message);
    }
}
