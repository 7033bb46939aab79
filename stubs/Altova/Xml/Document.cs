// Stands in for Altova.Xml.Document of the Altova data-binding library: the base of the generated
// document class, which reads XML text into the DOM that the generated element classes wrap.
using System.Xml;

namespace Altova.Xml
{
    public abstract class Document
    {
        protected Document()
        {
        }

        /// <summary>
        /// Parses XML text (external DTDs and entities are not fetched) and returns its root element.
        /// </summary>
        public XmlNode LoadFromString(string xml)
        {
            var document = new XmlDocument { XmlResolver = null };
            document.LoadXml(xml);
            return document.DocumentElement;
        }

        /// <summary>
        /// Declares on the root node the namespaces that the schema uses; generated per schema.
        /// </summary>
        protected abstract void DeclareNamespaces(Node node);
    }
}
