/*
 * Serializes a BHLP design into an XML string: a root BHLP element holds a Design element stamped
 * with Version, then one DisplayColumn element per design column, then a flat Settings list. ToXML
 * builds the document, CreateDisplayColumnElement builds each column from its header, the column's
 * own ToXElement output and its settings, and CreateFontElement writes the header font. Settings
 * are stored as alternating Item elements, a key name followed by its value, so a reader has to
 * pair them by position.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using GALMETRA.DataManagement.DomainModel;
using System.Drawing;
using GALMETRA.Common;
using System.Globalization;

namespace GALMETRA.DataManagement.WellProfiles
{
    internal class BHLPXMLWriter
    {

        /// <summary>
        /// Public, static and not readonly, so any caller can change the number stamped on every
        /// document written afterwards.
        /// </summary>
        public static int Version = 2;
        public static string ToXML(IBHLPDesign design)
        {
            // Colors are written as ToArgb integers (opaque white becomes -1), and booleans become
            // "true"/"false" through XElement's value conversion.
            var xml = new XDocument(
                new XElement("BHLP",
                    new XElement("Design",
                        new XAttribute("Version",Version),
                        design.Columns.Select(x => CreateDisplayColumnElement(x)),
                        new XElement("Settings",
                            new XElement("Item", "DEFAULTBACKCOLOR"),
                            new XElement("Item", design.DefaultBackgroundColor.ToArgb()),
                            new XElement("Item", "DEFAULTCOLUMNWIDTH"),
                            new XElement("Item", design.DefaultColumnWidth),
                            new XElement("Item", "HEADERHEIGHT"),
                            new XElement("Item", design.HeaderHeight),
                            new XElement("Item", "DEFAULTCOLUMNHEADERCOLOR"),
                            new XElement("Item", design.DefaultHeaderColor.ToArgb()),                            
                            new XElement("Item", "ShowTrueVerticalDepth"),
                            new XElement("Item", design.ShowTrueVerticalDepth),
                            new XElement("Item", "StartFromZero"),
                            new XElement("Item", design.UseZeroForTop),
                            new XElement("Item", "OutlineColor"),
                            new XElement("Item", design.LineColor.ToArgb()),
                            new XElement("Item", "OutlineThickness"),
                            new XElement("Item", design.LineWith))
                        )));
            // SaveOptions.None gives indented output; XDocument.ToString leaves out the XML
            // declaration.
            return xml.ToString(SaveOptions.None);
        }

        /// <summary>
        /// The four common key/value pairs come first, and column.SettingsXElements() is appended
        /// inside the same Settings element, so column-specific pairs follow them in the same
        /// alternating layout.
        /// </summary>
        private static XElement CreateDisplayColumnElement(IBHLPColumn column)
        {
            return new XElement("DisplayColumn",
                      new XElement("Header",
                          new XElement("Value", column.Header.Caption),
                          new XElement("Alignment", (int)column.Header.Alignment),
                          new XElement("ShowCaption", column.Header.ShowCaption),
                          CreateFontElement(column.Header.Font, column.Header.FontColor)),
                          column.ToXElement(),
                          new XElement("Settings",
                              new XElement("Item", "COLUMNWIDTH"),
                              new XElement("Item", column.Width),
                              new XElement("Item", "COLUMNVISIBLE"),
                              new XElement("Item", column.Visible),
                              new XElement("Item", "COLUMNHEADERCOLOR"),
                              new XElement("Item", column.Header.Color.ToArgb()),                              
                              new XElement("Item", "COLUMNCOLOR"),
                              new XElement("Item", column.ColumnColor.ToArgb()),
                              column.SettingsXElements()
                              ));
        }

        /// <summary>
        /// Size is formatted with en-US so the decimal separator is always a dot: 8.25 stays "8.25"
        /// under any current culture. Style is written as the int value of the FontStyle flags, so
        /// Bold|Italic becomes 3, and Angle, EscapeAngle and Charset are always written as "0".
        /// </summary>
        private static XElement CreateFontElement(Font font, Color color)
        {
            return new XElement("Font",
                new XElement("Color", color.ToArgb()),
                new XElement("Size", font.Size.ToString(new CultureInfo("en-US"))),
                new XElement("Name", font.Name),
                new XElement("Style", Convert.ToInt32(font.Style)),
                new XElement("Angle", "0"),
                new XElement("EscapeAngle", "0"),
                new XElement("Charset", "0"));
        }
    }
}
