/*
 * Turns a SettingsGridTriSlice into an XML string and back, in the same shape as the single-slice
 * converter. The string has an Attributes root carrying the converter's type names and one child
 * element per key, with Color handled by BasicClassXmlConverter. ConvertFrom looks each key up by
 * element name, parses it, and uses a default when the element is missing or, for most keys,
 * empty. ConvertTo writes the elements in a different order from the read order; this does no harm
 * because reads go by name. Presentation passes through as plain text both ways instead of being
 * parsed as ThreeSliceOption.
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
    /// Both methods cover the same fourteen keys, so a key added to one has to be added to the
    /// other to survive a round trip.
    /// </summary>
    public class SettingsGridTriSliceConverter : PropertyContainerConverter
    {
        /// <summary>
        /// Only string is claimed here and in CanConvertTo; other types are left to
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
        /// Returns a new SettingsGridTriSlice filled from the XML text, even when a value fails to
        /// parse part way; input that is not a string goes to the base converter.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                SettingsGridTriSlice settings = new SettingsGridTriSlice();
                XmlDocument doc = new XmlDocument();
                // Without a resolver, loading does not fetch external DTDs or entities.
                doc.XmlResolver = null;
                doc.LoadXml((string)value);
                XmlElement root = doc.DocumentElement;
                // Any parsing exception inside is swallowed, so keys after the failing one are not
                // assigned here. A malformed document still throws from LoadXml above.
                try
                {
                    // This only tests that the element exists, and Enum.Parse needs the exact,
                    // case-sensitive enum name that ToString wrote.
                    XmlElement elm = (XmlElement)root.SelectSingleNode(StringKey.ColorOption);
                    if (elm != null)
                        settings[StringKey.ColorOption] = (ColorOption)Enum.Parse(typeof(ColorOption), elm.InnerXml);
                    else
                        settings[StringKey.ColorOption] = ColorOption.soAutoColor;
                        

                    // Color is read by the helper from the whole document, matching the
                    // document-level write in ConvertTo.
                    settings[StringKey.Color] = BasicClassXmlConverter.ConvertFrom<Color>(StringKey.Color, doc);

                    elm = (XmlElement)root.SelectSingleNode(StringKey.Transparency);
                    // The number is parsed with the current culture, the same culture ToString
                    // used when writing; the culture argument is ignored.
                    if (elm != null)
                        settings[StringKey.Transparency] = Convert.ToDouble(elm.InnerXml);
                    else
                        settings[StringKey.Transparency] = 0;


                    elm = (XmlElement)root.SelectSingleNode(StringKey.ShowAllOption);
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

                    // Layer, Row and Column parse as Int32 and fall back to 0, not the 1 that
                    // InitiateTable uses.
                    elm = (XmlElement)root.SelectSingleNode(StringKey.Layer);
                    if ((elm != null) && elm.InnerXml.Length > 0)
                        settings[StringKey.Layer] = Convert.ToInt32(elm.InnerXml);
                    else
                        settings[StringKey.Layer] = 0;

                    elm = (XmlElement)root.SelectSingleNode(StringKey.Row);
                    if ((elm != null) && elm.InnerXml.Length > 0)
                        settings[StringKey.Row] = Convert.ToInt32(elm.InnerXml);
                    else
                        settings[StringKey.Row] = 0;
                    elm = (XmlElement)root.SelectSingleNode(StringKey.Column);
                    if ((elm != null) && elm.InnerXml.Length > 0)
                        settings[StringKey.Column] = Convert.ToInt32(elm.InnerXml);
                    else
                        settings[StringKey.Column] = 0;


                    // A missing UseVirtualGrid element turns the virtual grid on, unlike the other
                    // flags, which fall back to false.
                    elm = (XmlElement)root.SelectSingleNode(StringKey.UseVirtualGrid);
                    if ((elm != null) && elm.InnerXml.Length > 0)
                        settings[StringKey.UseVirtualGrid] = Convert.ToBoolean(elm.InnerXml);
                    else
                        settings[StringKey.UseVirtualGrid] = true;

                    elm = (XmlElement)root.SelectSingleNode(StringKey.Wireframe);
                    if ((elm != null) && elm.InnerXml.Length > 0)
                        settings[StringKey.Wireframe] = Convert.ToBoolean(elm.InnerXml);
                    else
                        settings[StringKey.Wireframe] = false;

                    // ShowLegend and ShowIsolines fall back to false here, although InitiateTable
                    // starts both as true.
                    elm = (XmlElement)root.SelectSingleNode(StringKey.ShowLegend);
                    if ((elm != null) && elm.InnerXml.Length > 0)
                        settings[StringKey.ShowLegend] = Convert.ToBoolean(elm.InnerXml);
                    else
                        settings[StringKey.ShowLegend] = false;


                    elm = (XmlElement)root.SelectSingleNode(StringKey.ShowIsolines);
                    if ((elm != null) && elm.InnerXml.Length > 0)
                        settings[StringKey.ShowIsolines] = Convert.ToBoolean(elm.InnerXml);
                    else
                        settings[StringKey.ShowIsolines] = false;

                    // The element text is stored as it is, for example "Mosaic", without checking
                    // it against the ThreeSliceOption names.
                    elm = (XmlElement)root.SelectSingleNode(StringKey.Presentation);
                    if ((elm != null) && elm.InnerXml.Length > 0)
                        settings[StringKey.Presentation] = elm.InnerXml;
                    else
                        settings[StringKey.Presentation] = false;


                }

                catch (Exception)
                {
                }

                // The result is returned even after a swallowed exception, so a partly read string
                // looks the same to the caller as a complete one.
                return settings;
            }

            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// The value is cast straight to SettingsGridTriSlice, so any other object type throws
        /// InvalidCastException.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType.Equals(typeof(string)))
            {
                SettingsGridTriSlice settings = (SettingsGridTriSlice)value;
                XmlDocument doc = new XmlDocument();
                // ConvertFrom ignores both attributes and reads only the child elements.
                XmlElement root = (XmlElement)doc.AppendChild(doc.CreateElement("Attributes"));
                root.SetAttribute("TypeConverter", this.GetType().FullName);
                root.SetAttribute("Assembly", this.GetType().AssemblyQualifiedName);

                XmlElement elm;
                elm = (XmlElement)root.AppendChild(doc.CreateElement(StringKey.ColorOption));
                // ColorOption and Transparency are written without a null test, so both must hold
                // a value.
                elm.InnerXml = settings[StringKey.ColorOption].ToString();

                BasicClassXmlConverter.ConvertTo<Color>(StringKey.Color, (Color)settings[StringKey.Color], doc);
            

                elm = (XmlElement)root.AppendChild(doc.CreateElement(StringKey.Transparency));
                elm.InnerXml = settings[StringKey.Transparency].ToString();


                // For the remaining keys, a null value leaves an empty element, and ConvertFrom
                // reads every one of those as missing; a null Layer, for example, returns as 0.
                elm = (XmlElement)root.AppendChild(doc.CreateElement(StringKey.ShowAllOption));
                object o = settings[StringKey.ShowAllOption];
                if (o != null)
                    elm.InnerXml = o.ToString();

                elm = (XmlElement)root.AppendChild(doc.CreateElement(StringKey.ShowInCutaway));
                o = settings[StringKey.ShowInCutaway];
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

                elm = (XmlElement)root.AppendChild(doc.CreateElement(StringKey.Layer));
                o = settings[StringKey.Layer];
                if (o != null)
                    elm.InnerXml = o.ToString();

                elm = (XmlElement)root.AppendChild(doc.CreateElement(StringKey.Row));
                o = settings[StringKey.Row];
                if (o != null)
                    elm.InnerXml = o.ToString();

                elm = (XmlElement)root.AppendChild(doc.CreateElement(StringKey.Column));
                o = settings[StringKey.Column];
                if (o != null)
                    elm.InnerXml = o.ToString();

                elm = (XmlElement)root.AppendChild(doc.CreateElement(StringKey.UseVirtualGrid));
                o = settings[StringKey.UseVirtualGrid];
                if (o != null)
                    elm.InnerXml = o.ToString();


                // Presentation is stored as text, so ToString writes its name unchanged.
                elm = (XmlElement)root.AppendChild(doc.CreateElement(StringKey.Presentation));
                o = settings[StringKey.Presentation];
                if (o != null)
                    elm.InnerXml = o.ToString();

               
                // This element is written after Presentation although it is read much earlier;
                // ConvertFrom looks keys up by name, so order does not matter.
                elm = (XmlElement)root.AppendChild(doc.CreateElement(StringKey.ShowActiveZone));
                o = settings[StringKey.ShowActiveZone];
                if (o != null)
                    elm.InnerXml = o.ToString();


                elm = (XmlElement)root.AppendChild(doc.CreateElement(StringKey.ShowIsolines));
                o = settings[StringKey.ShowIsolines];
                if (o != null)
                    elm.InnerXml = o.ToString();

                // The string has no XML declaration and is in the form ConvertFrom loads.
                return doc.OuterXml;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
