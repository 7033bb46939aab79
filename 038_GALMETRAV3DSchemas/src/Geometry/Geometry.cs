/*
 * Acts as the XML root document: a name plus a tree of TElement nodes, each of which can hold
 * child elements, settings and sub-elements. Create parses an XML string into an instance with
 * DTDs prohibited, and ToString writes it back out. Traversal goes through depth-first iterators
 * or through static per-type events. GetSettingsArray collects settings from every element whose
 * type string is in a fixed list, together with all of that element's descendants. Helper methods
 * parse slash-separated value keys and build elements whose Parent points back to the geometry.
 */
namespace GALMETRA.V3D.Schemas.Geometry
{
	using System.Xml;
	using System.Xml.Serialization;
	using System;
	using System.Collections;
	using System.Xml.Schema;
	using System.ComponentModel;
	using System.Linq;
	using System.Collections.Generic;
	using System.IO;
	using GALMETRA.V3D.Schemas.Constants;

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://schemas.example/aquamod/geometry", ElementName="Geometry", IsNullable=false)]
    public class Geometry
    {

        private static string[] Elements = new string[]{ "Points", "Polygons", "PolyLines", "Surface" };

        private static string[] SubElements = new string[]{ "Points", "Facets", "Normals" };

        /// <summary>
        /// Maps CLR full type names, for example "System.Int32", to AttributeType values.
        /// </summary>
        private static Dictionary<string, AttributeType> m_attributeTypes = new Dictionary<string, AttributeType>
        {
            {typeof(int).FullName, AttributeType.@int},
            {typeof(double).FullName, AttributeType.@double},
            {typeof(string).FullName, AttributeType.@string},
            {typeof(bool).FullName, AttributeType.@bool}
        };
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Name", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://schemas.example/aquamod/geometry")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __Name;
        
        
        /// <summary>
        /// Each TElement is written as a repeated Element child of Geometry. The elements are read
        /// and written through this field, while the ElementCollection property stays XmlIgnore.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Type=typeof(TElement), ElementName="Element", IsNullable=false, Namespace="http://schemas.example/aquamod/geometry")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public TElementCollection __ElementCollection;
        
        #region collection definition for elements inside 'Element'
        [System.Runtime.InteropServices.DispId(-4)]
        public System.Collections.IEnumerator GetEnumerator()
        {
            return this.ElementCollection.GetEnumerator();
        }
        
        public TElement Add(TElement obj)
        {
            return this.ElementCollection.Add(obj);
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public TElement this[int index]
        {
            get { return this.ElementCollection[index]; }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public int Count
        {
            get { return this.ElementCollection.Count; }
        }
        
        public void Clear()
        {
            this.ElementCollection.Clear();
        }
        
        public TElement Remove(int index)
        {
            TElement obj = this.ElementCollection[index];
            this.ElementCollection.Remove(obj);
            return obj;
        }
        
        public void Remove(object obj)
        {
            this.ElementCollection.Remove(obj);
        }
        #endregion
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Name
        {
            get { return this.__Name; }
            set { this.__Name = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public TElementCollection ElementCollection
        {
            get
            {
                if(this.__ElementCollection == null) this.__ElementCollection = new TElementCollection();
                return this.__ElementCollection;
            }
            set {this.__ElementCollection = value;}
        }

        public Geometry()
        {
            this.Name = string.Empty;
        }

        /// <summary>
        /// Guarantees at least one Element. An empty geometry gets one default element, made
        /// compliant in turn. Otherwise the pass is delegated to each existing top-level element.
        /// </summary>
        public void MakeSchemaCompliant()
        {
            if (ElementCollection.Count == 0)
            {
                TElement x = ElementCollection.Add();
                x.MakeSchemaCompliant();
            }
            else
            {
                foreach (TElement e in ElementCollection)
                    e.MakeSchemaCompliant();
            }
        }

        public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;

        /// <summary>
        /// This is a pre-order walk: the geometry's own event fires before any element is visited.
        /// Each top-level element gets this geometry as its parent. Reading the field, not the
        /// property, avoids creating an empty collection only to traverse it.
        /// </summary>
        public void DepthFirstTraversal(object parent, object context)
        {
            if (Geometry.DepthFirstTraversalEvent != null)
                Geometry.DepthFirstTraversalEvent(this, parent, context);

            if (this.__ElementCollection != null)
            {
                foreach (TElement e in this.__ElementCollection)
                {
                    e.DepthFirstTraversal(this, context);
                }
            }
        }

        /// <summary>
        /// Returns the shared static dictionary itself, not a copy, so a change made by any caller
        /// is seen everywhere.
        /// </summary>
        public static Dictionary<string, AttributeType> AttributeTypes
        {
            get
            {
                return m_attributeTypes;
            }
        }

        /// <summary>
        /// Only top-level elements are tested against the type list. A matching element contributes
        /// its own settings and those of all its descendants, whatever the descendants' types. A
        /// non-matching element is skipped together with its subtree. For example, a "Points"
        /// element with two settings and one child holding one setting yields three entries.
        /// </summary>
        public TSettings[] GetSettingsArray()
        {
            List<TSettings> settings = new List<TSettings>();
            foreach (TElement e in ElementCollection)
            {
                switch (e.Type)
                {
                    case "PolyLine":
                    case "Polyline":
                    case "Polylines":
                    case "PolyLines":
                    case "Points":
                    case "Polygons":
                    case "Polygon":
                    case "PolygonsWithTextures":
                    case "PolygonWithTextures":
                    case "BCGrid":
                    case "Surface":
                    case "Grid3D":
                    case "UsgGrid":
                    case "ZalnevexCrossSection":
                    case "ZalnevexPlume":
                    case "Bitmap":
                    case "Label":
                        AddSettings(e, settings);
                        break;
                    default:
                        continue;
                }
            }
            // When nothing is found the method returns null, not an empty array, so callers must
            // check for null.
            if (settings.Count > 0)
                return settings.ToArray();
            return null;
        }

        /// <summary>
        /// Settings are gathered in pre-order: an element's own settings come before those of its
        /// children, and children follow collection order.
        /// </summary>
        private void AddSettings(TElement elem, List<TSettings> list)
        {
            foreach (TSettings s in elem.SettingsCollection)
            {
                list.Add(s);
            }
            foreach (TElement e in elem.ElementCollection)
                AddSettings(e, list);
        }

        public static Geometry Create(string serializedGeometry)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(Geometry));
            // Prohibiting DTD processing makes any input with a DOCTYPE throw an XmlException. A
            // null resolver stops the reader from fetching external resources.
            XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            using (StringReader reader = new StringReader(serializedGeometry))
            using (XmlReader xmlReader = XmlReader.Create(reader, settings))
            {
                // Malformed XML or content that does not match the schema surfaces as an
                // InvalidOperationException from Deserialize. A null string fails earlier, in the
                // StringReader constructor.
                return (Geometry)serializer.Deserialize(xmlReader);
            }
        }

        public override string ToString()
        {
            XmlSerializer xs = new XmlSerializer(typeof(Geometry));
            // StringWriter reports UTF-16, so the XML declaration says encoding="utf-16". The
            // string that Create accepts therefore round-trips.
            using (StringWriter sw = new StringWriter())
            {
                xs.Serialize(sw, this);
                return sw.ToString();
            }
        }

        /// <summary>
        /// A null key throws a NullReferenceException at Trim.
        /// </summary>
        public static string ParseCFValueKey(string key, out string elementName,
            out string subName, out string cfValueCaption)
        {
            string result = key.Trim();
            // Removing empty entries means leading, trailing and doubled slashes are ignored, so
            // "/Wells//Depth/" gives two parts.
            string[] parts = result.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            switch (parts.Length)
            {
                // A single part is just the caption, so "Depth" yields caption "Depth" with null
                // element and sub names.
                case 1:
                    elementName = null;
                    subName = null;
                    cfValueCaption = parts[0];
                    break;
                case 2:
                    elementName = parts[0];
                    subName = null;
                    cfValueCaption = parts[1];
                    break;
                // With three parts, "Wells/Points/Depth" yields element "Wells", sub "Points" and
                // caption "Depth".
                case 3:
                    elementName = parts[0];
                    subName = parts[1];
                    cfValueCaption = parts[2];
                    break;
                // Zero parts, from an empty or slash-only key, and more than three parts both land
                // here.
                default:
                    throw new ArgumentException(string.Format(
                        "Invalid key:{0}\r\n" +
                        "    The key must be specified in the form: \r\n" +
                        "        [elementName/][subName/]caption\r\n" +
                        "    where the parts in [] are optional", key), "key");
            }
            // The return value is the trimmed key as given, not a rebuilt form, so any redundant
            // slashes are kept.
            return result;
        }

        /// <summary>
        /// This is a lazy pre-order walk over all elements at any depth. Each nested iterator adds
        /// one level of forwarding per yield, so the cost of each step grows with tree depth.
        /// </summary>
        public IEnumerable<TElement> GetElementEnumerator()
        {
            foreach (TElement e in ElementCollection)
            {
                yield return e;
                foreach (TElement t in GetElementEnumerator(e))
                    yield return t;
            }
            yield break;
        }

        /// <summary>
        /// Yields the descendants of e in pre-order, but not e itself.
        /// </summary>
        public IEnumerable<TElement> GetElementEnumerator(TElement e)
        {
            foreach (TElement t in e.ElementCollection)
            {
                yield return t;
                foreach (TElement t2 in GetElementEnumerator(t))
                    yield return t2;
            }
            yield break;
        }

        /// <summary>
        /// Flattens the SubCollection of every element in the same pre-order as
        /// GetElementEnumerator.
        /// </summary>
        public IEnumerable<TSubElement> GetSubElementEnumerator()
        {
            foreach (TElement e in GetElementEnumerator())
            {
                foreach (TSubElement se in e.SubCollection)
                    yield return se;
            }
        }

        /// <summary>
        /// Builds a new one-element Geometry and returns only the element. The method returns no
        /// other handle to the geometry beyond what the element stores in Parent.
        /// </summary>
        public static IBareElement CreateFirstElement(string name, ElementType type)
        {
            Geometry geom = new Geometry();
            TElement e = new TElement()
            {
                Name = name,
                Type = ViewerSettings.ElementTypes[type],
                Parent = geom
            };
            geom.ElementCollection.Add(e);
             return e;
        }

        /// <summary>
        /// Appends a top-level element whose Parent is this geometry and returns it through the
        /// IBareElement interface.
        /// </summary>
        public IBareElement AddElement(string name, ElementType type)
        {
            TElement e = new TElement()
            {
                Name = name,
                Type = ViewerSettings.ElementTypes[type],
                Parent = this
            };
            this.ElementCollection.Add(e);
            return e;
        }
    }
}
