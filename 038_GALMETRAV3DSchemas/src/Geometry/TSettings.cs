/*
 * Holds one settings reference as a record that XmlSerializer can read and write. The four public
 * underscore fields carry the mapping: three attributes plus the element text. The like-named
 * properties are marked XmlIgnore and only forward to those fields, so each value is written once.
 * The constructor and MakeSchemaCompliant keep Page and Value non-null. DepthFirstTraversal hands
 * the instance to whatever handler is attached to the class-wide event.
 */
namespace GALMETRA.V3D.Schemas.Geometry
{
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;

    /// <summary>
    /// One style-settings reference of an element: the settings page kind (Page, e.g.
    /// "/Vertices/General"), the path of the page in the settings tree (Value), the path it is shown
    /// under (TreePath) and optional JSON default values for the page's properties.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://schemas.example/aquamod/geometry", ElementName="Settings", IsNullable=false)]
    public class TSettings
    {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Page", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://schemas.example/aquamod/geometry")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __Page;

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="TreePath", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://schemas.example/aquamod/geometry")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __TreePath;

        /// <summary>
        /// Neither the constructor nor MakeSchemaCompliant sets this field or __TreePath, so they
        /// stay null unless assigned, and XmlSerializer then leaves the attribute out.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="DefaultValues", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://schemas.example/aquamod/geometry")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __DefaultValues;

        /// <summary>
        /// Mapped to the text content of the Settings element rather than to an attribute, so the
        /// path sits between the element's tags.
        /// </summary>
        [System.Xml.Serialization.XmlTextAttribute()]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __Value;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Page
        {
            get { return this.__Page; }
            set { this.__Page = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string TreePath
        {
            get { return this.__TreePath; }
            set { this.__TreePath = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string DefaultValues
        {
            get { return this.__DefaultValues; }
            set { this.__DefaultValues = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Value
        {
            get { return this.__Value; }
            set { this.__Value = value; }
        }

        /// <summary>
        /// Starts Page and Value as empty strings, so a fresh instance already writes a Page
        /// attribute and defined element text.
        /// </summary>
        public TSettings()
        {
            this.Page = string.Empty;
            this.Value = string.Empty;
        }

        /// <summary>
        /// Call this before serializing an instance whose fields were set to null, for example
        /// after Page = null. It restores the empty strings the constructor sets and leaves
        /// TreePath and DefaultValues untouched.
        /// </summary>
        public void MakeSchemaCompliant()
        {
            if (this.Page == null) this.Page = string.Empty;
            if (this.Value == null) this.Value = string.Empty;
        }

        /// <summary>
        /// The event is static, so one handler receives every TSettings visited. With no handler
        /// attached, the traversal does nothing.
        /// </summary>
        public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;

        public void DepthFirstTraversal(object parent, object context)
        {
            if (TSettings.DepthFirstTraversalEvent != null)
                TSettings.DepthFirstTraversalEvent(this, parent, context);
        }
    }
}
