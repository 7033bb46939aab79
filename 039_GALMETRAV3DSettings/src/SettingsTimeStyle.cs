/*
 * Keeps the display settings for a time label (current time, label visibility, font size, font
 * colour and date-format flag) and converts them to and from XML text. Unlike the other converters
 * here, ConvertFrom has no try block: each key is looked up as a child element of the root and a
 * missing element gets a per-key default, but a present element whose text cannot be converted
 * throws to the caller. ConvertTo always creates the CurrentTime, ShowTimeLabel, FontSize and
 * TimeFormatIsDate elements and writes FontColor only when it is set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Xml;

using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Services;
using GALMETRA.V3D.Backbone.Services.SettingsServices;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
using GALMETRA.V3D.Backbone.Utility;


namespace GALMETRA.V3D.Settings
{
    /// <summary>
    /// Places the table on the /Time/General settings page and links it to
    /// SettingsTimeStyleConverter for string conversion.
    /// </summary>
    [SettingsPage("/Time/General")]
    [TypeConverter(typeof(SettingsTimeStyleConverter))]

    public class SettingsTimeStyle : PropertyTable
    {
        public SettingsTimeStyle()
        {
            this.Properties.Add(new PropertySpec(StringKey.CurrentTime, typeof(double), "Style", "Current time option"));
            this.Properties.Add(new PropertySpec(StringKey.ShowTimeLabel, typeof(bool), "Style", "Show Time Label"));
            this.Properties.Add(new PropertySpec(StringKey.FontSize, typeof(int), "Style", "Font Size"));
            this.Properties.Add(new PropertySpec(StringKey.FontColor, typeof(System.Drawing.Color), "Style", "Font Color"));
            this.Properties.Add(new PropertySpec(StringKey.TimeFormatIsDate, typeof(bool), "Style", "Show Time in Date Format"));
        }

        /// <summary>
        /// These starting values match the converter's read defaults for every key except
        /// CurrentTime, which starts at 0.0 here but falls back to 12 when read.
        /// </summary>
        public override void InitiateTable()
        {
            base[StringKey.CurrentTime] = 0.0;
            base[StringKey.ShowTimeLabel] = false;
            base[StringKey.FontSize] = 32;
            base[StringKey.FontColor] = System.Drawing.Color.White;
            base[StringKey.TimeFormatIsDate] = false;
        }
    }

    public class SettingsTimeStyleConverter : PropertyContainerConverter
    {
        #region expandable object converter

        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context,
            System.Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;
            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context,
            System.Type destinationType)
        {
            if (destinationType == typeof(string))
                return true;
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context,
            System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                SettingsTimeStyle Result = new SettingsTimeStyle();

                XmlDocument doc = new XmlDocument();
                doc.LoadXml((string)value);
                XmlElement root = doc.DocumentElement;

                // CurrentTime is converted only after TryParse succeeds, so an empty or
                // non-numeric element falls back to 12 instead of throwing; both calls use the
                // thread's current culture, not the culture argument.
                XmlElement element = (XmlElement)root.SelectSingleNode(StringKey.CurrentTime);
                double CurrentTime;
                if (element != null && double.TryParse(element.InnerXml, out CurrentTime))
                    Result[StringKey.CurrentTime] = Convert.ToDouble(element.InnerXml);
                else Result[StringKey.CurrentTime] = 12;

                // Convert.ToBoolean accepts True or False in any letter case, which covers the
                // True/False text ConvertTo writes and its lower-case false fallback; any other
                // text throws FormatException.
                element = (XmlElement)root.SelectSingleNode(StringKey.ShowTimeLabel);
                if (element != null)
                    Result[StringKey.ShowTimeLabel] = Convert.ToBoolean(element.InnerXml);
                else Result[StringKey.ShowTimeLabel] = false;

                // A FontSize that is not an integer, such as 12.5, makes Convert.ToInt32 throw
                // FormatException, and nothing here catches it.
                element = (XmlElement)root.SelectSingleNode(StringKey.FontSize);
                if (element != null)
                    Result[StringKey.FontSize] = Convert.ToInt32(element.InnerXml);
                else Result[StringKey.FontSize] = 32;

                // The element check only chooses between the default and BasicClassXmlConverter,
                // which then reads the FontColor key from the whole document.
                element = (XmlElement)root.SelectSingleNode(StringKey.FontColor);
                if (element != null)
                    Result[StringKey.FontColor] = BasicClassXmlConverter.ConvertFrom<System.Drawing.Color>(StringKey.FontColor, doc);
                else Result[StringKey.FontColor] = System.Drawing.Color.White;

                element = (XmlElement)root.SelectSingleNode(StringKey.TimeFormatIsDate);
                if (element != null)
                    Result[StringKey.TimeFormatIsDate] = Convert.ToBoolean(element.InnerXml);
                else Result[StringKey.TimeFormatIsDate] = false;

                return Result;
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context,
            System.Globalization.CultureInfo culture, object value, System.Type destinationType)
        {
            if (destinationType.Equals(typeof(string)))
            {
                // value must be a SettingsTimeStyle, otherwise the cast throws
                // InvalidCastException.
                SettingsTimeStyle Table = ((SettingsTimeStyle)value);

                XmlDocument doc = new XmlDocument();
                XmlElement root = (XmlElement)doc.AppendChild(doc.CreateElement("Attributes"));
                root.SetAttribute("TypeConverter", this.GetType().FullName);
                root.SetAttribute("Assembly", this.GetType().AssemblyQualifiedName);

                // The CurrentTime element is created first and filled only if the stored value's
                // ToString text parses back as a double; under a culture with a point decimal
                // separator, 3.5 is written as 3.5, while a null value leaves an empty element
                // that ConvertFrom reads as 12.
                XmlElement element = (XmlElement)root.AppendChild(doc.CreateElement(StringKey.CurrentTime));
                if (Table[StringKey.CurrentTime] != null)
                {
                    string CurrentTime = Table[StringKey.CurrentTime].ToString();
                    double Result;
                    if (double.TryParse(CurrentTime, out Result))
                    {
                        element.InnerXml = CurrentTime;
                    }
                }

                // bool.ToString gives True or False; a null entry is written as false, so the
                // element is never empty.
                element = (XmlElement)root.AppendChild(doc.CreateElement(StringKey.ShowTimeLabel));
                if (Table[StringKey.ShowTimeLabel] != null)
                    element.InnerXml = ((bool)Table[StringKey.ShowTimeLabel]).ToString();
                else element.InnerXml = "false";

                // A null FontSize is written as 32, the same value ConvertFrom uses for a missing
                // element.
                element = (XmlElement)root.AppendChild(doc.CreateElement(StringKey.FontSize));
                if (Table[StringKey.FontSize] != null)
                    element.InnerXml = ((int)Table[StringKey.FontSize]).ToString();
                else element.InnerXml = "32";

                // FontColor is left out entirely when null, so ConvertFrom later finds no element
                // and uses White.
                if (Table[StringKey.FontColor] != null)
                    BasicClassXmlConverter.ConvertTo<System.Drawing.Color>(StringKey.FontColor,
                        (System.Drawing.Color)Table[StringKey.FontColor], doc);

                element = (XmlElement)root.AppendChild(doc.CreateElement(StringKey.TimeFormatIsDate));
                if (Table[StringKey.TimeFormatIsDate] != null)
                    element.InnerXml = ((bool)Table[StringKey.TimeFormatIsDate]).ToString();
                else element.InnerXml = "false";

                // The whole document, root attributes included, is returned as the stored string.
                return doc.OuterXml;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        #endregion
    }

}
