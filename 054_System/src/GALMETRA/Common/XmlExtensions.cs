using System.Xml;

namespace GALMETRA.Common
{
    /// <summary>
    /// Extension forms of UtilXML's node builders, as the publishers call them
    /// (doc.AppendRootNode("Pages"), node.AppendChildNode("Page", title)).
    /// </summary>
    public static class XmlExtensions
    {
        public static XmlNode AppendRootNode(this XmlDocument xml, string strNodeName)
        {
            return UtilXML.AppendRootNode(xml, strNodeName);
        }

        public static XmlNode AppendChildNode(this XmlNode xNode, string strNodeName)
        {
            return UtilXML.AppendChildNode(xNode, strNodeName);
        }

        public static XmlNode AppendChildNode(this XmlNode xNode, string strNodeName, string strNodeValue)
        {
            return UtilXML.AppendChildNode(xNode, strNodeName, strNodeValue);
        }
    }
}
