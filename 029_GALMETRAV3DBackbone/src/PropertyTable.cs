using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace GALMETRA.V3D.Backbone
{
    /// <summary>
    /// The ordered list of property specs of a PropertyTable; names are matched exactly.
    /// </summary>
    public class PropertySpecCollection : IEnumerable<PropertySpec>
    {
        private readonly List<PropertySpec> m_specs = new List<PropertySpec>();

        public int Count
        {
            get { return m_specs.Count; }
        }

        public PropertySpec this[int index]
        {
            get { return m_specs[index]; }
        }

        public int Add(PropertySpec spec)
        {
            m_specs.Add(spec);
            return m_specs.Count - 1;
        }

        public bool Contains(PropertySpec spec)
        {
            return m_specs.Contains(spec);
        }

        public bool Contains(string name)
        {
            return IndexOf(name) >= 0;
        }

        public int IndexOf(string name)
        {
            return m_specs.FindIndex(s => s.Name == name);
        }

        public void Remove(string name)
        {
            int index = IndexOf(name);
            if (index >= 0) m_specs.RemoveAt(index);
        }

        public void Clear()
        {
            m_specs.Clear();
        }

        public PropertySpec[] ToArray()
        {
            return m_specs.ToArray();
        }

        public IEnumerator<PropertySpec> GetEnumerator()
        {
            return m_specs.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// A settings page: a set of named properties (Properties) with their values (PropertyValues),
    /// shown in a property grid through ICustomTypeDescriptor. Pages nest: a value may itself be a
    /// PropertyTable stored under its Path. A page class gives its defaults in InitiateTable and its
    /// default Path in a SettingsPage attribute.
    /// </summary>
    public class PropertyTable : ICustomTypeDescriptor
    {
        private readonly PropertySpecCollection m_properties = new PropertySpecCollection();
        private readonly Hashtable m_propertyValues = new Hashtable();
        private string m_path;

        public PropertyTable()
        {
            SettingsPageAttribute page = (SettingsPageAttribute)Attribute.GetCustomAttribute(GetType(), typeof(SettingsPageAttribute));
            m_path = page != null ? page.PageName : null;
        }

        /// <summary>Raised when a property grid reads a value.</summary>
        public event PropertySpecEventHandler GetValue;

        /// <summary>Raised when a property grid writes a value.</summary>
        public event PropertySpecEventHandler SetValue;

        public PropertySpecCollection Properties
        {
            get { return m_properties; }
        }

        /// <summary>
        /// The values by property name. A name with no value reads as null.
        /// </summary>
        public Hashtable PropertyValues
        {
            get { return m_propertyValues; }
        }

        /// <summary>
        /// Where the page stands in the settings tree; starts as the SettingsPage attribute's name.
        /// </summary>
        public string Path
        {
            get { return m_path; }
            set { m_path = value; }
        }

        public object this[string key]
        {
            get { return m_propertyValues[key]; }
            set { m_propertyValues[key] = value; }
        }

        /// <summary>
        /// Sets the page's default values; a page class overrides it.
        /// </summary>
        public virtual void InitiateTable()
        {
        }

        /// <summary>
        /// The page stored under path: this page itself, a value of this page, or, depth first, a
        /// value of a nested page. Null when there is none.
        /// </summary>
        public PropertyTable GetByPath(string path)
        {
            if (path == m_path) return this;
            PropertyTable direct = m_propertyValues[path] as PropertyTable;
            if (direct != null) return direct;
            foreach (object value in m_propertyValues.Values)
            {
                PropertyTable nested = value as PropertyTable;
                if (nested == null || ReferenceEquals(nested, this)) continue;
                PropertyTable found = nested.GetByPath(path);
                if (found != null) return found;
            }
            return null;
        }

        protected virtual void OnGetValue(PropertySpecEventArgs e)
        {
            e.Value = m_propertyValues[e.Property.Name];
            if (GetValue != null) GetValue(this, e);
        }

        protected virtual void OnSetValue(PropertySpecEventArgs e)
        {
            m_propertyValues[e.Property.Name] = e.Value;
            if (SetValue != null) SetValue(this, e);
        }

        #region ICustomTypeDescriptor
        AttributeCollection ICustomTypeDescriptor.GetAttributes() { return TypeDescriptor.GetAttributes(this, true); }
        string ICustomTypeDescriptor.GetClassName() { return TypeDescriptor.GetClassName(this, true); }
        string ICustomTypeDescriptor.GetComponentName() { return TypeDescriptor.GetComponentName(this, true); }
        TypeConverter ICustomTypeDescriptor.GetConverter() { return TypeDescriptor.GetConverter(this, true); }
        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent() { return TypeDescriptor.GetDefaultEvent(this, true); }
        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty() { return null; }
        object ICustomTypeDescriptor.GetEditor(Type editorBaseType) { return TypeDescriptor.GetEditor(this, editorBaseType, true); }
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents() { return TypeDescriptor.GetEvents(this, true); }
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes) { return TypeDescriptor.GetEvents(this, attributes, true); }
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties() { return ((ICustomTypeDescriptor)this).GetProperties(new Attribute[0]); }
        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd) { return this; }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
        {
            List<PropertyDescriptor> descriptors = new List<PropertyDescriptor>();
            foreach (PropertySpec spec in m_properties)
            {
                List<Attribute> attrs = new List<Attribute>();
                if (spec.Category != null) attrs.Add(new CategoryAttribute(spec.Category));
                if (spec.Description != null) attrs.Add(new DescriptionAttribute(spec.Description));
                if (spec.Attributes != null) attrs.AddRange(spec.Attributes);
                descriptors.Add(new PropertySpecDescriptor(spec, this, attrs.ToArray()));
            }
            return new PropertyDescriptorCollection(descriptors.ToArray());
        }

        /// <summary>
        /// Reads and writes one spec's value through the table's OnGetValue/OnSetValue.
        /// </summary>
        private class PropertySpecDescriptor : PropertyDescriptor
        {
            private readonly PropertySpec m_spec;
            private readonly PropertyTable m_table;

            public PropertySpecDescriptor(PropertySpec spec, PropertyTable table, Attribute[] attrs)
                : base(spec.Name, attrs)
            {
                m_spec = spec;
                m_table = table;
            }

            public override Type ComponentType { get { return m_table.GetType(); } }
            public override bool IsReadOnly { get { return Attributes.Contains(ReadOnlyAttribute.Yes); } }
            public override Type PropertyType { get { return Type.GetType(m_spec.TypeName) ?? typeof(object); } }
            public override bool CanResetValue(object component) { return false; }
            public override void ResetValue(object component) { }
            public override bool ShouldSerializeValue(object component) { return false; }

            public override object GetValue(object component)
            {
                PropertySpecEventArgs e = new PropertySpecEventArgs(m_spec, null);
                m_table.OnGetValue(e);
                return e.Value;
            }

            public override void SetValue(object component, object value)
            {
                m_table.OnSetValue(new PropertySpecEventArgs(m_spec, value));
            }
        }
        #endregion
    }
}
