/*
 * Holds one object's settings for XML serialization. It has a property table written as the
 * TextValue attribute string and a list of ExternalSettings children, each with its own Id, Type
 * and property table. ExternalSettingsCollection is the serialized list. m_external is a
 * Guid-keyed index over that list, which HasExternalSettings rebuilds when the two counts differ,
 * so every lookup by id goes through that method first. Property tables are registered by path,
 * either on the object or on one of its external entries. SetViewer adds or replaces an entry
 * under a given id. DepthFirstTraversal raises a static event for the object and then for each
 * child entry.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Runtime.InteropServices;

using System.ComponentModel.Design.Serialization;
using System.CodeDom.Compiler;

using GALMETRA.V3D.Backbone.Services.SettingsServices;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
using System.Drawing.Design;



#pragma warning disable 1591

namespace GALMETRA.V3D.Backbone.Services.SettingsServices {
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="ObjectSettings")]
    [Serializable()]
    public class ObjectSettings {
        
        /// <summary>
        /// The public __ fields carry the XML attributes and are what XmlSerializer writes. The
        /// matching properties are marked XmlIgnore, so each value is written only once.
        /// </summary>
        [XmlAttribute(AttributeName="Id", Form = XmlSchemaForm.Unqualified)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __Id;


        /// <summary>
        /// Each entry is written as its own ExternalSettings element directly under this object.
        /// </summary>
        [XmlElement(Type=typeof(ExternalSettings),ElementName="ExternalSettings", IsNullable=false, Form = XmlSchemaForm.Qualified)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public ExternalSettingsCollection __ExternalSettingsCollection;
        
        [XmlIgnore()]
        private PropertyTable m_value;
        
        [XmlIgnore()]
        private Templates.GuiTemplate m_guiTemplate;
        
        
        /// <summary>
        /// Holds page objects keyed by name at runtime only. The dictionary is excluded from XML
        /// and is created on first access through Pages.
        /// </summary>
        [XmlIgnore()]
        private Dictionary<string, object> m_pages;

        [DispId(-4)]
        public System.Collections.IEnumerator GetEnumerator() // Implements enumeration for the object
        {
            return ExternalSettingsCollection.GetEnumerator();
        }
        /// <summary>
        /// Add a ExternalSettings object into this collection
        /// </summary>
        /// <returns>Returns the ExternalSettings object</returns>
        /// <param name="obj">A ExternalSettings object</param>
        public ExternalSettings Add(ExternalSettings obj)
        {
            return ExternalSettingsCollection.Add(obj);
        }
        /// <summary>
        /// Get the ExternalSettings collection object
        /// </summary>
        /// <param name="index">Get the indexed element of the collection</param>
        [XmlIgnore()]
        public ExternalSettings this[int index]
        {
            get {
                return ExternalSettingsCollection[index];
            }
        }
        /// <summary>
        /// Returns the count of objects in the collection
        /// </summary>
        [XmlIgnore()]
        public int Count
        {
            get {
                return ExternalSettingsCollection.Count;
            }
        }
        /// <summary>
        /// Clears the contents of the collection
        /// </summary>
        public void Clear() {
            // The list and the id index are cleared together, so the index does not keep entries
            // the list no longer holds.
            this.ExternalSettingsCollection.Clear();

            m_external.Clear();
        }
        /// <summary>
        /// Removes a ExternalSettings object from the collection given index
        /// </summary>
        /// <returns>Returns the object removed</returns>
        /// <param name="index">The integer index</param>
        public ExternalSettings Remove(int index) {
            ExternalSettings obj = ExternalSettingsCollection[index];
            // The entry's Id must be a Guid string. new Guid throws for a null or badly formed Id,
            // and in that case nothing has been removed yet.
            Guid id = new Guid(obj.Id);            
            m_external.Remove(id);
            this.ExternalSettingsCollection.Remove(obj);

            return obj;
        }
        /// <summary>
        /// Removes a ExternalSettings object from the collection
        /// </summary>
        /// <param name="obj">A ExternalSettings object</param>
        public void Remove(object obj) {
            ExternalSettings o = obj as ExternalSettings;
            // Any argument other than an ExternalSettings, including null, is rejected before
            // either store is touched.
            if (o == null) throw new InvalidCastException("Not an ExternalSettings object");

            Guid id = new Guid(o.Id);            
            m_external.Remove(id);
            ((ArrayList)this.ExternalSettingsCollection).Remove((object) obj);
        }

        [XmlIgnore()]
        public string Id 
        {
            get {
                return __Id;
            }
            set {
                __Id = value;
            }
        }
        
        
        
        [XmlIgnore()]
        public  ExternalSettingsCollection ExternalSettingsCollection
        {
            get {
                // The collection is created on first access so callers never see null. The raw
                // field stays null until then, and DepthFirstTraversal checks that field directly.
                if (__ExternalSettingsCollection == null)
                    __ExternalSettingsCollection = new ExternalSettingsCollection();
                

                return __ExternalSettingsCollection;
            }
            set {
                __ExternalSettingsCollection = value;
            }
        }

        /// <summary>
        /// Index from Guid to entry, not serialized. After XML loading it starts empty, and
        /// HasExternalSettings fills it on the first lookup.
        /// </summary>
        [XmlIgnore()]
        private Dictionary<Guid, ExternalSettings> m_external = new Dictionary<Guid, ExternalSettings>();

        #region Constructor
        public ObjectSettings() {

        }
        #endregion



        public void MakeSchemaCompliant()
        {
        }
        
        /// <summary>
        /// Occurs when traversing the xml node tree of this object
        /// </summary>
        public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;
        

        /// <summary>
        /// Handlers of the static event receive every ObjectSettings instance traversed, together
        /// with the caller's parent and context. Children are visited after this object, with this
        /// object passed as their parent.
        /// </summary>
        public void DepthFirstTraversal(object parent, object context) {
            if (DepthFirstTraversalEvent != null)
                DepthFirstTraversalEvent (this, parent, context);



            // Reading the raw field keeps traversal from creating an empty collection.
            if (__ExternalSettingsCollection != null) {
                foreach (ExternalSettings o in (ArrayList)__ExternalSettingsCollection)
                    o.DepthFirstTraversal(this, context);
            }

        }
        [XmlIgnore()]
        public PropertyTable Value
        {
            get {
                // The container is created lazily, so reading TextValue during serialization
                // creates an empty container if none exists yet.
                if (m_value == null)
                    m_value = new PropertyContainer ();

                return m_value;
            }
        }
        
        

        // Handle the element serialization
        [XmlAttribute] 
        public string TextValue
        { 
            //- call the text converter  for the PropertyContainer
            get {
                // Value itself is not serialized. Its converter turns the whole table into the
                // TextValue attribute string.
                TypeConverter converter = TypeDescriptor.GetConverter (Value);
                return (string) converter.ConvertTo (Value, typeof(string));
            } 
            set {
                // The setter parses the string into a new PropertyContainer and replaces the
                // current table, including any tables registered earlier. A conversion result of
                // any other type makes the cast throw.
                TypeConverter converter = TypeDescriptor.GetConverter(typeof(PropertyContainer));
                m_value = (PropertyContainer) converter.ConvertFrom(value); 
            }
        }


        /// <summary>
        /// Registers PropertyPages with this instance.
        /// 
        /// This enables serialization of the settings and enables definition of the environment
        /// </summary>
        /// <param name="settings"></param>
        public void RegisterSettings (PropertyTable settings, string category, string description) {

            // The PropertySpec is added only the first time a path is seen, but the stored table
            // is replaced on every call. For example, registering "/Grid" twice with categories A
            // and then B keeps category A and the second table.
            if (!Value.Properties.Contains (settings.Path))
                Value.Properties.Add (new PropertySpec (settings.Path, settings.GetType (), category, description) );
            
			Value [settings.Path] = settings;		
		}

        public void RegisterSettings(Guid externalSettingsId, PropertyTable settings, string category, string description)
        {
            // The id must already be known, for example through SetViewer, because
            // GetExternalSettings returns null for an unknown id.
            var externalSettings = GetExternalSettings(externalSettingsId);
            if (!externalSettings.Value.Properties.Contains(settings.Path))
                externalSettings.Value.Properties.Add(new PropertySpec(settings.Path, settings.GetType(), category, description));

            externalSettings.Value[settings.Path] = settings;
        }

        /// <summary>
        /// Inerits all pages added to this object.
        /// </summary>
        [XmlIgnore()]
        public Dictionary<string, object> Pages {
            get {
                if (m_pages == null)
                    m_pages = new Dictionary<string, object> ();

                return m_pages;
            }
        }

        /// <summary>
        /// Sets and gets the gui template object.
        /// </summary>
        [XmlIgnore()]
        public Templates.GuiTemplate GuiTemplate {
            get {
                return m_guiTemplate;
            }
            set {
                m_guiTemplate = value;
            }
        }

        public void RemoveExternalSettings(Guid id)
        {
            // Guid.Empty is refused with ArgumentNullException instead of being treated as a
            // missing key.
            if (id == Guid.Empty) throw new ArgumentNullException();

            ExternalSettings es = null;
            // Resyncs the index through HasExternalSettings first. An unknown id does nothing.
            if (HasExternalSettings(id))
            {
                es = m_external[id];
                this.ExternalSettingsCollection.Remove(es);
                m_external.Remove(id);
            }
        }

        public bool HasExternalSettings(Guid id)
        {
            // The rebuild runs only when the counts differ, so an index with the same count as the
            // list is used as it is. The rebuild adds or overwrites entries and removes none, and
            // each entry's Id must parse as a Guid. For example, three listed entries and an empty
            // index after loading trigger a rebuild that indexes all three.
            if (m_external.Count != this.ExternalSettingsCollection.Count)
            {
                foreach (ExternalSettings es in this.ExternalSettingsCollection)
                {
                    m_external[new Guid(es.Id)] = es;
                }
            }

            return m_external.ContainsKey(id);
        }

        public ExternalSettings GetExternalSettings(Guid id) {
            // Going through HasExternalSettings ensures a freshly loaded object is indexed before
            // the lookup.
            if (HasExternalSettings (id))
                return m_external [id];
            else
                return null;
        }

        public void SetViewer(Guid id, string viewType, ExternalSettings value)
        {
            // An existing entry for the id is taken out of the list first, so replacing it does
            // not leave the old object behind.
            if (HasExternalSettings(id))
            {
                ExternalSettings es = m_external[id];
                this.ExternalSettingsCollection.Remove(es);
            }

            m_external[id] = value;

            // The given object is stamped with the id string and viewType and then appended, so a
            // replaced entry moves to the end of the list.
            value.Id = id.ToString();
            value.Type = viewType;
            this.ExternalSettingsCollection.Add(value);
            

        }
    }
    
    /// <summary>
    /// Follows the same XML layout as ObjectSettings. The public __ fields are written as the Id
    /// and Type attributes, and the property table travels as the TextValue attribute.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="ExternalSettings")]
    [Serializable()]
    public class ExternalSettings {
        
        #region Externalsettings ; Implementation as a partial  - Type , Id
        [System.Xml.Serialization.XmlAttribute(AttributeName="Id", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string __Id;
        [System.Xml.Serialization.XmlAttribute(AttributeName="Type", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string __Type;

        [XmlIgnore()]
        private PropertyTable m_value;

        private Templates.TNode m_guiTemplate;


        [XmlIgnore()]
        public  string Id {
            get {
                return __Id;
            }
            set {
                __Id = value;
            }
        }
        

        [XmlIgnore()]
        public  string Type {
            get {
                return __Type;
            }
            set {
                __Type = value;
            }
        }
        #endregion
        
        #region Constructor
        public ExternalSettings() {

        }
        #endregion



        public void MakeSchemaCompliant()
        {
        }
        
        /// <summary>
        /// Occurs when traversing the xml node tree of this object
        /// </summary>
        public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;
        

        /// <summary>
        /// Only this class's own static event is raised, because an ExternalSettings has no
        /// children to visit.
        /// </summary>
        public void DepthFirstTraversal(object parent, object context) {
            if (DepthFirstTraversalEvent != null)
                DepthFirstTraversalEvent (this, parent, context);


        }
        [XmlIgnore()]
        public PropertyTable Value
        {
            get {
                if (m_value == null)
                    m_value = new PropertyContainer ();
                return m_value;
            }
        }
        
        
        // Handle the element serialization
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="TextValue", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string TextValue { 
            get {
                TypeConverter converter = TypeDescriptor.GetConverter (Value);
                return (string) converter.ConvertTo (Value, typeof(string));
            } 
            set {
                // A string that fails to convert is written to the console and the exception is
                // rethrown. The earlier table stays in place, because m_value is assigned only on
                // success.
                try {
                    TypeConverter converter = TypeDescriptor.GetConverter(typeof(PropertyContainer));
                    m_value = (PropertyContainer) converter.ConvertFrom(value); 
                } catch (Exception ex) {
                    System.Console.WriteLine (ex.Message);
                    throw;
                }
			}
        }
        
        [XmlIgnore()]
        Dictionary <string, object> m_pages;
        
        
        [XmlIgnore()]
        public Dictionary <string, object> Pages {
            get {
                if (m_pages == null)
                    m_pages = new Dictionary<string, object> ();
                
                return m_pages;
            }            
        }
        
        
        /// <summary>
        /// Unlike ObjectSettings, the template held here is a single TNode rather than a
        /// GuiTemplate.
        /// </summary>
        [XmlIgnore()]
        public Templates.TNode GuiTemplate {
            get {
                return m_guiTemplate;
            }
            set {
                m_guiTemplate = value;
            }
        }
    }   // ExternalSettings
}   // namespace
