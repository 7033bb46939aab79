/*
 * Converts a SettingsLabelNumericFormat table to and from an XML string holding two values: the
 * number format and the decimal count, keyed by StringKey.NumberFormat and StringKey.NumOfDecimal.
 * ConvertTo builds a document with an Attributes root tagged with this converter's type names,
 * then has BasicClassXmlConverter write both values. ConvertFrom parses the string into a new
 * table and reads the same two keys back. The Can* overrides claim string in both directions and
 * pass every other type to TypeConverter.
 */
using System;
using System.ComponentModel;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Utility;
using System.Xml;
using System.Drawing.Design;
using System.Reflection;

namespace GALMETRA.V3D.Settings
{
    public class SettingsLabelNumericFormatConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {

            if (sourceType.Equals(typeof(string))) return true;

            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {

            if (destinationType.Equals(typeof(string))) return true;

            return base.CanConvertTo(context, destinationType);

        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {

            if (value is string)
            {

                SettingsLabelNumericFormat o = new SettingsLabelNumericFormat();
                XmlDocument xmld = new XmlDocument();
                // LoadXml runs before the try, so a string that is not well-formed XML throws out
                // of ConvertFrom instead of falling back to defaults.
                xmld.LoadXml((string)value);

                // If either read throws, the catch replaces both values, so a NumberFormat that
                // was read correctly is discarded when only NumOfDecimal fails.
                try
                {
                    o[StringKey.NumberFormat] = BasicClassXmlConverter.ConvertFrom<NumberFormat>(StringKey.NumberFormat, xmld);
                    o[StringKey.NumOfDecimal] = BasicClassXmlConverter.ConvertFrom<int>(StringKey.NumOfDecimal, xmld);

                }
                catch
                {
                    o[StringKey.NumberFormat] = NumberFormat.SINGLE_PRECISION;
                    o[StringKey.NumOfDecimal] = 0;
                }
                return o;


            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {

            if (destinationType.Equals(typeof(string)))
            {
                // The unboxing casts below need the table to hold a NumberFormat and an int under
                // these keys; a null or differently typed entry throws here.
                SettingsLabelNumericFormat o = (SettingsLabelNumericFormat)value;
                XmlDocument xmld = new XmlDocument();
                XmlElement xmle = (XmlElement)xmld.AppendChild(xmld.CreateElement("Attributes"));

                xmle.SetAttribute("TypeConverter", this.GetType().FullName);
                xmle.SetAttribute("Assembly", this.GetType().AssemblyQualifiedName);


                BasicClassXmlConverter.ConvertTo<NumberFormat>(StringKey.NumberFormat, (NumberFormat)o[StringKey.NumberFormat], xmld);
                BasicClassXmlConverter.ConvertTo<int>(StringKey.NumOfDecimal, (int)o[StringKey.NumOfDecimal], xmld);

                return xmld.OuterXml;

            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
