using System;

namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// Thrown when the user ends an operation (declines an upgrade, cancels opening a project or a
    /// publish); callers catch it and stop without reporting an error.
    /// </summary>
    public class TerminationException : Exception
    {
        public TerminationException()
        {
        }

        public TerminationException(string message)
            : base(message)
        {
        }
    }
}
