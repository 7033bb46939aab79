using System.IO;
using System.Text;
using System.Xml;
using GALMETRA.Common;

namespace System.Xml
{
	/// <summary>
	/// Summary description for UtilXML.
	/// </summary>
	public class UtilXML
	{
        private const string strTrue = "True";
        private const string strFalse = "False";

        /// <summary>
        /// XML setting
        /// </summary>
        private static XmlWriterSettings _settings;

        #region Constructor
        /// <summary>
        /// init xml settings
        /// </summary>
        static UtilXML()
        {
            // Shared by every SaveXml call; set once in the static constructor and never changed
            // afterwards.
            _settings = new XmlWriterSettings();
            _settings.Indent = true;
            _settings.IndentChars = "\x20\x20\x20\x20";
            _settings.NewLineChars = "\r\n";
            _settings.NewLineHandling = NewLineHandling.Replace;
            // No declaration is written, so a header added by SaveXMLHeader is the only one that
            // can appear in a saved file.
            _settings.OmitXmlDeclaration = true;
            // ASCII output means the writer emits any non-ASCII character as a character
            // reference, not as raw bytes.
            _settings.Encoding = Encoding.ASCII;
        }
        #endregion

        #region GetXMLAttrValue function
        /// <summary>
        /// 取得Node的Attribute及其Value
        /// </summary>
        /// <param name="xNode"></param>
        /// <param name="strAttrName"></param>
        /// <param name="n"></param>
        public static void GetXMLAttrValue(XmlNode xNode, string strAttrName, ref int n)
        {
            // The out value is reset to 0 first, so a null node or a missing attribute always
            // yields 0 and never the caller's earlier value.
            n = 0;
            if (xNode == null)
            {
                return;
            }
            XmlAttribute xmlAttr = (XmlAttribute)xNode.Attributes.GetNamedItem(strAttrName);
            if (xmlAttr != null)
            {
                n = UtilConverter.ToInt32E(xmlAttr.Value);
            }
        }

        public static void GetXMLAttrValue(XmlNode xNode, string strAttrName, ref double f)
        {
            f = 0;
            if (xNode == null)
            {
                return;
            }
            XmlAttribute xmlAttr = (XmlAttribute)xNode.Attributes.GetNamedItem(strAttrName);
            if (xmlAttr != null)
            {
                f = UtilConverter.ToDoubleE(xmlAttr.Value);
            }
        }

        public static void GetXMLAttrValue(XmlNode xNode, string strAttrName, ref string s)
        {
            s = "";
            if (xNode == null)
            {
                return;
            }
            XmlAttribute xmlAttr = (XmlAttribute)xNode.Attributes.GetNamedItem(strAttrName);
            if (xmlAttr != null)
            {
                s = xmlAttr.Value;
            }
        }

        /// <summary>
        /// Unlike the other overloads, b is left unchanged on a null node or a missing attribute,
        /// which lets GetXMLAttrWithDefaultValue pre-load the default.
        /// </summary>
        public static void GetXMLAttrValue(XmlNode xNode, string strAttrName, ref bool b)
        {
            if (xNode == null)
            {
                return;
            }
            XmlAttribute xmlAttr = (XmlAttribute)xNode.Attributes.GetNamedItem(strAttrName);
            if (xmlAttr != null)
            {
                // Only a case-insensitive "True" gives true; any other text, including "1", gives
                // false.
                b = string.Compare(strTrue, xmlAttr.Value, true) == 0;
            }
        }

        public static void GetXMLAttrValue(XmlNode xNode, string strAttrName, ref Guid id)
        {
            string strValue = "";
            GetXMLAttrValue(xNode, strAttrName, ref strValue);
            // A missing or empty attribute gives Guid.Empty; any other text must parse as a Guid
            // or the constructor throws.
            if (strValue.Length <= 0)
            {
                id = Guid.Empty;
            }
            else
            {
                // Throws FormatException for text that is not a Guid.
                id = new Guid(strValue);
            }
        }

        /// <summary>
        /// Get CData Value
        /// </summary>
        /// <param name="xNode"></param>
        /// <param name="strData"></param>
        public static void GetCDataValue(XmlNode xNode, ref string strData)
        {
            if (xNode == null)
            {
                strData = "";
                return;
            }
            strData = "";
            // Only the first CDATA child is read; later CDATA sections and text nodes are ignored.
            int count = xNode.ChildNodes.Count;
            for (int i = 0; i < count; i++)
            {
                XmlNode child = xNode.ChildNodes[i];
                if (child.NodeType == XmlNodeType.CDATA)
                {
                    strData = child.Value;
                    break;
                }
            }
        }
        #endregion

        #region Get 取得型態有預設值的xml屬性值
        /// <summary>
        /// Get bool if the attribtue name exists. Otherwise return default value.
        /// </summary>
        /// <param name="xNode"></param>
        /// <param name="strAttrName"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static bool GetXMLAttrWithDefaultValue(XmlNode xNode, string strAttrName, bool defaultValue)
        {
            bool value = defaultValue;
            GetXMLAttrValue(xNode, strAttrName, ref value);
            return value;
        }

        /// <summary>
        /// Get int if the attribtue name exists. Otherwise return default value.
        /// </summary>
        /// <param name="xNode"></param>
        /// <param name="strAttrName"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static int GetXMLAttrWithDefaultValue(XmlNode xNode, string strAttrName, int defaultValue)
        {
            // The default is kept only when the node or attribute is missing; a present attribute
            // is always converted, even when it is empty.
            int n = defaultValue;
            if (xNode == null)
            {
                return n;
            }
            XmlAttribute xmlAttr = (XmlAttribute)xNode.Attributes.GetNamedItem(strAttrName);
            if (xmlAttr != null)
            {
                n = UtilConverter.ToInt32E(xmlAttr.Value);
            }
            return n;
        }

        /// <summary>
        /// Get double if the attribtue name exists. Otherwise return default value.
        /// </summary>
        /// <param name="xNode"></param>
        /// <param name="strAttrName"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static double GetXMLAttrWithDefaultValue(XmlNode xNode, string strAttrName, double defaultValue)
        {
            double f = defaultValue;
            if (xNode == null)
            {
                return f;
            }
            XmlAttribute xmlAttr = (XmlAttribute)xNode.Attributes.GetNamedItem(strAttrName);
            if (xmlAttr != null)
            {
                f = UtilConverter.ToDoubleE(xmlAttr.Value);
            }
            return f;
        }

        /// <summary>
        /// Get string if the attribtue name exists. Otherwise return default value.
        /// </summary>
        /// <param name="xNode"></param>
        /// <param name="strAttrName"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static string GetXMLAttrWithDefaultValue(XmlNode xNode, string strAttrName, string defaultValue)
        {
            string s = defaultValue;
            if (xNode == null)
            {
                return s;
            }
            XmlAttribute xmlAttr = (XmlAttribute)xNode.Attributes.GetNamedItem(strAttrName);
            if (xmlAttr != null)
            {
                s = xmlAttr.Value;
            }
            return s;
        }
        #endregion

        #region Get Node CData or Text

        /// <summary>
        /// Gets the node's cdata value. Returns empty string if none is found
        /// </summary>
        /// <param name="node">The node to get the cdata from</param>
        /// <returns>Empty string if no cdata is found</returns>
        public static string GetNodeCDataValue(XmlNode node)
        {
            if (node == null)
            {
                return string.Empty;
            }
            // Returns the first CDATA child only, so adjacent sections are not joined.
            foreach(XmlNode child in node.ChildNodes)
            {
                if (child.NodeType == XmlNodeType.CDATA)
                {
                    return child.Value;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the node's text value. Returns empty string if none is found. Returns the value of the first
        /// child node that is either a Text or a CDATA node.
        /// </summary>
        /// <param name="node">The node to get the text from</param>
        /// <returns>Empty string if no text is found.</returns>
        public static string GetNodeText(XmlNode node)
        {
            if (node == null)
            {
                return string.Empty;
            }
            foreach(XmlNode child in node.ChildNodes)
            {
                // A leading text node wins over a later CDATA node; whitespace text nodes count if
                // the document kept them.
                if (child.NodeType == XmlNodeType.Text || child.NodeType == XmlNodeType.CDATA)
                {
                    return child.Value;
                }
            }

            return string.Empty;
        }
        #endregion

        #region SaveXMLAttrValue function
        /// <summary>
        /// 儲存Node的Attribute及其Value
        /// </summary>
        /// <param name="xNode"></param>
        /// <param name="strAttrName"></param>
        /// <param name="n"></param>
        public static void SaveXMLAttrValue(XmlNode xNode, string strAttrName, int n)
        {
            if (xNode == null)
            {
                return;
            }
            // Reuses an existing attribute so a second save overwrites it rather than adding a
            // duplicate name.
            XmlAttribute xmlAttr = (XmlAttribute)xNode.Attributes.GetNamedItem(strAttrName);
            if (xmlAttr == null)
            {
                xmlAttr = xNode.OwnerDocument.CreateAttribute(strAttrName);
            }
            xmlAttr.Value = UtilConverter.ToStringE(n);
            // Appending an attribute that is already present leaves a single attribute with that
            // name.
            xNode.Attributes.Append(xmlAttr);
        }

        public static void SaveXMLAttrValue(XmlNode xNode, string strAttrName, double f)
        {
            if (xNode == null)
            {
                return;
            }
            XmlAttribute xmlAttr = (XmlAttribute)xNode.Attributes.GetNamedItem(strAttrName);
            if (xmlAttr == null)
            {
                xmlAttr = xNode.OwnerDocument.CreateAttribute(strAttrName);
            }
            xmlAttr.Value = UtilConverter.ToStringE(f);
            xNode.Attributes.Append(xmlAttr);
        }

        public static void SaveXMLAttrValue(XmlNode xNode, string strAttrName, string s)
        {
            if (xNode == null)
            {
                return;
            }
            XmlAttribute xmlAttr = (XmlAttribute)xNode.Attributes.GetNamedItem(strAttrName);
            if (xmlAttr == null)
            {
                xmlAttr = xNode.OwnerDocument.CreateAttribute(strAttrName);
            }
            xmlAttr.Value = s;
            xNode.Attributes.Append(xmlAttr);
        }

        public static void SaveXMLAttrValue(XmlNode xNode, string strAttrName, bool b)
        {
            if (xNode == null)
            {
                return;
            }
            XmlAttribute xmlAttr = (XmlAttribute)xNode.Attributes.GetNamedItem(strAttrName);
            if (xmlAttr == null)
            {
                xmlAttr = xNode.OwnerDocument.CreateAttribute(strAttrName);
            }
            xmlAttr.Value = b ? strTrue : strFalse;
            xNode.Attributes.Append(xmlAttr);
        }

        public static void SaveXMLAttrValue(XmlNode xNode, string strAttrName, Guid id)
        {
            if (xNode == null)
            {
                return;
            }
            XmlAttribute xmlAttr = (XmlAttribute)xNode.Attributes.GetNamedItem(strAttrName);
            if (xmlAttr == null)
            {
                xmlAttr = xNode.OwnerDocument.CreateAttribute(strAttrName);
            }
            xmlAttr.Value = id.ToString();
            xNode.Attributes.Append(xmlAttr);
        }
        #endregion

        #region save 儲存xml檔 並 加dtd資訊

        /// <summary>
        /// Append the xml declaration and a comment to the document
        /// </summary>
        /// <param name="xml"></param>
        /// <param name="strComment"></param>
        public static void SaveXMLHeader(XmlDocument xml, string strComment)
        {
            if (xml == null)
            {
                return;
            }

            //Save XML comments
            //<?xml version="1.0"  encoding="UTF-8"?>
            string strXmlComments = @"version=""1.0""  encoding=""utf-8""";
            XmlProcessingInstruction xpi = xml.CreateProcessingInstruction("xml", strXmlComments);
            xml.AppendChild(xpi);

            XmlComment comment = xml.CreateComment(strComment);
            xml.AppendChild(comment);

        }

        /// <summary>
        /// 新增</summary>
        /// <param columnName="xNode"></param>
        /// <param columnName="strData"></param>
        public static void SaveCData(XmlNode xNode, string strData)
        {
            if (xNode == null)
            {
                return;
            }
            // Adds a new section on every call, so saving twice leaves two CDATA children and
            // readers return only the first.
            XmlCDataSection node = xNode.OwnerDocument.CreateCDataSection(strData);
            xNode.AppendChild(node);
        }


        /// <summary>
        /// Embed the content of a file as base64 text in a CDATA section of the node
        /// </summary>
        /// <param name="node"></param>
        /// <param name="file"></param>
        public static void SaveEmbeddedFile(XmlNode node, string file)
        {
            var value = string.Empty;
            if (node == null)
            {
                return;
            }
            // A missing file still writes an empty CDATA section, so readers cannot tell it apart
            // from an empty file.
            if (File.Exists(file))
            {
                byte[] buffer = File.ReadAllBytes(file);
                if (buffer != null)
                {
                    // InsertBreaks wraps the output every 76 characters; Convert.FromBase64String
                    // accepts those line breaks.
                    value = Convert.ToBase64String(buffer, Base64FormattingOptions.InsertLineBreaks);
                }
            }
            SaveCData(node, value);
        }


        /// <summary>
        /// 修改XML檔的 Node的Attribute
        /// </summary>
        /// <param name="xmlFile"></param>
        /// <param name="elementNodeName"></param>
        /// <param name="attributeName"></param>
        /// <param name="newValue"></param>
        public static void RenameAttribute(string xmlFile,
            string elementNodeName, string attributeName, string newValue)
        {
            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            xml.Load(xmlFile);
            // elementNodeName is an XPath; if it or the attribute matches nothing, this throws
            // NullReferenceException and the file is not saved.
            xml.SelectSingleNode(elementNodeName).Attributes[attributeName].Value = newValue;
            xml.Save(xmlFile);
        }
        #endregion


        #region function with append child node

        /// <summary>
        /// to append a xmlnode object to the xmlnodecollection with an inputted nodename. 
        /// </summary>
        /// <param name="xNode"></param>
        /// <param name="strNodeName"></param>
        /// <returns></returns>
        public static XmlNode AppendChildNode(XmlNode xNode, string strNodeName)
        {
            if (xNode == null)
            {
                return null;
            }
            // Spaces become underscores because element names cannot contain spaces; other invalid
            // characters still throw.
            XmlNode objNode = xNode.OwnerDocument.CreateElement(strNodeName.Replace(' ', '_'));
            xNode.AppendChild(objNode);
            return objNode;
        }

        /// <summary>
        /// to append a xmlnode object to the xmlnodecollection 
        /// with an inputted nodename and inputted nodevalue
        /// </summary>
        /// <param name="xNode"></param>
        /// <param name="strNodeName"></param>
        /// <param name="strNodeValue"></param>
        /// <returns></returns>
        public static XmlNode AppendChildNode(XmlNode xNode, string strNodeName, string strNodeValue)
        {
            if (xNode == null)
            {
                return null;
            }
            XmlDocument objDoc = xNode.OwnerDocument;
            XmlNode objNode = objDoc.CreateElement(strNodeName.Replace(' ', '_'));
            XmlText xmlText = objDoc.CreateTextNode(strNodeValue);
            xNode.AppendChild(objNode);
            objNode.AppendChild(xmlText);
            return objNode;
        }

        /// <summary>
        /// Appends the document element named strNodeName and returns it.
        /// </summary>
        public static XmlNode CreateRootNode(XmlDocument xml, string strNodeName)
        {
            return AppendRootNode(xml, strNodeName);
        }

        /// <summary>
        /// Appends a child element named strNodeName to xNode and returns it.
        /// </summary>
        public static XmlNode CreateNode(XmlNode xNode, string strNodeName)
        {
            return AppendChildNode(xNode, strNodeName);
        }

        public static XmlNode AppendRootNode(XmlDocument xml, string strNodeName)
        {
            if (xml == null)
            {
                return null;
            }
            XmlNode rootNode = xml.CreateElement(strNodeName.Replace(' ', '_'));
            xml.AppendChild(rootNode);
            return rootNode;
        }

        /// <summary>
        /// To append child node with inner xml
        /// </summary>
        /// <param name="node"></param>
        /// <param name="strMarkup"></param>
        public static void AppendInnerXml(XmlNode node, string strMarkup)
        {
            // strMarkup must hold one complete element with a single root; null throws and empty
            // text does nothing.
            if (node != null && strMarkup.Length > 0)
            {
                XmlDocument fragment = new XmlDocument();
                fragment.XmlResolver = null;
                fragment.LoadXml(strMarkup);
                // The node is imported so it belongs to the target document; a node from another
                // document cannot be appended.
                XmlNode importNode = node.OwnerDocument.ImportNode(fragment.DocumentElement, true);
                node.AppendChild(importNode);
            }
        }

        public static XmlNode InsertChildNode(XmlNode node, int index, string strNodeName)
        {
            XmlNode objNode = null;
            if (node == null)
            {
                return null;
            }
            // An index at or past the child count, or a negative one, falls through to appending
            // at the end.
            if (node.HasChildNodes && node.ChildNodes.Count > index)
            {
                objNode = node.OwnerDocument.CreateElement(strNodeName.Replace(' ', '_'));
                node.InsertBefore(objNode, node.ChildNodes[index]);
            }
            else
            {
                objNode = AppendChildNode(node, strNodeName);
            }
            return objNode;

        }
        #endregion


        #region CheckChildNode function
        /// <summary>
        /// 確認所輸入的子節點是否存在
        /// </summary>
        /// <param name="node"></param>
        /// <param name="nameChildNode"></param>
        /// <returns></returns>
        public static XmlNode CheckChildNode(XmlNode node, string nameChildNode)
        {
            XmlNode childNode;
            if (node == null)
            {
                return null;
            }
            // nameChildNode is used as an XPath for lookup but as an element name when created, so
            // the two agree only for plain names without spaces.
            childNode = node.SelectSingleNode(nameChildNode);
            if (childNode == null)
            {
                // do a creat elenet.
                childNode = AppendChildNode(node, nameChildNode);
            }
            return childNode;
        }
        #endregion


        #region XML <-> String conversion

        /// <summary>
        /// Convert xnl object to string format
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        public static string XmlToString(XmlDocument xml)
        {
            string strData = "";
            if (xml == null)
            {
                return "";
            }
            using (MemoryStream xmlstream = new MemoryStream())
            {
                xml.Save(xmlstream);
                // Assumes the document saved as UTF-8; a declaration naming another encoding would
                // decode wrongly.
                strData = Encoding.UTF8.GetString((xmlstream).ToArray()).TrimStart('\uFEFF');
            }
            return strData;
        }

        /// <summary>
        /// Convert xml object to string format
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        public static string XmlToStringDefaultEncoding(XmlDocument xml)
        {
            string strData = "";
            if (xml == null)
            {
                return "";
            }
            using (StringWriter sw = new StringWriter())
            {
                using (XmlTextWriter xw = new XmlTextWriter(sw))
                {
                    // StringWriter reports UTF-16, so any declaration written carries that
                    // encoding, not the file's.
                    xml.WriteTo(xw);
                    strData = sw.ToString();
                }
            }
            return strData;
        }


        public static XmlDocument StringToXml(string strData)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(strData);
            return doc;
        }

        /// <summary>
        /// Convert string to xml object
        /// </summary>
        /// <param name="strData"></param>
        /// <returns></returns>
        public static XmlDocument StringToXmlUTF8(string strData)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            using (MemoryStream strd = new MemoryStream(Encoding.UTF8.GetBytes(strData)))
            {
                strd.Flush();
                strd.Position = 0;
                doc.Load(strd);
            }
            return doc;
        }


        /// <summary>
        /// Load a XML file
        /// </summary>
        /// <param name="strFile"></param>
        /// <returns></returns>
        public static XmlDocument LoadXml(string strFile)
        {
            XmlDocument xml = new XmlDocument();
            xml.PreserveWhitespace = false;
            xml.XmlResolver = null;
            xml.Load(strFile);
            return xml;  
        }

        /// <summary>
        /// Load a XML file with encoding
        /// </summary>
        /// <param name="strFile"></param>
        /// <param name="strEncoding"></param>
        /// <returns></returns>
        public static XmlDocument LoadXml(string strFile, string strEncoding)
        {
            Encoding encoding = Encoding.GetEncoding(strEncoding);
            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            using (StreamReader sr = new StreamReader(strFile, encoding))
            {
                xml.Load(sr);
            }
            return xml;
        }

        /// <summary>
        /// Save a XML file 
        /// </summary>
        /// <param name="strFile"></param>
        /// <param name="xml"></param>
        public static void SaveXml(string strFile, XmlDocument xml)
        {
            // Uses the shared settings: 4-space indent, CRLF line breaks, no declaration, ASCII
            // encoding.
            using (XmlWriter writer = XmlWriter.Create(strFile, _settings))
            {
                xml.WriteTo(writer);
            }
        }
        #endregion
	}

}
