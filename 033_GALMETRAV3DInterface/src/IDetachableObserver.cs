using System;

namespace GALMETRA.V3D.Interface
{
    /// <summary>
    /// Observer to notify when an event of handler to be removed.
    /// </summary>
    /// <typeparam name="T">IProcessor</typeparam>
    public interface IDetachableObserver<T>
    {
        /// <summary>
        /// Disposing the returned handle detaches the processor again.
        /// </summary>
        IDisposable Attach(T processor);

        void OnCompleted();

        void OnError(Exception error);

        /// <summary>
        /// Removes all attached processors at once.
        /// </summary>
        void Clear();
    }
}
