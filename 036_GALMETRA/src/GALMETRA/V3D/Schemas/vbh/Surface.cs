/*
 * Holds one Surface XML element as three string attributes, with property setters that raise
 * PropertyChanged. In traversal it acts as a leaf that reports only itself.
 */
using System;

namespace GALMETRA.V3D.Schemas.vbh

{
    

	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlRootAttribute(ElementName="Surface", IsNullable=false)]
    public partial class Surface : System.ComponentModel.INotifyPropertyChanged
    {

		[System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Type")]
		public string __Type;

		/// <summary>
		/// XmlSerializer pairs this with __Type by the Specified naming rule. __Type is written
		/// only while the flag is true, and reading sets the flag when the attribute is present.
		/// </summary>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool __TypeSpecified;

		[System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Name", DataType="string")]
		public string __Name;

		[System.Xml.Serialization.XmlAttributeAttribute(AttributeName="RelativeName", DataType="string")]
		public string __RelativeName;

		[System.Xml.Serialization.XmlIgnore]
        public string Type { get { return __Type; } set { __Type = value; __TypeSpecified = true; RaisePropertyChanged("Type"); } }

		[System.Xml.Serialization.XmlIgnore]
        public string Name { get { return __Name; } set { __Name = value; RaisePropertyChanged("Name"); } }

		[System.Xml.Serialization.XmlIgnore]
        public string RelativeName { get { return __RelativeName; } set { __RelativeName = value; RaisePropertyChanged("RelativeName"); } }

		
		public Surface()
		{
   			// Set true up front so a Type assigned straight to __Type is still written. Name
   			// starts empty, so it is emitted as an empty attribute.
   			__TypeSpecified = true;
			// default values
			Name = string.Empty;
		}
        [field: NonSerialized]
        public static event GALMETRA.V3D.Schemas.DepthFirstTraversalDelegate DepthFirstTraversalEvent;

		public void DepthFirstTraversal(object parent, object context)
		{
			// Static event: one handler sees every Surface visited, with its parent and the shared
			// context.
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
