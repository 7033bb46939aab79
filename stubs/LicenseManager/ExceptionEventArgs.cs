// Stands in for LicenseManager.ExceptionEventArgs of the RLM licence manager library.
using System;

namespace LicenseManager
{
    /// <summary>
    /// Carries an exception raised inside the licence controller.
    /// </summary>
    public class ExceptionEventArgs : EventArgs
    {
        public ExceptionEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }
    }
}
