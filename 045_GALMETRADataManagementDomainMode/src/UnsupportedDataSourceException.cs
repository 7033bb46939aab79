/*
 * An exception type that holds a message and, optionally, the exception that caused it.
 */
namespace GALMETRA.DataManagement.DomainModel
{
    using System;

    public class UnsupportedDataSourceException : Exception
    {
        /// <summary>
        /// Passing the cause as InnerException keeps its own stack trace for whoever catches this.
        /// </summary>
        public UnsupportedDataSourceException(string message, Exception inner)
            : base(message, inner)
        {
        }

        public UnsupportedDataSourceException(string message)
            : base(message)
        {
        }
    }
}
