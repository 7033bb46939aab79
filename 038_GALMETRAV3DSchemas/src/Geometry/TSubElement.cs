/*
 * Describes a sub-part as a serializable record: Type and Key attributes plus repeated CFValue and
 * SettingsPath child elements. As in TSettings, the public underscore fields carry the XML mapping
 * and the XmlIgnore properties wrap them. The two collection properties create an empty collection
 * on first read. MakeSchemaCompliant normalizes the sub-element and then each CFValue.
 * DepthFirstTraversal reports this node through the class-wide event before descending into the
 * values, and it passes itself as their parent.
 */
namespace GALMETRA.V3D.Schemas.Geometry
{
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;

    /// <summary>
    /// A sub-part of an element (its points, facets, normals...): a Type, the Key under which the
    /// plugin hands out its data, its attribute values and settings paths.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://schemas.example/aquamod/geometry", ElementName="Sub", IsNullable=false)]
    public class TSubElement
    {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Type", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://schemas.example/aquamod/geometry")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __Type;

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Key", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://schemas.example/aquamod/geometry")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __Key;

        /// <summary>
        /// Each CFValue item becomes its own CFValue element directly under Sub, with no wrapping
        /// list element. A null collection writes no such elements.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Type=typeof(CFValue), ElementName="CFValue", IsNullable=false, Namespace="http://schemas.example/aquamod/geometry")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public CFValueCollection __CFValueCollection;

        /// <summary>
        /// Items are plain strings, and each is written as a SettingsPath element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Type=typeof(String), ElementName="SettingsPath", IsNullable=false, DataType="string", Namespace="http://schemas.example/aquamod/geometry")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public SettingsPathCollection __SettingsPathCollection;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Type
        {
            get { return this.__Type; }
            set { this.__Type = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Key
        {
            get { return this.__Key; }
            set { this.__Key = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public CFValueCollection CFValueCollection
        {
            // Reading the property never returns null: the first read creates and stores an empty
            // collection, so callers can Add without a check.
            get
            {
                if (this.__CFValueCollection == null) this.__CFValueCollection = new CFValueCollection();
                return this.__CFValueCollection;
            }
            set { this.__CFValueCollection = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public SettingsPathCollection SettingsPathCollection
        {
            get
            {
                if (this.__SettingsPathCollection == null) this.__SettingsPathCollection = new SettingsPathCollection();
                return this.__SettingsPathCollection;
            }
            set { this.__SettingsPathCollection = value; }
        }

        public TSubElement()
        {
            this.Type = string.Empty;
            this.Key = string.Empty;
        }

        /// <summary>
        /// Reads the backing field rather than the property, so normalizing never creates an empty
        /// collection. Settings paths are not touched.
        /// </summary>
        public void MakeSchemaCompliant()
        {
            if (this.Type == null) this.Type = string.Empty;
            if (this.Key == null) this.Key = string.Empty;
            if (this.__CFValueCollection != null)
                foreach (CFValue v in this.__CFValueCollection) v.MakeSchemaCompliant();
        }

        /// <summary>
        /// The event is static and shared by every instance. Even with no handler attached,
        /// DepthFirstTraversal still walks the values.
        /// </summary>
        public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;

        /// <summary>
        /// Pre-order: the handler sees the sub-element before its values.
        /// </summary>
        public void DepthFirstTraversal(object parent, object context)
        {
            if (TSubElement.DepthFirstTraversalEvent != null)
                TSubElement.DepthFirstTraversalEvent(this, parent, context);
            // Uses the field, so a traversal never allocates a collection. Each value receives
            // this sub-element as its parent and the caller's context unchanged.
            if (this.__CFValueCollection != null)
                foreach (CFValue v in this.__CFValueCollection) v.DepthFirstTraversal(this, context);
        }
    }
}
