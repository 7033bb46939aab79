/*
 * Converts a Settings4Viewer to and from an XML string, and hands every other source or target
 * type to PropertyContainerConverter. Reading parses the string into an XmlDocument and fills a
 * new, empty table through the base class's ConvertNonLeafsFrom. Writing builds a "Viewer" root
 * that carries this converter's full and assembly-qualified type names, then lets
 * ConvertNonLeafsTo add the table's contents under that root.
 */
using System;
using System.Xml;
using System.ComponentModel;
using System.Reflection;

using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Services;
using GALMETRA.V3D.Backbone.Utility;

namespace GALMETRA.V3D.Settings
{
	public class Settings4ViewerConverter : PropertyContainerConverter
	{

		public override bool CanConvertFrom( ITypeDescriptorContext context, Type sourceType)
		{
			if(sourceType == typeof(string))
				return true;
			return base.CanConvertFrom( context, sourceType);
		}


		public override bool CanConvertTo( ITypeDescriptorContext context, Type destinationType)
		{
			if( destinationType == typeof(string))
				return true;

			return base.CanConvertTo( context, destinationType);
		}


		public override object ConvertFrom( ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			if(value is string)
			{
				Settings4Viewer table = new Settings4Viewer();

				XmlDocument xDoc = new XmlDocument();
				// LoadXml is not wrapped in a try, so malformed text throws XmlException straight
				// back to the caller.
				xDoc.LoadXml((string) value);

				ConvertNonLeafsFrom(table,xDoc);

				return table;
			}
			else
				return base.ConvertFrom( context, culture, value);
		}



		public override object ConvertTo( ITypeDescriptorContext context, 
			System.Globalization.CultureInfo culture, 
			object value, 
			Type destinationType)
		{
			if( destinationType == typeof(string))
			{
				// The cast throws InvalidCastException when the value is not a Settings4Viewer.
				Settings4Viewer table =(Settings4Viewer) value;  

				XmlDocument xDoc = new XmlDocument();
				XmlElement ve = (XmlElement)xDoc.AppendChild(xDoc.CreateElement("Viewer"));
				ve.SetAttribute("TypeConverter", this.GetType().FullName);
				ve.SetAttribute("Assembly", this.GetType().AssemblyQualifiedName);

				ConvertNonLeafsTo(table, xDoc, ve);

				return xDoc.OuterXml;	
			}
			else
				return base.ConvertTo( context, culture, value, destinationType);
		}
	}
}
