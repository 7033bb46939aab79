/*
 * Maps a renderer collection and its items to XML. Renderers is a container whose Renderer items
 * are written as repeated child elements, and Renderer is a flat record of nineteen string
 * attributes. XmlSerializer binds the public underscore fields, while the XmlIgnore properties
 * give code access; Renderer's setters raise PropertyChanged, but Renderers has no notifying
 * property. Renderers also acts like a list through Add, Remove, Clear, Count, an indexer and
 * GetEnumerator, all of which go through a lazily created list. DepthFirstTraversal works
 * pre-order: the container raises its own static event, then each Renderer raises Renderer's event
 * with the container as its parent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace GALMETRA.DataManagement.SceneViewerModule.Geometries.Converters.CrossSection
{
    [XmlType(TypeName="Renderers")]
    [Serializable]
    public class Renderers : System.ComponentModel.INotifyPropertyChanged
    {
		
		/// <summary>
		/// Because XmlElement is applied to a List with no array wrapper, each item is serialized
		/// as a sibling element named Renderer directly inside the Renderers element, not inside an
		/// extra container element.
		/// </summary>
		[XmlElement(Type=typeof(Renderer), ElementName="Renderer", IsNullable=false)]
		public   List<Renderer> __Renderer;
        /// <summary>
        /// Gets or sets the Renderer.
        /// </summary>
		[XmlIgnore]
        public List<Renderer> Renderer
        { 
            get
            {
                // The list is created on first read, so callers of the property and of the list
                // helpers below never see null; reading the property is enough to replace a null
                // field with an empty list.
                if(__Renderer == null) {
					__Renderer = new System.Collections.Generic.List<Renderer> ();
				}
                return __Renderer;
            }
            // Assigning the list raises no PropertyChanged, and assigning null only lasts until
            // the next read, which creates a fresh empty list.
            set
            {
                __Renderer = value;
            }
		}
		/// <summary>
		/// Constructor.
		/// </summary>
        public Renderers()
        {
        }
        
        public void MakeSchemaCompliant()
        {
        }
		[field: NonSerialized]
		public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;
		/// <summary>
		/// Pre-order walk: the handler sees this container before any of its items, and each item
		/// then receives this container as its parent argument while the caller's context is passed
		/// down unchanged.
		/// </summary>
		public void DepthFirstTraversal(object parent, object context)
		{
			if(DepthFirstTraversalEvent != null)
			{
				DepthFirstTraversalEvent(this, parent, context);
			}
			// The traversal reads the field rather than the property, so walking a container that
			// has never had items does not allocate an empty list.
			if(__Renderer != null)
			{
				foreach(Renderer tmp in __Renderer)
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
			// A public GetEnumerator is enough for foreach over a Renderers instance, even though
			// the class does not implement IEnumerable; DispId(-4) exposes the same method as the
			// COM enumerator.
			return this.Renderer.GetEnumerator();
		}

		/// <summary>
		/// Useful add helper function.
		/// </summary>
		/// <param name="obj">The object.</param>
		public void Add(Renderer obj) {
			// Goes through the lazy property, so adding to a fresh container first creates the
			// list; null and duplicate entries are accepted as List allows.
			this.Renderer.Add(obj);
		}

        /// <summary>
        /// Gets an element of an array.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <value>Returns the element of the array.</value>
		[XmlIgnore]
		public Renderer this[int index] {
			get {
				// An index outside 0 to Count-1 throws ArgumentOutOfRangeException from the
				// underlying List.
				return this.Renderer[index];
			}
		}

        /// <summary>
        /// Gets the number of elements in this array.
        /// </summary>
        /// <value>Returns the number of elements of the array.</value>
		[XmlIgnore]
		public int Count  {
			get {
				// Returns 0 for a fresh container, because the property creates the empty list
				// instead of the count failing on null.
				return this.Renderer.Count;
			}
		}

        /// <summary>
        /// Clears the array.
        /// </summary>
		public void Clear() {
			this.Renderer.Clear();
		}
		
        /// <summary>
        /// Removes an element from the array.
        /// </summary>
		public Renderer Remove(int index) {
            // Fetches the element at the index, which throws if the index is out of range, then
            // removes it by value. Renderer does not override Equals, so List.Remove takes out the
            // first entry that holds the same reference.
            Renderer rtn = this.Renderer[index];
			this.Renderer.Remove(rtn);
			return rtn;
		}

        /// <summary>
        /// Removes an element from the array.
        /// </summary>
		public bool Remove(Renderer obj) {
			// Returns false and changes nothing when the object is not in the list.
			return this.Renderer.Remove(obj);
		}
	}
    /// <summary>
    /// The class keeps every attribute as raw text; it neither parses nor validates sizes, colours,
    /// flags or offsets, so any conversion is left to whoever reads the properties.
    /// </summary>
    [XmlType(TypeName="Renderer")]
    [Serializable]
    public class Renderer : System.ComponentModel.INotifyPropertyChanged
    {
		
		/// <summary>
		/// As in the container, the public field is what XmlSerializer reads and writes, and a null
		/// field means the attribute is omitted on output.
		/// </summary>
		[XmlAttribute(AttributeName="FieldName" , DataType="string")]
		public   string __FieldName;
		
		[XmlAttribute(AttributeName="Visible" , DataType="string")]
		public   string __Visible;
		
		[XmlAttribute(AttributeName="DrawBackground" , DataType="string")]
		public   string __DrawBackground;
		
		[XmlAttribute(AttributeName="Type" , DataType="string")]
		public   string __Type;
		
		[XmlAttribute(AttributeName="AllowDuplicate" , DataType="string")]
		public   string __AllowDuplicate;
		
		[XmlAttribute(AttributeName="SplineText" , DataType="string")]
		public   string __SplineText;
		
		[XmlAttribute(AttributeName="Flip" , DataType="string")]
		public   string __Flip;
		
		[XmlAttribute(AttributeName="FontName" , DataType="string")]
		public   string __FontName;
		
		[XmlAttribute(AttributeName="Size" , DataType="string")]
		public   string __Size;
		
		[XmlAttribute(AttributeName="Color" , DataType="string")]
		public   string __Color;
		
		[XmlAttribute(AttributeName="Bold" , DataType="string")]
		public   string __Bold;
		
		[XmlAttribute(AttributeName="Italic" , DataType="string")]
		public   string __Italic;
		
		[XmlAttribute(AttributeName="StrikeOut" , DataType="string")]
		public   string __StrikeOut;
		
		[XmlAttribute(AttributeName="Underline" , DataType="string")]
		public   string __Underline;
		
		[XmlAttribute(AttributeName="Rotation" , DataType="string")]
		public   string __Rotation;
		
		[XmlAttribute(AttributeName="VerticalAlignment" , DataType="string")]
		public   string __VerticalAlignment;
		
		[XmlAttribute(AttributeName="HorizontalAlignment" , DataType="string")]
		public   string __HorizontalAlignment;
		
		[XmlAttribute(AttributeName="XOffset" , DataType="string")]
		public   string __XOffset;
		
		[XmlAttribute(AttributeName="YOffset" , DataType="string")]
		public   string __YOffset;
        /// <summary>
        /// Gets or sets the FieldName.
        /// </summary>
		[XmlIgnore]
        public string FieldName
        { 
            // Returns the stored text as is; it is null when the attribute was missing from the
            // XML or was never set.
            get
            {
                return __FieldName;
            }
            set
            {
                // The value is stored first and the notification sent second, so handlers read the
                // updated value.
                __FieldName = value;
				RaisePropertyChanged("FieldName");
			}
		}
        /// <summary>
        /// Gets or sets the Visible.
        /// </summary>
		[XmlIgnore]
        public string Visible
        { 
            get
            {
                return __Visible;
            }
            set
            {
                __Visible = value;
				RaisePropertyChanged("Visible");
			}
		}
        /// <summary>
        /// Gets or sets the DrawBackground.
        /// </summary>
		[XmlIgnore]
        public string DrawBackground
        { 
            get
            {
                return __DrawBackground;
            }
            set
            {
                __DrawBackground = value;
				RaisePropertyChanged("DrawBackground");
			}
		}
        /// <summary>
        /// Gets or sets the Type.
        /// </summary>
		[XmlIgnore]
        public string Type
        { 
            get
            {
                return __Type;
            }
            // Accepts any string, including null or empty, with no check on the value; the same
            // holds for every string setter in this class.
            set
            {
                __Type = value;
				RaisePropertyChanged("Type");
			}
		}
        /// <summary>
        /// Gets or sets the AllowDuplicate.
        /// </summary>
		[XmlIgnore]
        public string AllowDuplicate
        { 
            get
            {
                return __AllowDuplicate;
            }
            set
            {
                __AllowDuplicate = value;
				RaisePropertyChanged("AllowDuplicate");
			}
		}
        /// <summary>
        /// Gets or sets the SplineText.
        /// </summary>
		[XmlIgnore]
        public string SplineText
        { 
            get
            {
                return __SplineText;
            }
            set
            {
                __SplineText = value;
				RaisePropertyChanged("SplineText");
			}
		}
        /// <summary>
        /// Gets or sets the Flip.
        /// </summary>
		[XmlIgnore]
        public string Flip
        { 
            get
            {
                return __Flip;
            }
            set
            {
                __Flip = value;
				RaisePropertyChanged("Flip");
			}
		}
        /// <summary>
        /// Gets or sets the FontName.
        /// </summary>
		[XmlIgnore]
        public string FontName
        { 
            get
            {
                return __FontName;
            }
            set
            {
                __FontName = value;
				RaisePropertyChanged("FontName");
			}
		}
        /// <summary>
        /// Gets or sets the Size.
        /// </summary>
		[XmlIgnore]
        public string Size
        { 
            get
            {
                return __Size;
            }
            set
            {
                // Size is kept as text, so a value such as "10" stays a string until a caller
                // converts it.
                __Size = value;
				RaisePropertyChanged("Size");
			}
		}
        /// <summary>
        /// Gets or sets the Color.
        /// </summary>
		[XmlIgnore]
        public string Color
        { 
            get
            {
                return __Color;
            }
            set
            {
                __Color = value;
				RaisePropertyChanged("Color");
			}
		}
        /// <summary>
        /// Gets or sets the Bold.
        /// </summary>
		[XmlIgnore]
        public string Bold
        { 
            get
            {
                return __Bold;
            }
            set
            {
                __Bold = value;
				RaisePropertyChanged("Bold");
			}
		}
        /// <summary>
        /// Gets or sets the Italic.
        /// </summary>
		[XmlIgnore]
        public string Italic
        { 
            get
            {
                return __Italic;
            }
            set
            {
                __Italic = value;
				RaisePropertyChanged("Italic");
			}
		}
        /// <summary>
        /// Gets or sets the StrikeOut.
        /// </summary>
		[XmlIgnore]
        public string StrikeOut
        { 
            get
            {
                return __StrikeOut;
            }
            set
            {
                __StrikeOut = value;
				RaisePropertyChanged("StrikeOut");
			}
		}
        /// <summary>
        /// Gets or sets the Underline.
        /// </summary>
		[XmlIgnore]
        public string Underline
        { 
            get
            {
                return __Underline;
            }
            set
            {
                __Underline = value;
				RaisePropertyChanged("Underline");
			}
		}
        /// <summary>
        /// Gets or sets the Rotation.
        /// </summary>
		[XmlIgnore]
        public string Rotation
        { 
            get
            {
                return __Rotation;
            }
            set
            {
                // Rotation is stored without range or number checks, so both "45" and non-numeric
                // text are kept verbatim.
                __Rotation = value;
				RaisePropertyChanged("Rotation");
			}
		}
        /// <summary>
        /// Gets or sets the VerticalAlignment.
        /// </summary>
		[XmlIgnore]
        public string VerticalAlignment
        { 
            get
            {
                return __VerticalAlignment;
            }
            set
            {
                __VerticalAlignment = value;
				RaisePropertyChanged("VerticalAlignment");
			}
		}
        /// <summary>
        /// Gets or sets the HorizontalAlignment.
        /// </summary>
		[XmlIgnore]
        public string HorizontalAlignment
        { 
            get
            {
                return __HorizontalAlignment;
            }
            set
            {
                __HorizontalAlignment = value;
				RaisePropertyChanged("HorizontalAlignment");
			}
		}
        /// <summary>
        /// Gets or sets the XOffset.
        /// </summary>
		[XmlIgnore]
        public string XOffset
        { 
            get
            {
                return __XOffset;
            }
            set
            {
                // XOffset and YOffset are independent strings; changing one raises a notification
                // only for that property's name.
                __XOffset = value;
				RaisePropertyChanged("XOffset");
			}
		}
        /// <summary>
        /// Gets or sets the YOffset.
        /// </summary>
		[XmlIgnore]
        public string YOffset
        { 
            get
            {
                return __YOffset;
            }
            set
            {
                __YOffset = value;
				RaisePropertyChanged("YOffset");
			}
		}
		/// <summary>
		/// Constructor.
		/// </summary>
        public Renderer()
        {
        }
        
        public void MakeSchemaCompliant()
        {
        }
		/// <summary>
		/// The event is static, so one subscription receives every Renderer visited in any
		/// traversal until it is removed.
		/// </summary>
		[field: NonSerialized]
		public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;
		/// <summary>
		/// A renderer is a leaf, so the traversal ends after its event is raised, with the
		/// container passed in as parent.
		/// </summary>
		public void DepthFirstTraversal(object parent, object context)
		{
			if(DepthFirstTraversalEvent != null)
			{
				DepthFirstTraversalEvent(this, parent, context);
			}
		}
		
		/// <summary>
		/// NonSerialized on the event's backing field keeps subscribers out of binary serialization
		/// of a Renderer; XmlSerializer ignores events in any case.
		/// </summary>
		[field: NonSerialized]
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Called by each setter with that property's own name, which is the name bound UI code
		/// compares against.
		/// </summary>
		private void RaisePropertyChanged(string propertyName) {
			if (this.PropertyChanged != null) {
				PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
