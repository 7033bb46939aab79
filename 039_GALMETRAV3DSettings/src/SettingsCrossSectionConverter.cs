/*
 * Converts a cross-section settings table to and from an XML string. ConvertTo writes the Name and
 * Visible entries under an Attributes root and skips any entry that is null. ConvertFrom reads
 * them back by element name and substitutes an empty name or false for an absent element and for
 * any parse failure.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;

using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Utility;

namespace GALMETRA.V3D.Settings
{
    public class SettingsCrossSectionConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType.Equals(typeof(System.String)))
                return true;

            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType.Equals(typeof(System.String)))
                return true;

            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is System.String)
            {
                SettingsCrossSection settings = new SettingsCrossSection();

                XmlDocument doc = new XmlDocument();

                // LoadXml sits outside the try, so malformed XML throws to the caller rather than
                // reaching the fallback values.
                doc.LoadXml((string)value);

                XmlElement el = doc.DocumentElement;

                try
                {
                    XmlElement e = (XmlElement)el.SelectSingleNode(StringKey.Name);

                    // Name is taken from InnerXml, so any markup inside the element comes back as
                    // raw text.
                    if (e != null)
                        settings[StringKey.Name] = e.InnerXml;
                    else
                        settings[StringKey.Name] = "";

                    e = (XmlElement)el.SelectSingleNode(StringKey.Visible);

                    // Convert.ToBoolean accepts True or False in any letter case. Any other text
                    // throws, and the catch then resets both entries.
                    if (e != null)
                        settings[StringKey.Visible] = Convert.ToBoolean(e.InnerXml);
                    else
                        settings[StringKey.Visible] = false;

                }
                catch (Exception)
                {
                    settings[StringKey.Name] = string.Empty;
                    settings[StringKey.Visible] = false;
                }

                return settings;
            }
            else
                return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType.Equals(typeof(System.String)))
            {
                SettingsCrossSection settings = (SettingsCrossSection)value;

                XmlDocument doc = new XmlDocument();

                XmlElement el = (XmlElement)doc.AppendChild(doc.CreateElement("Attributes"));

                el.SetAttribute("TypeConverter", GetType().FullName);

                el.SetAttribute("Assembly", GetType().AssemblyQualifiedName);

                // Null entries are left out rather than written, and ConvertFrom later reads them
                // back as an empty name or false.
                if (settings[StringKey.Name] != null)
                    BasicClassXmlConverter.ConvertTo<string>(StringKey.Name, ((string)settings[StringKey.Name]), doc);

                if (settings[StringKey.Visible] != null)
                    BasicClassXmlConverter.ConvertTo<bool>(StringKey.Visible, ((bool)settings[StringKey.Visible]), doc);


                return doc.OuterXml;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
