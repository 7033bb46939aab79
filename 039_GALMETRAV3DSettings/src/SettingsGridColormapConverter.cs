/*
 * Converts a SettingsGridColormap to and from an XML string for the settings framework. ConvertTo
 * builds an "Attributes" root holding the converter's type names and writes one child element per
 * key as text, while Color is handed to BasicClassXmlConverter. ConvertFrom parses that string and
 * reads each key back from the child of the root with the same name, so element order is free. A
 * missing or empty element falls back to a fixed default. Null values become empty elements on
 * writing, and for most keys reading turns an empty element back into the default.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
using GALMETRA.V3D.Backbone.Utility;

namespace GALMETRA.V3D.Settings
{
    /// <summary>
    /// Type converter for <see cref="SettingsGridColormap"/>
    /// </summary>
    public class SettingsGridColormapConverter : PropertyContainerConverter
    {
        #region Type conversion

        /// <summary>
        /// Only strings are claimed here; any other source type goes to PropertyContainerConverter,
        /// so ConvertFrom's string branch is the only conversion this class itself adds.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string)) return true;
            else return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Strings are claimed here and ConvertTo's string branch handles them; every other
        /// destination type goes to the base converter.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string)) return true;
            else return base.CanConvertTo(context, destinationType);
        }

        #endregion

        #region Type conversion 

        public override object ConvertFrom(ITypeDescriptorContext context,
                                            System.Globalization.CultureInfo culture,
                                            object value)
        {
            if (value is string)
            {
                SettingsGridColormap obj = new SettingsGridColormap();
                XmlDocument doc = new XmlDocument();
                // LoadXml sits outside the try, so a malformed or empty string throws to the
                // caller instead of yielding a default-filled object.
                doc.LoadXml(value as string);
                XmlElement root = doc.DocumentElement;

                // Any exception inside this block ends reading. Keys after the failing one are not
                // assigned here, and the partly filled object is still returned.
                try
                {
                    XmlElement element;

                    element = (XmlElement)root.SelectSingleNode(StringKey.ColorOption);
                    // Only null is checked here. An empty element passes "" to Enum.Parse, which
                    // throws and skips every later key. The parse is case-sensitive and expects
                    // the member names that ConvertTo writes with ToString, such as "Normal".
                    if (element != null)
                        obj[StringKey.ColorOption] = Enum.Parse(typeof(ColorOption), element.InnerXml);
                    else obj[StringKey.ColorOption] = ColorOption.Normal;

                    // Color is read by the same helper, with the same key and the whole document,
                    // that ConvertTo uses to write it, so that helper decides where the color sits
                    // in the XML.
                    obj[StringKey.Color] = BasicClassXmlConverter.ConvertFrom<Color>(StringKey.Color, doc);

                    element = (XmlElement)root.SelectSingleNode(StringKey.Transparency);
                    if (element != null)
                        obj[StringKey.Transparency] = Convert.ToDouble(element.InnerXml);
                    else obj[StringKey.Transparency] = 0;

                    element = (XmlElement)root.SelectSingleNode(StringKey.ShowAllOption);
                    // The Length check matters because ConvertTo writes an empty element for a
                    // null value, and Convert.ToBoolean("") would throw. Text such as "True" or
                    // "False", which is what bool.ToString produces, parses back.
                    if (element != null && element.InnerXml.Length > 0)
                        obj[StringKey.ShowAllOption] = Convert.ToBoolean(element.InnerXml);
                    else obj[StringKey.ShowAllOption] = false;

                    element = (XmlElement)root.SelectSingleNode(StringKey.ShowActiveZone);
                    if (element != null && element.InnerXml.Length > 0)
                        obj[StringKey.ShowActiveZone] = Convert.ToBoolean(element.InnerXml);
                    else obj[StringKey.ShowActiveZone] = false;

                    element = (XmlElement)root.SelectSingleNode(StringKey.ShowInCutaway);
                    if (element != null && element.InnerXml.Length > 0)
                        obj[StringKey.ShowInCutaway] = Convert.ToBoolean(element.InnerXml);
                    else obj[StringKey.ShowInCutaway] = false;

                    element = (XmlElement)root.SelectSingleNode(StringKey.SliceOption);
                    // Like ColorOption, this element is only null-checked, so an empty SliceOption
                    // element stops the reading of SliceNumber and every key after it.
                    if (element != null)
                        obj[StringKey.SliceOption] = Enum.Parse(typeof(SliceOption), element.InnerXml);
                    else obj[StringKey.SliceOption] = SliceOption.All;

                    element = (XmlElement)root.SelectSingleNode(StringKey.SliceNumber);
                    if (element != null && element.InnerXml.Length > 0)
                        obj[StringKey.SliceNumber] = Convert.ToInt32(element.InnerXml);
                    else obj[StringKey.SliceNumber] = 0;

                    element = (XmlElement)root.SelectSingleNode(StringKey.UseVirtualGrid);
                    // UseVirtualGrid is the one flag here whose default is true rather than false.
                    if (element != null && element.InnerXml.Length > 0)
                        obj[StringKey.UseVirtualGrid] = Convert.ToBoolean(element.InnerXml);
                    else obj[StringKey.UseVirtualGrid] = true;

                    element = (XmlElement)root.SelectSingleNode(StringKey.Polylines);
                    if (element != null && element.InnerXml.Length > 0)
                    {
                        // Guid.TryParse sets id to Guid.Empty when the text does not parse, so bad
                        // text stores Guid.Empty without throwing, and the later keys are still
                        // read.
                        Guid id = new Guid();
                        Guid.TryParse(element.InnerXml, out id);
                        obj[StringKey.Polylines] = id;
                    }
                    else obj[StringKey.Polylines] = Guid.Empty;

                    element = (XmlElement)root.SelectSingleNode(StringKey.PolylinesName);
                    if (element != null && element.InnerXml.Length > 0)
                    {
                        // InnerText unescapes the stored markup to match ConvertTo's InnerText
                        // write. For example, the name "A&B" is stored as "A&amp;B" and read back
                        // as "A&B".
                        obj[StringKey.PolylinesName] = element.InnerText;
                    }
                    else obj[StringKey.PolylinesName] = "";


                    element = (XmlElement)root.SelectSingleNode(StringKey.Wireframe);
                    if (element != null && element.InnerXml.Length > 0)
                        obj[StringKey.Wireframe] = Convert.ToBoolean(element.InnerXml);
                    else obj[StringKey.Wireframe] = false;

                    element = (XmlElement)root.SelectSingleNode(StringKey.ShowLegend);
                    if (element != null && element.InnerXml.Length > 0)
                        obj[StringKey.ShowLegend] = Convert.ToBoolean(element.InnerXml);
                    else obj[StringKey.ShowLegend] = false;

                    element = (XmlElement)root.SelectSingleNode(StringKey.ColorByCellValue);
                    if (element != null && element.InnerXml.Length > 0)
                        obj[StringKey.ColorByCellValue] = Convert.ToBoolean(element.InnerXml);
                    else obj[StringKey.ColorByCellValue] = false;

                    element = (XmlElement)root.SelectSingleNode(StringKey.Ax);
                    // A missing or empty Ax defaults to 1, while Ay, Az and Ad default to 0.
                    if (element != null && element.InnerXml.Length > 0)
                        obj[StringKey.Ax] = Convert.ToDouble(element.InnerXml);
                    else obj[StringKey.Ax] = 1;

                    element = (XmlElement)root.SelectSingleNode(StringKey.Ay);
                    if (element != null && element.InnerXml.Length > 0)
                        obj[StringKey.Ay] = Convert.ToDouble(element.InnerXml);
                    else obj[StringKey.Ay] = 0;

                    element = (XmlElement)root.SelectSingleNode(StringKey.Az);
                    if (element != null && element.InnerXml.Length > 0)
                        obj[StringKey.Az] = Convert.ToDouble(element.InnerXml);
                    else obj[StringKey.Az] = 0;

                    element = (XmlElement)root.SelectSingleNode(StringKey.Ad);
                    if (element != null && element.InnerXml.Length > 0)
                        obj[StringKey.Ad] = Convert.ToDouble(element.InnerXml);
                    else obj[StringKey.Ad] = 0;
                }
                catch (Exception) { }

                return obj;
            }
            else return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// The value is cast without a check, so anything that is not a SettingsGridColormap throws
        /// InvalidCastException.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, 
                                            System.Globalization.CultureInfo culture, 
                                            object value, 
                                            Type destinationType)
        {
            if (destinationType.Equals(typeof(string)))
            {
                SettingsGridColormap obj = (SettingsGridColormap)value;
                XmlDocument doc = new XmlDocument();
                // The root element carries this converter's full type name and its
                // assembly-qualified name as attributes. The key elements appended after it become
                // its children, where ConvertFrom looks for them.
                XmlElement attributes = (XmlElement)doc.AppendChild(doc.CreateElement("Attributes"));
                attributes.SetAttribute("TypeConverter", GetType().FullName);
                attributes.SetAttribute("Assembly", GetType().AssemblyQualifiedName);

                XmlElement element = (XmlElement)attributes.
                                        AppendChild(doc.CreateElement(StringKey.ColorOption));
                // ColorOption and Transparency are written with ToString and no null check, so
                // both must be set before conversion. The keys below are guarded.
                element.InnerXml = obj[StringKey.ColorOption].ToString();

                // The helper writes the color into the document, and ConvertFrom reads it back
                // with the matching helper.
                BasicClassXmlConverter.ConvertTo<Color>(StringKey.Color,
                                                        (Color)obj[StringKey.Color],
                                                        doc);

                element = (XmlElement)attributes.AppendChild(doc.CreateElement(StringKey.Transparency));
                element.InnerXml = obj[StringKey.Transparency].ToString();

                element = (XmlElement)attributes.AppendChild(doc.CreateElement(StringKey.ShowAllOption));
                // A null value leaves the element empty, and ConvertFrom maps an empty
                // ShowAllOption to false.
                object rag = obj[StringKey.ShowAllOption];
                if (rag != null) element.InnerXml = rag.ToString();

                element = (XmlElement)attributes.AppendChild(doc.CreateElement(StringKey.ShowActiveZone));
                rag = obj[StringKey.ShowActiveZone];
                if (rag != null) element.InnerXml = rag.ToString();

                element = (XmlElement)attributes.AppendChild(doc.CreateElement(StringKey.ShowInCutaway));
                rag = obj[StringKey.ShowInCutaway];
                if (rag != null) element.InnerXml = rag.ToString();

                element = (XmlElement)attributes.AppendChild(doc.CreateElement(StringKey.SliceOption));
                // A null SliceOption leaves an empty element. On reading, that makes Enum.Parse
                // throw, so the keys written after it would not be restored.
                rag = obj[StringKey.SliceOption];
                if (rag != null) element.InnerXml = rag.ToString();

                element = (XmlElement)attributes.AppendChild(doc.CreateElement(StringKey.SliceNumber));
                rag = obj[StringKey.SliceNumber];
                if (rag != null) element.InnerXml = rag.ToString();

                element = (XmlElement)attributes.AppendChild(doc.CreateElement(StringKey.UseVirtualGrid));
                rag = obj[StringKey.UseVirtualGrid];
                if (rag != null) element.InnerXml = rag.ToString();

                element = (XmlElement)attributes.AppendChild(doc.CreateElement(StringKey.Polylines));
                rag = obj[StringKey.Polylines];
                if (rag != null) element.InnerXml = rag.ToString();

                element = (XmlElement)attributes.AppendChild(doc.CreateElement(StringKey.PolylinesName));
                rag = obj[StringKey.PolylinesName];
                // InnerText is set from the raw name, so markup characters are escaped and stored
                // as written.
                if (rag != null) element.InnerText = rag.ToString();

                element = (XmlElement)attributes.AppendChild(doc.CreateElement(StringKey.Wireframe));
                rag = obj[StringKey.Wireframe];
                if (rag != null) element.InnerXml = rag.ToString();

                element = (XmlElement)attributes.AppendChild(doc.CreateElement(StringKey.ShowLegend));
                rag = obj[StringKey.ShowLegend];
                if (rag != null) element.InnerXml = rag.ToString();

                element = (XmlElement)attributes.AppendChild(doc.CreateElement(StringKey.ColorByCellValue));
                rag = obj[StringKey.ColorByCellValue];
                if (rag != null) element.InnerXml = rag.ToString();

                element = (XmlElement)attributes.AppendChild(doc.CreateElement(StringKey.Ax));
                rag = obj[StringKey.Ax];
                if (rag != null) element.InnerXml = rag.ToString();

                element = (XmlElement)attributes.AppendChild(doc.CreateElement(StringKey.Ay));
                rag = obj[StringKey.Ay];
                if (rag != null) element.InnerXml = rag.ToString();

                element = (XmlElement)attributes.AppendChild(doc.CreateElement(StringKey.Az));
                rag = obj[StringKey.Az];
                if (rag != null) element.InnerXml = rag.ToString();

                element = (XmlElement)attributes.AppendChild(doc.CreateElement(StringKey.Ad));
                rag = obj[StringKey.Ad];
                if (rag != null) element.InnerXml = rag.ToString();

                // No XML declaration is added, so the result is the bare "Attributes" element with
                // its children on one string.
                return doc.OuterXml;
            }
            else return base.ConvertTo(context, culture, value, destinationType);
        }
        #endregion

    }
}
