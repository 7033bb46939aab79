// Stands in for Altova.Xml.Node of the Altova data-binding library: the base of every generated
// element class, wrapping one System.Xml element and giving the generated accessors their DOM
// helpers (count, get, walk, add, insert, replace and remove children by name).
using System.Xml;

namespace Altova.Xml
{
    public abstract class Node
    {
        /// <summary>
        /// Children that the helpers look for: elements, or attributes of this element.
        /// </summary>
        public enum NodeType
        {
            Attribute,
            Element,
        }

        /// <summary>
        /// Name of the element that a node made without a document starts as; adding the node to
        /// a parent (AppendDomElement and its kin) gives the element its schema name there.
        /// </summary>
        private const string UnattachedElementName = "Node";

        /// <summary>
        /// The wrapped element.
        /// </summary>
        protected XmlNode domNode;

        /// <summary>
        /// Makes a node in a document of its own.
        /// </summary>
        protected Node()
        {
            var document = new XmlDocument();
            domNode = document.AppendChild(document.CreateElement(UnattachedElementName));
        }

        /// <summary>
        /// Wraps the document's root element.
        /// </summary>
        protected Node(XmlDocument doc)
        {
            domNode = doc.DocumentElement;
        }

        protected Node(XmlNode node)
        {
            domNode = node;
        }

        protected Node(Node node)
        {
            domNode = node.domNode;
        }

        public XmlNode getDOMNode()
        {
            return domNode;
        }

        /// <summary>
        /// Gives this node's children the prefixes of their namespaces; generated classes override it.
        /// </summary>
        public virtual void AdjustPrefix()
        {
        }

        /// <summary>
        /// A qualified node gets the prefix declared in scope for its namespace; an unqualified
        /// one loses its prefix.
        /// </summary>
        protected static void InternalAdjustPrefix(XmlNode node, bool qualified)
        {
            if (node == null || node.NamespaceURI.Length == 0)
            {
                return;
            }

            if (!qualified)
            {
                if (node.NodeType == XmlNodeType.Element)
                {
                    node.Prefix = string.Empty;
                }

                return;
            }

            XmlNode scope = node is XmlAttribute attribute ? attribute.OwnerElement : node.ParentNode;
            string prefix = scope == null ? null : scope.GetPrefixOfNamespace(node.NamespaceURI);
            if (!string.IsNullOrEmpty(prefix))
            {
                node.Prefix = prefix;
            }
        }

        /// <summary>
        /// The text of an element or the value of an attribute.
        /// </summary>
        protected static string GetDomNodeValue(XmlNode node)
        {
            return node == null ? null : node.InnerText;
        }

        /// <summary>
        /// Sets the text of an element (in place of its content) or the value of an attribute.
        /// </summary>
        protected static void SetDomNodeValue(XmlNode node, string value)
        {
            if (node.NodeType == XmlNodeType.Attribute)
            {
                node.Value = value;
            }
            else
            {
                node.InnerText = value ?? string.Empty;
            }
        }

        protected int DomChildCount(NodeType type, string namespaceURI, string name)
        {
            if (type == NodeType.Attribute)
            {
                return GetAttribute(namespaceURI, name) == null ? 0 : 1;
            }

            int count = 0;
            for (XmlNode child = domNode.FirstChild; child != null; child = child.NextSibling)
            {
                if (IsElement(child, namespaceURI, name))
                {
                    count++;
                }
            }

            return count;
        }

        protected bool HasDomChild(NodeType type, string namespaceURI, string name)
        {
            return GetDomFirstChild(type, namespaceURI, name) != null;
        }

        /// <summary>
        /// The index-th child of that name; an index past the last one throws XmlException.
        /// </summary>
        protected XmlNode GetDomChildAt(NodeType type, string namespaceURI, string name, int index)
        {
            XmlNode child = FindChild(type, namespaceURI, name, index);
            if (child == null)
            {
                throw new XmlException("Index out of range");
            }

            return child;
        }

        /// <summary>
        /// The first child of that name, or null.
        /// </summary>
        protected XmlNode GetDomFirstChild(NodeType type, string namespaceURI, string name)
        {
            return FindChild(type, namespaceURI, name, 0);
        }

        /// <summary>
        /// The next sibling element of that name after curNode, or null (an attribute has none).
        /// </summary>
        protected XmlNode GetDomNextChild(NodeType type, string namespaceURI, string name, XmlNode curNode)
        {
            if (type == NodeType.Attribute || curNode == null)
            {
                return null;
            }

            for (XmlNode child = curNode.NextSibling; child != null; child = child.NextSibling)
            {
                if (IsElement(child, namespaceURI, name))
                {
                    return child;
                }
            }

            return null;
        }

        /// <summary>
        /// Adds a child element holding value after the last child, or sets the attribute.
        /// </summary>
        protected XmlNode AppendDomChild(NodeType type, string namespaceURI, string name, string value)
        {
            if (type == NodeType.Attribute)
            {
                return SetAttribute(namespaceURI, name, value);
            }

            return domNode.AppendChild(NewElement(namespaceURI, name, value));
        }

        /// <summary>
        /// Adds a child element holding value before the index-th one of its name (after the last
        /// child when there is none), or sets the attribute.
        /// </summary>
        protected XmlNode InsertDomChildAt(NodeType type, string namespaceURI, string name, int index, string value)
        {
            if (type == NodeType.Attribute)
            {
                return SetAttribute(namespaceURI, name, value);
            }

            return InsertElement(namespaceURI, name, index, NewElement(namespaceURI, name, value));
        }

        /// <summary>
        /// Puts a new child element holding value in place of the index-th one, or sets the attribute.
        /// </summary>
        protected XmlNode ReplaceDomChildAt(NodeType type, string namespaceURI, string name, int index, string value)
        {
            if (type == NodeType.Attribute)
            {
                return SetAttribute(namespaceURI, name, value);
            }

            XmlNode old = GetDomChildAt(type, namespaceURI, name, index);
            XmlNode element = NewElement(namespaceURI, name, value);
            domNode.ReplaceChild(element, old);
            return element;
        }

        protected XmlNode RemoveDomChildAt(NodeType type, string namespaceURI, string name, int index)
        {
            XmlNode child = GetDomChildAt(type, namespaceURI, name, index);
            if (type == NodeType.Attribute)
            {
                return ((XmlElement)domNode).RemoveAttributeNode((XmlAttribute)child);
            }

            return domNode.RemoveChild(child);
        }

        /// <summary>
        /// Adds a copy of node's element under this one, named name, after the last child; node
        /// then wraps the added element.
        /// </summary>
        protected XmlNode AppendDomElement(string namespaceURI, string name, Node node)
        {
            XmlNode element = CopyElement(namespaceURI, name, node);
            domNode.AppendChild(element);
            node.domNode = element;
            return element;
        }

        /// <summary>
        /// As AppendDomElement, before the index-th child element of that name.
        /// </summary>
        protected XmlNode InsertDomElementAt(string namespaceURI, string name, int index, Node node)
        {
            XmlNode element = InsertElement(namespaceURI, name, index, CopyElement(namespaceURI, name, node));
            node.domNode = element;
            return element;
        }

        /// <summary>
        /// As AppendDomElement, in place of the index-th child element of that name.
        /// </summary>
        protected XmlNode ReplaceDomElementAt(string namespaceURI, string name, int index, Node node)
        {
            XmlNode old = GetDomChildAt(NodeType.Element, namespaceURI, name, index);
            XmlNode element = CopyElement(namespaceURI, name, node);
            domNode.ReplaceChild(element, old);
            node.domNode = element;
            return element;
        }

        private static bool IsElement(XmlNode node, string namespaceURI, string name)
        {
            return node.NodeType == XmlNodeType.Element && node.LocalName == name && node.NamespaceURI == (namespaceURI ?? string.Empty);
        }

        private XmlNode FindChild(NodeType type, string namespaceURI, string name, int index)
        {
            if (type == NodeType.Attribute)
            {
                return index == 0 ? GetAttribute(namespaceURI, name) : null;
            }

            for (XmlNode child = domNode.FirstChild; child != null; child = child.NextSibling)
            {
                if (IsElement(child, namespaceURI, name) && index-- == 0)
                {
                    return child;
                }
            }

            return null;
        }

        private XmlAttribute GetAttribute(string namespaceURI, string name)
        {
            return domNode.Attributes == null ? null : (XmlAttribute)domNode.Attributes.GetNamedItem(name, namespaceURI ?? string.Empty);
        }

        private XmlAttribute SetAttribute(string namespaceURI, string name, string value)
        {
            XmlAttribute attribute = GetAttribute(namespaceURI, name);
            if (attribute == null)
            {
                attribute = domNode.OwnerDocument.CreateAttribute(PrefixFor(namespaceURI), name, namespaceURI ?? string.Empty);
                domNode.Attributes.Append(attribute);
            }

            attribute.Value = value;
            return attribute;
        }

        private XmlElement NewElement(string namespaceURI, string name, string value)
        {
            XmlElement element = domNode.OwnerDocument.CreateElement(PrefixFor(namespaceURI), name, namespaceURI ?? string.Empty);
            if (value != null)
            {
                element.InnerText = value;
            }

            return element;
        }

        private XmlNode InsertElement(string namespaceURI, string name, int index, XmlNode element)
        {
            XmlNode before = FindChild(NodeType.Element, namespaceURI, name, index);
            return before == null ? domNode.AppendChild(element) : domNode.InsertBefore(element, before);
        }

        /// <summary>
        /// A new element of this document, named name, holding copies of the attributes and
        /// children of node's element.
        /// </summary>
        private XmlElement CopyElement(string namespaceURI, string name, Node node)
        {
            XmlDocument document = domNode.OwnerDocument;
            XmlElement element = NewElement(namespaceURI, name, null);
            if (node.domNode.Attributes != null)
            {
                foreach (XmlAttribute attribute in node.domNode.Attributes)
                {
                    element.Attributes.Append((XmlAttribute)document.ImportNode(attribute, true));
                }
            }

            for (XmlNode child = node.domNode.FirstChild; child != null; child = child.NextSibling)
            {
                element.AppendChild(document.ImportNode(child, true));
            }

            return element;
        }

        private string PrefixFor(string namespaceURI)
        {
            if (string.IsNullOrEmpty(namespaceURI))
            {
                return string.Empty;
            }

            return domNode.GetPrefixOfNamespace(namespaceURI) ?? string.Empty;
        }
    }
}
