using System;

namespace GALMETRA.DataManagement.Data
{
    /// <summary>
    /// Raised when the server refuses the login of a data provider's connection.
    /// </summary>
    [Serializable]
    public class LoginException : Exception
    {
        public LoginException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
