// Stands in for Altova.AltovaException of the Altova data-binding library.
using System;

namespace Altova
{
    /// <summary>
    /// Base of the library's own exceptions.
    /// </summary>
    public class AltovaException : Exception
    {
        public AltovaException(string message) : base(message)
        {
        }

        public AltovaException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
