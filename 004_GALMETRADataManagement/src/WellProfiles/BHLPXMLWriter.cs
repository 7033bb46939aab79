/*
 * Turns an IBHLPDesign into an XML string. The string has a BHLP root holding one Design element
 * stamped with Version, one DisplayColumn per design column in the design's column order, and a
 * design-level Settings block. Each DisplayColumn combines three parts: a Header built here
 * (caption, alignment, caption flag and font), the column's own ToXElement output, and a Settings
 * block that ends with whatever the column's SettingsXElements returns. Colors are stored as ARGB
 * integers throughout.
 */
namespace GALMETRA.DataManagement.WellProfiles
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Linq;

    using GALMETRA.Common;
    using GALMETRA.DataManagement.Core.Properties;
    using GALMETRA.DataManagement.Core.WellProfiles;

    internal class BHLPXMLWriter
    {
        /// <summary>
        /// Written into the Design element's Version attribute on every call. It is a mutable
        /// static field, so changing it anywhere affects all later output.
        /// </summary>
        public static int Version = 3;

        /// <summary>
        /// Builds the whole tree in one expression and returns it through XDocument.ToString, which
        /// gives indented text without an XML declaration.
        /// </summary>
        public static string ToXML(IBHLPDesign design)
        {
            // Settings is a flat list of Item elements read as key/value pairs. Each key string is
            // followed directly by its value, so inserting or reordering one Item shifts every
            // later pair. Some keys differ from the property they hold: StartFromZero holds
            // UseZeroForTop, OutlineColor holds LineColor and OutlineThickness holds LineWith.
            // Bools and numbers go through LINQ to XML's invariant formatting, so true becomes
            // "true". Colors are ToArgb integers, so opaque white is written as -1.
            XDocument doc = new XDocument(
                new XElement(
                    "BHLP",
                    new XElement(
                        "Design",
                        new XAttribute("Version", Version),
                        design.Columns.Select(x => CreateDisplayColumnElement(x)),
                        new XElement(
                            "Settings",
                            new XElement(
                                "Item",
                                "DEFAULTBACKCOLOR"),
                            new XElement(
                                "Item",
                                design.DefaultBackgroundColor.ToArgb()),
                            new XElement(
                                "Item",
                                "DEFAULTCOLUMNWIDTH"),
                            new XElement(
                                "Item",
                                design.DefaultColumnWidth),
                            new XElement(
                                "Item",
                                "HEADERHEIGHT"),
                            new XElement(
                                "Item",
                                design.HeaderHeight),
                            new XElement(
                                "Item",
                                "DEFAULTCOLUMNHEADERCOLOR"),
                            new XElement(
                                "Item",
                                design.DefaultHeaderColor.ToArgb()),
                            new XElement(
                                "Item",
                                "ShowTrueVerticalDepth"),
                            new XElement(
                                "Item",
                                design.ShowTrueVerticalDepth),
                            new XElement(
                                "Item",
                                "StartFromZero"),
                            new XElement(
                                "Item",
                                design.UseZeroForTop),
                            new XElement(
                                "Item",
                                "OutlineColor"),
                            new XElement(
                                "Item",
                                design.LineColor.ToArgb()),
                            new XElement(
                                "Item",
                                "OutlineThickness"),
                            new XElement(
                                "Item",
                                design.LineWith)))));
            return doc.ToString();
        }

        /// <summary>
        /// Writes the Header fields first, then the column-specific element from ToXElement, then a
        /// Settings list using the same key/value Item pairing as the design. The four common keys
        /// come first, and column.SettingsXElements() is appended after COLUMNCOLOR. Alignment is
        /// stored as the ContentAlignment integer, so MiddleCenter is written as 32.
        /// </summary>
        private static XElement CreateDisplayColumnElement(IBHLPColumn column)
        {
            return
                new XElement(
                    "DisplayColumn",
                    new XElement(
                        "Header",
                        new XElement(
                            "Value",
                            column.Header.Caption),
                        new XElement(
                            "Alignment",
                            (int)column.Header.Alignment),
                        new XElement(
                            "ShowCaption",
                            column.Header.ShowCaption),
                        CreateFontElement(
                            column.Header.Font,
                            column.Header.FontColor)),
                    column.ToXElement(),
                    new XElement(
                        "Settings",
                        new XElement(
                            "Item",
                            "COLUMNWIDTH"),
                        new XElement(
                            "Item",
                            column.Width),
                        new XElement(
                            "Item",
                            "COLUMNVISIBLE"),
                        new XElement(
                            "Item",
                            column.Visible),
                        new XElement(
                            "Item",
                            "COLUMNHEADERCOLOR"),
                        new XElement(
                            "Item",
                            column.Header.Color.ToArgb()),
                        new XElement(
                            "Item",
                            "COLUMNCOLOR"),
                        new XElement(
                            "Item",
                            column.ColumnColor.ToArgb()),
                        column.SettingsXElements()));
        }

        /// <summary>
        /// Size is formatted with the invariant culture, so 8.25 is written as "8.25" even where
        /// the current culture uses a comma. Style is the FontStyle flag value, so Bold | Italic
        /// gives 3. Angle, EscapeAngle and Charset are always written as the constant "0", whatever
        /// the font.
        /// </summary>
        private static XElement CreateFontElement(System.Drawing.Font font, System.Drawing.Color color)
        {
            return new XElement(
                "Font",
                new XElement(
                    "Color",
                    color.ToArgb()),
                new XElement(
                    "Size",
                    font.Size.ToString(CultureInfo.InvariantCulture)),
                new XElement(
                    "Name",
                    font.Name),
                new XElement(
                    "Style",
                    Convert.ToInt32(font.Style)),
                new XElement(
                    "Angle",
                    "0"),
                new XElement(
                    "EscapeAngle",
                    "0"),
                new XElement(
                    "Charset",
                    "0"));
        }
    }
}
