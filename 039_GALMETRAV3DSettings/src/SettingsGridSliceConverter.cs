/*
 * Turns a SettingsGridSlice into an XML string and back, so the slice settings can be kept as
 * text. ConvertTo builds an Attributes root and records the converter's type names on it. It then
 * writes one child element per setting key holding the value's ToString text, and passes Color to
 * BasicClassXmlConverter instead. ConvertFrom loads such a string and looks up each child by the
 * same key. It parses the text back to a typed value and uses a fixed default when the element is
 * absent or, for most keys, empty. The two methods agree only through the shared StringKey names
 * and the matching text formats of ToString and the Convert or Enum.Parse call used on each key.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Drawing;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Utility;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;

namespace GALMETRA.V3D.Settings
{
    /// <summary>
    /// Both directions handle the same seventeen keys, so a key added to one method has to be added
    /// to the other or it is lost on a round trip.
    /// </summary>
    public class SettingsGridSliceConverter : PropertyContainerConverter
    {
        /// <summary>
        /// Only string is claimed here and in CanConvertTo; every other type is answered by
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
        /// Builds a new SettingsGridSlice from the XML text and returns it even when reading a
        /// value fails part way; input that is not a string goes to the base converter.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                SettingsGridSlice settings = new SettingsGridSlice();
                XmlDocument doc = new XmlDocument();
                // With no resolver, LoadXml does not fetch external DTDs or entities named in the
                // text.
                doc.XmlResolver = null;
                // LoadXml is outside the try block, so text that is not well-formed XML throws an
                // XmlException to the caller instead of yielding a settings object.
                doc.LoadXml((string)value);
                XmlElement root = doc.DocumentElement;
                // Any exception from the parsing below is swallowed: keys read before the failing
                // one keep their values, and the failing key and every later one are not assigned
                // here.
                try
                {
                    // The key is used as a relative XPath from the root, so it selects the first
                    // child element of that name, the same name ConvertTo writes. Enum.Parse is
                    // case sensitive here, so the text must match the name ToString produced, such
                    // as soAutoColor. ColorOption only tests for presence, so an empty element
                    // reaches Enum.Parse.
                    XmlElement elm = (XmlElement)root.SelectSingleNode(StringKey.ColorOption);
                    if (elm != null)
                        settings[StringKey.ColorOption] = (ColorOption)Enum.Parse(typeof(ColorOption), elm.InnerXml);
                    else
                        settings[StringKey.ColorOption] = ColorOption.soAutoColor;

                    // The helper is given the whole document and the key rather than root,
                    // mirroring ConvertTo, which also hands it the document.
                    settings[StringKey.Color] = BasicClassXmlConverter.ConvertFrom<Color>(StringKey.Color, doc);

                    elm = (XmlElement)root.SelectSingleNode(StringKey.Transparency);
                    if (elm != null)
                        settings[StringKey.Transparency] = Convert.ToDouble(elm.InnerXml);
                    else
                        settings[StringKey.Transparency] = 0;

                    elm = (XmlElement)root.SelectSingleNode(StringKey.ShowAllOption);
                    // Flags need a non-empty element. Convert.ToBoolean accepts True or False in
                    // any letter case, which covers the bool.ToString output. An empty element, as
                    // ConvertTo leaves for a null value, falls back to false.
                    if ((elm != null) && elm.InnerXml.Length > 0)
                        settings[StringKey.ShowAllOption] = Convert.ToBoolean(elm.InnerXml);
                    else
                        settings[StringKey.ShowAllOption] = false;

                    elm = (XmlElement)root.SelectSingleNode(StringKey.ShowActiveZone);
                    if ((elm != null) && elm.InnerXml.Length > 0)
                        settings[StringKey.ShowActiveZone] = Convert.ToBoolean(elm.InnerXml);
                    else
                        settings[StringKey.ShowActiveZone] = false;

                    elm = (XmlElement)root.SelectSingleNode(StringKey.ShowInCutaway);
                    if ((elm != null) && elm.InnerXml.Length > 0)
                        settings[StringKey.ShowInCutaway] = Convert.ToBoolean(elm.InnerXml);
                    else
                        settings[StringKey.ShowInCutaway] = false;

                    elm = (XmlElement)root.SelectSingleNode(StringKey.SliceOption);
                    // Like ColorOption, this tests only that the element exists, so an empty
                    // element goes to Enum.Parse rather than to the soLayerMap default.
                    if (elm != null)
                        settings[StringKey.SliceOption] = (SliceOption)Enum.Parse(typeof(SliceOption), elm.InnerXml);
                    else
                        settings[StringKey.SliceOption] = SliceOption.soLayerMap;

                    elm = (XmlElement)root.SelectSingleNode(StringKey.SliceNumber);
                    // Integer text such as "12" becomes 12; a missing or empty element gives 0.
                    if ((elm != null) && elm.InnerXml.Length > 0)
                        settings[StringKey.SliceNumber] = Convert.ToInt32(elm.InnerXml);
                    else
                        settings[StringKey.SliceNumber] = 0;

                    elm = (XmlElement)root.SelectSingleNode(StringKey.UseVirtualGrid);
                    // This flag alone falls back to true when missing, so a string without it
                    // turns the virtual grid on.
                    if ((elm != null) && elm.InnerXml.Length > 0)
                        settings[StringKey.UseVirtualGrid] = Convert.ToBoolean(elm.InnerXml);
                    else
                        settings[StringKey.UseVirtualGrid] = true;

                    elm = (XmlElement)root.SelectSingleNode(StringKey.Wireframe);
                    if ((elm != null) && elm.InnerXml.Length > 0)
                        settings[StringKey.Wireframe] = Convert.ToBoolean(elm.InnerXml);
                    else
                        settings[StringKey.Wireframe] = false;

                    elm = (XmlElement)root.SelectSingleNode(StringKey.ShowLegend);
                    if ((elm != null) && elm.InnerXml.Length > 0)
                        settings[StringKey.ShowLegend] = Convert.ToBoolean(elm.InnerXml);
                    else
                        settings[StringKey.ShowLegend] = false;

                    elm = (XmlElement)root.SelectSingleNode(StringKey.ShowCellIdents);
                    if ((elm != null) && elm.InnerXml.Length > 0)
                        settings[StringKey.ShowCellIdents] = Convert.ToBoolean(elm.InnerXml);
                    else
                        settings[StringKey.ShowCellIdents] = false;

                    elm = (XmlElement)root.SelectSingleNode(StringKey.SmoothTopBottom);
                    if ((elm != null) && elm.InnerXml.Length > 0)
                        settings[StringKey.SmoothTopBottom] = Convert.ToBoolean(elm.InnerXml);
                    else
                        settings[StringKey.SmoothTopBottom] = false;


                    // Ax falls back to 1, while Ay, Az and Ad below fall back to 0.
                    elm = (XmlElement)root.SelectSingleNode(StringKey.Ax);
                    if ((elm != null) && elm.InnerXml.Length > 0)
                        settings[StringKey.Ax] = Convert.ToDouble(elm.InnerXml);
                    else
                        settings[StringKey.Ax] = 1;

                    elm = (XmlElement)root.SelectSingleNode(StringKey.Ay);
                    if ((elm != null) && elm.InnerXml.Length > 0)
                        settings[StringKey.Ay] = Convert.ToDouble(elm.InnerXml);
                    else
                        settings[StringKey.Ay] = 0;

                    elm = (XmlElement)root.SelectSingleNode(StringKey.Az);
                    if ((elm != null) && elm.InnerXml.Length > 0)
                        settings[StringKey.Az] = Convert.ToDouble(elm.InnerXml);
                    else
                        settings[StringKey.Az] = 0;

                    elm = (XmlElement)root.SelectSingleNode(StringKey.Ad);
                    if ((elm != null) && elm.InnerXml.Length > 0)
                        settings[StringKey.Ad] = Convert.ToDouble(elm.InnerXml);
                    else
                        settings[StringKey.Ad] = 0;
                }
                catch (Exception)
                {
                }

                // The object is returned whether or not the try block finished, so the caller
                // cannot tell a partly read string from a complete one.
                return settings;
            }

            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// The value is cast straight to SettingsGridSlice, so any other object type throws
        /// InvalidCastException.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType.Equals(typeof(string)))
            {
                SettingsGridSlice settings = (SettingsGridSlice)value;
                XmlDocument doc = new XmlDocument();
                // ConvertFrom reads only the child elements and ignores both of these attributes.
                XmlElement root = (XmlElement)doc.AppendChild(doc.CreateElement("Attributes"));
                root.SetAttribute("TypeConverter", this.GetType().FullName);
                root.SetAttribute("Assembly", this.GetType().AssemblyQualifiedName);

                XmlElement elm;
                elm = (XmlElement)root.AppendChild(doc.CreateElement(StringKey.ColorOption));
                // ColorOption and Transparency must hold a value, because they are written without
                // a null test.
                elm.InnerXml = settings[StringKey.ColorOption].ToString();

                // The helper receives the document rather than root, so where the Color markup
                // lands is decided by BasicClassXmlConverter.
                BasicClassXmlConverter.ConvertTo<Color>(StringKey.Color, (Color)settings[StringKey.Color], doc);

                elm = (XmlElement)root.AppendChild(doc.CreateElement(StringKey.Transparency));
                elm.InnerXml = settings[StringKey.Transparency].ToString();

                elm = (XmlElement)root.AppendChild(doc.CreateElement(StringKey.ShowAllOption));
                // For this key and the ones below, a null value leaves the element empty.
                // ConvertFrom treats an empty element like a missing one for all of them except
                // SliceOption, so a null UseVirtualGrid, for example, reads back as true.
                object o = settings[StringKey.ShowAllOption];
                if (o != null)
                    elm.InnerXml = o.ToString();

                elm = (XmlElement)root.AppendChild(doc.CreateElement(StringKey.ShowActiveZone));
                o = settings[StringKey.ShowActiveZone];
                if (o != null)
                    elm.InnerXml = o.ToString();

                elm = (XmlElement)root.AppendChild(doc.CreateElement(StringKey.ShowInCutaway));
                o = settings[StringKey.ShowInCutaway];
                if (o != null)
                    elm.InnerXml = o.ToString();

                elm = (XmlElement)root.AppendChild(doc.CreateElement(StringKey.SliceOption));
                o = settings[StringKey.SliceOption];
                if (o != null)
                    elm.InnerXml = o.ToString();

                elm = (XmlElement)root.AppendChild(doc.CreateElement(StringKey.SliceNumber));
                o = settings[StringKey.SliceNumber];
                if (o != null)
                    elm.InnerXml = o.ToString();

                elm = (XmlElement)root.AppendChild(doc.CreateElement(StringKey.UseVirtualGrid));
                o = settings[StringKey.UseVirtualGrid];
                if (o != null)
                    elm.InnerXml = o.ToString();

                elm = (XmlElement)root.AppendChild(doc.CreateElement(StringKey.Wireframe));
                o = settings[StringKey.Wireframe];
                if (o != null)
                    elm.InnerXml = o.ToString();

                elm = (XmlElement)root.AppendChild(doc.CreateElement(StringKey.ShowLegend));
                o = settings[StringKey.ShowLegend];
                if (o != null)
                    elm.InnerXml = o.ToString();

                elm = (XmlElement)root.AppendChild(doc.CreateElement(StringKey.ShowCellIdents));
                o = settings[StringKey.ShowCellIdents];
                if (o != null)
                    elm.InnerXml = o.ToString();

                elm = (XmlElement)root.AppendChild(doc.CreateElement(StringKey.SmoothTopBottom));
                o = settings[StringKey.SmoothTopBottom];
                if (o != null)
                    elm.InnerXml = o.ToString();

                elm = (XmlElement)root.AppendChild(doc.CreateElement(StringKey.Ax));
                o = settings[StringKey.Ax];
                if (o != null)
                    elm.InnerXml = o.ToString();

                elm = (XmlElement)root.AppendChild(doc.CreateElement(StringKey.Ay));
                o = settings[StringKey.Ay];
                if (o != null)
                    elm.InnerXml = o.ToString();

                elm = (XmlElement)root.AppendChild(doc.CreateElement(StringKey.Az));
                o = settings[StringKey.Az];
                if (o != null)
                    elm.InnerXml = o.ToString();

                elm = (XmlElement)root.AppendChild(doc.CreateElement(StringKey.Ad));
                o = settings[StringKey.Ad];
                if (o != null)
                    elm.InnerXml = o.ToString();

                // No XML declaration was added, so OuterXml is just the Attributes element with
                // its children, the form ConvertFrom loads.
                return doc.OuterXml;
            }

            // Any destination type other than string is left to PropertyContainerConverter.
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
