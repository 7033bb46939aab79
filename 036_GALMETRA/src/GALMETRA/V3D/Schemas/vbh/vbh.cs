/*
 * Maps XML elements and attributes onto mutable objects for XmlSerializer. Each class serializes
 * its public double-underscore fields, and the same-named XmlIgnore properties wrap those fields:
 * setting one raises PropertyChanged, and for floats also sets the matching Specified flag. Seven
 * classes hold a lazily created List and expose Add, Remove, Count, Clear, an indexer and an
 * enumerator over it. DepthFirstTraversal walks the object tree pre-order: each node fires its
 * class's static DepthFirstTraversalEvent with itself, its parent and the caller's context, then
 * recurses into its child lists, skipping any list that was never created. ID and IDREF attributes
 * link objects by text only, and nothing here resolves them.
 */
namespace GALMETRA.V3D.Schemas.vbh {
    using System;
    using System.Xml.Serialization;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Xml.Schema;
    using System.Collections.Generic;
    using System.ComponentModel;


    /// <summary>
    /// Collection wrapper serialized as a Points element. Its items are written as repeated Point
    /// child elements directly inside it, with no extra wrapper element.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute( ElementName = "Points",IsNullable = false)]
    [Serializable()]
    public class Points: INotifyPropertyChanged {
        /// <summary>
        /// The first read creates an empty list, so callers never get null. The setter accepts
        /// null; the next read then replaces it with a fresh empty list. XmlSerializer ignores this
        /// property and reads and writes __Point instead.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]public System.Collections.Generic.List<Point> Point {
            get {
                if ((this.__Point == null)) {
                    this.__Point = new System.Collections.Generic.List<Point>();
                }
                return this.__Point;
            }
            set {
                this.__Point = value;
            }
        }

		/// <summary>
		/// __Point stays null until something reads the Point property or deserialization fills the
		/// field.
		/// </summary>
		public Points() {
		}

		/// <summary>
		/// Calls MakeSchemaCompliant on each Point. Iterating through the property creates an empty
		/// list on a fresh instance, so an empty collection simply loops zero times. Point's own
		/// MakeSchemaCompliant is empty, so this pass currently changes nothing.
		/// </summary>
		public void MakeSchemaCompliant() {
			foreach( Point s in this.Point )
				s.MakeSchemaCompliant();
		}

        /// <summary>
        /// This field is the member XmlSerializer actually fills and writes. It must stay public
        /// for the serializer to see it. When it is null or empty, no Point elements are written.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(Point), ElementName = "Point", IsNullable = false)]
        public List<Point> __Point = null;

        /// <summary>
        /// The event is static, so one subscription receives every Points instance traversed in any
        /// tree until it is removed. NonSerialized only affects binary serialization and has no
        /// effect on XML.
        /// </summary>
        [field:NonSerialized()] public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;    // Event-Handler.
        // DepthFirstTraversal handler calls delegate.
        public void DepthFirstTraversal(object parent, object context)
        {
            // If event handler has been instantiated, raise event.
            if (DepthFirstTraversalEvent != null) 
                DepthFirstTraversalEvent(this, parent, context);
            // Traverse
            if (this.__Point != null)
				foreach( Point x in this.__Point ) {
					// Every child is passed this collection as its parent, and context is passed
					// through unchanged. The handler for this node has already run before any
					// child is visited. The loop reads the field rather than the property, so a
					// traversal never creates a list.
					x.DepthFirstTraversal(this, context);
				}
        }

        /// <summary>
        /// NonSerialized keeps subscribers out of binary serialization, so deserialized copies
        /// start with no listeners.
        /// </summary>
        [field:NonSerialized()]public event PropertyChangedEventHandler PropertyChanged;
		private void RaisePropertyChanged( string propertyName) {
            if (this.PropertyChanged != null)    
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

        /// <summary>
        /// DispId -4 marks this method as the enumerator for COM automation clients. Because it is
        /// public and returns IEnumerator, C# foreach also works over the class by pattern, even
        /// though the class implements only INotifyPropertyChanged. The items come back typed as
        /// object.
        /// </summary>
        [DispId( -4 )]
        public IEnumerator GetEnumerator() {
            return this.Point.GetEnumerator();
        }

		/// <summary>
		/// List semantics apply: duplicates and null are accepted and appended at the end. No
		/// PropertyChanged is raised.
		/// </summary>
		public void Add( Point obj ) {
			this.Point.Add( obj );
		}
        
		[System.Xml.Serialization.XmlIgnore()]
		public Point this[int index] {
			// The indexer is get-only. An index below 0 or at or above Count throws
			// ArgumentOutOfRangeException from the list.
			get { return this.Point[ index ]; }
		}
        
		[System.Xml.Serialization.XmlIgnore()] 
        public int Count {
            get {
                // Reading Count on a fresh instance creates the empty list as a side effect, and
                // returns 0.
                return this.Point.Count;
            }
        }

		/// <summary>
		/// Clears the existing list in place rather than replacing it, so any outside reference to
		/// the list sees it empty.
		/// </summary>
		public void Clear() {
			this.Point.Clear();
		}

        /// <summary>
        /// The item is first looked up by index, which throws if the index is out of range, and
        /// then removed by value. List.Remove deletes the first matching instance, so if one Point
        /// object sits at indices 0 and 2, Remove(2) deletes the entry at 0 and returns that same
        /// object.
        /// </summary>
        public Point Remove( int index ) {
            Point i = this.Point[index];
            this.Point.Remove( i );
            return i;
        }

        /// <summary>
        /// Returns false when the object is not in the list. Point does not override Equals, so
        /// matching is by reference.
        /// </summary>
        public bool Remove( Point obj ) {
            return this.Point.Remove( obj );
        }
    }

    /// <summary>
    /// Leaf element carrying two float attributes, X and Y. It has no children to traverse.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute( ElementName = "Point",IsNullable = false)]
    [Serializable()]
    public class Point: INotifyPropertyChanged {
        /// <summary>
        /// XmlSerializer writes this field as attribute X in xs:float form. Assigning the field
        /// directly skips both the Specified flag and the change event.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="X", DataType="float")]
        public float __X;
        
        /// <summary>
        /// XmlSerializer pairs a member with a bool named member plus "Specified". When the flag is
        /// false, X is omitted on write, and on read the flag is set when the attribute is present.
        /// XmlIgnore stops the flag from being written as an attribute of its own.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]public bool __XSpecified;
        
        [System.Xml.Serialization.XmlIgnore()]public float X {
            get { return this.__X; }
            // The value and flag are stored before notifying, so handlers already see the new
            // value and know it will be written.
            set { this.__X = value; this.__XSpecified = true; RaisePropertyChanged( "X" ); }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Y", DataType="float")]
        public float __Y;
        
        [System.Xml.Serialization.XmlIgnore()]public bool __YSpecified;
        
        [System.Xml.Serialization.XmlIgnore()]public float Y {
            get { return this.__Y; }
            // Same pattern as X: assigning Y through the property is what makes it appear in the
            // output, unless it was read from XML.
            set { this.__Y = value; this.__YSpecified = true; RaisePropertyChanged( "Y" ); }
        }

		/// <summary>
		/// Only X starts marked as specified. A new Point that is serialized untouched is written
		/// as X="0" with no Y attribute, until Y is assigned.
		/// </summary>
		public Point() {
			this.__XSpecified = true;
		}

		/// <summary>
		/// Empty, so the cascade from Points ends here without effect.
		/// </summary>
		public void MakeSchemaCompliant() {
		}

        /// <summary>
        /// Static and shared by every Point. This is a leaf, so the handler call is the whole
        /// traversal step and no recursion follows.
        /// </summary>
        [field:NonSerialized()] public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;    // Event-Handler.
        // DepthFirstTraversal handler calls delegate.
        public void DepthFirstTraversal(object parent, object context)
        {
            // If event handler has been instantiated, raise event.
            if (DepthFirstTraversalEvent != null) 
                DepthFirstTraversalEvent(this, parent, context);
        }

        [field:NonSerialized()]public event PropertyChangedEventHandler PropertyChanged;
		private void RaisePropertyChanged( string propertyName) {
            if (this.PropertyChanged != null)    
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
    }

    /// <summary>
    /// Leaf element with float Bottom and Top attributes plus two string attributes. The code does
    /// no range check, not even that Bottom and Top are in order.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute( ElementName = "Interval",IsNullable = false)]
    [Serializable()]
    public class Interval: INotifyPropertyChanged {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Bottom", DataType="float")]
        public float __Bottom;
        
        [System.Xml.Serialization.XmlIgnore()]public bool __BottomSpecified;
        
        [System.Xml.Serialization.XmlIgnore()]public float Bottom {
            get { return this.__Bottom; }
            // Setting Bottom through the property sets its flag, but the flag is already true from
            // the constructor, so the practical effect is the value update and the event.
            set { this.__Bottom = value; this.__BottomSpecified = true; RaisePropertyChanged( "Bottom" ); }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Top", DataType="float")]
        public float __Top;
        
        [System.Xml.Serialization.XmlIgnore()]public bool __TopSpecified;
        
        [System.Xml.Serialization.XmlIgnore()]public float Top {
            get { return this.__Top; }
            set { this.__Top = value; this.__TopSpecified = true; RaisePropertyChanged( "Top" ); }
        }

        /// <summary>
        /// Serialized as xs:IDREF, so the text names an ID defined elsewhere in the document. A
        /// null value omits the attribute, and no lookup happens here.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Layer_Id", DataType="IDREF")]
        public string __Layer_Id;
        
        [System.Xml.Serialization.XmlIgnore()]public string Layer_Id { 
			get { return this.__Layer_Id;}
			set { this.__Layer_Id = value; RaisePropertyChanged( "Layer_Id"); }
		}

        /// <summary>
        /// A null Short_Name omits the attribute. An empty string writes it with no text.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Short_Name", DataType="string")]
        public string __Short_Name;
        
        [System.Xml.Serialization.XmlIgnore()]public string Short_Name { 
			get { return this.__Short_Name;}
			set { this.__Short_Name = value; RaisePropertyChanged( "Short_Name"); }
		}

		/// <summary>
		/// Both flags start true, so a new Interval is always written with Bottom="0" Top="0" until
		/// values are assigned.
		/// </summary>
		public Interval() {
			this.__BottomSpecified = true;
			this.__TopSpecified = true;
		}

		public void MakeSchemaCompliant() {
		}

        /// <summary>
        /// Static handler shared by every Interval. It has no children to recurse into.
        /// </summary>
        [field:NonSerialized()] public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;    // Event-Handler.
        // DepthFirstTraversal handler calls delegate.
        public void DepthFirstTraversal(object parent, object context)
        {
            // If event handler has been instantiated, raise event.
            if (DepthFirstTraversalEvent != null) 
                DepthFirstTraversalEvent(this, parent, context);
        }

        [field:NonSerialized()]public event PropertyChangedEventHandler PropertyChanged;
		private void RaisePropertyChanged( string propertyName) {
            if (this.PropertyChanged != null)    
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
    }

    /// <summary>
    /// Collection of Interpretation items, written as repeated Interpretation child elements.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute( ElementName = "Interpretations",IsNullable = false)]
    [Serializable()]
    public class Interpretations: INotifyPropertyChanged {
        [System.Xml.Serialization.XmlIgnore()]public System.Collections.Generic.List<Interpretation> Interpretation {
            get {
                if ((this.__Interpretation == null)) {
                    this.__Interpretation = new System.Collections.Generic.List<Interpretation>();
                }
                return this.__Interpretation;
            }
            set {
                this.__Interpretation = value;
            }
        }

		public Interpretations() {
		}

		/// <summary>
		/// Cascades to each Interpretation. Interpretation's MakeSchemaCompliant is empty and does
		/// not reach its Layer list.
		/// </summary>
		public void MakeSchemaCompliant() {
			foreach( Interpretation s in this.Interpretation )
				s.MakeSchemaCompliant();
		}

        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(Interpretation), ElementName = "Interpretation", IsNullable = false)]
        public List<Interpretation> __Interpretation = null;

        /// <summary>
        /// Static: every Interpretations node in any tree fires this same event.
        /// </summary>
        [field:NonSerialized()] public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;    // Event-Handler.
        // DepthFirstTraversal handler calls delegate.
        public void DepthFirstTraversal(object parent, object context)
        {
            // If event handler has been instantiated, raise event.
            if (DepthFirstTraversalEvent != null) 
                DepthFirstTraversalEvent(this, parent, context);
            // Traverse
            if (this.__Interpretation != null)
				foreach( Interpretation x in this.__Interpretation ) {
					// Each Interpretation is visited with this collection as its parent, and then
					// continues down into its own Layer items.
					x.DepthFirstTraversal(this, context);
				}
        }

        [field:NonSerialized()]public event PropertyChangedEventHandler PropertyChanged;
		private void RaisePropertyChanged( string propertyName) {
            if (this.PropertyChanged != null)    
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

        [DispId( -4 )]
        public IEnumerator GetEnumerator() {
            return this.Interpretation.GetEnumerator();
        }

		public void Add( Interpretation obj ) {
			this.Interpretation.Add( obj );
		}
        
		[System.Xml.Serialization.XmlIgnore()]
		public Interpretation this[int index] {
			get { return this.Interpretation[ index ]; }
		}
        
		[System.Xml.Serialization.XmlIgnore()] 
        public int Count {
            get {
                return this.Interpretation.Count;
            }
        }

		public void Clear() {
			this.Interpretation.Clear();
		}

        /// <summary>
        /// Index lookup, then removal of the first reference-equal entry, as in Points.Remove(int).
        /// An out-of-range index throws before anything is removed.
        /// </summary>
        public Interpretation Remove( int index ) {
            Interpretation i = this.Interpretation[index];
            this.Interpretation.Remove( i );
            return i;
        }

        public bool Remove( Interpretation obj ) {
            return this.Interpretation.Remove( obj );
        }
    }

    /// <summary>
    /// An element that has two string attributes and also acts as a collection of Layer children,
    /// with the same list API as the pure collection classes.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute( ElementName = "Interpretation",IsNullable = false)]
    [Serializable()]
    public class Interpretation: INotifyPropertyChanged {
        /// <summary>
        /// IDREF text naming an Interpretation_Type ID, stored only as a string. A null value omits
        /// the attribute.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Interpretation_Type", DataType="IDREF")]
        public string __Interpretation_Type;
        
        [System.Xml.Serialization.XmlIgnore()]public string Interpretation_Type { 
			get { return this.__Interpretation_Type;}
			set { this.__Interpretation_Type = value; RaisePropertyChanged( "Interpretation_Type"); }
		}

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Description", DataType="string")]
        public string __Description;
        
        [System.Xml.Serialization.XmlIgnore()]public string Description { 
			get { return this.__Description;}
			set { this.__Description = value; RaisePropertyChanged( "Description"); }
		}

        /// <summary>
        /// Lazily created on first read. Setting it to null makes the next read create a fresh
        /// empty list.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]public System.Collections.Generic.List<Layer> Layer {
            get {
                if ((this.__Layer == null)) {
                    this.__Layer = new System.Collections.Generic.List<Layer>();
                }
                return this.__Layer;
            }
            set {
                this.__Layer = value;
            }
        }

		public Interpretation() {
		}

		/// <summary>
		/// Empty: nothing is done to the Layer items.
		/// </summary>
		public void MakeSchemaCompliant() {
		}

        [field:NonSerialized()] public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;    // Event-Handler.
        // DepthFirstTraversal handler calls delegate.
        public void DepthFirstTraversal(object parent, object context)
        {
            // If event handler has been instantiated, raise event.
            if (DepthFirstTraversalEvent != null) 
                DepthFirstTraversalEvent(this, parent, context);
            // Traverse
            if (this.__Layer != null)
				foreach( Layer x in this.__Layer ) {
					// Layer children get this Interpretation as their parent, after this node's
					// own handler has run.
					x.DepthFirstTraversal(this, context);
				}
        }

        [field:NonSerialized()]public event PropertyChangedEventHandler PropertyChanged;
		private void RaisePropertyChanged( string propertyName) {
            if (this.PropertyChanged != null)    
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

        /// <summary>
        /// Although declared after the methods, this is the serialized member: each list item
        /// becomes a Layer child element, while the attribute fields above become attributes of
        /// this element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(Layer), ElementName = "Layer", IsNullable = false)]
        public List<Layer> __Layer = null;

        [DispId( -4 )]
        public IEnumerator GetEnumerator() {
            return this.Layer.GetEnumerator();
        }

		public void Add( Layer obj ) {
			this.Layer.Add( obj );
		}
        
		[System.Xml.Serialization.XmlIgnore()]
		public Layer this[int index] {
			get { return this.Layer[ index ]; }
		}
        
		[System.Xml.Serialization.XmlIgnore()] 
        public int Count {
            get {
                return this.Layer.Count;
            }
        }

		public void Clear() {
			this.Layer.Clear();
		}

        /// <summary>
        /// Same lookup-then-remove-by-reference behavior as the other Remove(int) methods.
        /// </summary>
        public Layer Remove( int index ) {
            Layer i = this.Layer[index];
            this.Layer.Remove( i );
            return i;
        }

        public bool Remove( Layer obj ) {
            return this.Layer.Remove( obj );
        }
    }

    /// <summary>
    /// Leaf element carrying an ID, a texture reference, descriptive strings, a color, and free
    /// text content.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute( ElementName = "Interpretation_Layer",IsNullable = false)]
    [Serializable()]
    public class Interpretation_Layer: INotifyPropertyChanged {
        /// <summary>
        /// IDREF text pointing at another element's ID. It is never resolved here.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Texture_Id", DataType="IDREF")]
        public string __Texture_Id;
        
        [System.Xml.Serialization.XmlIgnore()]public string Texture_Id { 
			get { return this.__Texture_Id;}
			set { this.__Texture_Id = value; RaisePropertyChanged( "Texture_Id"); }
		}

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Description", DataType="string")]
        public string __Description;
        
        [System.Xml.Serialization.XmlIgnore()]public string Description { 
			get { return this.__Description;}
			set { this.__Description = value; RaisePropertyChanged( "Description"); }
		}

        /// <summary>
        /// Serialized as xs:ID, the value that IDREF attributes elsewhere point to.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Id", DataType="ID")]
        public string __Id;
        
        [System.Xml.Serialization.XmlIgnore()]public string Id { 
			get { return this.__Id;}
			set { this.__Id = value; RaisePropertyChanged( "Id"); }
		}

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Short_Name", DataType="string")]
        public string __Short_Name;
        
        [System.Xml.Serialization.XmlIgnore()]public string Short_Name { 
			get { return this.__Short_Name;}
			set { this.__Short_Name = value; RaisePropertyChanged( "Short_Name"); }
		}

        /// <summary>
        /// XmlSerializer maps xs:integer onto string, so the color is kept as digit text. It is
        /// neither parsed nor range-checked here.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Color", DataType="integer")]
        public string __Color;
        
        [System.Xml.Serialization.XmlIgnore()]public string Color { 
			get { return this.__Color;}
			set { this.__Color = value; RaisePropertyChanged( "Color"); }
		}

        /// <summary>
        /// XmlText makes this field the element's text content rather than an attribute. A null
        /// value writes no text.
        /// </summary>
        [System.Xml.Serialization.XmlTextAttribute(DataType="string")]
        public string __MixedValue;
        
        [System.Xml.Serialization.XmlIgnore()]public string MixedValue { 
			get { return this.__MixedValue;}
			set { this.__MixedValue = value; RaisePropertyChanged( "MixedValue"); }
		}

		/// <summary>
		/// Starting Id as an empty string means the attribute is written as Id="" instead of being
		/// omitted. Setting it through the property raises no event, because no handler can be
		/// attached yet.
		/// </summary>
		public Interpretation_Layer() {
			this.Id = string.Empty;
		}

		public void MakeSchemaCompliant() {
		}

        /// <summary>
        /// Static and shared by all instances. As a leaf it only fires the handler.
        /// </summary>
        [field:NonSerialized()] public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;    // Event-Handler.
        // DepthFirstTraversal handler calls delegate.
        public void DepthFirstTraversal(object parent, object context)
        {
            // If event handler has been instantiated, raise event.
            if (DepthFirstTraversalEvent != null) 
                DepthFirstTraversalEvent(this, parent, context);
        }

        [field:NonSerialized()]public event PropertyChangedEventHandler PropertyChanged;
		private void RaisePropertyChanged( string propertyName) {
            if (this.PropertyChanged != null)    
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
    }

    /// <summary>
    /// Element holding two lists, Vertex and Internal_Polygon, serialized in that field order. It
    /// has no list helper methods of its own.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute( ElementName = "Polygon",IsNullable = false)]
    [Serializable()]
    public class Polygon: INotifyPropertyChanged {
        [System.Xml.Serialization.XmlIgnore()]public System.Collections.Generic.List<Vertex> Vertex {
            get {
                if ((this.__Vertex == null)) {
                    this.__Vertex = new System.Collections.Generic.List<Vertex>();
                }
                return this.__Vertex;
            }
            set {
                this.__Vertex = value;
            }
        }
        
        /// <summary>
        /// Lazily created like Vertex. Reading it only to check for contents leaves an empty list
        /// behind.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]public System.Collections.Generic.List<Internal_Polygon> Internal_Polygon {
            get {
                if ((this.__Internal_Polygon == null)) {
                    this.__Internal_Polygon = new System.Collections.Generic.List<Internal_Polygon>();
                }
                return this.__Internal_Polygon;
            }
            set {
                this.__Internal_Polygon = value;
            }
        }

		public Polygon() {
		}

		/// <summary>
		/// Visits only the Vertex list. Vertex's MakeSchemaCompliant is empty, so nothing changes.
		/// </summary>
		public void MakeSchemaCompliant() {
			foreach( Vertex s in this.Vertex )
				s.MakeSchemaCompliant();
		}

        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(Vertex), ElementName = "Vertex", IsNullable = false)]
        public List<Vertex> __Vertex = null;
        
        /// <summary>
        /// Each item is written as an Internal_Polygon child element. When the list is null or
        /// empty, none are written.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(Internal_Polygon), ElementName = "Internal_Polygon", IsNullable = false)]
        public List<Internal_Polygon> __Internal_Polygon = null;

        [field:NonSerialized()] public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;    // Event-Handler.
        // DepthFirstTraversal handler calls delegate.
        public void DepthFirstTraversal(object parent, object context)
        {
            // If event handler has been instantiated, raise event.
            if (DepthFirstTraversalEvent != null) 
                DepthFirstTraversalEvent(this, parent, context);
            // Traverse
            if (this.__Vertex != null)
				foreach( Vertex x in this.__Vertex ) {
					// All outer vertices are visited first, each with this Polygon as parent.
					x.DepthFirstTraversal(this, context);
				}
            // Traverse
            if (this.__Internal_Polygon != null)
				foreach( Internal_Polygon x in this.__Internal_Polygon ) {
					// Internal polygons come after the vertices. For vertices v1, v2 and one inner
					// polygon p1 holding w1, the order is Polygon, v1, v2, p1, w1, and w1's parent
					// is p1, not the Polygon.
					x.DepthFirstTraversal(this, context);
				}
        }

        [field:NonSerialized()]public event PropertyChangedEventHandler PropertyChanged;
		private void RaisePropertyChanged( string propertyName) {
            if (this.PropertyChanged != null)    
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
    }

    /// <summary>
    /// Leaf element with float Distance and Z attributes and an integer-typed Ref_Point kept as
    /// text.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute( ElementName = "Vertex",IsNullable = false)]
    [Serializable()]
    public class Vertex: INotifyPropertyChanged {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Distance", DataType="float")]
        public float __Distance;
        
        /// <summary>
        /// When false, the Distance attribute is left out of the output. The property setter or
        /// reading the attribute from XML turns it on.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]public bool __DistanceSpecified;
        
        [System.Xml.Serialization.XmlIgnore()]public float Distance {
            get { return this.__Distance; }
            set { this.__Distance = value; this.__DistanceSpecified = true; RaisePropertyChanged( "Distance" ); }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Z", DataType="float")]
        public float __Z;
        
        [System.Xml.Serialization.XmlIgnore()]public bool __ZSpecified;
        
        [System.Xml.Serialization.XmlIgnore()]public float Z {
            get { return this.__Z; }
            set { this.__Z = value; this.__ZSpecified = true; RaisePropertyChanged( "Z" ); }
        }

        /// <summary>
        /// The xs:integer type maps to string in XmlSerializer, so the reference is kept as
        /// unparsed digits. A null value omits the attribute.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Ref_Point", DataType="integer")]
        public string __Ref_Point;
        
        [System.Xml.Serialization.XmlIgnore()]public string Ref_Point { 
			get { return this.__Ref_Point;}
			set { this.__Ref_Point = value; RaisePropertyChanged( "Ref_Point"); }
		}

		/// <summary>
		/// Only Z starts marked as specified: a fresh Vertex is written as Z="0" with no Distance
		/// until Distance is assigned.
		/// </summary>
		public Vertex() {
			this.__ZSpecified = true;
		}

		public void MakeSchemaCompliant() {
		}

        /// <summary>
        /// A single static event serves vertices under both Polygon and Internal_Polygon. Handlers
        /// tell them apart by the parent argument.
        /// </summary>
        [field:NonSerialized()] public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;    // Event-Handler.
        // DepthFirstTraversal handler calls delegate.
        public void DepthFirstTraversal(object parent, object context)
        {
            // If event handler has been instantiated, raise event.
            if (DepthFirstTraversalEvent != null) 
                DepthFirstTraversalEvent(this, parent, context);
        }

        [field:NonSerialized()]public event PropertyChangedEventHandler PropertyChanged;
		private void RaisePropertyChanged( string propertyName) {
            if (this.PropertyChanged != null)    
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
    }

    /// <summary>
    /// Vertex list with collection helpers, written as repeated Vertex children.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute( ElementName = "Internal_Polygon",IsNullable = false)]
    [Serializable()]
    public class Internal_Polygon: INotifyPropertyChanged {
        [System.Xml.Serialization.XmlIgnore()]public System.Collections.Generic.List<Vertex> Vertex {
            get {
                if ((this.__Vertex == null)) {
                    this.__Vertex = new System.Collections.Generic.List<Vertex>();
                }
                return this.__Vertex;
            }
            set {
                this.__Vertex = value;
            }
        }

		public Internal_Polygon() {
		}

		/// <summary>
		/// Calls each Vertex's empty MakeSchemaCompliant, so it has no effect.
		/// </summary>
		public void MakeSchemaCompliant() {
			foreach( Vertex s in this.Vertex )
				s.MakeSchemaCompliant();
		}

        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(Vertex), ElementName = "Vertex", IsNullable = false)]
        public List<Vertex> __Vertex = null;

        [field:NonSerialized()] public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;    // Event-Handler.
        // DepthFirstTraversal handler calls delegate.
        public void DepthFirstTraversal(object parent, object context)
        {
            // If event handler has been instantiated, raise event.
            if (DepthFirstTraversalEvent != null) 
                DepthFirstTraversalEvent(this, parent, context);
            // Traverse
            if (this.__Vertex != null)
				foreach( Vertex x in this.__Vertex ) {
					// Vertices are visited in list order, each with this Internal_Polygon as
					// parent.
					x.DepthFirstTraversal(this, context);
				}
        }

        [field:NonSerialized()]public event PropertyChangedEventHandler PropertyChanged;
		private void RaisePropertyChanged( string propertyName) {
            if (this.PropertyChanged != null)    
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

        [DispId( -4 )]
        public IEnumerator GetEnumerator() {
            return this.Vertex.GetEnumerator();
        }

		public void Add( Vertex obj ) {
			this.Vertex.Add( obj );
		}
        
		[System.Xml.Serialization.XmlIgnore()]
		public Vertex this[int index] {
			get { return this.Vertex[ index ]; }
		}
        
		[System.Xml.Serialization.XmlIgnore()] 
        public int Count {
            get {
                return this.Vertex.Count;
            }
        }

		public void Clear() {
			this.Vertex.Clear();
		}

        /// <summary>
        /// Index lookup then removal of the first matching reference. A vertex stored twice is
        /// removed at its earlier position.
        /// </summary>
        public Vertex Remove( int index ) {
            Vertex i = this.Vertex[index];
            this.Vertex.Remove( i );
            return i;
        }

        public bool Remove( Vertex obj ) {
            return this.Vertex.Remove( obj );
        }
    }

    /// <summary>
    /// Collection of Interpretation_Type definitions, written as repeated child elements.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute( ElementName = "Interpretation_Types",IsNullable = false)]
    [Serializable()]
    public class Interpretation_Types: INotifyPropertyChanged {
        [System.Xml.Serialization.XmlIgnore()]public System.Collections.Generic.List<Interpretation_Type> Interpretation_Type {
            get {
                if ((this.__Interpretation_Type == null)) {
                    this.__Interpretation_Type = new System.Collections.Generic.List<Interpretation_Type>();
                }
                return this.__Interpretation_Type;
            }
            set {
                this.__Interpretation_Type = value;
            }
        }

		public Interpretation_Types() {
		}

		/// <summary>
		/// Empty: unlike Interpretations, it does not cascade into its items.
		/// </summary>
		public void MakeSchemaCompliant() {
		}

        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(Interpretation_Type), ElementName = "Interpretation_Type", IsNullable = false)]
        public List<Interpretation_Type> __Interpretation_Type = null;

        [field:NonSerialized()] public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;    // Event-Handler.
        // DepthFirstTraversal handler calls delegate.
        public void DepthFirstTraversal(object parent, object context)
        {
            // If event handler has been instantiated, raise event.
            if (DepthFirstTraversalEvent != null) 
                DepthFirstTraversalEvent(this, parent, context);
            // Traverse
            if (this.__Interpretation_Type != null)
				foreach( Interpretation_Type x in this.__Interpretation_Type ) {
					// Each type is visited, then recurses into its Interpretation_Layer items.
					x.DepthFirstTraversal(this, context);
				}
        }

        [field:NonSerialized()]public event PropertyChangedEventHandler PropertyChanged;
		private void RaisePropertyChanged( string propertyName) {
            if (this.PropertyChanged != null)    
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

        [DispId( -4 )]
        public IEnumerator GetEnumerator() {
            return this.Interpretation_Type.GetEnumerator();
        }

		public void Add( Interpretation_Type obj ) {
			this.Interpretation_Type.Add( obj );
		}
        
		[System.Xml.Serialization.XmlIgnore()]
		public Interpretation_Type this[int index] {
			get { return this.Interpretation_Type[ index ]; }
		}
        
		[System.Xml.Serialization.XmlIgnore()] 
        public int Count {
            get {
                return this.Interpretation_Type.Count;
            }
        }

		public void Clear() {
			this.Interpretation_Type.Clear();
		}

        /// <summary>
        /// Same index-then-reference removal as the other collections. It throws on a bad index.
        /// </summary>
        public Interpretation_Type Remove( int index ) {
            Interpretation_Type i = this.Interpretation_Type[index];
            this.Interpretation_Type.Remove( i );
            return i;
        }

        public bool Remove( Interpretation_Type obj ) {
            return this.Interpretation_Type.Remove( obj );
        }
    }

    /// <summary>
    /// Element that defines an ID and name and owns a list of Interpretation_Layer children, with
    /// the list helper API.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute( ElementName = "Interpretation_Type",IsNullable = false)]
    [Serializable()]
    public class Interpretation_Type: INotifyPropertyChanged {
        /// <summary>
        /// xs:ID value that the Interpretation_Type attribute on Interpretation refers to by text.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Id", DataType="ID")]
        public string __Id;
        
        [System.Xml.Serialization.XmlIgnore()]public string Id { 
			get { return this.__Id;}
			set { this.__Id = value; RaisePropertyChanged( "Id"); }
		}

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Name", DataType="string")]
        public string __Name;
        
        [System.Xml.Serialization.XmlIgnore()]public string Name { 
			get { return this.__Name;}
			set { this.__Name = value; RaisePropertyChanged( "Name"); }
		}

        [System.Xml.Serialization.XmlIgnore()]public System.Collections.Generic.List<Interpretation_Layer> Interpretation_Layer {
            get {
                if ((this.__Interpretation_Layer == null)) {
                    this.__Interpretation_Layer = new System.Collections.Generic.List<Interpretation_Layer>();
                }
                return this.__Interpretation_Layer;
            }
            set {
                this.__Interpretation_Layer = value;
            }
        }

		/// <summary>
		/// An empty Id makes a fresh instance write Id="" rather than omit the attribute. No event
		/// is raised, because nothing is subscribed yet.
		/// </summary>
		public Interpretation_Type() {
			this.Id = string.Empty;
		}

		public void MakeSchemaCompliant() {
		}

        /// <summary>
        /// Each item is serialized as an Interpretation_Layer child element. A null list writes
        /// none.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(Interpretation_Layer), ElementName = "Interpretation_Layer", IsNullable = false)]
        public List<Interpretation_Layer> __Interpretation_Layer = null;

        [field:NonSerialized()] public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;    // Event-Handler.
        // DepthFirstTraversal handler calls delegate.
        public void DepthFirstTraversal(object parent, object context)
        {
            // If event handler has been instantiated, raise event.
            if (DepthFirstTraversalEvent != null) 
                DepthFirstTraversalEvent(this, parent, context);
            // Traverse
            if (this.__Interpretation_Layer != null)
				foreach( Interpretation_Layer x in this.__Interpretation_Layer ) {
					// The layers receive this type as their parent, after this node's own handler
					// has fired.
					x.DepthFirstTraversal(this, context);
				}
        }

        [field:NonSerialized()]public event PropertyChangedEventHandler PropertyChanged;
		private void RaisePropertyChanged( string propertyName) {
            if (this.PropertyChanged != null)    
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

        [DispId( -4 )]
        public IEnumerator GetEnumerator() {
            return this.Interpretation_Layer.GetEnumerator();
        }

		public void Add( Interpretation_Layer obj ) {
			this.Interpretation_Layer.Add( obj );
		}
        
		[System.Xml.Serialization.XmlIgnore()]
		public Interpretation_Layer this[int index] {
			get { return this.Interpretation_Layer[ index ]; }
		}
        
		[System.Xml.Serialization.XmlIgnore()] 
        public int Count {
            get {
                return this.Interpretation_Layer.Count;
            }
        }

		public void Clear() {
			this.Interpretation_Layer.Clear();
		}

        public Interpretation_Layer Remove( int index ) {
            Interpretation_Layer i = this.Interpretation_Layer[index];
            this.Interpretation_Layer.Remove( i );
            return i;
        }

        public bool Remove( Interpretation_Layer obj ) {
            return this.Interpretation_Layer.Remove( obj );
        }
    }

    /// <summary>
    /// Collection of Cross_Section_Well references, written as repeated child elements.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute( ElementName = "Cross_Section_Wells",IsNullable = false)]
    [Serializable()]
    public class Cross_Section_Wells: INotifyPropertyChanged {
        [System.Xml.Serialization.XmlIgnore()]public System.Collections.Generic.List<Cross_Section_Well> Cross_Section_Well {
            get {
                if ((this.__Cross_Section_Well == null)) {
                    this.__Cross_Section_Well = new System.Collections.Generic.List<Cross_Section_Well>();
                }
                return this.__Cross_Section_Well;
            }
            set {
                this.__Cross_Section_Well = value;
            }
        }

		public Cross_Section_Wells() {
		}

		/// <summary>
		/// Empty: the items are not touched.
		/// </summary>
		public void MakeSchemaCompliant() {
		}

        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(Cross_Section_Well), ElementName = "Cross_Section_Well", IsNullable = false)]
        public List<Cross_Section_Well> __Cross_Section_Well = null;

        [field:NonSerialized()] public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;    // Event-Handler.
        // DepthFirstTraversal handler calls delegate.
        public void DepthFirstTraversal(object parent, object context)
        {
            // If event handler has been instantiated, raise event.
            if (DepthFirstTraversalEvent != null) 
                DepthFirstTraversalEvent(this, parent, context);
            // Traverse
            if (this.__Cross_Section_Well != null)
				foreach( Cross_Section_Well x in this.__Cross_Section_Well ) {
					// Each well reference is visited with this collection as its parent.
					x.DepthFirstTraversal(this, context);
				}
        }

        [field:NonSerialized()]public event PropertyChangedEventHandler PropertyChanged;
		private void RaisePropertyChanged( string propertyName) {
            if (this.PropertyChanged != null)    
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

        [DispId( -4 )]
        public IEnumerator GetEnumerator() {
            return this.Cross_Section_Well.GetEnumerator();
        }

		public void Add( Cross_Section_Well obj ) {
			this.Cross_Section_Well.Add( obj );
		}
        
		[System.Xml.Serialization.XmlIgnore()]
		public Cross_Section_Well this[int index] {
			get { return this.Cross_Section_Well[ index ]; }
		}
        
		[System.Xml.Serialization.XmlIgnore()] 
        public int Count {
            get {
                return this.Cross_Section_Well.Count;
            }
        }

		public void Clear() {
			this.Cross_Section_Well.Clear();
		}

        /// <summary>
        /// An out-of-range index throws. Otherwise the first reference-equal entry is removed and
        /// returned.
        /// </summary>
        public Cross_Section_Well Remove( int index ) {
            Cross_Section_Well i = this.Cross_Section_Well[index];
            this.Cross_Section_Well.Remove( i );
            return i;
        }

        public bool Remove( Cross_Section_Well obj ) {
            return this.Cross_Section_Well.Remove( obj );
        }
    }

    /// <summary>
    /// Leaf element holding a single IDREF to a well.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute( ElementName = "Cross_Section_Well",IsNullable = false)]
    [Serializable()]
    public class Cross_Section_Well: INotifyPropertyChanged {
        /// <summary>
        /// Text naming a well ID defined elsewhere. It is not looked up here.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Well_Id", DataType="IDREF")]
        public string __Well_Id;
        
        [System.Xml.Serialization.XmlIgnore()]public string Well_Id { 
			get { return this.__Well_Id;}
			set { this.__Well_Id = value; RaisePropertyChanged( "Well_Id"); }
		}

		/// <summary>
		/// Starting with an empty string makes the attribute appear as Well_Id="" even when no well
		/// has been assigned.
		/// </summary>
		public Cross_Section_Well() {
			this.Well_Id = string.Empty;
		}

		public void MakeSchemaCompliant() {
		}

        /// <summary>
        /// Static handler shared by every Cross_Section_Well. This is the end of the recursion.
        /// </summary>
        [field:NonSerialized()] public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;    // Event-Handler.
        // DepthFirstTraversal handler calls delegate.
        public void DepthFirstTraversal(object parent, object context)
        {
            // If event handler has been instantiated, raise event.
            if (DepthFirstTraversalEvent != null) 
                DepthFirstTraversalEvent(this, parent, context);
        }

        /// <summary>
        /// Only the Well_Id setter raises this event.
        /// </summary>
        [field:NonSerialized()]public event PropertyChangedEventHandler PropertyChanged;
		private void RaisePropertyChanged( string propertyName) {
            if (this.PropertyChanged != null)    
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
    }
}
