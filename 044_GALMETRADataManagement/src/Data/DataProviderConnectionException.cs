using System;

namespace GALMETRA.DataManagement.Data
{
    /// <summary>
    /// Raised when a data provider cannot connect to its database.
    /// </summary>
    [Serializable]
    public class DataProviderConnectionException : Exception
    {
        public DataProviderConnectionException(string message)
            : base(message)
        {
        }

        public DataProviderConnectionException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
