/*
 * Keeps a name-to-string attribute map that is filled from XML elements, written back to them and
 * read through typed parsers. Writing back passes each value through ContextInterpreted, which
 * replaces $name.attr$ references with attribute attr of the element named name, found on the path
 * from the target element up to the root element. EvalNodeAttributes runs that load-and-save round
 * trip on an element and then on each descendant element, parents before children.
 */
using System;
using System.Xml;
using System.Linq;
using System.Collections.Generic;

namespace GALMETRA.Interpolation
{
    internal class TAttributes
    {
        protected bool GetAttribute(String name, out String v)
        {
            if (_attributes.ContainsKey(name))
            {
                v = _attributes[name];
                return true;
            }
            else
            {
                v = null;
                return false;
            }
        }

        /// <summary>
        /// Returns the live map, not a copy, so changes a caller makes to it affect later reads and
        /// saves.
        /// </summary>
        public Dictionary<String, String> Attributes()
        {
            return _attributes;
        }

        public void Clear()
        {
            _attributes.Clear();
        }

        /// <summary>
        /// Adds or overwrites one entry per XML attribute and keeps any entries the element lacks.
        /// A null element, or one with no attribute map, leaves the map unchanged.
        /// </summary>
        public void LoadFromXmlNode(XmlElement a_node)
        {
            if (a_node == null) return;
            XmlNamedNodeMap AttrsMap = a_node.Attributes;
            if (AttrsMap == null) return;
            for (int idx = 0; idx < AttrsMap.Count; idx++)
            {
                XmlAttribute XmlAttr = (XmlAttribute)AttrsMap.Item(idx);
                SetAttribute(XmlAttr.Name, XmlAttr.Value);
            }
        }

        /// <summary>
        /// Values are resolved against a_node and its ancestors before being set, and they replace
        /// any attributes of the same name on the element.
        /// </summary>
        public void SaveToXmlNode(XmlElement a_node)
        {
            if (a_node == null) return;
            foreach (String Key in _attributes.Keys)
            {
                String ContextedAttr = ContextInterpreted(_attributes[Key], a_node);
                a_node.SetAttribute(Key, ContextedAttr);
            }
        }

        public void SetAttribute(String name, String v)
        {
            _attributes[name] = v;
        }

        /// <summary>
        /// A fresh instance is used, so this object's own map is neither read nor changed. The
        /// element is rewritten before its children are visited, so a child's reference to a parent
        /// attribute sees the parent's resolved value.
        /// </summary>
        public void EvalNodeAttributes(XmlElement a_node)
        {
            TAttributes Attributes = new TAttributes();
            Attributes.LoadFromXmlNode(a_node);
            Attributes.SaveToXmlNode(a_node);
            XmlNodeList ChildNodes = a_node.ChildNodes;
            for (int idx = 0; idx < ChildNodes.Count; idx++)
            {
                if (ChildNodes.Item(idx).NodeType == XmlNodeType.Element)
                {
                    XmlElement ChildElem = (XmlElement)ChildNodes.Item(idx);
                    EvalNodeAttributes(ChildElem);
                }
            }
        }

        /// <summary>
        /// start and end are 1-based and inclusive. Any character in that range that is missing
        /// from allowed_chars makes the name invalid, and an empty range passes.
        /// </summary>
        private bool IsValidName(String value, Int32 start, Int32 end)
        {
            String allowed_chars = "_ABCDEFGHIGKLMNOPQRSTUVWXYZabcdefghigklmnopqrstuvwxyz0123456789";
            if (value.Substring(start - 1, end - start + 1).Except<char>(allowed_chars).Any())
                return false;
            return true;
        }

        /// <summary>
        /// Copies text between references into r, while rs holds what is left to scan. For example,
        /// take "w=$root.size$px" where root carries size="10": r="w=" and rs="root.size$px", with
        /// '.' at 4 and the closing '$' at 9. So sa is the 9-4-1=4 characters "size", and the
        /// result is "w=10px". Had root been absent from context, "$root.size$" would have been
        /// written back instead.
        /// </summary>
        public String EvalAttributeWithContext(String attrib, Dictionary<String, XmlElement> context)
        {
            // A value that starts with '$' is returned as is, and the loop below runs only while
            // the next '$' is past position 0.
            if (attrib.IndexOf('$') == 0)
                return attrib;
            String rs = attrib;
            String r = "";
            String sn, sa;
            Int32 index;
            while ((index = rs.IndexOf("$")) > 0)
            {
                r += rs.Substring(0, index);
                rs = rs.Substring(index + 1);
                Int32 i1 = rs.IndexOf(".");
                Int32 i2 = rs.IndexOf("$");
                // A second '$' before the first '.' does not start a reference. The text up to
                // that '$' is kept literally, and scanning resumes after it.
                if ((i2 > 0) && (i1 > i2))
                {
                    r = r + "$" + rs.Substring(0, i2);
                    rs = rs.Substring(i2 + 1);
                }
                if ((index = rs.IndexOf(".")) > 0)
                {
                    sn = rs.Substring(0, index);
                    if (IsValidName(sn, 1, sn.Length))
                    {
                        if (rs.IndexOf("$") > 0)
                        {
                            Int32 a_len = rs.IndexOf("$") - index - 1;
                            sa = rs.Substring(index + 1, a_len);
                            if (IsValidName(sa, 1, sa.Length))
                            {
                                rs = rs.Substring(rs.IndexOf("$") + 1);
                            }
                            else
                            {
                                r = r + "." + sa;
                                rs = rs.Substring(index);
                            }

                        }
                        else
                        {
                            sa = rs.Substring(index + 1);
                            rs = "";
                        }
                        // xe stays null when no enclosing element carries this name.
                        context.TryGetValue(sn, out XmlElement xe);
                        // XmlElement.GetAttribute returns an empty string for a missing attribute,
                        // so a missing value and an empty value both keep the reference text.
                        if (!String.IsNullOrEmpty(xe?.GetAttribute(sa)))
                        {
                            r = r + xe?.GetAttribute(sa);
                        }
                        else
                        {
                            r = r + "$" + sn + "." + sa + "$";
                        }
                    }
                    else
                    {
                        r = r + "$" + sn;
                        rs = rs.Substring(index);
                    };
                }
                else
                {
                    r = r + "$";
                }
            }
            r = r + rs;
            return r;
        }

        /// <summary>
        /// Adds a_node and then each ancestor element to the context by name, re-evaluating the
        /// original attr after each addition. As a result, rs ends up with references resolved
        /// against the whole chain up to the root element. If an element name repeats in that
        /// chain, Dictionary.Add throws.
        /// </summary>
        public String ContextInterpreted(String attr, XmlElement a_node)
        {
            String rs = null;
            if (attr.IndexOf('$') > 0)
            {
                XmlElement inode = a_node;
                Dictionary<String, XmlElement> context = new Dictionary<String, XmlElement>();
                while(inode != null)
                {
                    context.Add(inode.Name, inode);
                    rs = EvalAttributeWithContext(attr, context);
                    if (rs.IndexOf('$') == 0)
                        break;
                    inode = inode.ParentNode as XmlElement;
                }
            }
            else
                return attr;
            return rs;
        }

        /// <summary>
        /// Boolean.Parse throws FormatException on any text other than true or false in any letter
        /// case. An absent name gives false.
        /// </summary>
        public bool GetAttribute(String name, out Boolean v)
        {
            if (GetAttribute(name, out String value))
            {
                v = Boolean.Parse(value);
                return true;
            }
            else
            {
                v = false;
                return false;
            }
        }

        public bool GetAttribute(String name, out Int32 v)
        {
            if (GetAttribute(name, out String value))
            {
                v = Int32.Parse(value);
                return true;
            }
            else
            {
                v = 0;
                return false;
            }
        }

        /// <summary>
        /// The invariant culture makes "1.5" parse the same under any locale. An absent name gives
        /// NaN, so callers should rely on the return flag.
        /// </summary>
        public bool GetAttribute(String name, out Double v)
        {
            if (GetAttribute(name, out String value))
            {
                v = Double.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                return true;
            }
            else
            {
                v = Double.NaN;
                return false;
            }
        }

        public bool GetAttribute(String name, out float v)
        {
            if (GetAttribute(name, out String value))
            {
                v = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                return true;
            }
            else
            {
                v = float.NaN;
                return false;
            }
        }

        private Dictionary<String, String> _attributes = new Dictionary<String, String>();

    }
}
