using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using Microsoft.VisualBasic;

namespace System.ComponentModel
{
    /// <summary>
    /// Lets a property grid list properties by PropertyOrderAttribute, then by name.
    /// </summary>
    public class PropertySorter : ExpandableObjectConverter
    {
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value,
        Attribute[] attributes)
        {
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(value, attributes);
            ArrayList orderedProperties = new ArrayList();

            foreach (PropertyDescriptor pd in pdc)
            {
                Attribute attribute = pd.Attributes[typeof(PropertyOrderAttribute)];

                if (attribute != null)
                {
                    // If it has a PropertyOrderAttribute, add it to the ArrayList using
                    // it's Order as the sort key
                    PropertyOrderAttribute poa = (PropertyOrderAttribute)attribute;
                    orderedProperties.Add(new PropertyOrderPair(pd.Name, poa.Order));
                }
                else
                {
                    // Otherwise, add it with an Order of zero
                    orderedProperties.Add(new PropertyOrderPair(pd.Name, 0));
                }
            }

            // Perform the actual order using the value PropertyOrderPair's IComparable
            // implementation
            orderedProperties.Sort();

            // Build a string list of the ordered names
            ArrayList propertyNames = new ArrayList();

            foreach (PropertyOrderPair pop in orderedProperties)
            {
                propertyNames.Add(pop.Name);
            }

            // Pass in the ordered list for the PropertyDescriptorCollection to sort by
            return pdc.Sort((string[])propertyNames.ToArray(typeof(string)));
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyOrderAttribute : Attribute
    {
        private int m_order;

        public PropertyOrderAttribute(int order)
        {
            m_order = order;
        }

        public int Order
        {
            get
            {
                return m_order;
            }
        }
    }

    public class PropertyOrderPair : IComparable
    {
        private int m_order;
        private string m_name;

        public string Name
        {
            get
            {
                return m_name;
            }
        }

        public PropertyOrderPair(string name, int order)
        {
            m_order = order;
            m_name = name;
        }

        public int CompareTo(object obj)
        {
            // Expects only PropertyOrderPair instances. Any other object throws on the cast.
            int otherOrder = ((PropertyOrderPair)obj).m_order;

            if (otherOrder == m_order)
            {
                // If the Orders are the same, return a string comparison
                // of the names
                string otherName = ((PropertyOrderPair)obj).m_name;
                // Equal orders fall back to a culture-sensitive name comparison, so the result is
                // stable for a given culture.
                return string.Compare(m_name, otherName);
            }
            else if (otherOrder > m_order)
            {
                // Otherwise return the integer comparison of the Orders
                return -1;
            }

            return 1;
        }
    }

    public class YesNoTypeConverter : BooleanConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            // Ignores destType and always returns the text "Yes" or "No". The value must be a
            // bool.
            return (bool)value == false ? "No" : "Yes";
        }
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // The match is case-sensitive: only "Yes" gives true, so "yes" gives false.
            return (string)value == "Yes" ? true : false;
        }
    }
}
