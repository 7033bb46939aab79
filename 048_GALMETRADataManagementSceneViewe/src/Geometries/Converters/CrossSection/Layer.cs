using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace GALMETRA.DataManagement.SceneViewerModule.Geometries.Converters.CrossSection
{
    /// <summary>
    /// Maps to a &lt;Layer&gt; element. Each Renderers entry is written as a repeated
    /// &lt;Renderers&gt; child with no wrapping element, and every other setting is an attribute.
    /// XmlRoot applies only when a Layer is serialized on its own as the document root.
    /// </summary>
    [XmlRoot(ElementName="Layer", IsNullable=false)]
    [Serializable]
    public class Layer : System.ComponentModel.INotifyPropertyChanged
    {
		
		/// <summary>
		/// XmlSerializer reads and writes these public fields, not the properties below, so loading
		/// a file fills them without raising PropertyChanged. Every attribute is raw text: flags,
		/// sizes and colours are stored verbatim and never parsed here, and a null field leaves its
		/// attribute out of the output.
		/// </summary>
		[XmlAttribute(AttributeName="Name" , DataType="string")]
		public   string __Name;
		
		[XmlAttribute(AttributeName="Path" , DataType="string")]
		public   string __Path;
		
		[XmlAttribute(AttributeName="LayerType" , DataType="string")]
		public   string __LayerType;
		
		[XmlAttribute(AttributeName="Visible" , DataType="string")]
		public   string __Visible;
		
		[XmlAttribute(AttributeName="Editable" , DataType="string")]
		public   string __Editable;
		
		[XmlAttribute(AttributeName="Deletable" , DataType="string")]
		public   string __Deletable;
		
		[XmlAttribute(AttributeName="SymbolColor" , DataType="string")]
		public   string __SymbolColor;
		
		[XmlAttribute(AttributeName="SymbolSize" , DataType="string")]
		public   string __SymbolSize;
		
		[XmlAttribute(AttributeName="SymbolStyle" , DataType="string")]
		public   string __SymbolStyle;
		
		[XmlAttribute(AttributeName="Outline" , DataType="string")]
		public   string __Outline;
		
		[XmlAttribute(AttributeName="OutlineColor" , DataType="string")]
		public   string __OutlineColor;
		
		[XmlAttribute(AttributeName="SymbolChar" , DataType="string")]
		public   string __SymbolChar;
		
		[XmlAttribute(AttributeName="DefaultRend" , DataType="string")]
		public   string __DefaultRend;
		
		/// <summary>
		/// A null list and an empty list both write no &lt;Renderers&gt; elements.
		/// </summary>
		[XmlElement(Type=typeof(Renderers), ElementName="Renderers", IsNullable=false)]
		public   List<Renderers> __Renderers;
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
				// Raised after the field is written, so handlers read the new value. It fires even
				// when the value did not change.
				RaisePropertyChanged("Name");
			}
		}
        /// <summary>
        /// Gets or sets the Path.
        /// </summary>
		[XmlIgnore]
        public string Path
        { 
            get
            {
                return __Path;
            }
            set
            {
                __Path = value;
				RaisePropertyChanged("Path");
			}
		}
        /// <summary>
        /// Gets or sets the LayerType.
        /// </summary>
		[XmlIgnore]
        public string LayerType
        { 
            get
            {
                return __LayerType;
            }
            set
            {
                __LayerType = value;
				RaisePropertyChanged("LayerType");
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
        /// Gets or sets the Editable.
        /// </summary>
		[XmlIgnore]
        public string Editable
        { 
            get
            {
                return __Editable;
            }
            set
            {
                __Editable = value;
				RaisePropertyChanged("Editable");
			}
		}
        /// <summary>
        /// Gets or sets the Deletable.
        /// </summary>
		[XmlIgnore]
        public string Deletable
        { 
            get
            {
                return __Deletable;
            }
            set
            {
                __Deletable = value;
				RaisePropertyChanged("Deletable");
			}
		}
        /// <summary>
        /// Gets or sets the SymbolColor.
        /// </summary>
		[XmlIgnore]
        public string SymbolColor
        { 
            get
            {
                return __SymbolColor;
            }
            set
            {
                __SymbolColor = value;
				RaisePropertyChanged("SymbolColor");
			}
		}
        /// <summary>
        /// Gets or sets the SymbolSize.
        /// </summary>
		[XmlIgnore]
        public string SymbolSize
        { 
            get
            {
                return __SymbolSize;
            }
            set
            {
                __SymbolSize = value;
				RaisePropertyChanged("SymbolSize");
			}
		}
        /// <summary>
        /// Gets or sets the SymbolStyle.
        /// </summary>
		[XmlIgnore]
        public string SymbolStyle
        { 
            get
            {
                return __SymbolStyle;
            }
            set
            {
                __SymbolStyle = value;
				RaisePropertyChanged("SymbolStyle");
			}
		}
        /// <summary>
        /// Gets or sets the Outline.
        /// </summary>
		[XmlIgnore]
        public string Outline
        { 
            get
            {
                return __Outline;
            }
            set
            {
                __Outline = value;
				RaisePropertyChanged("Outline");
			}
		}
        /// <summary>
        /// Gets or sets the OutlineColor.
        /// </summary>
		[XmlIgnore]
        public string OutlineColor
        { 
            get
            {
                return __OutlineColor;
            }
            set
            {
                __OutlineColor = value;
				RaisePropertyChanged("OutlineColor");
			}
		}
        /// <summary>
        /// Gets or sets the SymbolChar.
        /// </summary>
		[XmlIgnore]
        public string SymbolChar
        { 
            get
            {
                return __SymbolChar;
            }
            set
            {
                __SymbolChar = value;
				RaisePropertyChanged("SymbolChar");
			}
		}
        /// <summary>
        /// Gets or sets the DefaultRend.
        /// </summary>
		[XmlIgnore]
        public string DefaultRend
        { 
            get
            {
                return __DefaultRend;
            }
            set
            {
                __DefaultRend = value;
				RaisePropertyChanged("DefaultRend");
			}
		}
        /// <summary>
        /// Gets or sets the Renderers.
        /// </summary>
		[XmlIgnore]
        public List<Renderers> Renderers
        { 
            get
            {
                // Creates the list on first read so callers can add without a null check. The
                // setter accepts null and raises no PropertyChanged.
                if(__Renderers == null) {
					__Renderers = new System.Collections.Generic.List<Renderers> ();
				}
                return __Renderers;
            }
            set
            {
                __Renderers = value;
            }
		}
		/// <summary>
		/// Constructor.
		/// </summary>
        public Layer()
        {
        }
        
        public void MakeSchemaCompliant()
        {
        }
		/// <summary>
		/// Static, so one handler list is shared by every Layer. A handler sees all layers in the
		/// process until it is removed, and the event keeps the handler's target alive.
		/// </summary>
		[field: NonSerialized]
		public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;
		/// <summary>
		/// Pre-order walk: this layer is reported with the parent passed in, then each Renderers
		/// child is visited with this layer as its parent.
		/// </summary>
		public void DepthFirstTraversal(object parent, object context)
		{
			if(DepthFirstTraversalEvent != null)
			{
				DepthFirstTraversalEvent(this, parent, context);
			}
			// Reads the field rather than the property, so a walk never allocates an empty list. A
			// null entry in the list throws NullReferenceException.
			if(__Renderers != null)
			{
				foreach(Renderers tmp in __Renderers)
				{
					tmp.DepthFirstTraversal(this, context);
				}
			}
		}
		
		/// <summary>
		/// NonSerialized keeps subscribers out of binary serialization of this [Serializable] type.
		/// </summary>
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
			// Dispatch id -4 marks this as the COM enumerator, and C# foreach over a Layer binds
			// to this public method, yielding items typed as object. Going through the property
			// creates an empty list when none exists.
			return this.Renderers.GetEnumerator();
		}

		/// <summary>
		/// Useful add helper function.
		/// </summary>
		/// <param name="obj">The object.</param>
		public void Add(Renderers obj) {
			this.Renderers.Add(obj);
		}

        /// <summary>
        /// Gets an element of an array.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <value>Returns the element of the array.</value>
		[XmlIgnore]
		public Renderers this[int index] {
			get {
				return this.Renderers[index];
			}
		}

        /// <summary>
        /// Gets the number of elements in this array.
        /// </summary>
        /// <value>Returns the number of elements of the array.</value>
		[XmlIgnore]
		public int Count  {
			get {
				return this.Renderers.Count;
			}
		}

        /// <summary>
        /// Clears the array.
        /// </summary>
		public void Clear() {
			this.Renderers.Clear();
		}
		
        /// <summary>
        /// Removes an element from the array.
        /// </summary>
		public Renderers Remove(int index) {
            // An out-of-range index throws ArgumentOutOfRangeException before anything is removed.
            // Removal is then by value, so if the same instance appears twice, the first
            // occurrence is removed, which may come before index.
            Renderers rtn = this.Renderers[index];
			this.Renderers.Remove(rtn);
			return rtn;
		}

        /// <summary>
        /// Removes an element from the array.
        /// </summary>
		public bool Remove(Renderers obj) {
			return this.Renderers.Remove(obj);
		}
	}
}
