/*
 * Turns a SettingsColormapContainer into an XML string and back, so the container can be stored as
 * text. ConvertTo builds an Attributes root tagged with this converter's type names and hands the
 * content to the inherited ConvertNonLeafsTo. ConvertFrom parses the string and fills a fresh
 * container through ConvertNonLeafsFrom. Other source and target types fall through to the base
 * converter.
 */
using System;
using System.ComponentModel;
using System.Xml;
using GALMETRA.V3D.Backbone;

namespace GALMETRA.V3D.Settings
{
    /// <summary> Converts Colormap settings from/to string.</summary>
    class SettingsColormapContainerConverter : PropertyContainerConverter
    {

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;
            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
                return true;
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                SettingsColormapContainer settings = new SettingsColormapContainer();
                XmlDocument doc = new XmlDocument();
                // LoadXml throws XmlException on malformed or empty text, so a bad stored string
                // fails here before any container data is read.
                doc.LoadXml((string)value);

                ConvertNonLeafsFrom(settings, doc);
                return settings;                
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // The cast throws InvalidCastException if value is any other type.
                SettingsColormapContainer settings = (SettingsColormapContainer)value;

                XmlDocument doc = new XmlDocument();
                XmlElement attr = (XmlElement)doc.AppendChild(doc.CreateElement("Attributes"));

                // These root attributes record this converter's full name and assembly-qualified
                // name; ConvertFrom does not read them back.
                attr.SetAttribute("TypeConverter", GetType().FullName);
                attr.SetAttribute("Assembly", GetType().AssemblyQualifiedName);
                
                ConvertNonLeafsTo(settings, doc, attr);
                return doc.OuterXml;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
