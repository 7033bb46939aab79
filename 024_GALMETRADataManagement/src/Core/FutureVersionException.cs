using System;

namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// Thrown when a project was made by a newer version of the program than the one running.
    /// </summary>
    public class FutureVersionException : Exception
    {
        public FutureVersionException(string message)
            : base(message)
        {
        }
    }
}
