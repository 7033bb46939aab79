// Stands in for Altova.Xml.XmlException of the Altova data-binding library.
using System;

namespace Altova.Xml
{
    /// <summary>
    /// Raised by the data-binding classes, e.g. for a cursor or an index that is out of range.
    /// </summary>
    public class XmlException : AltovaException
    {
        public XmlException(string message) : base(message)
        {
        }

        public XmlException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
