using System;

namespace GALMETRA.DataManagement.Data
{
    /// <summary>
    /// Raised when the user has no permission for the operation a query performs.
    /// </summary>
    [Serializable]
    public class QueryPermissionException : Exception
    {
        public QueryPermissionException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
