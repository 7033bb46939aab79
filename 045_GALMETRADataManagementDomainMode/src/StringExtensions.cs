using System.Xml;

namespace GALMETRA.DataManagement.DomainModel
{
    /// <summary>
    /// String helpers used when reading template XML.
    /// </summary>
    internal static class StringExtensions
    {
        /// <summary>
        /// Loads the string as an XML document (no external resolver).
        /// </summary>
        public static XmlDocument StringToXml(this string xml)
        {
            return UtilXML.StringToXml(xml);
        }
    }
}
