/*
 * Defines the legend settings table and the converter that turns it into XML text and back. The
 * table declares eight legend properties: header and body font color and size, X and Y position,
 * decimal places and number of classes. InitiateTable fills these with defaults. The converter
 * writes the non-null values into an Attributes document through BasicClassXmlConverter. It reads
 * colors back through the same helper and reads integers by element name under the root,
 * substituting a fallback for any missing integer element.
 */
using System;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Utility;
using System.Drawing;
using System.ComponentModel;
using System.Xml;

namespace GALMETRA.V3D.Settings
{
    /// <summary>
    /// The TypeConverter attribute makes TypeDescriptor-based code pick
    /// SettingsGridColorLegendConverter for this type.
    /// </summary>
    [SettingsPage("/Legend")]
    [TypeConverter(typeof(SettingsGridColorLegendConverter))]
    public class SettingsGridColorLegend : PropertyTable
    {
        #region ------------------Constructor------------

        /// <summary>
        /// Only declares each property with its type, the Legend category and a description; it
        /// assigns no values itself.
        /// </summary>
        public SettingsGridColorLegend()
            : base()
        {
            Properties.Add(new PropertySpec(StringKey.Color, typeof(Color), "Legend", "Legend Header font color"));
            Properties.Add(new PropertySpec(StringKey.Size, typeof(int), "Legend", "Legend Header font size"));
            Properties.Add(new PropertySpec(StringKey.FontColor, typeof(Color), "Legend", "Legend font color"));
            Properties.Add(new PropertySpec(StringKey.FontSize, typeof(int), "Legend", "Legend font size"));
            // By their descriptions, X and Y are percentages of the window width and height, so
            // the default 5 means 5 percent.
            Properties.Add(new PropertySpec(StringKey.X, typeof(int), "Legend", "Legend X Position (% of window width"));
            Properties.Add(new PropertySpec(StringKey.Y, typeof(int), "Legend", "Legend Y Position (% of window height"));
            Properties.Add(new PropertySpec(StringKey.NumOfDecimal, typeof(int), "Legend", "Number of decimal places"));
            Properties.Add(new PropertySpec(StringKey.NumOfClass, typeof(int), "Legend", "Number of classes"));
        }
        /// <summary>
        /// These defaults differ from the fallbacks in
        /// SettingsGridColorLegendConverter.ConvertFrom. Size is 12 here versus 16 there, FontSize
        /// is 10 versus 14 and NumOfDecimal is 2 versus 3, while X, Y and NumOfClass match.
        /// </summary>
        public override void InitiateTable()
        {
            this[StringKey.Color] = Color.White;
            this[StringKey.Size] = 12;
            this[StringKey.FontColor] = Color.White;
            this[StringKey.FontSize] = 10;
            this[StringKey.X] = 5;
            this[StringKey.Y] = 5;
            this[StringKey.NumOfClass] = 8;
            this[StringKey.NumOfDecimal] = 2;
        }

        #endregion
    }
    /// <summary>
    /// Derives straight from TypeConverter and handles only string; all other types get the base
    /// TypeConverter behaviour.
    /// </summary>
    public class SettingsGridColorLegendConverter : TypeConverter
    {
        #region ---------------Component model implementation ----------
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType.Equals(typeof(string)))
            {
                return true;
            }
            else
            {
                return base.CanConvertFrom(context, sourceType);
            }
        }
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType.Equals(typeof(string)))
            {
                return true;
            }
            else
            {
                return base.CanConvertTo(context, destinationType);
            }
        }
        /// <summary>
        /// LoadXml sits outside the try, so invalid XML propagates to the caller. Inside the try,
        /// colors come from BasicClassXmlConverter, and each integer comes from the element of the
        /// same name via Convert.ToInt32 on its inner text.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                SettingsGridColorLegend settings = new SettingsGridColorLegend();
                XmlDocument doc = new XmlDocument();
                doc.LoadXml((string)value);
                XmlElement root = doc.DocumentElement;
                try
                {
                    settings[StringKey.FontColor] = BasicClassXmlConverter.ConvertFrom<Color>(StringKey.FontColor, doc);
                    settings[StringKey.Color] = BasicClassXmlConverter.ConvertFrom<Color>(StringKey.Color, doc);

                    // A missing element gives the fallback, but an empty one reaches
                    // Convert.ToInt32, which throws for empty text and sends control to the catch.
                    // Example: no Size element gives 16, and <Size>18</Size> gives 18.
                    XmlElement positionInXml = (XmlElement)root.SelectSingleNode(StringKey.Size);
                    if (positionInXml != null)
                        settings[StringKey.Size] = Convert.ToInt32(positionInXml.InnerXml);
                    else
                        settings[StringKey.Size] = 16;

                    positionInXml = (XmlElement)root.SelectSingleNode(StringKey.FontSize);
                    if (positionInXml != null)
                        settings[StringKey.FontSize] = Convert.ToInt32(positionInXml.InnerXml);
                    else
                        settings[StringKey.FontSize] = 14;

                    positionInXml = (XmlElement)root.SelectSingleNode(StringKey.X);
                    if (positionInXml != null)
                        settings[StringKey.X] = Convert.ToInt32(positionInXml.InnerXml);
                    else
                        settings[StringKey.X] = 5;

                    positionInXml = (XmlElement)root.SelectSingleNode(StringKey.Y);
                    if (positionInXml != null)
                        settings[StringKey.Y] = Convert.ToInt32(positionInXml.InnerXml);
                    else
                        settings[StringKey.Y] = 5;

                    // NumOfClass falls back to 8, the same value InitiateTable uses, while
                    // NumOfDecimal below falls back to 3.
                    positionInXml = (XmlElement)root.SelectSingleNode(StringKey.NumOfClass);
                    if (positionInXml != null)
                        settings[StringKey.NumOfClass] = Convert.ToInt32(positionInXml.InnerXml);
                    else
                        settings[StringKey.NumOfClass] = 8;

                    positionInXml = (XmlElement)root.SelectSingleNode(StringKey.NumOfDecimal);
                    if (positionInXml != null)
                        settings[StringKey.NumOfDecimal] = Convert.ToInt32(positionInXml.InnerXml);
                    else
                        settings[StringKey.NumOfDecimal] = 3;
                }
                catch (Exception)
                {
                    // The catch resets six keys to fixed values, with Y at 20 rather than the 5
                    // used elsewhere. NumOfClass and NumOfDecimal are not reset and keep whatever
                    // they held when the exception was thrown.
                    settings[StringKey.Color] = System.Drawing.Color.White;
                    settings[StringKey.Size] = 16;
                    settings[StringKey.FontColor] = System.Drawing.Color.White;
                    settings[StringKey.FontSize] = 14;
                    settings[StringKey.X] = 5;
                    settings[StringKey.Y] = 20;
                }
                return settings;
            }
            else
                return base.ConvertFrom(context, culture, value);
        }
        /// <summary>
        /// Writes only keys whose value is non-null. Each value is unboxed with a direct cast, so a
        /// value of another type in an int slot, such as a long, throws InvalidCastException.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType.Equals(typeof(string)))
            {
                SettingsGridColorLegend settings = (SettingsGridColorLegend)value;
                XmlDocument doc = new XmlDocument();
                //<Attributes>
                XmlElement att = (XmlElement)doc.AppendChild(doc.CreateElement("Attributes"));
                // The converter's type names are recorded as attributes but are not consulted by
                // ConvertFrom.
                att.SetAttribute("TypeConverter", this.GetType().FullName);
                att.SetAttribute("Assembly", this.GetType().AssemblyQualifiedName);

                if (settings[StringKey.Color] != null)
                    BasicClassXmlConverter.ConvertTo<Color>(StringKey.Color, (Color)settings[StringKey.Color], doc);
                // An int key skipped here gets no element, so ConvertFrom later supplies its
                // fallback; for example, a null Size comes back as 16.
                if (settings[StringKey.Size] != null)
                    BasicClassXmlConverter.ConvertTo<int>(StringKey.Size, (int)settings[StringKey.Size], doc);
                if (settings[StringKey.FontColor] != null)
                    BasicClassXmlConverter.ConvertTo<Color>(StringKey.FontColor, (Color)settings[StringKey.FontColor], doc);
                if (settings[StringKey.FontSize] != null)
                    BasicClassXmlConverter.ConvertTo<int>(StringKey.FontSize, (int)settings[StringKey.FontSize], doc);
                if (settings[StringKey.X] != null)
                    BasicClassXmlConverter.ConvertTo<int>(StringKey.X, (int)settings[StringKey.X], doc);
                if (settings[StringKey.Y] != null)
                    BasicClassXmlConverter.ConvertTo<int>(StringKey.Y, (int)settings[StringKey.Y], doc);

                if (settings[StringKey.NumOfClass] != null)
                    BasicClassXmlConverter.ConvertTo<int>(StringKey.NumOfClass, (int)settings[StringKey.NumOfClass], doc);
                if (settings[StringKey.NumOfDecimal] != null)
                    BasicClassXmlConverter.ConvertTo<int>(StringKey.NumOfDecimal, (int)settings[StringKey.NumOfDecimal], doc);

                return doc.OuterXml;
            }
            else
                return base.ConvertTo(context, culture, value, destinationType);
        }
        #endregion

    }
}
