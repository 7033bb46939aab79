/*
 * Turns a colormap style table into XML text and back, so the style can be kept as a string. The
 * table registers nine keys of fixed types. The converter, bound to the table by the TypeConverter
 * attribute, writes one child element per key under an Attributes root and reads each one back
 * with its own fallback. ConvertTo and ConvertFrom must agree on the element names, which both
 * take from StringKey. A value written as null comes back as its fallback value, so a round trip
 * is not always exact.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Drawing.Design;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Services;
using GALMETRA.V3D.Backbone.Services.SettingsServices;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
using System.Drawing;
using GALMETRA.V3D.Backbone.Utility;

namespace GALMETRA.V3D.Settings
{
    /// <summary>
    /// Each key registered here is written and read by SettingsUsgBCColormapStyleConverter, so a
    /// new key must be added to both ConvertTo and ConvertFrom there, or it is not carried in the
    /// text.
    /// </summary>
    [SettingsPage(@"/BCColormap/General"), TypeConverter(typeof(SettingsUsgBCColormapStyleConverter)) ]
    public class SettingsUsgBCColormapStyle: PropertyTable
    {
        #region constructor
        public SettingsUsgBCColormapStyle()
        {
            // The declared type of each key fixes what the converter stores: ColorOption is an
            // enum parsed by member name, Transparency is a double, Color is a
            // System.Drawing.Color, and the remaining keys are booleans.
            Properties.Add(new PropertySpec(StringKey.ShowAllOption, typeof(bool), "Style", "Show slice" ));
            Properties.Add(new PropertySpec(StringKey.ColorOption, typeof(ColorOption), "Style", "Color option"));
            Properties.Add(new PropertySpec(StringKey.Transparency, typeof(double), "Style", "Transparency"));
            Properties.Add(new PropertySpec(StringKey.Color, typeof(Color), "Style", "Custom color"));
            Properties.Add(new PropertySpec(StringKey.ShowActiveZone, typeof(bool), "Style", "Show active zone only"));
            Properties.Add(new PropertySpec(StringKey.ShowInCutaway, typeof(bool), "Style", "Show in Cutaway region"));
            Properties.Add(new PropertySpec(StringKey.Wireframe, typeof(bool), "Style", "Use wireframe style"));
            Properties.Add(new PropertySpec(StringKey.ShowLegend, typeof(bool), "Style", "Show Legend"));
            Properties.Add(new PropertySpec(StringKey.ColorByCellValue, typeof(bool), "Style", "Solid color by Cell Value"));

        }
        #endregion
        /// <summary>
        /// Assigns no values, so this class gives a new style no defaults; ConvertFrom assigns each
        /// key itself instead.
        /// </summary>
        public override void InitiateTable()
        {
            
        }
   }
    
    #region type converter
    /// <summary>
    /// type converter for the colormap style
    /// </summary>
    public class SettingsUsgBCColormapStyleConverter : PropertyContainerConverter
    {
        #region overrides
        /// <summary>
        /// Only string is handled here; every other source type is decided by
        /// PropertyContainerConverter.
        /// </summary>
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
        /// Builds a new style from XML text. A malformed string makes LoadXml throw before the try
        /// block, so that exception reaches the caller, while errors inside the block are
        /// swallowed.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string) 
            {
                SettingsUsgBCColormapStyle style = new SettingsUsgBCColormapStyle();

                XmlDocument x = new XmlDocument();
                x.LoadXml((string)value);

                XmlElement xmlRootElement = x.DocumentElement;

                try
                {

                    // ColorOption is parsed by enum member name. A missing element, or text that
                    // names no member, falls back to CustomColor; this includes the empty text
                    // ConvertTo writes for a null value.
                    XmlElement e = (XmlElement)xmlRootElement.SelectSingleNode(StringKey.ColorOption);
                    if (e != null)
                    {
                        try { style[StringKey.ColorOption] = (ColorOption)Enum.Parse(typeof(ColorOption), e.InnerXml); }
                        catch (Exception) { style[StringKey.ColorOption] = ColorOption.CustomColor; }
                    }
                    else
                        style[StringKey.ColorOption] = ColorOption.CustomColor;

                    // Color is read through BasicClassXmlConverter from the whole document,
                    // mirroring the ConvertTo call that writes it.
                    style[StringKey.Color] = BasicClassXmlConverter.ConvertFrom<Color>(StringKey.Color, x);

                    e = (XmlElement)xmlRootElement.SelectSingleNode(StringKey.Transparency);
                    if (e != null)
                    {
                        try { style[StringKey.Transparency] = Convert.ToDouble(e.InnerXml); }
                        catch (Exception) { style[StringKey.Transparency] = 0; }
                    }
                    else
                        style[StringKey.Transparency] = 0;

                    // For each boolean, a missing or empty element yields false; for example, a
                    // null written by ConvertTo becomes an empty element and reads back as false.
                    // Text such as "yes" makes Convert.ToBoolean throw, and the outer catch skips
                    // every later assignment, so this key and all keys after it in this order keep
                    // whatever the new style already held.
                    e = (XmlElement)xmlRootElement.SelectSingleNode(StringKey.ShowAllOption);
                    if (e != null && e.InnerXml.Length > 0)
                        style[StringKey.ShowAllOption] = Convert.ToBoolean(e.InnerXml);
                    else
                        style[StringKey.ShowAllOption] = false;

                    e = (XmlElement)xmlRootElement.SelectSingleNode(StringKey.ShowActiveZone);
                    if (e != null && e.InnerXml.Length > 0)
                        style[StringKey.ShowActiveZone] = Convert.ToBoolean(e.InnerXml);
                    else
                        style[StringKey.ShowActiveZone] = false;

                    e = (XmlElement)xmlRootElement.SelectSingleNode(StringKey.ShowInCutaway);
                    if (e != null && e.InnerXml.Length > 0)
                        style[StringKey.ShowInCutaway] = Convert.ToBoolean(e.InnerXml);
                    else
                        style[StringKey.ShowInCutaway] = false;

                    e = (XmlElement)xmlRootElement.SelectSingleNode(StringKey.Wireframe);
                    if (e != null && e.InnerXml.Length > 0)
                        style[StringKey.Wireframe] = Convert.ToBoolean(e.InnerXml);
                    else
                        style[StringKey.Wireframe] = false;

                    e = (XmlElement)xmlRootElement.SelectSingleNode(StringKey.ShowLegend);
                    if (e != null && e.InnerXml.Length > 0)
                        style[StringKey.ShowLegend] = Convert.ToBoolean(e.InnerXml);
                    else
                        style[StringKey.ShowLegend] = false;

                    e = (XmlElement)xmlRootElement.SelectSingleNode(StringKey.ColorByCellValue);
                    if (e != null && e.InnerXml.Length > 0)
                        style[StringKey.ColorByCellValue] = Convert.ToBoolean(e.InnerXml);
                    else
                        style[StringKey.ColorByCellValue] = false;
                }
                catch (Exception)
                {
                }

                // Returned even after a swallowed error, so whenever the XML itself parses the
                // caller gets a style, possibly only partly filled.
                return style;
            }

            return base.ConvertFrom(context, culture, value);
        }

       
        /// <summary>
        /// Writes the style as XML text; a value that is not a SettingsUsgBCColormapStyle makes the
        /// cast throw InvalidCastException.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType.Equals(typeof(string)))
            {
                SettingsUsgBCColormapStyle style = (SettingsUsgBCColormapStyle)value;

                XmlDocument x = new XmlDocument();
                XmlElement xmlRootElement = (XmlElement)x.AppendChild(x.CreateElement("Attributes"));
                // The root records this converter's full name and assembly-qualified name
                // alongside the values.
                xmlRootElement.SetAttribute("TypeConverter", GetType().FullName);
                xmlRootElement.SetAttribute("Assembly", GetType().AssemblyQualifiedName);
                
                XmlElement child = (XmlElement)xmlRootElement.AppendChild(x.CreateElement(StringKey.ColorOption));                
                // A null ColorOption leaves this element empty, which ConvertFrom reads back as
                // CustomColor.
                if (style[StringKey.ColorOption] != null)
                    child.InnerXml = style[StringKey.ColorOption].ToString();

                // A null color is passed as Color.Empty, because unboxing null with the (Color)
                // cast would throw.
                BasicClassXmlConverter.ConvertTo<Color>(StringKey.Color, style[StringKey.Color] != null ? (Color)style[StringKey.Color] : Color.Empty, x);                

                child = (XmlElement)xmlRootElement.AppendChild(x.CreateElement(StringKey.Transparency));
                if (style[StringKey.Transparency] != null)
                    child.InnerXml = style[StringKey.Transparency].ToString();

                // Boolean elements are created even when the value is null, which leaves them
                // empty so that ConvertFrom reads false. Their order need not match the reads,
                // because ConvertFrom looks each element up by name.
                child = (XmlElement)xmlRootElement.AppendChild(x.CreateElement(StringKey.ShowAllOption));
                object value1 = style[StringKey.ShowAllOption];
                if (value1 != null)
                    child.InnerXml = value1.ToString();

                child = (XmlElement)xmlRootElement.AppendChild(x.CreateElement(StringKey.ShowActiveZone));
                value1 = style[StringKey.ShowActiveZone];
                if (value1 != null)
                    child.InnerXml = value1.ToString();

                child = (XmlElement)xmlRootElement.AppendChild(x.CreateElement(StringKey.ShowInCutaway));
                value1 = style[StringKey.ShowInCutaway];
                if (value1 != null)
                    child.InnerXml = value1.ToString();

                child = (XmlElement)xmlRootElement.AppendChild(x.CreateElement(StringKey.Wireframe));
                value1 = style[StringKey.Wireframe];
                if (value1 != null)
                    child.InnerXml = value1.ToString();

                child = (XmlElement)xmlRootElement.AppendChild(x.CreateElement(StringKey.ShowLegend));
                value1 = style[StringKey.ShowLegend];
                if (value1 != null)
                    child.InnerXml = value1.ToString();

                child = (XmlElement)xmlRootElement.AppendChild(x.CreateElement(StringKey.ColorByCellValue));
                value1 = style[StringKey.ColorByCellValue];
                if (value1 != null)
                    child.InnerXml = value1.ToString();

                // OuterXml gives the whole document as one string with no XML declaration, which
                // is the form ConvertFrom passes to LoadXml.
                return x.OuterXml;
            }
            

            return base.ConvertTo(context, culture, value, destinationType);
        }       

        #endregion
    }


    #endregion
}
