using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GALMETRA.V3D.Schemas.vbh

{
    

	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlRootAttribute(ElementName="Surfaces", IsNullable=false)]
    public partial class Surfaces : System.ComponentModel.INotifyPropertyChanged
    {

		
		/// <summary>
		/// Each item becomes a repeated Surface element directly under Surfaces.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(Type = typeof(Surface), ElementName = "Surface", IsNullable = false)]
		public System.Collections.Generic.List<Surface> __Surface;

        /// <summary>
        /// Swapping or editing the list raises no PropertyChanged.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public System.Collections.Generic.List<Surface> Surface
        {
            get
            {
                // Created lazily, so a collection whose list was never read stays null and is
                // skipped by the traversal.
                if (__Surface == null)
                    __Surface = new System.Collections.Generic.List<Surface>();
                return __Surface;
            }
            set
            {
                __Surface = value;
            }
        }

		
		public Surfaces()
		{
		}
        /// <summary>
        /// Static, so one handler receives nodes from every Surfaces instance until it
        /// unsubscribes.
        /// </summary>
        [field: NonSerialized]
        public static event GALMETRA.V3D.Schemas.DepthFirstTraversalDelegate DepthFirstTraversalEvent;

		public void DepthFirstTraversal(object parent, object context)
		{
			// The parent is reported first, and each surface is then passed this collection as its
			// parent.
			if (DepthFirstTraversalEvent != null) DepthFirstTraversalEvent(this, parent, context);

			if (__Surface != null)
			{
				foreach (Surface child in __Surface)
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
        /// Exposes the entire Surface collection
        /// </summary>
        [DispId(-4)]
        public IEnumerator GetEnumerator()
        {
            // Reading through the property ensures a list exists, so an empty collection yields an
            // empty enumerator.
            return (IEnumerator)this.Surface.GetEnumerator();
        }

        /// <summary>
        /// adds a Surface to the collection
        /// </summary>
        public void Add(Surface obj)
        {
            this.Surface.Add(obj);
        }

        /// <summary>
        /// gets a Surface based on it's index or position
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Surface this[int index]
        {
            get { return this.Surface[index]; }
        }

        /// <summary>
        /// returns the number of Surface items contained within the collection
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public int Count
        {
            get { return this.Surface.Count; }
        }

        /// <summary>
        /// removes all the Surface items
        /// </summary>
        public void Clear()
        {
            this.Surface.Clear();
        }

        /// <summary>
        /// delete a Surface based on the object's index
        /// </summary>
        public Surface Remove(int index)
        {
            // Index out of range throws here. The removal is by value, so with duplicates the
            // first equal item is dropped.
            Surface tempObj = this.Surface[index];
            this.Surface.Remove(tempObj);
            return tempObj;
        }

        /// <summary>
        /// Remove a specific Surface
        /// </summary>
        public bool Remove(Surface obj)
        {
            return this.Surface.Remove(obj);
        }
    }
}
