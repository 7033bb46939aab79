/*
 * Holds one Data_Source XML element as four string attributes. Each attribute is wrapped by a
 * property that raises PropertyChanged when set. The node reports itself to a static traversal
 * event as a leaf with no children.
 */
using System;

namespace GALMETRA.V3D.Schemas.vbh

{
    
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlRootAttribute(ElementName="Data_Source", IsNullable=false)]
    public partial class Data_Source : System.ComponentModel.INotifyPropertyChanged
    {

		[System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Caption")]
		public string __Caption;

		/// <summary>
		/// Kept out of XML output. The constructor and the Caption setter both set it to true.
		/// </summary>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool __TypeSpecified;

		[System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Name", DataType="string")]
		public string __Name;

		[System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Archive_Type", DataType="string")]
		public string __Archive_Type;

		[System.Xml.Serialization.XmlAttributeAttribute(AttributeName="RelativeName", DataType="string")]
		public string __RelativeName;

		[System.Xml.Serialization.XmlIgnore]
        public string Caption { get { return __Caption; } set { __Caption = value; __TypeSpecified = true; RaisePropertyChanged("Caption"); } }

		[System.Xml.Serialization.XmlIgnore]
        public string Name { get { return __Name; } set { __Name = value; RaisePropertyChanged("Name"); } }

		[System.Xml.Serialization.XmlIgnore]
        public string Archive_Type { get { return __Archive_Type; } set { __Archive_Type = value; RaisePropertyChanged("Archive_Type"); } }

		[System.Xml.Serialization.XmlIgnore]
        public string RelativeName { get { return __RelativeName; } set { __RelativeName = value; RaisePropertyChanged("RelativeName"); } }

		
		public Data_Source()
		{
			// default values
   			__TypeSpecified = true;
			// Assigning through the property raises PropertyChanged, but no handler can be
			// attached yet, so nothing fires. The empty default makes XmlSerializer write Name=""
			// instead of omitting the attribute, as it does for null.
			Name = string.Empty;
		}
        /// <summary>
        /// Static, so one handler receives every Data_Source visited by any traversal.
        /// NonSerialized keeps the handlers out of binary serialization.
        /// </summary>
        [field: NonSerialized]
        public static event GALMETRA.V3D.Schemas.DepthFirstTraversalDelegate DepthFirstTraversalEvent;

		public void DepthFirstTraversal(object parent, object context)
		{
			// Leaf step: raises the event with this node, its parent and the shared context, and
			// visits nothing further.
			if (DepthFirstTraversalEvent != null) DepthFirstTraversalEvent(this, parent, context);

		}

        [field: NonSerialized]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }


	}
}
