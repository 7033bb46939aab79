/*
 * Holds the general colormap display settings for the settings page path "/Colormap/General" and
 * converts them to and from an XML string. SettingPlumeColormapStyle stores two display flags, an
 * attribute name and a nested SettingsColormapContainer. Its converter writes these as children of
 * an Attributes element and reads them back, passing the nested container through
 * BasicClassXmlConverter. SettingsColormapContainer is a property table whose stored keys can be
 * listed through GetKeys.
 */
using System;
using System.Globalization;
using System.Xml;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Utility;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ComponentModel;

namespace GALMETRA.V3D.Settings
{
    [SettingsPage("/Colormap/General")]
    [TypeConverter(typeof(SettingPlumeColormapStyleConverter))]
    public class SettingPlumeColormapStyle : PropertyTable
    {
        public SettingPlumeColormapStyle()
        {
            Properties.Add(new PropertySpec(StringKey.ShowColorMaps, typeof(bool), "Style", "Show colormaps option"));
            // Registered under the literal key "ColormapsInfo", which InitiateTable and both
            // converter methods also use.
            Properties.Add(new PropertySpec("ColormapsInfo", typeof(SettingsColormapContainer), "Style", "Colormaps info collection"));
            Properties.Add(new PropertySpec(StringKey.ShowLegend, typeof(bool), "Style", "Show colormaps legend"));
            Properties.Add(new PropertySpec(StringKey.AttributeName, typeof(string), "Style", "Attribute name"));
        }

        public override void InitiateTable()
        {
            this[StringKey.ShowColorMaps] = true;
            this[StringKey.ShowLegend] = true;
            this[StringKey.AttributeName] = "";
            // Starts with a new, empty container.
            this["ColormapsInfo"] = new SettingsColormapContainer();
        }
    }

    class SettingPlumeColormapStyleConverter : PropertyContainerConverter
    {
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType.Equals(typeof(string)))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType.Equals(typeof(string)))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// LoadXml and the three simple reads sit outside any try, so malformed XML or a
        /// non-boolean flag throws to the caller. Only the container read is guarded.
        /// </summary>
        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                SettingPlumeColormapStyle sett = new SettingPlumeColormapStyle();

                XmlDocument doc = new XmlDocument();
                doc.LoadXml((string)value);
                XmlElement root = doc.DocumentElement;
                // Reads and writes the literal "ShowColormaps". The constructor and InitiateTable
                // use StringKey.ShowColorMaps, so these address the same entry only if that
                // constant holds this exact text.
                XmlElement node = (XmlElement)root.SelectSingleNode("ShowColormaps");
                if (node != null)
                    sett["ShowColormaps"] = Convert.ToBoolean((node).InnerXml);
                else
                    sett["ShowColormaps"] = false;

                XmlElement node1 = (XmlElement)root.SelectSingleNode(StringKey.AttributeName);
                if (node1 != null)
                    sett[StringKey.AttributeName] = (node1).InnerXml;
                else
                    sett[StringKey.AttributeName] = "";

                XmlElement node2 = (XmlElement)root.SelectSingleNode(StringKey.ShowLegend);
                if (node2 != null)
                    sett[StringKey.ShowLegend] = Convert.ToBoolean((node2).InnerXml);
                else
                    sett[StringKey.ShowLegend] = false;

                try
                {
                    sett["ColormapsInfo"] = BasicClassXmlConverter.ConvertFrom<SettingsColormapContainer>("ColormapsInfo", doc);
                }
                catch
                {
                    // A container that fails to parse is stored as null rather than as an empty
                    // container.
                    sett["ColormapsInfo"] = null;
                }
                return sett;
            }
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Casts value to SettingPlumeColormapStyle, and the unboxing (bool) casts throw if a flag
        /// has no value.
        /// </summary>
        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType.Equals(typeof(string)))
            {
                SettingPlumeColormapStyle sett = (SettingPlumeColormapStyle)value;
                XmlDocument doc = new XmlDocument();
                XmlElement atts = (XmlElement)doc.AppendChild(doc.CreateElement("Attributes"));
                atts.SetAttribute("TypeConverter", GetType().FullName);
                atts.SetAttribute("Assembly", GetType().AssemblyQualifiedName);

                BasicClassXmlConverter.ConvertTo<bool>("ShowColormaps", (bool)sett["ShowColormaps"], doc);
                BasicClassXmlConverter.ConvertTo<string>(StringKey.AttributeName, (string)sett[StringKey.AttributeName], doc);
                BasicClassXmlConverter.ConvertTo<SettingsColormapContainer>("ColormapsInfo", (SettingsColormapContainer)sett["ColormapsInfo"], doc);
                BasicClassXmlConverter.ConvertTo<bool>(StringKey.ShowLegend, (bool)sett[StringKey.ShowLegend], doc);
                return doc.OuterXml;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    [TypeConverter(typeof(SettingsColormapContainerConverter))]
    public class SettingsColormapContainer : PropertyTable
    { 
         /// <summary>
         /// Walks the PropertyValues enumerator and casts each key to string, in the enumerator's
         /// order. An empty table gives an empty array, and a non-string key would throw an
         /// InvalidCastException.
         /// </summary>
         public string [] GetKeys()
        {
          
                System.Collections.IDictionaryEnumerator enumeratorX = PropertyValues.GetEnumerator();
                List<string> keys = new List<string>();
                while (enumeratorX.MoveNext())
                {
                    string  k = (string)enumeratorX.Key;
                    keys.Add(k);
                }

                return keys.ToArray();
        }
    }
}
