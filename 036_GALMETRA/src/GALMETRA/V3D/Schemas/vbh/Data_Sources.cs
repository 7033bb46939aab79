/*
 * Wraps a list of Data_Source items that are serialized as repeated child elements. The list-style
 * helpers all go through the lazily created list. The depth-first traversal is extended from this
 * node down to each item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GALMETRA.V3D.Schemas.vbh

{
    

	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlRootAttribute(ElementName="Data_Sources", IsNullable=false)]
    public partial class Data_Sources : System.ComponentModel.INotifyPropertyChanged
    {

        
		/// <summary>
		/// Serialized as sibling Data_Source elements directly under Data_Sources, with no wrapper
		/// element. Null means no items were read or added.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(Type = typeof(Data_Source), ElementName = "Data_Source", IsNullable = false)]
		public System.Collections.Generic.List<Data_Source> __Data_Source;

        [System.Xml.Serialization.XmlIgnore]
        public System.Collections.Generic.List<Data_Source> Data_Source
        {
            get
            {
                // Created on first access so callers never see null. Reading Count or enumerating
                // an empty instance therefore allocates the list.
                if (__Data_Source == null)
                    __Data_Source = new System.Collections.Generic.List<Data_Source>();
                return __Data_Source;
            }
            set
            {
                __Data_Source = value;
            }
        }

		
		public Data_Sources()
		{
		}
        [field: NonSerialized]
        public static event GALMETRA.V3D.Schemas.DepthFirstTraversalDelegate DepthFirstTraversalEvent;

		public void DepthFirstTraversal(object parent, object context)
		{
			// Pre-order: this node is reported before its children, and each child receives this
			// collection as its parent.
			if (DepthFirstTraversalEvent != null) DepthFirstTraversalEvent(this, parent, context);

			// Reads the field rather than the property, so a traversal does not allocate an empty
			// list.
			if (__Data_Source != null)
			{
				foreach (Data_Source child in __Data_Source)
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
        /// Exposes the entire Data_Source collection
        /// </summary>
        [DispId(-4)]
        public IEnumerator GetEnumerator()
        {
            // DispId -4 marks this as the COM new-enum member. The public GetEnumerator also lets
            // foreach work over the collection directly.
            return (IEnumerator)this.Data_Source.GetEnumerator();
        }

        /// <summary>
        /// adds a Data_Source to the collection
        /// </summary>
        public void Add(Data_Source obj)
        {
            this.Data_Source.Add(obj);
        }

        /// <summary>
        /// gets a Data_Source based on it's index or position
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Data_Source this[int index]
        {
            get { return this.Data_Source[index]; }
        }

        /// <summary>
        /// returns the number of Data_Source items contained within the collection
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public int Count
        {
            get { return this.Data_Source.Count; }
        }

        /// <summary>
        /// removes all the Data_Source items
        /// </summary>
        public void Clear()
        {
            this.Data_Source.Clear();
        }

        /// <summary>
        /// delete a Data_Source based on the object's index
        /// </summary>
        public Data_Source Remove(int index)
        {
            // An out-of-range index throws from the list indexer before anything is removed.
            Data_Source tempObj = this.Data_Source[index];
            // Removes the first element equal to tempObj, so an equal entry at a lower index goes
            // first. For [A, B, A], Remove(2) removes index 0 and returns A.
            this.Data_Source.Remove(tempObj);
            return tempObj;
        }

        /// <summary>
        /// Remove a specific Data_Source
        /// </summary>
        public bool Remove(Data_Source obj)
        {
            return this.Data_Source.Remove(obj);
        }
    }
}
