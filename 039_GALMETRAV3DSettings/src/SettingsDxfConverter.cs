/*
 * Converts a DXF layer style table to and from an XML string. ConvertTo writes each non-null entry
 * of the seven under an Attributes root, all through BasicClassXmlConverter. ConvertFrom reads
 * most entries directly by element name: an absent flag becomes false, an absent Z value 0 and an
 * absent name an empty string. The custom color alone is read through BasicClassXmlConverter. A
 * failure anywhere in the reads switches to a partial fallback.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Drawing;
using System.Xml;
using System.Xml.Schema;

using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Utility;

namespace GALMETRA.V3D.Settings
{
    /// <summary>
    /// Summary description for SettingsDxfConverter.
    /// </summary>
    public class SettingsDxfConverter : TypeConverter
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
                SettingsDxfStyle settings = new SettingsDxfStyle();

                XmlDocument doc = new XmlDocument();

                // LoadXml runs before the try, so malformed XML throws to the caller rather than
                // reaching the fallback.
                doc.LoadXml((string)value);

                XmlElement el = doc.DocumentElement;

                try
                {
                    // Name is read from InnerXml, so markup inside the element is returned as raw
                    // text.
                    XmlElement e = (XmlElement)el.SelectSingleNode(StringKey.Name);

                    if (e != null)
                        settings[StringKey.Name] = e.InnerXml;
                    else
                        settings[StringKey.Name] = "";

                    e = (XmlElement)el.SelectSingleNode(StringKey.Visible);

                    if (e != null)
                        settings[StringKey.Visible] = Convert.ToBoolean(e.InnerXml);
                    else
                        settings[StringKey.Visible] = false;

                    e = (XmlElement)el.SelectSingleNode(StringKey.UseCustomColor);

                    // Convert.ToBoolean accepts True or False in any letter case. Any other text
                    // throws and jumps to the catch, as it does for the other two flags.
                    if (e != null)
                        settings[StringKey.UseCustomColor] = Convert.ToBoolean(e.InnerXml);
                    else
                        settings[StringKey.UseCustomColor] = false;

                    // Unlike its neighbours, the color has no local absence check.
                    // BasicClassXmlConverter decides what a missing element yields, and any
                    // exception it throws lands in the catch.
                    settings[StringKey.CustomColor] = BasicClassXmlConverter.ConvertFrom<System.Drawing.Color>(StringKey.CustomColor, doc);

                    e = (XmlElement)el.SelectSingleNode(StringKey.UseCustomZValue);

                    if (e != null)
                        settings[StringKey.UseCustomZValue] = Convert.ToBoolean(e.InnerXml);
                    else
                        settings[StringKey.UseCustomZValue] = false;

                    e = (XmlElement)el.SelectSingleNode(StringKey.CustomZValue);

                    if (e != null)
                        settings[StringKey.CustomZValue] = Convert.ToDouble(e.InnerXml);
                    else
                        settings[StringKey.CustomZValue] = 0.0;

                    e = (XmlElement)el.SelectSingleNode(StringKey.DefaultZValue);

                    if (e != null)
                        settings[StringKey.DefaultZValue] = Convert.ToDouble(e.InnerXml);
                    else
                        settings[StringKey.DefaultZValue] = 0.0;
                }
                catch
                {
                    // The fallback resets Name, Visible and the three Z entries. UseCustomColor
                    // and CustomColor keep whatever they held when the exception was thrown.
                    settings[StringKey.Name] = string.Empty;
                    settings[StringKey.Visible] = false;
                    // Fallback Z values are boxed double 0.
                    settings[StringKey.DefaultZValue] = 0.0;
                    settings[StringKey.CustomZValue] = 0.0;
                    settings[StringKey.UseCustomZValue] = false;
                }

                return settings;
            }
            else
                return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Each present entry is unboxed to its exact type, so a non-null value of another type
        /// throws. Null entries are skipped, and ConvertFrom later reads them back with its absence
        /// defaults.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType.Equals(typeof(System.String)))
            {
                SettingsDxfStyle settings = (SettingsDxfStyle)value;

                XmlDocument doc = new XmlDocument();

                XmlElement el = (XmlElement)doc.AppendChild(doc.CreateElement("Attributes"));

                el.SetAttribute("TypeConverter", GetType().FullName);

                el.SetAttribute("Assembly", GetType().AssemblyQualifiedName);

                if (settings[StringKey.Name] != null)
                    BasicClassXmlConverter.ConvertTo<string>(StringKey.Name, (string)settings[StringKey.Name], doc);

                if (settings[StringKey.Visible] != null)
                    BasicClassXmlConverter.ConvertTo<bool>(StringKey.Visible, (bool)settings[StringKey.Visible], doc);

                if (settings[StringKey.UseCustomColor] != null)
                    BasicClassXmlConverter.ConvertTo<bool>(StringKey.UseCustomColor, (bool)settings[StringKey.UseCustomColor], doc);

                if (settings[StringKey.CustomColor] != null)
                    BasicClassXmlConverter.ConvertTo<System.Drawing.Color>(StringKey.CustomColor, (System.Drawing.Color)settings[StringKey.CustomColor], doc);

                if (settings[StringKey.UseCustomZValue] != null)
                    BasicClassXmlConverter.ConvertTo<bool>(StringKey.UseCustomZValue, (bool)settings[StringKey.UseCustomZValue], doc);

                if (settings[StringKey.CustomZValue] != null)
                    BasicClassXmlConverter.ConvertTo<double>(StringKey.CustomZValue, (double)settings[StringKey.CustomZValue], doc);

                if (settings[StringKey.DefaultZValue] != null)
                    BasicClassXmlConverter.ConvertTo<double>(StringKey.DefaultZValue, (double)settings[StringKey.DefaultZValue], doc);


                return doc.OuterXml;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
