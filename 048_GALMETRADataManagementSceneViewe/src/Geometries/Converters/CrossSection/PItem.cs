/*
 * Maps one XML element named Item, with three string attributes (id, Order and Name), onto an
 * object that also reports property changes. XmlSerializer reads and writes the public underscore
 * fields directly, because the wrapping properties are marked XmlIgnore. Only assignments made
 * through the properties raise PropertyChanged. DepthFirstTraversal only raises this class's
 * static event, because an item has no children to visit.
 */
using System;
using System.Xml.Serialization;

namespace GALMETRA.DataManagement.SceneViewerModule.Geometries.Converters.CrossSection
{
    [XmlRoot(ElementName="Item", IsNullable=false)]
    [Serializable]
    public class PItem : System.ComponentModel.INotifyPropertyChanged
    {
		
		[XmlAttribute(AttributeName="id" , DataType="string")]
		public   string __id;
		
		[XmlAttribute(AttributeName="Order" , DataType="string")]
		public   string __Order;
		
		[XmlAttribute(AttributeName="Name" , DataType="string")]
		public   string __Name;
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
		[XmlIgnore]
        public string id
        { 
            get
            {
                return __id;
            }
            set
            {
                // The field is stored before notifying, so a PropertyChanged handler that reads id
                // already sees the new value; every set raises the event, even when the value is
                // unchanged.
                __id = value;
				RaisePropertyChanged("id");
			}
		}
        /// <summary>
        /// Gets or sets the Order.
        /// </summary>
		[XmlIgnore]
        public string Order
        { 
            get
            {
                return __Order;
            }
            set
            {
                __Order = value;
				RaisePropertyChanged("Order");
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
		/// Constructor.
		/// </summary>
        public PItem()
        {
        }
        
        public void MakeSchemaCompliant()
        {
        }
		[field: NonSerialized]
		public static event DepthFirstTraversalDelegate DepthFirstTraversalEvent;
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
		/// The event fires only when at least one handler is attached; with none, a property set
		/// just stores the value.
		/// </summary>
		private void RaisePropertyChanged(string propertyName) {
			if (this.PropertyChanged != null) {
				PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
