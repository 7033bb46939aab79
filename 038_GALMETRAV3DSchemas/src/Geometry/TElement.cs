/*
 * Defines one element of a Geometry document in two layers. The public __ fields carry the XML
 * mapping, and XmlIgnore'd properties wrap them, creating each child collection on first read.
 * MakeSchemaCompliant and DepthFirstTraversal read the fields directly, so they walk the tree
 * without allocating empty collections. The builder methods add children and return this under
 * narrower interfaces. They reach the owning document through Parent, which is not stored in XML.
 */
namespace GALMETRA.V3D.Schemas.Geometry
{
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using GALMETRA.V3D.Schemas.Constants;

    /// <summary>
    /// One display element of a Geometry document: a Name, a Type (a ViewerSettings element name),
    /// a Kind (e.g. "triangle"), its child elements, sub-elements, style settings, settings paths and
    /// attribute values. It is also the fluent builder that Geometry.CreateFirstElement starts.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://schemas.example/aquamod/geometry", ElementName="Element", IsNullable=false)]
    public class TElement : IFullyDressedElement
    {
        /// <summary>
        /// Name, Type and Kind are written as unqualified XML attributes. A null value, such as
        /// Kind after construction, is left out of the output.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Name", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://schemas.example/aquamod/geometry")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __Name;

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Type", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://schemas.example/aquamod/geometry")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __Type;

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Kind", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://schemas.example/aquamod/geometry")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __Kind;

        /// <summary>
        /// XmlElementAttribute on a collection writes each item as a repeated Sub element directly
        /// inside Element, with no wrapping element. The same holds for Settings, SettingsPath,
        /// CFValue and the child Element lists below.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Type=typeof(TSubElement), ElementName="Sub", IsNullable=false, Namespace="http://schemas.example/aquamod/geometry")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public TSubElementCollection __SubCollection;

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Type=typeof(TSettings), ElementName="Settings", IsNullable=false, Namespace="http://schemas.example/aquamod/geometry")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public TSettingsCollection __SettingsCollection;

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Type=typeof(String), ElementName="SettingsPath", IsNullable=false, DataType="string", Namespace="http://schemas.example/aquamod/geometry")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public SettingsPathCollection __SettingsPathCollection;

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Type=typeof(CFValue), ElementName="CFValue", IsNullable=false, Namespace="http://schemas.example/aquamod/geometry")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public CFValueCollection __CFValueCollection;

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Type=typeof(TElement), ElementName="Element", IsNullable=false, Namespace="http://schemas.example/aquamod/geometry")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public TElementCollection __ElementCollection;

        /// <summary>
        /// The properties are ignored by XmlSerializer, so each value is written once, through its
        /// field.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Name
        {
            get { return this.__Name; }
            set { this.__Name = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Type
        {
            get { return this.__Type; }
            set { this.__Type = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Kind
        {
            get { return this.__Kind; }
            set { this.__Kind = value; }
        }

        /// <summary>
        /// The document the element belongs to; set by the builder, not written to XML.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public Geometry Parent { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public TSubElementCollection SubCollection
        {
            get
            {
                // The property never returns null: the first read stores a new empty list in the
                // field.
                if (this.__SubCollection == null) this.__SubCollection = new TSubElementCollection();
                return this.__SubCollection;
            }
            // Setting null is allowed; the next read replaces it with an empty list.
            set { this.__SubCollection = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public TSettingsCollection SettingsCollection
        {
            get
            {
                if (this.__SettingsCollection == null) this.__SettingsCollection = new TSettingsCollection();
                return this.__SettingsCollection;
            }
            set { this.__SettingsCollection = value; }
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

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public CFValueCollection CFValueCollection
        {
            get
            {
                if (this.__CFValueCollection == null) this.__CFValueCollection = new CFValueCollection();
                return this.__CFValueCollection;
            }
            set { this.__CFValueCollection = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public TElementCollection ElementCollection
        {
            get
            {
                if (this.__ElementCollection == null) this.__ElementCollection = new TElementCollection();
                return this.__ElementCollection;
            }
            set { this.__ElementCollection = value; }
        }

        public TElement()
        {
            // Name and Type start empty rather than null, while Kind and all collections start
            // null.
            this.Name = string.Empty;
            this.Type = string.Empty;
        }

        public void MakeSchemaCompliant()
        {
            // Resets Name and Type to empty when they are null, matching the constructor; Kind is
            // not touched.
            if (this.Name == null) this.Name = string.Empty;
            if (this.Type == null) this.Type = string.Empty;
            // Children are made compliant recursively; SettingsPath strings need nothing.
            if (this.__SubCollection != null)
                foreach (TSubElement s in this.__SubCollection) s.MakeSchemaCompliant();
            if (this.__SettingsCollection != null)
                foreach (TSettings s in this.__SettingsCollection) s.MakeSchemaCompliant();
            if (this.__CFValueCollection != null)
                foreach (CFValue v in this.__CFValueCollection) v.MakeSchemaCompliant();
            if (this.__ElementCollection != null)
                foreach (TElement e in this.__ElementCollection) e.MakeSchemaCompliant();
        }

        /// <summary>
        /// Static, so one handler list serves every TElement in every document.
        /// </summary>
        public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;

        /// <summary>
        /// Pre-order: the handler sees the element before its sub-elements, settings, values and
        /// child elements. Fields are read so that a traversal creates no empty collections.
        /// </summary>
        public void DepthFirstTraversal(object parent, object context)
        {
            // The handler receives this element, the parent passed in (the element itself, for its
            // children) and the unchanged context.
            if (TElement.DepthFirstTraversalEvent != null)
                TElement.DepthFirstTraversalEvent(this, parent, context);
            // Children follow in a fixed order: sub-elements, settings, values, then child
            // elements. SettingsPath strings are not visited.
            if (this.__SubCollection != null)
                foreach (TSubElement s in this.__SubCollection) s.DepthFirstTraversal(this, context);
            if (this.__SettingsCollection != null)
                foreach (TSettings s in this.__SettingsCollection) s.DepthFirstTraversal(this, context);
            if (this.__CFValueCollection != null)
                foreach (CFValue v in this.__CFValueCollection) v.DepthFirstTraversal(this, context);
            if (this.__ElementCollection != null)
                foreach (TElement e in this.__ElementCollection) e.DepthFirstTraversal(this, context);
        }

        #region builder
        /// <summary>
        /// Adds a sub-element of the given kind whose data the plugin hands out under key.
        /// </summary>
        public ISemiDressedElement AddSub(SubElementType type, string key)
        {
            // ViewerSettings.SubElementTypes gives the stored type name for the enum value.
            TSubElement sub = new TSubElement()
            {
                Type = ViewerSettings.SubElementTypes[type],
                Key = key
            };
            this.SubCollection.Add(sub);
            // Returns this element typed as ISemiDressedElement, so the chain continues with the
            // members that interface exposes.
            return this;
        }

        /// <summary>
        /// The page is shown and stored under treePath.
        /// </summary>
        public IFullyDressedElement AddStyleSettings(string treePath, PageType pageType)
        {
            return AddStyleSettings(treePath, treePath, pageType);
        }

        /// <summary>
        /// The page is shown under treePath and its values are stored under settingsPath.
        /// </summary>
        public IFullyDressedElement AddStyleSettings(string treePath, string settingsPath, PageType pageType)
        {
            // Page holds the page type's name, TreePath where the page is shown and Value where
            // its settings are stored.
            TSettings settings = new TSettings()
            {
                Page = ViewerSettings.PageTypes[pageType],
                TreePath = treePath,
                Value = settingsPath
            };
            this.SettingsCollection.Add(settings);
            return this;
        }

        /// <summary>
        /// attributeType is the XML name of an AttributeType ("int", "double", "string", "bool"...);
        /// any other name throws ArgumentException.
        /// </summary>
        public IFullyDressedElement AddCFValueElement(string key, string attributeType)
        {
            // Caption starts equal to the key. Enum.Parse matches member names case-sensitively,
            // also accepts a numeric string, and throws ArgumentNullException on null.
            CFValue value = new CFValue()
            {
                Key = key,
                Caption = key,
                AttributeType = (AttributeType)Enum.Parse(typeof(AttributeType), attributeType)
            };
            this.CFValueCollection.Add(value);
            return this;
        }

        /// <summary>
        /// The document being built.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public Geometry Result
        {
            // Result is simply Parent, so it is null for an element that was not created through a
            // document.
            get { return this.Parent; }
        }

        /// <summary>
        /// Starts a sibling element in the same document.
        /// </summary>
        public IBareElement AddElement(string name, ElementType type)
        {
            // Needs Parent to be set. The new element is a sibling added by the document, not a
            // child of this one.
            return this.Parent.AddElement(name, type);
        }

        /// <summary>
        /// Starts an element in the given document.
        /// </summary>
        public IBareElement AddElement(string name, ElementType type, Geometry parent)
        {
            // Uses only the given document; this element's Parent and its children are left
            // unchanged.
            return parent.AddElement(name, type);
        }
        #endregion
    }
}
