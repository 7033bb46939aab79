using System;

namespace GALMETRA.V3D.Backbone
{
    /// <summary>
    /// Describes one property of a PropertyTable: its name (the key of its value), its type, and the
    /// category and description a property grid shows.
    /// </summary>
    public class PropertySpec
    {
        private string m_name;
        private string m_typeName;
        private string m_category;
        private string m_description;
        private Attribute[] m_attributes;

        public PropertySpec(string name, Type type)
            : this(name, type, null, null)
        {
        }

        public PropertySpec(string name, Type type, string category)
            : this(name, type, category, null)
        {
        }

        public PropertySpec(string name, Type type, string category, string description)
        {
            m_name = name;
            m_typeName = type.AssemblyQualifiedName;
            m_category = category;
            m_description = description;
        }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        /// <summary>
        /// The assembly-qualified name of the property's type.
        /// </summary>
        public string TypeName
        {
            get { return m_typeName; }
            set { m_typeName = value; }
        }

        public string Category
        {
            get { return m_category; }
            set { m_category = value; }
        }

        public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }

        /// <summary>
        /// Further attributes a property grid applies to the property (e.g. ReadOnlyAttribute.Yes).
        /// </summary>
        public Attribute[] Attributes
        {
            get { return m_attributes; }
            set { m_attributes = value; }
        }
    }

    /// <summary>
    /// Carries the property being read or written and its value.
    /// </summary>
    public class PropertySpecEventArgs : EventArgs
    {
        private PropertySpec m_property;
        private object m_value;

        public PropertySpecEventArgs(PropertySpec property, object value)
        {
            m_property = property;
            m_value = value;
        }

        public PropertySpec Property
        {
            get { return m_property; }
        }

        public object Value
        {
            get { return m_value; }
            set { m_value = value; }
        }
    }
}
