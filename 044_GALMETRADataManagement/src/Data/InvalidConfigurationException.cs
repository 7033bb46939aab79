using System;

namespace GALMETRA.DataManagement.Data
{
    /// <summary>
    /// Raised when the server or database is not set up for an operation; the flags tell which setting is missing.
    /// </summary>
    [Serializable]
    public class InvalidConfigurationException : Exception
    {
        public InvalidConfigurationException(string message)
            : base(message)
        {
        }

        public InvalidConfigurationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// The server or database does not allow contained users.
        /// </summary>
        public bool ContainmentNotEnabled { get; set; }

        /// <summary>
        /// No server login matches the user to create.
        /// </summary>
        public bool MissingLogin { get; set; }

        /// <summary>
        /// A fixed database role (db_datareader, db_datawriter, db_ddladmin) is missing.
        /// </summary>
        public bool MissingRole { get; set; }
    }
}
