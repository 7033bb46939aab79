using System;

namespace GALMETRA.DataManagement.Data
{
    /// <summary>
    /// Raised when a query does not complete in the time allotted to it.
    /// </summary>
    [Serializable]
    public class QueryTimeoutException : Exception
    {
        public QueryTimeoutException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
