/*
 * Writes values as child elements of an XmlDocument's root and reads them back by the same path.
 * ConvertTo and ConvertFrom dispatch on the type's name string. DataTable, IDictionary<string,
 * DataTable> and IDictionary<string, int> go through DataSet XML or a nested Dictionary document
 * stored as escaped text, and every other type goes through its TypeConverter. Empty tables and
 * dictionaries come back as null.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using System.ComponentModel;

namespace GALMETRA.V3D.Backbone
{
    /// <summary>
    /// Collection of functions to convert basic types to/from XmlElements
    /// </summary>
    public static class BasicClassXmlConverter
    {
        /// <summary>
        /// The path is an XPath relative to the document element and must match an element. The
        /// type test compares exact type names, so T must be the IDictionary&lt;,&gt; interface
        /// itself; a Dictionary&lt;string, int&gt; as T falls to the TypeConverter branch.
        /// </summary>
        public static T ConvertFrom<T>(string path, XmlDocument x)
        {
            XmlElement e = x.DocumentElement.SelectSingleNode(path) as XmlElement;
            Type t = typeof(T);

            if (t.ToString() == "System.Data.DataTable")
            {
                return (T)ConvertTableFromXmlElement(e);
            }
            else if (t.ToString() == "System.Collections.Generic.IDictionary`2[System.String,System.Data.DataTable]")
            {
                return (T)ConvertXmlElementToDictionary(e, typeof(IDictionary<string, DataTable>));
            }
            else if (t.ToString() == "System.Collections.Generic.IDictionary`2[System.String,System.Int32]")
            {
                return (T)ConvertXmlElementToDictionary(e, typeof(IDictionary<string, int>));
            }
            else
            {

                // For other types the element text is parsed by the type's TypeConverter, the same
                // converter ConvertTo used to produce it.
                TypeConverter c = TypeDescriptor.GetConverter(typeof(T));
                return (T)c.ConvertFrom(e.InnerText);
            }

        }

        /// <summary>
        /// The installed font family of that name, compared without case; a name not installed
        /// on this machine gives the generic serif family.
        /// </summary>
        public static System.Drawing.FontFamily InstalledFontFamily(string name)
        {
            return Array.Find(System.Drawing.FontFamily.Families, f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase)) ?? System.Drawing.FontFamily.GenericSerif;
        }

        /// <summary>
        /// Appends a new child named path to the document element, which therefore must already
        /// exist; path serves as an element name here, and ConvertFrom finds that child again by
        /// the same string. A table or dictionary becomes one XML string stored as the element's
        /// text, so it is escaped rather than nested.
        /// </summary>
        public static void ConvertTo<T> (string path, T obj, XmlDocument x)
        {
            XmlElement e = x.CreateElement(path);
            Type t = typeof(T);

            string inner = null;
            if (t.ToString() == "System.Data.DataTable")
            {
                // Gives null for a null or row-less table, leaving the element without text;
                // ConvertFrom then returns null.
                inner = ConvertTableToString(path, obj as DataTable);
            }
            else if (t.ToString() == "System.Collections.Generic.IDictionary`2[System.String,System.Data.DataTable]")
            {
                inner = ConvertDictionaryToXmlElement(path, obj as IDictionary<string, DataTable>);
            }
            else if (t.ToString() == "System.Collections.Generic.IDictionary`2[System.String,System.Int32]")
            {
                inner = ConvertDictionaryToXmlElement(path, obj as IDictionary<string, int>);
            }
            else
            {
                TypeConverter c = TypeDescriptor.GetConverter(t);
                inner = (string)c.ConvertTo(obj, typeof(string));
            }

            e.InnerText = inner;
            XmlElement n = (XmlElement)x.DocumentElement.AppendChild(e);
        }

        /// <summary>
        /// Builds a standalone document: an XML declaration, then a Dictionary root holding one
        /// KeyValuePair per entry, each with Key and Value children. The declaration sits at child
        /// index 0, which is why the reader takes ChildNodes[1]. A null object gives an empty
        /// Dictionary root, and an unsupported dictionary type is logged and thrown as
        /// ArgumentException.
        /// </summary>
        private static string ConvertDictionaryToXmlElement(string name, object dictObj)
        {
            XmlDocument xd = new XmlDocument();
            XmlNode nodes = xd.CreateNode(XmlNodeType.XmlDeclaration, "", "");
            xd.AppendChild(nodes);
            XmlElement xmlDict = xd.CreateElement("", "Dictionary", "");
            xd.AppendChild(xmlDict);
            
            if(dictObj == null)
                return xd.OuterXml;

            if (dictObj is IDictionary<string, DataTable>)
            {
                IDictionary<string, DataTable> dict = (IDictionary<string, DataTable>)dictObj;
                if (dict != null && dict.Count > 0)
                {
                    foreach (KeyValuePair<string, DataTable> p in dict)
                    {
                        XmlElement xmlKeyValue = xd.CreateElement("", "KeyValuePair", "");
                        xmlDict.AppendChild(xmlKeyValue);

                        XmlElement xmlKey = xd.CreateElement("", "Key", "");
                        xmlKey.InnerText = p.Key;
                        xmlKeyValue.AppendChild(xmlKey);

                        XmlElement xmlValue = xd.CreateElement("", "Value", "");
                        // Each DataTable value becomes its own DataSet XML string, escaped again
                        // as the Value text; a table without rows leaves Value empty.
                        xmlValue.InnerText = ConvertTableToString("", p.Value);
                        xmlKeyValue.AppendChild(xmlValue);
                    }
                }
            }
            else if (dictObj is IDictionary<string, int>)
            {
                IDictionary<string, int> dict = (IDictionary<string, int>)dictObj;
                if (dict != null && dict.Count > 0)
                {
                    foreach (KeyValuePair<string, int> p in dict)
                    {
                        XmlElement xmlKeyValue = xd.CreateElement("", "KeyValuePair", "");
                        xmlDict.AppendChild(xmlKeyValue);

                        XmlElement xmlKey = xd.CreateElement("", "Key", "");
                        xmlKey.InnerText = p.Key;
                        xmlKeyValue.AppendChild(xmlKey);

                        XmlElement xmlValue = xd.CreateElement("", "Value", "");
                        xmlValue.InnerText = p.Value.ToString() ?? "";
                        xmlKeyValue.AppendChild(xmlValue);
                    }
                }
            }
            else {
                var ex = new ArgumentException("Error Converting IDictionary<> to XmlElement. Object type not supported!", "obj");
                View3DLogger.Log(ex, ex.Message);
                throw ex;
            }

            return xd.OuterXml;
        }

        /// <summary>
        /// Reverses ConvertDictionaryToXmlElement. The element's first child is the text node
        /// holding the serialized dictionary, which is parsed into a fresh document whose node at
        /// index 1 is the Dictionary root. A root with no entries, or a type other than the two
        /// supported, returns null, so an empty dictionary round-trips as null. Repeated keys make
        /// Dictionary.Add throw.
        /// </summary>
        private static object ConvertXmlElementToDictionary(XmlElement e, Type t)
        {
            XmlDocument xd = new XmlDocument();
            // With no resolver, external references in the loaded text are not fetched.
            xd.XmlResolver = null;
            xd.LoadXml(e.FirstChild.Value);
            XmlNode dict = xd.ChildNodes[1];
            if (dict.HasChildNodes)
            {
                if (t == (typeof(IDictionary<string, DataTable>)))
                {
                    Dictionary<string, DataTable> myDictionary = new Dictionary<string, DataTable>();
                    for (int i = 0; i < dict.ChildNodes.Count; i++)
                    {
                        // In each KeyValuePair the first child is Key and the last is Value.
                        string key = dict.ChildNodes[i].FirstChild.InnerText;
                        DataTable value = (DataTable)ConvertTableFromXmlElement((XmlElement)dict.ChildNodes[i].LastChild);
                        myDictionary.Add(key, value);
                    }
                    return myDictionary;
                }
                else if (t == (typeof(IDictionary<string, int>)))
                {
                    Dictionary<string, int> myDictionary = new Dictionary<string, int>();
                    for (int i = 0; i < dict.ChildNodes.Count; i++)
                    {
                        string key = dict.ChildNodes[i].FirstChild.InnerText;
                        // Convert.ToInt32 parses with the current culture.
                        int value = Convert.ToInt32(dict.ChildNodes[i].LastChild.InnerText);
                        myDictionary.Add(key, value);
                    }
                    return myDictionary;
                }
            }
            return null;
        }

        /// <summary>
        /// Clone plus ImportRow yields a copy that belongs to no DataSet, which Tables.Add
        /// requires, and leaves the caller's table untouched. The schema is written inline so
        /// column types survive the round trip.
        /// </summary>
        private static string ConvertTableToString(string name, DataTable table)
        {
            string s = null;
            if (table != null && table.Rows.Count > 0)
            {
                using (StringWriter sw = new StringWriter())
                {
                    DataSet ds = new DataSet("DataSet-" + name);
                    DataTable dt = table.Clone();
                    foreach (DataRow dr in table.Rows)
                    {
                        dt.ImportRow(dr);
                    }

                    ds.Tables.Add(dt);
                    ds.WriteXml(sw, XmlWriteMode.WriteSchema);
                    s = sw.ToString();
                }
            }
            return s;
        }

        /// <summary>
        /// Reads the element's text as DataSet XML with its inline schema and returns the first
        /// table; empty text gives null.
        /// </summary>
        private static object ConvertTableFromXmlElement(XmlElement e)
        {
            DataTable dt = null;
            if (e.InnerText != null && e.InnerText.Length > 0)
            {
                using (StringReader sr = new StringReader(e.InnerText))
                {
                    DataSet ds = new DataSet();
                    ds.ReadXml(sr, XmlReadMode.Auto);
                    dt = ds.Tables[0];
                }
            }
            return dt;
        }
    }
}
