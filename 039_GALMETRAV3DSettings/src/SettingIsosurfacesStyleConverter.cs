/*
 * Converts isosurface style settings, and the isosurface container nested in them, to and from XML
 * strings so they can be stored as text. SettingIsosurfacesStyleConverter reads three boolean
 * flags from child elements of the root element and falls back to fixed defaults when an element
 * is absent. It hands the nested "IsosurfacesInfo" entry to BasicClassXmlConverter.
 * SettingsIsoContainer is a property table whose converter, SettingsIsoContainerConverter, passes
 * all of its content to the inherited ConvertNonLeafsFrom and ConvertNonLeafsTo helpers. When
 * saving, both converters write a root named "Attributes" that records the converter's full type
 * name and assembly-qualified name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
using GALMETRA.V3D.Backbone.Utility;
using System.ComponentModel.Design.Serialization;
using System.Xml.Serialization;

namespace GALMETRA.V3D.Settings
{
    /// <summary>
    /// Only string is handled here, in both directions; every other source or destination type goes
    /// to PropertyContainerConverter.
    /// </summary>
    class SettingIsosurfacesStyleConverter : PropertyContainerConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context,
           Type sourceType)
        {
            if (sourceType.Equals(typeof(String)))
                return true;

            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context,
           Type destinationType)
        {
            if (destinationType.Equals(typeof(String)))
                return true;

            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context,
           CultureInfo culture, object value)
        {
            if (value is string)
            {
                SettingIsosurfacesStyle setting = new SettingIsosurfacesStyle();
                XmlDocument doc = new XmlDocument();
                // LoadXml throws on malformed text and nothing here catches it, so a bad string
                // fails the whole conversion instead of yielding defaults.
                doc.LoadXml((string)value);
                XmlElement root = doc.DocumentElement;

                //--------- Convert leaf properties ----------------
                //           ShowIsosurfaces
                 XmlElement xmlShowIsosurfaces=(XmlElement)root.SelectSingleNode(StringKey.ShowIsosurfaces);
                // The key is used as a path relative to the root, so only a direct child element
                // matches. InnerXml must read "True" or "False" in any case, otherwise
                // Convert.ToBoolean throws and the exception is not caught.
                if (xmlShowIsosurfaces != null)
                    setting[StringKey.ShowIsosurfaces] = Convert.ToBoolean(xmlShowIsosurfaces.InnerXml);
                else
                    setting[StringKey.ShowIsosurfaces] = false;


                // Use virtual grid for visualization
                XmlElement xmlUseVirtualGrid = (XmlElement)root.SelectSingleNode(StringKey.UseVirtualGrid);
                // Unlike the other two flags, a missing UseVirtualGrid element defaults to true.
                if (xmlUseVirtualGrid != null)
                    setting[StringKey.UseVirtualGrid] = Convert.ToBoolean(xmlUseVirtualGrid.InnerXml);
                else
                    setting[StringKey.UseVirtualGrid] = true;


                // ShowLegend
                XmlElement xmlShowLegend = (XmlElement)root.SelectSingleNode(StringKey.ShowLegend);
                if (xmlShowLegend != null)
                    setting[StringKey.ShowLegend] = Convert.ToBoolean(xmlShowLegend.InnerXml);
                else
                    setting[StringKey.ShowLegend] = false;

                //--------- Convert non-leafs properties ----------------
                try
                {
                   // Any exception from the nested conversion, such as one caused by a missing
                   // element, leaves IsosurfacesInfo null instead of failing the load. The three
                   // flags read above are kept.
                   setting["IsosurfacesInfo"] = BasicClassXmlConverter.ConvertFrom<SettingsIsoContainer>("IsosurfacesInfo", doc);
                }
                catch
                {
                   setting["IsosurfacesInfo"] = null;
                }

                return setting;
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context,
           CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType.Equals(typeof(String)))
            {
                // The cast throws InvalidCastException if value is not a SettingIsosurfacesStyle.
                // The bool unboxing below throws if a flag holds null or another type, so all
                // three flags must be set before saving.
                SettingIsosurfacesStyle setting = (SettingIsosurfacesStyle)value;
                XmlDocument doc = new XmlDocument();
                XmlElement root = (XmlElement)doc.AppendChild(doc.CreateElement("Attributes"));
                root.SetAttribute("TypeConverter", this.GetType().FullName);
                root.SetAttribute("Assembly", this.GetType().AssemblyQualifiedName);

                //--------- Convert leaf properties ----------------
                //         ShowIsoSurfaces
                BasicClassXmlConverter.ConvertTo<bool>(StringKey.ShowIsosurfaces, (bool)setting["ShowIsosurfaces"], doc);


                // Use virtual grid for visualization
                BasicClassXmlConverter.ConvertTo<bool>(StringKey.UseVirtualGrid, (bool)setting[StringKey.UseVirtualGrid], doc);

                // IsosurfacesInfo is written between UseVirtualGrid and ShowLegend. ConvertFrom
                // finds the flags by element name, so this order does not affect reading them
                // back.
                BasicClassXmlConverter.ConvertTo<SettingsIsoContainer>("IsosurfacesInfo", (SettingsIsoContainer)setting["IsosurfacesInfo"], doc);
           
                //ShowLegend
                BasicClassXmlConverter.ConvertTo<bool>(StringKey.ShowLegend, (bool)setting[StringKey.ShowLegend], doc);
              
                return doc.OuterXml;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// The TypeConverter attribute makes TypeDescriptor hand string conversion of this table to
    /// SettingsIsoContainerConverter below.
    /// </summary>
    [SettingsPageAttribute("/Surfaces/General/Iso")]
    [TypeConverter(typeof(SettingsIsoContainerConverter))]
    public class SettingsIsoContainer : PropertyTable
    {
        /// <summary>
        /// Walks PropertyValues and collects each key in enumeration order. An empty table returns
        /// an empty array, and a key that is not a string makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public string[] GetKeys()
        {
            IDictionaryEnumerator i = this.PropertyValues.GetEnumerator();
            List<string> keys = new List<string>();
            while (i.MoveNext())
            {
                string key = (string)i.Key;
                keys.Add(key);
            }
            return keys.ToArray();
        }
    }

    class SettingsIsoContainerConverter : PropertyContainerConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context,
        Type sourceType)
        {
            if (sourceType.Equals(typeof(String)))
                return true;

            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context,
            Type destinationType)
        {
            if (destinationType.Equals(typeof(String)))
                return true;

            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context,
           CultureInfo culture, object value)
        {
            if (value is string)
            {
                SettingsIsoContainer setting = new SettingsIsoContainer();
                XmlDocument doc = new XmlDocument();
                doc.LoadXml((string)value);

                // Reading the entries is left entirely to the inherited ConvertNonLeafsFrom. This
                // method only creates an empty container and parses the text, and LoadXml throws
                // on malformed XML.
                ConvertNonLeafsFrom(setting, doc);

                return setting;
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context,
           CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType.Equals(typeof(String)))
            {
                SettingsIsoContainer setting = (SettingsIsoContainer)value;
                XmlDocument doc = new XmlDocument();
                // The root element must exist before ConvertNonLeafsTo runs, because it is passed
                // to that call together with the document.
                XmlElement root = (XmlElement)doc.AppendChild(doc.CreateElement("Attributes"));
                root.SetAttribute("TypeConverter", this.GetType().FullName);
                root.SetAttribute("Assembly", this.GetType().AssemblyQualifiedName);

                //save
                ConvertNonLeafsTo(setting, doc, root);
                return doc.OuterXml;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
