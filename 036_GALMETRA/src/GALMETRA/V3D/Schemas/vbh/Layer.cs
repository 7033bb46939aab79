/*
 * Holds one Layer XML element: an IDREF Layer_Id and a Short_Name attribute, plus a list of
 * Polygon child elements. Setting either attribute property raises PropertyChanged, while changes
 * to the Polygon list raise nothing. The depth-first traversal reports the layer first and then
 * passes it to each polygon as the parent. The collection helpers let the layer be used directly
 * as a list of its polygons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GALMETRA.V3D.Schemas.vbh

{
    

	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlRootAttribute(ElementName="Layer", IsNullable=false)]
    public partial class Layer : System.ComponentModel.INotifyPropertyChanged
    {

		/// <summary>
		/// Declared with the XML IDREF data type, so its value names an ID defined elsewhere in the
		/// document.
		/// </summary>
		[System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Layer_Id", DataType="IDREF")]
		public string __Layer_Id;

		[System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Short_Name", DataType="string")]
		public string __Short_Name;

		/// <summary>
		/// Written as repeated Polygon elements directly inside Layer, with no wrapper element.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(Type = typeof(Polygon), ElementName = "Polygon", IsNullable = false)]
		public System.Collections.Generic.List<Polygon> __Polygon;

		[System.Xml.Serialization.XmlIgnore]
        public string Layer_Id { get { return __Layer_Id; } set { __Layer_Id = value; RaisePropertyChanged("Layer_Id"); } }

		[System.Xml.Serialization.XmlIgnore]
        public string Short_Name { get { return __Short_Name; } set { __Short_Name = value; RaisePropertyChanged("Short_Name"); } }

        [System.Xml.Serialization.XmlIgnore]
        public System.Collections.Generic.List<Polygon> Polygon
        {
            get
            {
                // Lazily created so Add, Count, Clear and the indexer never see null. Assigning
                // null through the setter is allowed; the next read replaces it with an empty
                // list.
                if (__Polygon == null)
                    __Polygon = new System.Collections.Generic.List<Polygon>();
                return __Polygon;
            }
            set
            {
                __Polygon = value;
            }
        }

		
		public Layer()
		{
		}
        [field: NonSerialized]
        public static event GALMETRA.V3D.Schemas.DepthFirstTraversalDelegate DepthFirstTraversalEvent;

		public void DepthFirstTraversal(object parent, object context)
		{
			// Handlers see the layer before any of its polygons.
			if (DepthFirstTraversalEvent != null) DepthFirstTraversalEvent(this, parent, context);

			// Checking the field avoids allocating a list just to visit no children.
			if (__Polygon != null)
			{
				foreach (Polygon child in __Polygon)
					child.DepthFirstTraversal(this, context);
			}
		}

        [field: NonSerialized]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }


        /// <summary>
        /// Exposes the entire Polygon collection
        /// </summary>
        [DispId(-4)]
        public IEnumerator GetEnumerator()
        {
            // DispId -4 is the COM enumeration slot. The cast only retypes the list's own
            // enumerator.
            return (IEnumerator)this.Polygon.GetEnumerator();
        }

        /// <summary>
        /// adds a Polygon to the collection
        /// </summary>
        public void Add(Polygon obj)
        {
            this.Polygon.Add(obj);
        }

        /// <summary>
        /// gets a Polygon based on it's index or position
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Polygon this[int index]
        {
            get { return this.Polygon[index]; }
        }

        /// <summary>
        /// returns the number of Polygon items contained within the collection
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public int Count
        {
            get { return this.Polygon.Count; }
        }

        /// <summary>
        /// removes all the Polygon items
        /// </summary>
        public void Clear()
        {
            this.Polygon.Clear();
        }

        /// <summary>
        /// delete a Polygon based on the object's index
        /// </summary>
        public Polygon Remove(int index)
        {
            // An invalid index throws here, before the list changes.
            Polygon tempObj = this.Polygon[index];
            // Removes the first equal Polygon, which may sit before index when the list holds
            // duplicates.
            this.Polygon.Remove(tempObj);
            return tempObj;
        }

        /// <summary>
        /// Remove a specific Polygon
        /// </summary>
        public bool Remove(Polygon obj)
        {
            return this.Polygon.Remove(obj);
        }
    }
}
