/*
 * Holds one named, typed value definition as an XML element: a key, a type, display text
 * (category, caption, description), flags, a column count and a list of settings-path strings.
 * Public fields carry the XML attributes and child elements that XmlSerializer reads and writes.
 * The properties of the same names are XmlIgnore wrappers over those fields. The wrappers for
 * value-type members also set a matching Specified flag, and that flag decides whether the
 * attribute is written. SettingsPath strings are kept in a lazily created collection that the
 * class exposes through list-style methods. DepthFirstTraversal reports the instance to a static
 * event shared by all CFValue objects.
 */
namespace GALMETRA.V3D.Schemas.Geometry
{
	using System.Xml.Serialization;
	using System;
	using System.Collections;
	using System.Xml.Schema;
	using System.ComponentModel;
	using System.Collections.Generic;

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://schemas.example/aquamod/geometry", ElementName="CFValue", IsNullable=false)]
    public class CFValue
    {
        /// <summary>
        /// The double-underscore fields are what XmlSerializer binds to. The properties further
        /// down carry XmlIgnore, so each attribute is serialized once, through the field.
        /// EditorBrowsable Advanced hides the fields from code completion in its default view.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Key", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://schemas.example/aquamod/geometry")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __Key;
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="AttributeType", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://schemas.example/aquamod/geometry")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public AttributeType __AttributeType;
        
        /// <summary>
        /// XmlSerializer treats a bool member named after another member plus "Specified" as that
        /// member's presence flag. When the flag is false, the AttributeType attribute is left out
        /// on write. On read, the serializer sets the flag to true only if the attribute was
        /// present.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public bool __AttributeTypeSpecified;
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Category", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="string", Namespace="http://schemas.example/aquamod/geometry")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __Category;
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Caption", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://schemas.example/aquamod/geometry")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __Caption;
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Description", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://schemas.example/aquamod/geometry")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __Description;
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Transient", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="boolean", Namespace="http://schemas.example/aquamod/geometry")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public bool __Transient;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public bool __TransientSpecified;
        
        /// <summary>
        /// The constructor sets this to 1 through the property, so a new instance writes
        /// ColumnCount="1" unless the flag is cleared.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="ColumnCount", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="int", Namespace="http://schemas.example/aquamod/geometry")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public int __ColumnCount;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public bool __ColumnCountSpecified;
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Distributed", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="boolean", Namespace="http://schemas.example/aquamod/geometry")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public bool __Distributed;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public bool __DistributedSpecified;
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Spatial", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="boolean", Namespace="http://schemas.example/aquamod/geometry")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public bool __Spatial;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public bool __SpatialSpecified;
        
        
        /// <summary>
        /// XmlElement on a collection field writes each string as its own SettingsPath element
        /// directly under CFValue, with no wrapper element. IsNullable=false means null entries get
        /// no xsi:nil element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Type=typeof(String), ElementName="SettingsPath", IsNullable=false, DataType="string", Namespace="http://schemas.example/aquamod/geometry")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public SettingsPathCollection __SettingsPathCollection;
        
        #region collection definition for elements inside 'SettingsPath'
        /// <summary>
        /// DispId -4 is the COM new-enumerator id, so COM clients can enumerate the settings paths.
        /// The public GetEnumerator also lets C# foreach iterate a CFValue directly.
        /// </summary>
        [System.Runtime.InteropServices.DispId(-4)]
        public System.Collections.IEnumerator GetEnumerator()
        {
            // This goes through the property rather than the field, so enumerating, adding or
            // counting on a fresh instance first creates an empty collection instead of failing on
            // null.
            return this.SettingsPathCollection.GetEnumerator();
        }
        
        public string Add(string obj)
        {
            return this.SettingsPathCollection.Add(obj);
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string this[int index]
        {
            get { return this.SettingsPathCollection[index]; }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public int Count
        {
            get { return this.SettingsPathCollection.Count; }
        }
        
        public void Clear()
        {
            this.SettingsPathCollection.Clear();
        }
        
        /// <summary>
        /// The string is looked up by position and then removed by value through the collection's
        /// Remove(object). The removed string is returned to the caller.
        /// </summary>
        public string Remove(int index)
        {
            string obj = this.SettingsPathCollection[index];
            this.SettingsPathCollection.Remove(obj);
            return obj;
        }
        
        public void Remove(object obj)
        {
            this.SettingsPathCollection.Remove(obj);
        }
        #endregion
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Key
        {
            get { return this.__Key; }
            set { this.__Key = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public AttributeType AttributeType
        {
            get { return this.__AttributeType; }
            // Assigning through the property also marks the attribute as specified, so it will be
            // serialized. Writing __AttributeType directly leaves the flag as it was.
            set { this.__AttributeType = value;this.__AttributeTypeSpecified = true;; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Category
        {
            get { return this.__Category; }
            set { this.__Category = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Caption
        {
            get { return this.__Caption; }
            set { this.__Caption = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Description
        {
            get { return this.__Description; }
            set { this.__Description = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Transient
        {
            get { return this.__Transient; }
            set { this.__Transient = value;this.__TransientSpecified = true;; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public int ColumnCount
        {
            get { return this.__ColumnCount; }
            set { this.__ColumnCount = value;this.__ColumnCountSpecified = true;; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Distributed
        {
            get { return this.__Distributed; }
            set { this.__Distributed = value;this.__DistributedSpecified = true;; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Spatial
        {
            get { return this.__Spatial; }
            set { this.__Spatial = value;this.__SpatialSpecified = true;; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public SettingsPathCollection SettingsPathCollection
        {
            get
            {
                // The collection is created on first access. Assigning null through the setter is
                // therefore harmless, because the next read creates a new empty collection.
                if(this.__SettingsPathCollection == null) this.__SettingsPathCollection = new SettingsPathCollection();
                return this.__SettingsPathCollection;
            }
            set {this.__SettingsPathCollection = value;}
        }

        /// <summary>
        /// The defaults are assigned through the properties, so every Specified flag ends up true.
        /// A new instance serializes all of its attributes. String members get empty strings, which
        /// are written as empty attributes, while null strings would be omitted.
        /// </summary>
        public CFValue()
        {
            this.Key = string.Empty;
            // Only the presence flag is set here, so AttributeType keeps the enum's zero value and
            // that value is written on serialization.
            this.__AttributeTypeSpecified = true;
            this.Category = string.Empty;
            this.Caption = string.Empty;
            this.Description = string.Empty;
            this.Transient = false;
            this.ColumnCount = 1;
            this.Distributed = false;
            this.Spatial = false;
        }

        /// <summary>
        /// The body is empty, so calling this from a parent's compliance pass leaves the instance
        /// unchanged.
        /// </summary>
        public void MakeSchemaCompliant()
        {
        }

        /// <summary>
        /// The event is static, so one subscription receives visits from every CFValue instance.
        /// </summary>
        public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;

        /// <summary>
        /// This raises the event with the instance itself as the visited node. It does not descend
        /// further, because the settings-path strings are not visited.
        /// </summary>
        public void DepthFirstTraversal(object parent, object context)
        {
            if (CFValue.DepthFirstTraversalEvent != null)
                CFValue.DepthFirstTraversalEvent(this, parent, context);
        }
    }
}
