// Stands in for Altova.Types.StringParseException of the Altova data-binding library.
using System;

namespace Altova.Types
{
    /// <summary>
    /// Raised when text is not a valid lexical value of a schema type.
    /// </summary>
    public class StringParseException : AltovaException
    {
        public StringParseException(string message) : base(message)
        {
        }

        public StringParseException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
