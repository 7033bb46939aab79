/*
 * Defines the point-size-by-attribute settings table and its string converter. SettingsPointSize
 * registers four typed properties and fills their starting values in InitiateTable.
 * SettingsPointSizeConverter writes those four values as child elements of an Attributes root and
 * reads them back by element name. Reading substitutes a fallback for each key whose element is
 * absent, so XML lacking any of the four elements still loads.
 */
using System;
using System.ComponentModel;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
using GALMETRA.V3D.Backbone.Utility;
using System.Xml;
using GALMETRA.V3D.Backbone.Services.SettingsServices;

namespace GALMETRA.V3D.Settings
{
    [System.ComponentModel.TypeConverter(typeof(GALMETRA.V3D.Settings.SettingsPointSizeConverter))]
    [SettingsPageAttribute("/Vertices/SizeByAttribute")]
    public class SettingsPointSize : PropertyTable
    {
        /// <summary>
        /// Each PropertySpec pairs a StringKey with the value type stored under it; the converter
        /// unboxes values back to these types (bool or int), so a value of another type under a key
        /// makes ConvertTo throw.
        /// </summary>
        public SettingsPointSize()
        {
            this.Properties.Add(new PropertySpec(StringKey.PointSizeByAttribute, typeof(System.Boolean), "Style", "Point size by attribute value"));
            this.Properties.Add(new PropertySpec(StringKey.MinPointSize, typeof(System.Int32), "Style", "Minimum point size by attribute value"));
            this.Properties.Add(new PropertySpec(StringKey.MaxPointSize, typeof(System.Int32), "Style", "Maximum point size by attribute value"));            
            this.Properties.Add(new PropertySpec(StringKey.PointSizeByAbsoluteAttributeValue, typeof(System.Boolean), "Style", "Point size by absolute attribute value"));
        }

        #region PropertyTable Members        
        public override void InitiateTable()
        {
            // Defaults: attribute-driven sizing off, size range 2 to 6, absolute-value sizing off.
            this[StringKey.PointSizeByAttribute] = false;
            this[StringKey.MinPointSize] = 2;
            this[StringKey.MaxPointSize] = 6;
            this[StringKey.PointSizeByAbsoluteAttributeValue] = false;
        }
        #endregion
    }

    public class SettingsPointSizeConverter : PropertyContainerConverter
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
                SettingsPointSize settings = new SettingsPointSize();
                XmlDocument doc = new XmlDocument();
                // Malformed XML throws XmlException here; the root element's own name is not
                // checked.
                doc.LoadXml((string)value);
                XmlElement attr = doc.DocumentElement;

                // SelectSingleNode treats the key as an XPath step, so only a direct child of the
                // root with exactly that name matches.
                XmlElement pointSizeByAttribute = (XmlElement)attr.SelectSingleNode(StringKey.PointSizeByAttribute);
                // Convert.ToBoolean accepts True or False in any letter case, as written by
                // ConvertTo, and throws FormatException on other text, including an empty element.
                if (pointSizeByAttribute != null)
                    settings[StringKey.PointSizeByAttribute] = Convert.ToBoolean(pointSizeByAttribute.InnerXml);
                else
                    settings[StringKey.PointSizeByAttribute] = false;

                XmlElement minPointSize = (XmlElement)attr.SelectSingleNode(StringKey.MinPointSize);
                // Convert.ToInt32 parses with the current culture and throws FormatException on
                // non-numeric text or OverflowException beyond Int32 range; a missing element
                // gives 2.
                if (minPointSize != null)
                    settings[StringKey.MinPointSize] = Convert.ToInt32(minPointSize.InnerXml);
                else
                    settings[StringKey.MinPointSize] = 2;

                XmlElement maxPointSize = (XmlElement)attr.SelectSingleNode(StringKey.MaxPointSize);
                // A missing element gives a maximum of 8, so a document holding only a minimum of
                // 2 loads as the range 2 to 8.
                if (maxPointSize != null)
                    settings[StringKey.MaxPointSize] = Convert.ToInt32(maxPointSize.InnerXml);
                else
                    settings[StringKey.MaxPointSize] = 8;

                XmlElement pointSizeByAbsoluteAttribute = (XmlElement)attr.SelectSingleNode(StringKey.PointSizeByAbsoluteAttributeValue);
                if (pointSizeByAbsoluteAttribute != null)
                    settings[StringKey.PointSizeByAbsoluteAttributeValue] = Convert.ToBoolean(pointSizeByAbsoluteAttribute.InnerXml);
                else
                    settings[StringKey.PointSizeByAbsoluteAttributeValue] = false;

                return settings;
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // Equals is called on destinationType, so a null destination type throws before the
            // base converter is reached.
            if (destinationType.Equals(typeof(string)))
            {
                // The unboxing casts below need all four keys set to their registered types; a
                // null entry throws NullReferenceException when unboxed to bool or int.
                SettingsPointSize settings = (SettingsPointSize)value;

                XmlDocument doc = new XmlDocument();
                XmlElement attr = (XmlElement)doc.AppendChild(doc.CreateElement("Attributes"));

                attr.SetAttribute("TypeConverter", GetType().FullName);
                attr.SetAttribute("Assembly", GetType().AssemblyQualifiedName);

                XmlElement pointSizeByAttribute = (XmlElement)attr.AppendChild(doc.CreateElement(StringKey.PointSizeByAttribute));
                // bool.ToString writes True or False, which ConvertFrom reads back.
                pointSizeByAttribute.InnerXml = ((bool)settings[StringKey.PointSizeByAttribute]).ToString();

                XmlElement minPointSize = (XmlElement)attr.AppendChild(doc.CreateElement(StringKey.MinPointSize));
                // Integers are written with current-culture formatting; element order does not
                // matter to ConvertFrom, which looks each key up by name.
                minPointSize.InnerXml = ((int)settings[StringKey.MinPointSize]).ToString();

                XmlElement maxPointSize = (XmlElement)attr.AppendChild(doc.CreateElement(StringKey.MaxPointSize));
                maxPointSize.InnerXml = ((int)settings[StringKey.MaxPointSize]).ToString();

                XmlElement pointSizeByAbsoluteAttribute = (XmlElement)attr.AppendChild(doc.CreateElement(StringKey.PointSizeByAbsoluteAttributeValue));
                pointSizeByAbsoluteAttribute.InnerXml = ((bool)settings[StringKey.PointSizeByAbsoluteAttributeValue]).ToString();

                return doc.OuterXml;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
