/*
 * Maps an XML document whose root element is named root onto VcpFile, which holds twelve string
 * attributes and five lists of child elements; Line and Vertex describe polylines made of float
 * X/Y points. XmlSerializer works on the public underscore fields, the XmlIgnore properties wrap
 * them, scalar setters raise PropertyChanged and list setters do not. DepthFirstTraversal visits
 * the tree pre-order from VcpFile through each Line to each Vertex and then into the other child
 * lists, passing the same context down and each node as its children's parent. Each class has its
 * own static traversal event, so handlers are attached per node type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace GALMETRA.DataManagement.SceneViewerModule.Geometries.Converters.CrossSection
{
    /// <summary>
    /// The XmlRoot name is the element an XmlSerializer created for VcpFile expects at the top of
    /// the document and writes when serializing.
    /// </summary>
    [XmlRoot(ElementName="root", IsNullable=false)]
    [Serializable]
    public class VcpFile : System.ComponentModel.INotifyPropertyChanged
    {
		
		/// <summary>
		/// All twelve root attributes are plain strings, so units, scale, bottom and width values
		/// are stored exactly as written in the XML.
		/// </summary>
		[XmlAttribute(AttributeName="ID" , DataType="string")]
		public   string __ID;
		
		[XmlAttribute(AttributeName="Name" , DataType="string")]
		public   string __Name;
		
		[XmlAttribute(AttributeName="LineUnit" , DataType="string")]
		public   string __LineUnit;
		
		[XmlAttribute(AttributeName="MapUnit" , DataType="string")]
		public   string __MapUnit;
		
		[XmlAttribute(AttributeName="LineBuffer" , DataType="string")]
		public   string __LineBuffer;
		
		[XmlAttribute(AttributeName="VScale" , DataType="string")]
		public   string __VScale;
		
		[XmlAttribute(AttributeName="Bottom" , DataType="string")]
		public   string __Bottom;
		
		[XmlAttribute(AttributeName="OriginalWellWidth" , DataType="string")]
		public   string __OriginalWellWidth;
		
		/// <summary>
		/// The four extent corners are kept as separate strings rather than a parsed rectangle;
		/// X1/Y1 and X2/Y2 are stored as given, with no ordering or numeric check.
		/// </summary>
		[XmlAttribute(AttributeName="Extent_X1" , DataType="string")]
		public   string __Extent_X1;
		
		[XmlAttribute(AttributeName="Extent_Y1" , DataType="string")]
		public   string __Extent_Y1;
		
		[XmlAttribute(AttributeName="Extent_X2" , DataType="string")]
		public   string __Extent_X2;
		
		[XmlAttribute(AttributeName="Extent_Y2" , DataType="string")]
		public   string __Extent_Y2;
		
		/// <summary>
		/// Without an array wrapper, every Line appears as a repeated Line element directly under
		/// root; the same applies to the four list fields below.
		/// </summary>
		[XmlElement(Type=typeof(Line), ElementName="Line", IsNullable=false)]
		public   List<Line> __Line;
		
		[XmlElement(Type=typeof(Layers), ElementName="Layers", IsNullable=false)]
		public   List<Layers> __Layers;
		
		[XmlElement(Type=typeof(XLayers), ElementName="XLayers", IsNullable=false)]
		public   List<XLayers> __XLayers;
		
		[XmlElement(Type=typeof(Orders), ElementName="Orders", IsNullable=false)]
		public   List<Orders> __Orders;
		
		[XmlElement(Type=typeof(Layouts), ElementName="Layouts", IsNullable=false)]
		public   List<Layouts> __Layouts;
        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
		[XmlIgnore]
        public string ID
        { 
            get
            {
                return __ID;
            }
            set
            {
                __ID = value;
				RaisePropertyChanged("ID");
			}
		}
        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
		[XmlIgnore]
        public string Name
        { 
            get
            {
                return __Name;
            }
            set
            {
                __Name = value;
				RaisePropertyChanged("Name");
			}
		}
        /// <summary>
        /// Gets or sets the LineUnit.
        /// </summary>
		[XmlIgnore]
        public string LineUnit
        { 
            get
            {
                return __LineUnit;
            }
            set
            {
                __LineUnit = value;
				RaisePropertyChanged("LineUnit");
			}
		}
        /// <summary>
        /// Gets or sets the MapUnit.
        /// </summary>
		[XmlIgnore]
        public string MapUnit
        { 
            get
            {
                return __MapUnit;
            }
            set
            {
                __MapUnit = value;
				RaisePropertyChanged("MapUnit");
			}
		}
        /// <summary>
        /// Gets or sets the LineBuffer.
        /// </summary>
		[XmlIgnore]
        public string LineBuffer
        { 
            get
            {
                return __LineBuffer;
            }
            set
            {
                __LineBuffer = value;
				RaisePropertyChanged("LineBuffer");
			}
		}
        /// <summary>
        /// Gets or sets the VScale.
        /// </summary>
		[XmlIgnore]
        public string VScale
        { 
            get
            {
                return __VScale;
            }
            set
            {
                __VScale = value;
				RaisePropertyChanged("VScale");
			}
		}
        /// <summary>
        /// Gets or sets the Bottom.
        /// </summary>
		[XmlIgnore]
        public string Bottom
        { 
            get
            {
                return __Bottom;
            }
            set
            {
                __Bottom = value;
				RaisePropertyChanged("Bottom");
			}
		}
        /// <summary>
        /// Gets or sets the OriginalWellWidth.
        /// </summary>
		[XmlIgnore]
        public string OriginalWellWidth
        { 
            get
            {
                return __OriginalWellWidth;
            }
            set
            {
                __OriginalWellWidth = value;
				RaisePropertyChanged("OriginalWellWidth");
			}
		}
        /// <summary>
        /// Gets or sets the Extent_X1.
        /// </summary>
		[XmlIgnore]
        public string Extent_X1
        { 
            get
            {
                return __Extent_X1;
            }
            set
            {
                __Extent_X1 = value;
				RaisePropertyChanged("Extent_X1");
			}
		}
        /// <summary>
        /// Gets or sets the Extent_Y1.
        /// </summary>
		[XmlIgnore]
        public string Extent_Y1
        { 
            get
            {
                return __Extent_Y1;
            }
            set
            {
                __Extent_Y1 = value;
				RaisePropertyChanged("Extent_Y1");
			}
		}
        /// <summary>
        /// Gets or sets the Extent_X2.
        /// </summary>
		[XmlIgnore]
        public string Extent_X2
        { 
            get
            {
                return __Extent_X2;
            }
            set
            {
                __Extent_X2 = value;
				RaisePropertyChanged("Extent_X2");
			}
		}
        /// <summary>
        /// Gets or sets the Extent_Y2.
        /// </summary>
		[XmlIgnore]
        public string Extent_Y2
        { 
            get
            {
                return __Extent_Y2;
            }
            set
            {
                __Extent_Y2 = value;
				RaisePropertyChanged("Extent_Y2");
			}
		}
        /// <summary>
        /// Gets or sets the Line.
        /// </summary>
		[XmlIgnore]
        public List<Line> Line
        { 
            get
            {
                // The first read replaces a null field with an empty list, so callers can add
                // lines without checking for null.
                if(__Line == null) {
					__Line = new System.Collections.Generic.List<Line> ();
				}
                return __Line;
            }
            // List setters send no PropertyChanged, so a listener learns nothing when an entire
            // list is replaced.
            set
            {
                __Line = value;
            }
		}
        /// <summary>
        /// Gets or sets the Layers.
        /// </summary>
		[XmlIgnore]
        public List<Layers> Layers
        { 
            get
            {
                if(__Layers == null) {
					__Layers = new System.Collections.Generic.List<Layers> ();
				}
                return __Layers;
            }
            set
            {
                __Layers = value;
            }
		}
        /// <summary>
        /// Gets or sets the XLayers.
        /// </summary>
		[XmlIgnore]
        public List<XLayers> XLayers
        { 
            get
            {
                if(__XLayers == null) {
					__XLayers = new System.Collections.Generic.List<XLayers> ();
				}
                return __XLayers;
            }
            set
            {
                __XLayers = value;
            }
		}
        /// <summary>
        /// Gets or sets the Orders.
        /// </summary>
		[XmlIgnore]
        public List<Orders> Orders
        { 
            get
            {
                if(__Orders == null) {
					__Orders = new System.Collections.Generic.List<Orders> ();
				}
                return __Orders;
            }
            set
            {
                __Orders = value;
            }
		}
        /// <summary>
        /// Gets or sets the Layouts.
        /// </summary>
		[XmlIgnore]
        public List<Layouts> Layouts
        { 
            get
            {
                if(__Layouts == null) {
					__Layouts = new System.Collections.Generic.List<Layouts> ();
				}
                return __Layouts;
            }
            set
            {
                __Layouts = value;
            }
		}
		/// <summary>
		/// Constructor.
		/// </summary>
        public VcpFile()
        {
        }
        
        public void MakeSchemaCompliant()
        {
        }
		[field: NonSerialized]
		public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;
		/// <summary>
		/// The root's own event is raised first, then the children in field order: all Line
		/// elements, then Layers, XLayers, Orders and Layouts. Each child gets this VcpFile as its
		/// parent and the same context object.
		/// </summary>
		public void DepthFirstTraversal(object parent, object context)
		{
			if(DepthFirstTraversalEvent != null)
			{
				DepthFirstTraversalEvent(this, parent, context);
			}
			// Each list is checked through its field, so a list that was never created is skipped
			// instead of being allocated during traversal.
			if(__Line != null)
			{
				foreach(Line tmp in __Line)
				{
					tmp.DepthFirstTraversal(this, context);
				}
			}
			if(__Layers != null)
			{
				foreach(Layers tmp in __Layers)
				{
					// Each Layers entry continues the walk through its own DepthFirstTraversal, so
					// the depth beneath it depends on that type.
					tmp.DepthFirstTraversal(this, context);
				}
			}
			if(__XLayers != null)
			{
				foreach(XLayers tmp in __XLayers)
				{
					tmp.DepthFirstTraversal(this, context);
				}
			}
			if(__Orders != null)
			{
				foreach(Orders tmp in __Orders)
				{
					tmp.DepthFirstTraversal(this, context);
				}
			}
			if(__Layouts != null)
			{
				foreach(Layouts tmp in __Layouts)
				{
					tmp.DepthFirstTraversal(this, context);
				}
			}
		}
		
		/// <summary>
		/// NonSerialized keeps PropertyChanged subscribers out of binary serialization of the root
		/// object.
		/// </summary>
		[field: NonSerialized]
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		
		private void RaisePropertyChanged(string propertyName) {
			if (this.PropertyChanged != null) {
				PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
	}
    /// <summary>
    /// A Line holds a string Length attribute and an ordered list of Vertex elements, and offers
    /// the same list helpers as other container types.
    /// </summary>
    [XmlType(TypeName="Line")]
    [Serializable]
    public class Line : System.ComponentModel.INotifyPropertyChanged
    {
		
		/// <summary>
		/// Length is kept as text; it is not calculated from the vertices, and changing the
		/// vertices does not update it.
		/// </summary>
		[XmlAttribute(AttributeName="Length" , DataType="string")]
		public   string __Length;
		
		/// <summary>
		/// Vertices are serialized as repeated Vertex elements in list order, and that order is
		/// kept on reading, so index 0 is the first point written.
		/// </summary>
		[XmlElement(Type=typeof(Vertex), ElementName="Vertex", IsNullable=false)]
		public   List<Vertex> __Vertex;
        /// <summary>
        /// Gets or sets the Length.
        /// </summary>
		[XmlIgnore]
        public string Length
        { 
            get
            {
                return __Length;
            }
            set
            {
                __Length = value;
				RaisePropertyChanged("Length");
			}
		}
        /// <summary>
        /// Gets or sets the Vertex.
        /// </summary>
		[XmlIgnore]
        public List<Vertex> Vertex
        { 
            // A line read without any Vertex elements still returns an empty list here, so Count
            // is 0 rather than a failure.
            get
            {
                if(__Vertex == null) {
					__Vertex = new System.Collections.Generic.List<Vertex> ();
				}
                return __Vertex;
            }
            set
            {
                __Vertex = value;
            }
		}
		/// <summary>
		/// Constructor.
		/// </summary>
        public Line()
        {
        }
        
        public void MakeSchemaCompliant()
        {
        }
		[field: NonSerialized]
		public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;
		/// <summary>
		/// Raises the Line event with its parent, which is the VcpFile when the walk starts at the
		/// root, then visits the vertices in list order with this line as their parent.
		/// </summary>
		public void DepthFirstTraversal(object parent, object context)
		{
			if(DepthFirstTraversalEvent != null)
			{
				DepthFirstTraversalEvent(this, parent, context);
			}
			if(__Vertex != null)
			{
				foreach(Vertex tmp in __Vertex)
				{
					tmp.DepthFirstTraversal(this, context);
				}
			}
		}
		
		[field: NonSerialized]
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		
		private void RaisePropertyChanged(string propertyName) {
			if (this.PropertyChanged != null) {
				PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Useful enumerator helper function.
		/// </summary>
		[System.Runtime.InteropServices.DispId(-4)]
		public IEnumerator GetEnumerator() {
			// The public GetEnumerator lets foreach iterate over a Line's vertices directly;
			// DispId(-4) exposes it as the COM enumerator.
			return this.Vertex.GetEnumerator();
		}

		/// <summary>
		/// Useful add helper function.
		/// </summary>
		/// <param name="obj">The object.</param>
		public void Add(Vertex obj) {
			// Appends to the end of the list, so the new vertex becomes the last point in the
			// traversal and in the serialized output.
			this.Vertex.Add(obj);
		}

        /// <summary>
        /// Gets an element of an array.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <value>Returns the element of the array.</value>
		[XmlIgnore]
		public Vertex this[int index] {
			get {
				// Out-of-range indexes throw from the underlying List; a line with three vertices
				// accepts indexes 0, 1 and 2.
				return this.Vertex[index];
			}
		}

        /// <summary>
        /// Gets the number of elements in this array.
        /// </summary>
        /// <value>Returns the number of elements of the array.</value>
		[XmlIgnore]
		public int Count  {
			get {
				return this.Vertex.Count;
			}
		}

        /// <summary>
        /// Clears the array.
        /// </summary>
		public void Clear() {
			this.Vertex.Clear();
		}
		
        /// <summary>
        /// Removes an element from the array.
        /// </summary>
		public Vertex Remove(int index) {
            // Reads the vertex at the index, then removes it by reference through List.Remove,
            // which takes out the first matching entry; an invalid index throws before anything is
            // removed.
            Vertex rtn = this.Vertex[index];
			this.Vertex.Remove(rtn);
			return rtn;
		}

        /// <summary>
        /// Removes an element from the array.
        /// </summary>
		public bool Remove(Vertex obj) {
			// Returns false, and leaves the list unchanged, when the vertex is not part of this
			// line.
			return this.Vertex.Remove(obj);
		}
	}
    /// <summary>
    /// A Vertex is a leaf holding two float coordinates and a string LineDistance attribute.
    /// </summary>
    [XmlType(TypeName="Vertex")]
    [Serializable]
    public class Vertex : System.ComponentModel.INotifyPropertyChanged
    {
		
		/// <summary>
		/// X and Y are value-type floats, so they are always written on output and stay 0 when the
		/// attribute is missing from the input; DataType float makes them use the xs:float text
		/// form.
		/// </summary>
		[XmlAttribute(AttributeName="X" , DataType="float")]
		public   float __X;
		
		[XmlAttribute(AttributeName="Y" , DataType="float")]
		public   float __Y;
		
		/// <summary>
		/// LineDistance stays text, unlike the coordinates, so its value is not parsed when the XML
		/// is read.
		/// </summary>
		[XmlAttribute(AttributeName="LineDistance" , DataType="string")]
		public   string __LineDistance;
        /// <summary>
        /// Gets or sets the X.
        /// </summary>
		[XmlIgnore]
        public float X
        { 
            get
            {
                return __X;
            }
            set
            {
                // A coordinate set always raises the notification, even when the new float equals
                // the old one.
                __X = value;
				RaisePropertyChanged("X");
			}
		}
        /// <summary>
        /// Gets or sets the Y.
        /// </summary>
		[XmlIgnore]
        public float Y
        { 
            get
            {
                return __Y;
            }
            set
            {
                __Y = value;
				RaisePropertyChanged("Y");
			}
		}
        /// <summary>
        /// Gets or sets the LineDistance.
        /// </summary>
		[XmlIgnore]
        public string LineDistance
        { 
            get
            {
                return __LineDistance;
            }
            set
            {
                __LineDistance = value;
				RaisePropertyChanged("LineDistance");
			}
		}
		/// <summary>
		/// Constructor.
		/// </summary>
        public Vertex()
        {
        }
        
        public void MakeSchemaCompliant()
        {
        }
		[field: NonSerialized]
		public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;
		/// <summary>
		/// The traversal stops at the vertex: it only raises Vertex's static event with the owning
		/// Line as parent.
		/// </summary>
		public void DepthFirstTraversal(object parent, object context)
		{
			if(DepthFirstTraversalEvent != null)
			{
				DepthFirstTraversalEvent(this, parent, context);
			}
		}
		
		[field: NonSerialized]
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Shared by all three setters; the name passed in is the property's own name, so listeners
		/// can tell X, Y and LineDistance apart.
		/// </summary>
		private void RaisePropertyChanged(string propertyName) {
			if (this.PropertyChanged != null) {
				PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
