using System.Xml;

namespace GALMETRA.Common
{
    /// <summary>
    /// Extension forms of UtilXML's node builders, as the publishers call them
    /// (doc.AppendRootNode("Pages"), node.AppendChildNode("Page", title)), and of its attribute
    /// writers (node.SaveXMLAttrValue("Name", name)).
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

        public static void SaveXMLAttrValue(this XmlNode xNode, string strAttrName, string s)
        {
            UtilXML.SaveXMLAttrValue(xNode, strAttrName, s);
        }

        public static void SaveXMLAttrValue(this XmlNode xNode, string strAttrName, int n)
        {
            UtilXML.SaveXMLAttrValue(xNode, strAttrName, n);
        }

        public static void SaveXMLAttrValue(this XmlNode xNode, string strAttrName, bool b)
        {
            UtilXML.SaveXMLAttrValue(xNode, strAttrName, b);
        }
    }
}
