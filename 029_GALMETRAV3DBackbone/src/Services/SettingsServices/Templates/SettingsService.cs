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
using System.Diagnostics;
using System.CodeDom.Compiler;

using GALMETRA.V3D.Backbone.Services.SettingsServices;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
using System.Drawing.Design;

namespace GALMETRA.V3D.Backbone.Services.SettingsServices.Templates {
    /// <summary>
    /// Gui template that holds main tree nodes and pages.
    /// </summary>
    /// <remarks>
    ///  Access through object settings property
    /// </remarks>
    public class GuiTemplate {
        /// <summary>
        /// The root keeps an empty Name and a null Path. Concatenating onto a null string yields
        /// just the suffix, so General's path becomes "/General".
        /// </summary>
        TNode m_root;
        /// <summary>
        /// Flat lookup by full path. Add, the Viewer setter and RemoveNode keep it in step with the
        /// tree.
        /// </summary>
        Dictionary<string, TNode> m_nodesByPath;

	    const int INDEX_GENERAL = 0;
	    const int INDEX_VIEWER = 1;

	    /// <summary>
	    /// Top-level paths begin with "/" because the root contributes nothing to the path.
	    /// </summary>
	    const string GENERAL = "/General";
	    const string STYLE = "/Style";


        /// <summary>
        /// Get the root node of the tree view
        /// </summary>
        public TNode Root {
            get {
                return m_root;
            }
        }


        
        /// <summary>
        /// Gets the general node and all its children.
        /// </summary>
        public TNode General {
            get {
                // Throws KeyNotFoundException if "/General" has been removed. The constructor
                // always creates it.
                return m_nodesByPath [GENERAL];
            }
        }



        /// <summary>
        /// Gets / sets the viewer node and all its children
        /// </summary>
        public TNode Viewer {
            get {
                // Returns null when there is no Style node, instead of throwing.
                if (m_nodesByPath.ContainsKey (STYLE))
                    return m_nodesByPath [STYLE];
                else
                    return null;
            }
            set {
                // Any existing Style subtree and its index entries are removed first, so the root
                // has at most one Style child. Assigning null only removes.
                if (Viewer != null)
                    RemoveNode (STYLE);

                if (value != null) { 
                    
                    // The name is forced to "Style" regardless of the incoming node's name.
                    value.Name = "Style";
                    
                    m_root.NodeCollection.Add (value);
                    // Only the Style node itself is indexed, at "/Style". Paths and index entries
                    // of its children are left as they were.
                    m_nodesByPath [STYLE] = value;
                    
                    UpdatePath (m_root, value, STYLE);
                }
            }
        }


        /// <summary>
        /// Instantiate a gui template.
        /// </summary>
        public GuiTemplate () {
            // The index must exist before Add runs below.
            m_nodesByPath = new Dictionary<string, TNode>();
            
            m_root = new TNode();
            // Creates the General node under the root with path "/General".
            TNode node = Add (null, "General", GENERAL);      

        }



        /// <summary>
        /// Adds a node as a child of the given parent node. The new node is also appended to the nodesByPath collection.
        /// </summary>
        /// <remarks> Null parents get appended to the root.</remarks>
        /// <param name="parent"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        [Obsolete("Deprecated: Must use Add(TNode parent, string name, string path) - Path is required for translation", true)]
		public TNode Add (TNode parent, string name) {
			if (parent == null)
				parent = m_root;
			
			var node = parent.NodeCollection.Add ();
			node.Name = name;
			UpdatePath (parent, node);
			
			m_nodesByPath [node.Path] = node;
			
			return node;
		}
		
        /// <summary>
        /// Adds a node as a child of the given parent node. The new node is also appended to the nodesByPath collection.
        /// </summary>
        /// <remarks> Null parents get appended to the root.</remarks>
        /// <param name="parent"></param>
        /// <param name="name"></param>
        /// <param name="path"></param>
        /// <returns></returns>
		public TNode Add (TNode parent, string name, string path) {
			// A null parent means the root.
			if (parent == null)
				parent = m_root;
			
			var node = parent.NodeCollection.Add ();
			node.Name = name;
			// Name and path are independent here: the path argument is appended to the parent's
			// path unchanged. For example, "/General" + "/Colors" gives "/General/Colors", so path
			// should start with "/".
			UpdatePath (parent, node, path);
		
			// A duplicate path overwrites the index entry. The earlier node stays in the tree but
			// can no longer be found by path.
			m_nodesByPath [node.Path] = node;

			return node;
		}

		void UpdatePath (TNode parent, TNode child) {
			// A name starting with "/" is appended as is; otherwise a "/" is inserted. Under
			// "/General", both "Colors" and "/Colors" give "/General/Colors". A slash later in the
			// name is kept, so "A/B" gives "/General/A/B".
			int index = child.Name.IndexOf ("/");
			
			if (index == 0)
				child.Path = parent.Path + child.Name;						// case $/Pages
			else
				child.Path = parent.Path + "/" + child.Name;				// assume no '/' e.g. Page1/Page2  
		}

		void UpdatePath (TNode parent, TNode child, string path) {
			// No separator is inserted; the caller's path must supply it.
			child.Path = parent.Path + path;
		}

        /// <summary>
        ///  Removes a node and it's children from the tree
        /// </summary>
        /// <param name="path"></param>
		public void RemoveNode (string path) {
            if (path == null)
                throw new ArgumentNullException();

            // Remove the inner objects and the path
            if (m_nodesByPath.ContainsKey (path))
                m_nodesByPath.Remove (path); 

            // Keys are collected first because removing from a Dictionary while enumerating its
            // Keys throws InvalidOperationException.
            List<string> removePaths = new List<string> ();
            
            // Collect the paths that have been removed
            foreach (string key in m_nodesByPath.Keys) {
                // Matches by path segment, so removing "/Style" keeps a key such as "/StyleX".
                if (key.StartsWith (path + "/", StringComparison.Ordinal))
                    removePaths.Add (key);
            }

            // Remove them ..
            foreach (string key in removePaths)
                m_nodesByPath.Remove (key);
          
            // Remove the node from the node collection
            TNodeCollection col = m_root.NodeCollection;
            // The whole tree is searched, so a nested node is removed from under its parent.
            RemoveFromCollection (col, path);
        }

        private static void RemoveFromCollection (TNodeCollection col, string path) {
            for (int i = col.Count - 1; i >= 0; i--) {
                if (path.Equals (col [i].Path))
                    col.RemoveAt (i);
                else if (col [i].__NodeCollection != null)
                    RemoveFromCollection (col [i].__NodeCollection, path);
            }
        }
    }


    /// <summary>
    /// Extend the gui template
    /// </summary>
    [Serializable()] 
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class TNodeCollection : ArrayList {

        /// <summary>
        /// Add a Node object into this collection
        /// </summary>
        /// <returns>Returns the Node object</returns>
        /// <param name="obj">A Node object</param>
        public  TNode Add(TNode obj) {
            // Typed wrapper over ArrayList. The base Add(object) is still reachable, and the typed
            // indexer throws InvalidCastException when it reads back an item that is not a TNode.
            base.Add((object)obj); return obj;
        }
        /// <summary>
        /// Add a Node object into this collection
        /// </summary>
        public TNode Add () {
            // The new node has an empty Name and a null Path; the caller sets both.
            return Add (new TNode ());
        }
        /// <summary>
        /// Insert a Node object into this collection
        /// </summary>
        /// <param name="index">The index to insert the object, below Count. </param>
        /// <param name="obj">A Node object</param>
        public  void Insert(int index, TNode obj) {
            // ArrayList.Insert accepts any index from 0 through Count. An index equal to Count
            // appends.
            base.Insert(index, (object)obj);
        }
        /// <summary>
        /// Remove the given object
        /// </summary>
        /// <param name="obj">The Node object to remove</param>
        public  void Remove(TNode obj) {
            base.Remove((object)obj);
        }
        /// <summary>
        /// Invoke the specific Node object from this collection
        /// </summary>
        /// <param name="index">The index of this item</param>
        public new TNode this[int index]{
            get {
                return (TNode)base[index];
            }
            set {
                base[index] = value;
            }
        }
    }
    /// <summary>
    /// Extend the gui template
    /// </summary>
    [Serializable()]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class TSectionCollection : ArrayList {

        /// <summary>
        /// Add a Section object into this collection
        /// </summary>
        /// <returns>Returns the Section object</returns>
        /// <param name="obj">A Section object</param>
        public  TSection Add(TSection obj) {
            // Typed wrapper over ArrayList. The typed indexer throws InvalidCastException when it
            // reads back an item that is not a TSection.
            base.Add((object)obj); return obj;
        }
        /// <summary>
        /// Add a Section object into this collection
        /// </summary>
        public TSection Add () {
            return Add (new TSection ());
        }
        /// <summary>
        /// Insert a Section object into this collection
        /// </summary>
        /// <param name="index">The index to insert the object, below Count. </param>
        /// <param name="obj">A Section object</param>
        public  void Insert(int index, TSection obj) {
            // ArrayList.Insert accepts any index from 0 through Count. An index equal to Count
            // appends.
            base.Insert(index, (object)obj);
        }
        /// <summary>
        /// Remove the given object
        /// </summary>
        /// <param name="obj">The Section object to remove</param>
        public  void Remove(TSection obj) {
            base.Remove((object)obj);
        }
        /// <summary>
        /// Invoke the specific Section object from this collection
        /// </summary>
        /// <param name="index">The index of this item</param>
        public new TSection this[int index]{
            get {
                return (TSection)base[index];
            }
            set {
                base[index] = value;
            }
        }
    }
    /// <summary>
    /// The page shown for one node. Its sections are serialized as repeated Section elements in the
    /// settings namespace; PropertyTable is not serialized.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="TPage", Namespace="http://settings.vendor.example/model/settings")]
    [Serializable()]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class TPage {
        
        [System.Xml.Serialization.XmlAttribute(AttributeName="Path", Namespace="http://settings.vendor.example/model/settings", Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __Path;
        [System.Xml.Serialization.XmlElement(Type=typeof(TSection), ElementName="Section", Namespace="http://settings.vendor.example/model/settings", IsNullable=false, Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public TSectionCollection __SectionCollection;

        [DispId(-4)]
        public System.Collections.IEnumerator GetEnumerator() // Implements enumeration for the object
        {
            // Enumerating creates an empty section list if there was none.
            return SectionCollection.GetEnumerator();
        }
        /// <summary>
        /// Add a Section object into this collection
        /// </summary>
        /// <returns>Returns the Section object</returns>
        /// <param name="obj">A Section object</param>
        public TSection Add(TSection obj)
        {
            return SectionCollection.Add(obj);
        }
        /// <summary>
        /// Get the Section collection object
        /// </summary>
        /// <param name="index">Get the indexed element of the collection</param>
        [XmlIgnore()]
        public TSection this[int index]
        {
            get {
                return SectionCollection[index];
            }
        }
        /// <summary>
        /// Returns the count of objects in the collection
        /// </summary>
        [XmlIgnore()]
        public int Count
        {
            get {
                return SectionCollection.Count;
            }
        }
        /// <summary>
        /// Clears the contents of the collection
        /// </summary>
        public void Clear()
        {
            SectionCollection.Clear();
        }
        /// <summary>
        /// Removes a Section object from the collection given index
        /// </summary>
        /// <returns>Returns the object removed</returns>
        /// <param name="index">The integer index</param>
        public TSection Remove(int index)
        {
            TSection obj = SectionCollection[index];
            this.SectionCollection.Remove(obj);
            return obj;
        }
        /// <summary>
        /// Removes a Section object from the collection
        /// </summary>
        /// <param name="obj">A Section object</param>
        public void Remove(object obj)
        {
            ((ArrayList)this.SectionCollection).Remove((object)obj);
        }
        
        
        [XmlIgnore()]
        public  string Path {
            get {
                return __Path;
            }
            set {
                __Path = value;
            }
        }
        
        
		
        [XmlIgnore()]
        public  TSectionCollection SectionCollection
        {
            get {
                if (__SectionCollection == null)
                    __SectionCollection = new TSectionCollection();
                
                return __SectionCollection;
            }
            set {
                __SectionCollection = value;
            }
        }

        #region Constructor
        public TPage () {
            
        }
        #endregion



        public void MakeSchemaCompliant()
        {
        }
        
        /// <summary>
        /// Occurs when traversing the xml node tree of this object
        /// </summary>
        public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;
        

        public void DepthFirstTraversal(object parent, object context) {
            if (DepthFirstTraversalEvent != null)
                DepthFirstTraversalEvent (this, parent, context);



            // Reads the backing field so that a traversal never creates an empty list.
            if (__SectionCollection != null) {
                foreach (TSection o in (ArrayList)__SectionCollection)
                    o.DepthFirstTraversal(this, context);
            }



        }
        [XmlIgnore()]
        PropertyTable m_propertyTable;
        
        /// <summary>
        /// Created lazily, not serialized, and replaceable through the setter.
        /// </summary>
        [XmlIgnore()]
        public PropertyTable PropertyTable {
            get {
                if (m_propertyTable == null)
                    m_propertyTable = new PropertyTable ();
                
                return m_propertyTable;
            }
            set {
                m_propertyTable = value;
            }
        }
    }   // TPage
    /// <summary>
    /// Tree node. Name and Path are serialized as attributes, children as repeated Node elements,
    /// plus at most one Page element.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="TNode", Namespace="http://settings.vendor.example/model/settings")]
    [Serializable()]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class TNode {
        
        #region TNode ; Implementation as a partial  - tree node, pages
        [XmlAttribute(AttributeName="Name", Form = XmlSchemaForm.Qualified, Namespace="http://settings.vendor.example/model/settings")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __Name;

        [XmlAttribute(AttributeName="Path", Form = XmlSchemaForm.Qualified, Namespace="http://settings.vendor.example/model/settings")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __Path;


        [XmlElement(Type=typeof(TNode),ElementName="Node", IsNullable=false, Form = XmlSchemaForm.Qualified, Namespace="http://settings.vendor.example/model/settings")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public TNodeCollection __NodeCollection;
        
        [XmlElement(Type=typeof(TPage),ElementName="Page", IsNullable=false, Form = XmlSchemaForm.Qualified, Namespace="http://settings.vendor.example/model/settings")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public TPage __Page;
        
        
        /// <summary>
        /// An attachment to an object of a type of the users choice.
        /// </summary>
        /// <remarks> Null by default </remarks>
        [XmlIgnore()]
        object m_treeNode;
        
        
        
        /// <summary>
        /// Get the name of the node for behaviours.
        /// </summary>
        [XmlIgnore()]
        public  string Name 
        {
            get {
                return __Name;
            }
            set {
                __Name = value;
            }
        }
        

        [XmlIgnore()]
        public  string Path 
        {
            get {
                return __Path;
            }
            set {
                __Path = value;
            }
        }
        
        

        [XmlIgnore()]
        public  TNodeCollection NodeCollection
        {
            get {
                if (__NodeCollection == null)
                    __NodeCollection = new TNodeCollection();
                
                return __NodeCollection;
            }
            set {
                __NodeCollection = value;
            }
        }
        

        [XmlIgnore()]
        public  TPage Page 
        {
            get {
                // Reading Page creates an empty page. From then on the node serializes an empty
                // Page element.
                if (__Page == null)
                    __Page = new TPage();
                
                return __Page;
            }
            set {
                __Page = value;
            }
        }


        #endregion
        
        
        #region Constructor
        public TNode () {
            // Name starts as an empty string, not null, so the IndexOf call in UpdatePath does not
            // throw on a fresh node.
            Name = string.Empty;
        } // constructor
        #endregion
        
        
        
        public void MakeSchemaCompliant()
        {
        }
        
        /// <summary>
        /// Occurs when traversing the xml node tree of this object
        /// </summary>
        public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;
        
        /// <summary>
        /// Pre-order: this node first, then its children, then its page. The page and its sections
        /// raise their own static events, not this one.
        /// </summary>
        public void DepthFirstTraversal(object parent, object context) {
            if (DepthFirstTraversalEvent != null)
                DepthFirstTraversalEvent(this, parent, context);
            
            if (__NodeCollection  != null) {
                foreach (TNode o in (ArrayList)__NodeCollection)
                    o.DepthFirstTraversal(this, context);
            }
            
            if (__Page != null)
               __Page.DepthFirstTraversal(this, context);
        }
        

        #region TNode ; Implementation as a partial  - tree node, pages

        #region - Temp methods for computing and refreshing the path
        /// <summary>
        /// An attachment to an object of a type of the users choice.
        /// </summary>
        /// <value>An object attached to the Node instance - typically used in the gui.</value>
        [XmlIgnore()]
        public object TreeNode {
            get {
                return m_treeNode;
            }
            set {
                m_treeNode = value;
            }
        }
        
        
        /// <summary>
        /// Assists with the depth first traversal process by providing the 
        /// traversal method and callback handlers to create paths for each node.
        /// Debug prints each path to console for verification.
        /// </summary>
        /// <param name="parent">Parent of this node in the hierarchy</param>
        public void AssignPath (object parent) {                 // parent node 
            // The handler is attached to the static event only for the length of this traversal.
            // Any TNode traversal raised elsewhere during that window also reaches it. Removing a
            // freshly created delegate works because delegates with the same target and method
            // compare equal.
            DepthFirstTraversalEvent += new DepthFirstTraversalDelegate (TNode_DepthFirstTraversalEvent);
            // Precondition: parent must be a TNode or null, because the handler casts it.
            DepthFirstTraversal(parent, "AssignPath");                      // the context is provided as assignPath ..
            DepthFirstTraversalEvent -= new DepthFirstTraversalDelegate (TNode_DepthFirstTraversalEvent);
        }

        private void TNode_DepthFirstTraversalEvent(object instance, object parent, object context) {
            
            if (parent == null) {
                TNode node = (TNode)instance;
                // With no parent, the path is just the name, without a leading "/". For example,
                // root "R" with child "A" gives "R/A", unlike the "/General" form used by
                // GuiTemplate.
                node.Path = node.Name;
                Console.WriteLine("Path:" + node.Path);
                
            } else {
                TNode parentNode = (TNode)parent;
                TNode node = (TNode)instance;
                // Parent paths are set before children are visited, so each child sees its
                // parent's new path.
                node.Path = parentNode.Path + "/" + node.Name;
                Console.WriteLine("Path:" + node.Path);
            }
        }

        #endregion


        #endregion
    }   // TNode
    /// <summary>
    /// Leaf of the template tree that carries only a path.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="TSection", Namespace="http://settings.vendor.example/model/settings")]
    [Serializable()]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class TSection {
        
        [System.Xml.Serialization.XmlAttribute(AttributeName="Path", Namespace="http://settings.vendor.example/model/settings", Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __Path;
        
        
		
        [XmlIgnore()]
        public  string Path {
            get {
                return __Path;
            }
            set {
                __Path = value;
            }
        }
        

        #region Constructor
        public TSection () {
            
        }
        #endregion



        public void MakeSchemaCompliant()
        {
        }
        
        /// <summary>
        /// Occurs when traversing the xml node tree of this object
        /// </summary>
        public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;
        

        public void DepthFirstTraversal(object parent, object context) {
            if (DepthFirstTraversalEvent != null)
                DepthFirstTraversalEvent (this, parent, context);

        }
    }   // TSection
    /// <summary>
    /// Each option has a matching xxxSpecified flag. The XmlSerializer writes the attribute only
    /// when that flag is true. The properties set the flag; assigning the public field directly
    /// does not, so that value is never written.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="SettingsPoint2D", Namespace="http://settings.vendor.example/model/settings")]
    [Serializable()]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class SettingsPoint2D {
        
        #region SettingsPoint2D ; Implementation as a partial  - Symbol2D, CustomSymbol, ColorOption, SizeOption
        [System.Xml.Serialization.XmlAttribute(AttributeName="ColorOption", Namespace="http://settings.vendor.example/model/settings", Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public ColorOption __ColorOption;
        /// <summary>
        /// The flag is kept out of the XML, while the serializer still finds it by the xxxSpecified
        /// naming convention.
        /// </summary>
        [XmlIgnore()]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public bool __ColorOptionSpecified;
        [System.Xml.Serialization.XmlAttribute(AttributeName="CustomSymbol", Namespace="http://settings.vendor.example/model/settings", Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public CustomSymbol __CustomSymbol;
        [XmlIgnore()]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public bool __CustomSymbolSpecified;
        [System.Xml.Serialization.XmlAttribute(AttributeName="SizeOption", Namespace="http://settings.vendor.example/model/settings", Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public SizeOption __SizeOption;
        [XmlIgnore()]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public bool __SizeOptionSpecified;
        [System.Xml.Serialization.XmlAttribute(AttributeName="Symbol2D", Namespace="http://settings.vendor.example/model/settings", Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public Symbol2D __Symbol2D;
        [XmlIgnore()]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public bool __Symbol2DSpecified;


        #region Properties
        [XmlIgnore()]
        public  ColorOption ColorOption 
        {
            get {
                return __ColorOption;
            }
            set {
                __ColorOption = value;
                __ColorOptionSpecified = true;
            }
        }
        

        [XmlIgnore()]
        public  CustomSymbol CustomSymbol 
        {
            get {
                return __CustomSymbol;
            }
            set {
                __CustomSymbol = value;
                __CustomSymbolSpecified = true;
            }
        }
        

        [XmlIgnore()]
        public  SizeOption SizeOption 
        {
            get {
                return __SizeOption;
            }
            set {
                __SizeOption = value;
                __SizeOptionSpecified = true;
            }
        }
        

        [XmlIgnore()]
        public  Symbol2D Symbol2D 
        {
            get {
                return __Symbol2D;
            }
            set {
                __Symbol2D = value;
                __Symbol2DSpecified = true;
            }
        }


        #endregion
        #endregion
        
        
        #region Constructor
        public SettingsPoint2D () {
            
        }
        #endregion



        public void MakeSchemaCompliant()
        {
        }
        
        /// <summary>
        /// Occurs when traversing the xml node tree of this object
        /// </summary>
        public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;
        

        public void DepthFirstTraversal(object parent, object context) {
            if (DepthFirstTraversalEvent != null)
                DepthFirstTraversalEvent (this, parent, context);

        }
    }   // SettingsPoint2D
    /// <summary>
    /// Document element "Root" in the settings namespace. Its members hide TNode's members rather
    /// than override them.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(ElementName="Root", Namespace="http://settings.vendor.example/model/settings", IsNullable=false)]
    [Serializable()]
    public class Root : TNode {
        public Root () {
            
        }
        public new void MakeSchemaCompliant()
        {
            base.MakeSchemaCompliant();
        }
        
        /// <summary>
        /// Occurs when traversing the xml node tree of this object
        /// </summary>
        public static new event GALMETRA.V3D.Backbone.Services.SettingsServices.DepthFirstTraversalDelegate DepthFirstTraversalEvent;
        

        /// <summary>
        /// A Root is reported twice: once on Root's event here, then on TNode's event through the
        /// base call. A call through a TNode-typed reference reaches only the base method.
        /// </summary>
        public new void DepthFirstTraversal(object parent, object context) {
            if (DepthFirstTraversalEvent != null)
                DepthFirstTraversalEvent(this, parent, context);
            base.DepthFirstTraversal(parent, context);
        }
    }   // Root
}   // namespace
