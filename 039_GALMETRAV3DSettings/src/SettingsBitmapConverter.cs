/*
 * Converts a SettingsBitmapStyle to and from an XML string with one child element per value: name,
 * visibility, Z value and transparency, each named by its StringKey constant. Reading gives any
 * missing element a fixed default. If a value fails to parse, the whole table is reset through
 * InitiateTable. Writing creates an "Attributes" root tagged with this converter's type names, and
 * BasicClassXmlConverter appends each non-null value. Reading finds elements by name, so their
 * order in the XML does not matter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml;

using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Utility;

namespace GALMETRA.V3D.Settings
{
	public class SettingsBitmapConverter : TypeConverter
	{

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if( sourceType.Equals(typeof(string)))
			{
				return true;
			}
			return base.CanConvertFrom(context,sourceType);
		}


		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if( destinationType.Equals(typeof(string)))
				return true;

			return base.CanConvertTo(context, destinationType);
		}


		public override object ConvertFrom(ITypeDescriptorContext context, 
			CultureInfo culture, 
			Object value)
		{
			if(value is string)
			{
				SettingsBitmapStyle table = new SettingsBitmapStyle();
				XmlDocument xDoc = new XmlDocument();
				// LoadXml sits outside the try, so malformed XML throws to the caller instead of
				// falling back to defaults.
				xDoc.LoadXml((string) value);
				XmlElement ve = xDoc.DocumentElement;

				try
				{  
					// The key is used as an XPath expression relative to the root, so it selects
					// the first child element with that name.
					XmlElement e_ = (XmlElement)ve.SelectSingleNode(StringKey.Name);
					if( e_ != null)
						table[StringKey.Name] = e_.InnerXml;
					else
						table[StringKey.Name] = "";

                    e_  = (XmlElement)ve.SelectSingleNode(StringKey.Visible);
                    // Convert.ToBoolean accepts "True" or "False" in any case. Any other text
                    // throws FormatException, which the catch below handles.
                    if (e_ != null)
                        table[StringKey.Visible] = Convert.ToBoolean(e_.InnerXml);
					else
                        table[StringKey.Visible] = true;

					e_  = (XmlElement)ve.SelectSingleNode(StringKey.CustomZValue);
					if( e_ != null )
						table[StringKey.CustomZValue] = Convert.ToDouble(e_.InnerXml);
					else 
						table[StringKey.CustomZValue] = 0.0; 

					e_  = (XmlElement)ve.SelectSingleNode(StringKey.Transparency);
					if( e_ != null )
						table[StringKey.Transparency] = Convert.ToInt32(e_.InnerXml);
					else
						table[StringKey.Transparency] = 0;
				}
				catch(Exception ) 
				{
					// InitiateTable overwrites all four values, including those already parsed.
					// For example, a valid Name followed by an unreadable Visible ends with Name
					// set to "".
					table.InitiateTable();
				}
			
				return table;
			}
			else
				return base.ConvertFrom(context,culture,value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, 
			CultureInfo culture, 
			Object value, 
			Type destinationType)
		{
			if( destinationType.Equals(typeof(string)))
			{
				SettingsBitmapStyle table = (SettingsBitmapStyle)value;
				
				XmlDocument xDoc = new XmlDocument();
				XmlElement ve =(XmlElement)xDoc.AppendChild(xDoc.CreateElement("Attributes"));
				ve.SetAttribute("TypeConverter", this.GetType().FullName);
				ve.SetAttribute("Assembly", this.GetType().AssemblyQualifiedName);

				// A null value writes no element, and reading then supplies that key's default. A
				// value stored with a different type throws InvalidCastException at the cast.
				if( table[StringKey.Name] != null ) 
					BasicClassXmlConverter.ConvertTo<string>(StringKey.Name, (string)table[StringKey.Name],xDoc); 
				if( table[StringKey.Visible] != null ) 
					BasicClassXmlConverter.ConvertTo<bool>(StringKey.Visible, (bool)table[StringKey.Visible],xDoc);
				if( table[StringKey.CustomZValue] != null ) 
					BasicClassXmlConverter.ConvertTo<double>(StringKey.CustomZValue, (double)table[StringKey.CustomZValue],xDoc);
				if( table[StringKey.Transparency] != null ) 
					BasicClassXmlConverter.ConvertTo<int>(StringKey.Transparency, (int)table[StringKey.Transparency],xDoc);

				return xDoc.OuterXml;
			}
		
			return base.ConvertTo(context,culture,value,destinationType);
		}
	}
}
