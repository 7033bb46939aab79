/*
 * Converts a SettingsGridCells table to and from an XML string so it can be held as text.
 * ConvertTo builds an Attributes root element with one child per key and returns its outer XML.
 * ConvertFrom parses such a string, looks each key up by element name under the root and fills a
 * fresh SettingsGridCells, using a per-key default when an element is missing or empty. Because
 * lookup is by name, the order in which children are written need not match the order in which
 * they are read. Both methods must use the same StringKey names for a value to survive a round
 * trip.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.Drawing;

using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Utility;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;

namespace GALMETRA.V3D.Settings
{
    /// <summary>
    /// Derives from PropertyContainerConverter and overrides only the string cases; every other
    /// source or destination type is passed to the base converter.
    /// </summary>
    public class SettingsGridCellsConverter : PropertyContainerConverter
    {
        #region ---------------Component model implementation ----------
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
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
            if (destinationType == typeof(string))
            {
                return true;
            }
            else
            {
                return base.CanConvertTo(context, destinationType);
            }
        }
        /// <summary>
        /// Builds a new SettingsGridCells from XML text. LoadXml runs before the try, so malformed
        /// XML throws to the caller. A failure inside the try, such as Enum.Parse on an unknown
        /// name or Convert.ToBoolean on text other than True or False, is swallowed, and the table
        /// is returned with only the keys assigned before the throw.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                SettingsGridCells settingsColor = new SettingsGridCells();
                XmlDocument doc = new XmlDocument();
                doc.LoadXml((string)value);
                XmlElement root = doc.DocumentElement;
                try
                {
                    // ColorOption is parsed case-sensitively by member name, which matches the
                    // enum ToString written by ConvertTo. A missing element gives ConstColor, but
                    // an empty one still reaches Enum.Parse and throws.
                    XmlElement coloroptioninxml = (XmlElement)root.SelectSingleNode(StringKey.ColorOption);
                    if (coloroptioninxml != null)
                        settingsColor[StringKey.ColorOption] =
                            (ColorOption)Enum.Parse(typeof(ColorOption),
                            coloroptioninxml.InnerXml);
                    else
                        settingsColor[StringKey.ColorOption] =
                           ColorOption.ConstColor;

                    settingsColor[StringKey.Color] =
                        BasicClassXmlConverter.ConvertFrom<Color>(StringKey.Color, doc);

                    XmlElement transInXml;
                    transInXml = (XmlElement)root.SelectSingleNode(StringKey.Transparency);
                    if (transInXml != null)
                        settingsColor[StringKey.Transparency] = Convert.ToDouble(transInXml.InnerXml);
                    else
                        settingsColor[StringKey.Transparency] = 0;

                    transInXml = (XmlElement)root.SelectSingleNode(StringKey.ShowAllOption);
                    // The boolean keys share one pattern: a missing or empty element yields the
                    // default, and otherwise the text must be True or False in any letter case.
                    // Example: <ShowAllOption/> gives false, <ShowAllOption>True</ShowAllOption>
                    // gives true.
                    if (transInXml != null && transInXml.InnerXml.Length > 0)
                        settingsColor[StringKey.ShowAllOption] = Convert.ToBoolean(transInXml.InnerXml);
                    else
                        settingsColor[StringKey.ShowAllOption] = false;

                    // ShowActiveZone falls back to false when absent or empty.
                    transInXml = (XmlElement)root.SelectSingleNode(StringKey.ShowActiveZone);
                    if (transInXml != null && transInXml.InnerXml.Length > 0)
                        settingsColor[StringKey.ShowActiveZone] = Convert.ToBoolean(transInXml.InnerXml);
                    else
                        settingsColor[StringKey.ShowActiveZone] = false;

                    transInXml = (XmlElement)root.SelectSingleNode(StringKey.ShowInCutaway);
                    if (transInXml != null && transInXml.InnerXml.Length > 0)
                        settingsColor[StringKey.ShowInCutaway] = Convert.ToBoolean(transInXml.InnerXml);
                    else
                        settingsColor[StringKey.ShowInCutaway] = false;

                    // UseVirtualGrid defaults to true when absent or empty.
                    transInXml = (XmlElement)root.SelectSingleNode(StringKey.UseVirtualGrid);
                    if (transInXml != null && transInXml.InnerXml.Length > 0)
                        settingsColor[StringKey.UseVirtualGrid] = Convert.ToBoolean(transInXml.InnerXml);
                    else
                        settingsColor[StringKey.UseVirtualGrid] = true;

                    // Like UseVirtualGrid, ShowBoundary falls back to true rather than false.
                    transInXml = (XmlElement)root.SelectSingleNode(StringKey.ShowBoundary);
                    if (transInXml != null && transInXml.InnerXml.Length > 0)
                        settingsColor[StringKey.ShowBoundary] = Convert.ToBoolean(transInXml.InnerXml);
                    else
                        settingsColor[StringKey.ShowBoundary] = true;

                    transInXml = (XmlElement)root.SelectSingleNode(StringKey.ShowLegend);
                    if (transInXml != null && transInXml.InnerXml.Length > 0)
                        settingsColor[StringKey.ShowLegend] = Convert.ToBoolean(transInXml.InnerXml);
                    else
                        settingsColor[StringKey.ShowLegend] = false;

                    transInXml = (XmlElement)root.SelectSingleNode(StringKey.Wireframe);
                    if (transInXml != null && transInXml.InnerXml.Length > 0)
                        settingsColor[StringKey.Wireframe] = Convert.ToBoolean(transInXml.InnerXml);
                    else
                        settingsColor[StringKey.Wireframe] = false;

                    transInXml = (XmlElement)root.SelectSingleNode(StringKey.ShowCellIdents);
                    if (transInXml != null && transInXml.InnerXml.Length > 0)
                        settingsColor[StringKey.ShowCellIdents] = Convert.ToBoolean(transInXml.InnerXml);
                    else
                        settingsColor[StringKey.ShowCellIdents] = false;

                    transInXml = (XmlElement)root.SelectSingleNode(StringKey.SmoothTopBottom);
                    if (transInXml != null && transInXml.InnerXml.Length > 0)
                        settingsColor[StringKey.SmoothTopBottom] = Convert.ToBoolean(transInXml.InnerXml);
                    else
                        settingsColor[StringKey.SmoothTopBottom] = false;
                }
                catch (Exception)
                {
                }
                // Reached whether the try finished or not, so string input always produces an
                // object, possibly only partly filled.
                return settingsColor;
            }
            else
                return base.ConvertFrom(context, culture, value);
        }
        /// <summary>
        /// Serialises the table to XML text. The value is cast to SettingsGridCells without a
        /// check, so any other type throws InvalidCastException.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType.Equals(typeof(string)))
            {
                SettingsGridCells settingGridCells = (SettingsGridCells)value;
                XmlDocument doc = new XmlDocument();
                //<Attributes>
                XmlElement att = (XmlElement)doc.AppendChild(doc.CreateElement("Attributes"));
                // These two attributes record this converter's full and assembly-qualified type
                // names; ConvertFrom does not read them.
                att.SetAttribute("TypeConverter", this.GetType().FullName);
                att.SetAttribute("Assembly", this.GetType().AssemblyQualifiedName);


                XmlElement coloroptionInXml = (XmlElement)att.AppendChild(doc.CreateElement(StringKey.ColorOption));
                coloroptionInXml.InnerXml = settingGridCells[StringKey.ColorOption].ToString();
                // The color goes through BasicClassXmlConverter together with the document, and
                // ConvertFrom reads it back through the same helper under the same key.
                BasicClassXmlConverter.ConvertTo<Color>(StringKey.Color, (Color)settingGridCells[StringKey.Color], doc);

                XmlElement transInxml = (XmlElement)att.AppendChild(doc.CreateElement(StringKey.Transparency));
                transInxml.InnerXml = settingGridCells[StringKey.Transparency].ToString();

                transInxml = (XmlElement)att.AppendChild(doc.CreateElement(StringKey.ShowAllOption));
                // A null flag still gets its element, but the element is left empty. ConvertFrom
                // treats empty as absent, so null comes back as false for most flags and as true
                // for UseVirtualGrid and ShowBoundary.
                object oo = settingGridCells[StringKey.ShowAllOption];
                if (oo != null) transInxml.InnerXml = oo.ToString();

                transInxml = (XmlElement)att.AppendChild(doc.CreateElement(StringKey.ShowInCutaway));
                oo = settingGridCells[StringKey.ShowInCutaway];
                if (oo != null) transInxml.InnerXml = oo.ToString();

                transInxml = (XmlElement)att.AppendChild(doc.CreateElement(StringKey.ShowActiveZone));
                oo = settingGridCells[StringKey.ShowActiveZone];
                if (oo != null) transInxml.InnerXml = oo.ToString();

                transInxml = (XmlElement)att.AppendChild(doc.CreateElement(StringKey.UseVirtualGrid));
                oo = settingGridCells[StringKey.UseVirtualGrid];
                if (oo != null) transInxml.InnerXml = oo.ToString();

                transInxml = (XmlElement)att.AppendChild(doc.CreateElement(StringKey.ShowLegend));
                oo = settingGridCells[StringKey.ShowLegend];
                if (oo != null) transInxml.InnerXml = oo.ToString();

                // ShowBoundary is written after ShowLegend although it is read before it; this is
                // harmless because ConvertFrom selects each child by name.
                transInxml = (XmlElement)att.AppendChild(doc.CreateElement(StringKey.ShowBoundary));
                oo = settingGridCells[StringKey.ShowBoundary];
                if (oo != null) transInxml.InnerXml = oo.ToString();

                transInxml = (XmlElement)att.AppendChild(doc.CreateElement(StringKey.Wireframe));
                oo = settingGridCells[StringKey.Wireframe];
                if (oo != null) transInxml.InnerXml = oo.ToString();

                transInxml = (XmlElement)att.AppendChild(doc.CreateElement(StringKey.ShowCellIdents));
                oo = settingGridCells[StringKey.ShowCellIdents];
                if (oo != null) transInxml.InnerXml = oo.ToString();

                transInxml = (XmlElement)att.AppendChild(doc.CreateElement(StringKey.SmoothTopBottom));
                oo = settingGridCells[StringKey.SmoothTopBottom];
                if (oo != null) transInxml.InnerXml = oo.ToString();
                // The returned text is one Attributes element holding ColorOption, whatever the
                // color helper added, Transparency and the nine flag elements.
                return doc.OuterXml;
            }
            else
                return base.ConvertTo(context, culture, value, destinationType);
        }

        #endregion
    }
}
