/*
 * Turns a well style table into XML text and back. The table registers no keys itself. The
 * converter writes an Attributes root that names the converter, and hands the table and document
 * to the base converter's ConvertNonLeafsTo and ConvertNonLeafsFrom helpers, so what those helpers
 * write is all the text carries.
 */
using System;
using System.Drawing.Design;
using System.Xml;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Services;
using GALMETRA.V3D.Backbone.Services.SettingsServices;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using GALMETRA.V3D.Backbone.Utility;

namespace GALMETRA.V3D.Settings
{
    /// <summary>
    /// The constructor adds no PropertySpec entries, so all content the converter handles passes
    /// through ConvertNonLeafsTo and ConvertNonLeafsFrom.
    /// </summary>
    [SettingsPage(@"/Style/WellSettings"), TypeConverter(typeof(SettingsWellStyleConverter))]
    public class SettingsWellStyle : PropertyTable
    {
        #region constructor
        public SettingsWellStyle()
        {
            
        }
        #endregion
       
    }
    /// <summary>
    /// style converter for the well style converter
    /// </summary>
    public class SettingsWellStyleConverter : PropertyContainerConverter
    {
        #region overrides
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

        /// <summary>
        /// Parses the text and passes the whole document, not the root, to ConvertNonLeafsFrom;
        /// malformed XML makes LoadXml throw to the caller.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {

            if (value is string)
            {
                SettingsWellStyle style = new SettingsWellStyle();

                XmlDocument x = new XmlDocument();
                x.LoadXml((string)value);

                XmlElement xmlRootElement = x.DocumentElement;
                ConvertNonLeafsFrom(style, x);

                return style;
            }
            return base.ConvertFrom(context, culture, value);

            
        }

       
        /// <summary>
        /// The root and its TypeConverter and Assembly attributes are created before
        /// ConvertNonLeafsTo, which receives both the document and this root.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                SettingsWellStyle style = (SettingsWellStyle)value;

                XmlDocument x = new XmlDocument();
                XmlElement xmlRootElement = (XmlElement)x.AppendChild(x.CreateElement("Attributes"));
                xmlRootElement.SetAttribute("TypeConverter", GetType().FullName);
                xmlRootElement.SetAttribute("Assembly", GetType().AssemblyQualifiedName);
                ConvertNonLeafsTo(style, x, xmlRootElement);                

                return x.OuterXml;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }      

        #endregion
    }
}
