using System;
using System.Linq;
using System.ComponentModel;
using System.Globalization;
using System.ComponentModel.Design.Serialization;
using System.Collections;
using System.Reflection;

namespace System.ComponentModel
{
  /// <summary>
  /// This class extends the ExpandableObject converter, and overrides the
  /// GetProperties() subroutine to sort the properties by their PropertyOrderAttribute.
  ///
  /// The given attributes are handed on down to filter the sub properties.
  /// </summary>
  public class PropertySorter : ExpandableObjectConverter
  {
    public override bool GetPropertiesSupported(ITypeDescriptorContext context)
    {
      return true;
    }

    /// <summary>
    /// Returns the properties ordered by PropertyOrderAttribute, with ties broken by name.
    /// Properties without the attribute get order 0, so they sort before those with positive
    /// orders.
    /// </summary>
    public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
    {
      PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(value, attributes);
      ArrayList properties = new ArrayList();
      foreach (PropertyDescriptor pd in pdc)
      {
        Attribute attribute = pd.Attributes[typeof(PropertyOrderAttribute)];
        if (attribute != null)
        {
          //There is a custom attribute
          PropertyOrderAttribute poa = (PropertyOrderAttribute)attribute;
          properties.Add(new PropertyOrderPair(pd.Name, poa.Order));
        }
        else
        {
          //No custom attribute, assign zero as the order
          properties.Add(new PropertyOrderPair(pd.Name, 0));
        }
      }
      //Perform the actual order using our custom sort
      properties.Sort();
      //Build a string list of the ordered names
      ArrayList propertyNames = new ArrayList();
      foreach (PropertyOrderPair pop in properties)
      {
        propertyNames.Add(pop.Name);
      }
      //Pass in the ordered list for the PropertyDescriptorCollection to sort by
      return pdc.Sort((string[])propertyNames.ToArray(typeof(string)));
    }
  }

  [AttributeUsage(AttributeTargets.Property)]
  public class PropertyOrderAttribute : Attribute
  {
    private int m_order;

    public PropertyOrderAttribute(int order)
    {
      this.m_order = order;
    }

    public int Order
    {
      get
      {
        return this.m_order;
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
        return this.m_name;
      }
    }

    public PropertyOrderPair(string name, int order)
    {
      this.m_order = order;
      this.m_name = name;
    }

    /// <summary>
    /// Sorts by order ascending, then by name using the culture-sensitive String.Compare. Only
    /// other PropertyOrderPair values can be compared; anything else throws on the cast.
    /// </summary>
    public int CompareTo(object obj)
    {
      int otherOrder = ((PropertyOrderPair)obj).m_order;
      if (otherOrder == this.m_order)
      {
        string otherName = ((PropertyOrderPair)obj).m_name;
        return String.Compare(this.m_name, otherName);
      }
      else if (otherOrder > this.m_order)
      {
        return -1;
      }
      return 1;
    }
  }

  /// <summary>
  /// Shows booleans as "Yes"/"No". ConvertFrom treats anything other than exactly "Yes" as false,
  /// and ConvertTo ignores destType.
  /// </summary>
  public class YesNoTypeConverter : BooleanConverter
  {
    public override object ConvertTo(ITypeDescriptorContext context,
                System.Globalization.CultureInfo culture, object value,
                Type destType)
    {
      return ((bool)value) ? "Yes" : "No";
    }

    public override object ConvertFrom(ITypeDescriptorContext context,
             System.Globalization.CultureInfo culture, object value)
    {
      return (string)value == "Yes";
    }
  }
}
