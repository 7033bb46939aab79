/*
 * Turns a BHLP XML document into an IBHLPDesign. The three static entry points each build a parser
 * instance over an XDocument and call Parse. Parse first reads the design version and the
 * design-level Settings pairs. It then walks each DisplayColumn that has a Header and tries the
 * column builders in a fixed order: well construction, scale, lithology, interval, plot, depth.
 * The first non-null result is kept. Builders resolve data sources through AssignColumnDataSource,
 * field names through ParseEntity and units through GetEntityUnit, and convert setting text with
 * the SettingTo* helpers. Parse creates the design object first, and every builder and
 * SettingToColor reads it, so nothing else can run before Parse.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using GALMETRA.Common;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Infrastructure.Interface;
using GALMETRA.DataManagement.Interface;

namespace GALMETRA.DataManagement.WellProfiles
{
	/// <summary>
	/// This class parses BHLP xml into a BHLPDesign object. 
	/// </summary>
	public class BHLPXmlParser
    {
		/// <summary>
		/// Source of the default table and field names that the lithology, casing, screen, water
		/// level, filling and drilling builders use when the XML leaves a data source or entity
		/// blank.
		/// </summary>
		private IWellProfileSettings m_wellProfileSettings;
		/// <summary>
		/// The document being parsed; Parse only reads it and builds everything into a new design
		/// object.
		/// </summary>
		private XDocument m_sourceXML;
        /// <summary>
        /// Assigned at the start of Parse. Builders pass it to each new column, and SettingToColor
        /// and ParseEntity read its Version, so none of them can run before Parse has created it.
        /// </summary>
        private IBHLPDesign m_design;
        /// <summary>
        /// Passed unchanged to the BHLPDesign constructor; the parser itself never reads it
        /// otherwise.
        /// </summary>
        private readonly int m_templateId;

        /// <summary>
        /// Initializes a new instance of the <see cref="BHLPXmlParser"/> class.
        /// </summary>
        /// <param name="sourceXml">The source XML.</param>
        /// <param name="templateId">The template ID.</param>
        private BHLPXmlParser(XDocument sourceXml, int templateId, IWellProfileSettings wellProfileSettings)
        {
            // The constructor only stores its arguments and reads no XML. Because it is private,
            // instances exist only inside the three static entry points, which call Parse at once.
            m_sourceXML=sourceXml;
            m_templateId = templateId;
			m_wellProfileSettings = wellProfileSettings;
        }

        /// <summary>
        /// Parses the file.
        /// </summary>
        /// <param name="xmlFilePath">The XML file path.</param>
        /// <param name="templateId">The template id.</param>
        /// <param name="wellProfileSettings">The well profile settings.</param>
        /// <returns></returns>
        public static IBHLPDesign ParseFile(string xmlFilePath, int templateId, IWellProfileSettings wellProfileSettings)
        {
            // XDocument.Load reads and parses the whole file up front, so a missing file or
            // malformed XML throws here, before any design object exists.
            var parser = new BHLPXmlParser(XDocument.Load(xmlFilePath),templateId, wellProfileSettings);
            return parser.Parse();
        }

        /// <summary>
        /// Parses the string.
        /// </summary>
        /// <param name="xml">The XML.</param>
        /// <param name="templateId">The template id.</param>
        /// <param name="wellProfileSettings">The well profile settings.</param>
        /// <returns></returns>
        public static IBHLPDesign ParseString(string xml, int templateId, IWellProfileSettings wellProfileSettings)
        {
            // XDocument.Parse throws an XmlException on malformed text before a parser is built.
            var parser = new BHLPXmlParser(XDocument.Parse(xml), templateId, wellProfileSettings);
            return parser.Parse();
        }

        /// <summary>
        /// Parses the XML.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="templateId">The template id.</param>
        /// <param name="wellProfileSettings">The well profile settings.</param>
        /// <returns></returns>
        public static IBHLPDesign ParseXml(XDocument doc, int templateId, IWellProfileSettings wellProfileSettings)
        {
            // Takes an already loaded document. The parser reads it but does not modify it;
            // results go into a new design object.
            var parser = new BHLPXmlParser(doc, templateId, wellProfileSettings);
            return parser.Parse();
        }
        
        /// <summary>
        /// Parses the source xml into a BHLP Design object.
        /// </summary>
        /// <returns></returns>
        public IBHLPDesign Parse()
        {
            // Version 1 is used when there is no Design element or no Version attribute. If the
            // attribute exists but is not an integer, TryParse writes 0 into designVersion. Such a
            // file is then treated as version 0: SettingToColor still swaps the colour bytes (it
            // tests <= 1), but ParseEntity skips its "_image" stripping (it tests == 1).
            int designVersion = 1;
            // The root element must be named BHLP. Design is optional and only supplies the
            // version and the design-level Settings.
            var xDesign = m_sourceXML.Element("BHLP").Element("Design");

            if (xDesign != null)
            {
                var xVersion = xDesign.Attribute("Version");

                if (xVersion != null)
                {
                    int.TryParse(xVersion.Value, out designVersion);
                }
            }

            // Must come before any builder or colour conversion, since all of them read m_design.
            m_design = new BHLPDesign(designVersion, m_templateId, m_wellProfileSettings);

            // Descendants finds DisplayColumn elements at any depth, in document order, and that
            // order becomes the order of m_design.Columns. The query is lazy and is only
            // enumerated by the loop further down.
            var xColumns = m_sourceXML.Descendants("DisplayColumn");
            // A missing BHLP root throws earlier, at Element("Design").
            var widthProperties = xDesign != null ? xDesign.Element("Settings") : null;
            // Design-level settings are stored as alternating Item elements: the first of each
            // pair is the key and the second is its value. For example, Items "HEADERHEIGHT", "40"
            // give widthProps["HEADERHEIGHT"] = "40".
            var widthProps = new Dictionary<string, string>();
            // if width properties exist, read their
            if (widthProperties != null)
            {
                var pairs = widthProperties.Descendants("Item");

                // pairs is a lazy query, so Count and each ElementAt enumerate the Settings
                // subtree again. An odd number of Items makes ElementAt(i + 1) throw
                // ArgumentOutOfRangeException, and a repeated key makes Dictionary.Add throw
                // ArgumentException. Descendants also picks up Item elements nested at any depth
                // under Settings.
                for (int i = 0; i < pairs.Count(); i += 2)
                {
                    widthProps.Add(pairs.ElementAt(i).Value, pairs.ElementAt(i + 1).Value);
                }
            }

            // Keys are matched case-sensitively, exactly as written, so the upper-case keys and
            // the mixed-case ones below must appear in the file with this casing. Each conversion
            // passes the design's current value as its fallback, so a blank or unparseable value
            // keeps the BHLPDesign default.
            if (widthProps.ContainsKey("DEFAULTCOLUMNWIDTH"))
            {
                 m_design.DefaultColumnWidth =  SettingToInt( widthProps["DEFAULTCOLUMNWIDTH"],m_design.DefaultColumnWidth);
            }


            if (widthProps.ContainsKey("DEFAULTCOLUMNHEADERCOLOR"))
            {
                m_design.DefaultHeaderColor = SettingToColor(widthProps["DEFAULTCOLUMNHEADERCOLOR"],m_design.DefaultHeaderColor);
            }

            if (widthProps.ContainsKey("DEFAULTBACKCOLOR"))
            {
                m_design.DefaultBackgroundColor = SettingToColor(widthProps["DEFAULTBACKCOLOR"], m_design.DefaultBackgroundColor);
            }

            if (widthProps.ContainsKey("ShowTrueVerticalDepth"))
            {
                // Convert.ToBoolean accepts only "True" or "False" (any case). Unlike
                // SettingToBool, a value such as "1" throws FormatException here, and Parse does
                // not catch it.
                m_design.ShowTrueVerticalDepth= Convert.ToBoolean(widthProps["ShowTrueVerticalDepth"]);
            }

            if (widthProps.ContainsKey("StartFromZero"))
            {
                // The file's StartFromZero key sets UseZeroForTop, with the same strict Boolean
                // parsing as ShowTrueVerticalDepth.
                m_design.UseZeroForTop = Convert.ToBoolean(widthProps["StartFromZero"]);
            }



            if (widthProps.ContainsKey("HEADERHEIGHT"))
            {
                m_design.HeaderHeight = SettingToInt(widthProps["HEADERHEIGHT"], m_design.HeaderHeight);
            }

            if (widthProps.ContainsKey("OutlineColor"))
            {
                m_design.LineColor = SettingToColor(widthProps["OutlineColor"], m_design.LineColor);
            }

            if (widthProps.ContainsKey("OutlineThickness"))
            {
                // OutlineThickness goes through SettingToInt, so "2.5" is logged as a
                // FormatException and LineWith keeps its current value.
                m_design.LineWith = SettingToInt(widthProps["OutlineThickness"], m_design.LineWith);
            }



            // DisplayColumn elements without a Header are skipped entirely and add no column.
            foreach (var xColumn in xColumns)
            {
                // Header is found at any depth inside the DisplayColumn, not only as a direct
                // child.
                var header = xColumn.Descendants("Header").FirstOrDefault();
                
                if (header != null)
                {
                    // Built once per DisplayColumn from its direct Settings child. It is shared by
                    // whichever builder succeeds and by the width, visibility and colour code
                    // after it.
                    var settings = GetSettingsDictionary(xColumn);
                    // The builders are tried in a fixed order and the first non-null result wins.
                    // A DisplayColumn with both a WCColumn and a ScaleColumn child therefore
                    // becomes a well construction column. Each builder returns null when its own
                    // marker element is absent.
                    IBHLPColumn column = null;

                    // check if column is well construction
                    column = GetWellConstructionColumn(xColumn, settings);

                    // if not, check if it's a scale column
                    if (column == null)
                    {
                        // GetScaleColumn only checks for a direct ScaleColumn child; all of its
                        // options come from the settings dictionary.
                        column = GetScaleColumn(xColumn, settings);
                    }

                    // if not, check if it's a lithology column
                    if (column == null)
                    {
                        // Besides a LithologyColumn child, GetLithologyColumn also accepts a
                        // DrillingColumn child and then looks for the LithologyColumn inside it.
                        column = GetLithologyColumn(xColumn, settings);
                    }

                    if (column == null)
                    {
                        // IntervalColumn is tried after lithology, so a DisplayColumn carrying
                        // both markers becomes a lithology column.
                        column = GetIntervalColumn(xColumn, settings);
                    }

                    // or is it a plot column?
                    if (column == null)
                    {
                        // GetPlotColumn also returns null when one of its Plot children has
                        // neither DepthPlotEntities nor IntervalPlotEntities. In that case the
                        // depth builder below is tried on the same element.
                        column = GetPlotColumn(xColumn, settings);
                    }

                    // it's a depth column!
                    if (column == null)
                    {
                        // This is the last option. Without a DepthColumn child, column stays null
                        // and the DisplayColumn is dropped without any error or log entry.
                        column = GetDepthColumn(xColumn, settings);
                    }

                    // Everything below applies to whichever type was built, through the
                    // IBHLPColumn interface.
                    if (column != null)
                    {

                        // determine header caption and other features
                        column.Header.Caption = header.Descendants("Value").FirstOrDefault().Value;
                        // The caption assignment needs a Value descendant in the Header. GetFont
                        // returns SystemFonts.DefaultFont when Font is missing or has no Name
                        // child, so a header without font data still gets a usable font.
                        column.Header.Font = GetFont(header.Descendants("Font").FirstOrDefault());

                        // A blank ShowCaption keeps the column's current value. "true", "1" and
                        // any other text except "0" turn it on.
                        if (header.Descendants("ShowCaption").FirstOrDefault() != null)
                        {
                            column.Header.ShowCaption = SettingToBool(
                                header.Descendants("ShowCaption").FirstOrDefault().Value,
                                column.Header.ShowCaption);
                        }

                        // A missing Header/Font/Color keeps the current colour.
                        var fontColor = header.Element("Font")?.Element("Color");
                        // A Color element that is present but blank or unparseable also leaves
                        // FontColor unchanged, through SettingToColor's fallbacks.
                        column.Header.FontColor = SettingToColor(
                            fontColor?.Value,
                            column.Header.FontColor);

                        // The design-wide width and header colour are applied first, so the
                        // per-column COLUMNWIDTH and COLUMNHEADERCOLOR settings further down can
                        // override them. This also overwrites any width or header colour the
                        // builder set.
                        column.Width = m_design.DefaultColumnWidth;
                        column.Header.Color = m_design.DefaultHeaderColor;

                        // Element("Alignment") returns null when the header has no Alignment
                        // child, and reading .Value then throws. The catch turns that case into a
                        // logged message and centred alignment, the same result as a non-numeric
                        // value.
                        try
                        {
                            int alignment;

                            if (int.TryParse(header.Element("Alignment").Value, out alignment))
                            {
                                // The integer is cast directly, so the file must use
                                // ContentAlignment's numeric values, e.g. 32 for MiddleCenter or
                                // 16 for MiddleLeft.
                                column.Header.Alignment = (ContentAlignment)alignment;
                            }
                            else
                            {
                                column.Header.Alignment = ContentAlignment.MiddleCenter;
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.LogException(ex,
                                "Could not read the header alignment value for column " + column.Header.Caption);
                            column.Header.Alignment = ContentAlignment.MiddleCenter;
                        }


                        if (settings.ContainsKey("COLUMNWIDTH"))
                        {
                            // Convert.ToInt32 is not wrapped here, so a non-integer COLUMNWIDTH
                            // throws out of Parse. The design-level DEFAULTCOLUMNWIDTH, by
                            // contrast, went through SettingToInt.
                            column.Width = Convert.ToInt32(settings["COLUMNWIDTH"]);
                        }

                        // A blank COLUMNVISIBLE is ignored, so the column keeps the visibility its
                        // builder gave it.
                        if (settings.ContainsKey("COLUMNVISIBLE") && !string.IsNullOrWhiteSpace(settings["COLUMNVISIBLE"]))
                        {
                            column.Visible = SettingToBool(settings["COLUMNVISIBLE"],true);
                        }

                        if (settings.ContainsKey("COLUMNHEADERCOLOR"))
                        {
                            // The fallback is the design default rather than the column's current
                            // colour. Header.Color was just set to that default, so the outcome is
                            // the same.
                            column.Header.Color = SettingToColor(settings["COLUMNHEADERCOLOR"],m_design.DefaultHeaderColor);
                        }

                        if (settings.ContainsKey("COLUMNCOLOR"))
                        {
                            // ColumnColor changes only when COLUMNCOLOR is present.
                            // DefaultBackgroundColor is used only as the fallback for a bad value,
                            // not as a default for columns that lack the key.
                            column.ColumnColor = SettingToColor(settings["COLUMNCOLOR"],m_design.DefaultBackgroundColor);
                        }
                        // Columns are appended in DisplayColumn document order.
                        m_design.Columns.Add(column);
                    }
                }
            }



            // The same object stays in m_design. Calling Parse again on this instance would build
            // a fresh design and replace it.
            return m_design;

        }

        /// <summary>
        /// Gets the font.
        /// </summary>
        /// <param name="fontElement">The font element.</param>
        /// <returns></returns>
        private Font GetFont(XElement fontElement)
        {
            
            // A missing Font element and a Font without a Name both return the system default
            // font, ignoring any Size or Style that is present.
            if (fontElement == null)
            {
                return SystemFonts.DefaultFont;
            }

            if (fontElement.Element("Name") == null)
            {
                return SystemFonts.DefaultFont;
            }

            // 8 is the size used when the Font element has a Name but no Size.
            float size = 8;

            if (fontElement.Element("Size") != null)
            {
                // Size is read with en-US rules, so "9.75" means nine and three quarters on any
                // machine culture. Non-numeric text throws FormatException, which GetFont does not
                // catch.
                size = Convert.ToSingle(fontElement.Element("Size").Value, new CultureInfo("en-US"));
            }

            FontStyle style = FontStyle.Regular;

            if (fontElement.Element("Style") != null)
            {
                // Style is a FontStyle flag set stored as an integer, e.g. 3 = Bold | Italic. Text
                // that is not an integer leaves Regular.
                var fontStyleId = (int)style;
                if (int.TryParse(fontElement.Element("Style").Value, out fontStyleId))
                {
                    style=(FontStyle)fontStyleId;
                }
            }

            // A new Font is created per call, and the caller stores it on the column header.
            return new Font(fontElement.Element("Name").Value, size, style);

        }


        /// <summary>
        /// Determines the data source of the specified column by reading the specified entities element.
        /// </summary>
        /// <param name="column">The column.</param>
        /// <param name="entitiesElement">The entities element.</param>
        /// <param name="defaultValue">The default value.</param>
        private void AssignColumnDataSource(IDataColumn column, XElement entitiesElement, string defaultValue)
        {
			// Null means the XML gave no ...Entities element, so the column's existing DataSource
			// and DataSourceType stay as they are.
			if (entitiesElement == null)
			{
				return;
			}

            // With a missing or blank DataSource attribute, the supplied default is used as a
            // table name. That default is a table name from m_wellProfileSettings for lithology,
            // casing, screen and water level columns, and an empty string for the other callers.
            if (entitiesElement.Attribute("DataSource") == null || 
               string.IsNullOrWhiteSpace(entitiesElement.Attribute("DataSource").Value))
            {
                column.DataSource = defaultValue;
                column.DataSourceType = SourceType.Table;
                return;
            }

            // The "QUERY::" prefix takes precedence over any DataSourceType attribute.
            // Substring(7) drops exactly the seven prefix characters, so "QUERY::abc" becomes
            // "abc". StartsWith is case-sensitive, so "query::" is not recognised.
            if (entitiesElement.Attribute("DataSource").Value.StartsWith("QUERY::"))
            {
                column.DataSource = entitiesElement.Attribute("DataSource").Value.Substring(7);
                column.DataSourceType = SourceType.Query;
                return;
            }

            if (entitiesElement.Attribute("DataSourceType") != null)
            {
                // Table is kept when Enum.Parse rejects the attribute text; the failure is only
                // logged.
                var dataSourceType = SourceType.Table;

                try
                {
                    // This Enum.Parse overload is case-sensitive and accepts either a member name
                    // or its numeric value as text.
                    dataSourceType =
                        (SourceType)
                            Enum.Parse(typeof (SourceType), entitiesElement.Attribute("DataSourceType").Value);
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                }
                column.DataSourceType = dataSourceType;
                column.DataSource = entitiesElement.Attribute("DataSource").Value;
                return;
            }

            // A DataSource with neither the QUERY:: prefix nor a DataSourceType attribute is taken
            // as a table name.
            column.DataSource = entitiesElement.Attribute("DataSource").Value;
            column.DataSourceType = SourceType.Table;
        }


        /// <summary>
        /// Parses the settings of a column to a settings dictionary.
        /// </summary>
        /// <param name="parentElement">The parent element.</param>
        /// <returns></returns>
        private Dictionary<string, string> GetSettingsDictionary(XElement parentElement)
        {
            // Only the direct Settings child of parentElement is read. An element without one
            // yields an empty dictionary, and every lookup in the builders then falls through to
            // their defaults.
            var settings = new Dictionary<string, string>();
            var settingsElement = parentElement.Element("Settings");
            if (settingsElement != null)
            {
                // Items pair up as in Parse: even positions are keys, odd positions are values. An
                // odd Item count or a duplicate key throws out of this method.
                var settingsItems = settingsElement.Descendants("Item");

                for (int i = 0; i < settingsItems.Count(); i += 2)
                {
                    settings.Add(settingsItems.ElementAt(i).Value, settingsItems.ElementAt(i + 1).Value);
                }
            }

            return settings;
        }


        /// <summary>
        /// Gets the well construction column.
        /// </summary>
        /// <param name="displayColumnElement">The display column element.</param>
        /// <param name="settings">The settings.</param>
        /// <returns></returns>
        private WellConstructionColumn GetWellConstructionColumn(XElement displayColumnElement,
            Dictionary<string, string> settings)
        {
            // Only a direct WCColumn child marks a well construction column; the sub-columns are
            // then read from inside that WCColumn.
            var wellConstructionElement = displayColumnElement.Element("WCColumn");

            if (wellConstructionElement == null)
            {
                return null;
            }

            // GetSettingsDictionary reads the DisplayColumn's direct Settings child again,
            // producing a second dictionary with the same pairs Parse already read into settings.
            var scaleSettings = GetSettingsDictionary(displayColumnElement);


            // The cast requires the design object to implement IMeasuredDepth; otherwise it throws
            // InvalidCastException.
            var wellConstructionColumn = new WellConstructionColumn((IMeasuredDepth)m_design, m_design.TrueExtents);

            // get scale column
            var scaleColumn = GetScaleColumn(wellConstructionElement, settings);
            // The scale, lithology, casing, screen and water level builders return null when their
            // element is absent, and that null goes to the setter as is. Drilling and filling
            // columns are always created.
            wellConstructionColumn.SetScaleColumn(scaleColumn);

            // get lithology entries
            var lithologyColumn = GetLithologyColumn(wellConstructionElement, settings);
            // On the WCColumn, GetLithologyColumn finds a LithologyColumn child or, failing that,
            // one inside a DrillingColumn child.
            wellConstructionColumn.SetLithologyColumn(lithologyColumn);

            // get drilling entries
            var drillingColumn = GetDrillingColumn(wellConstructionElement, settings);
            // Drilling and filling columns ignore the XML and settings. Their table and field
            // names come from m_wellProfileSettings and the fixed "from_" and "to_" names.
            wellConstructionColumn.SetDrillingColumn(drillingColumn);

            // get filling entries
            var fillingColumn = GetFillingColumn(wellConstructionElement, settings);
            wellConstructionColumn.SetFillingColumn(fillingColumn);

            // get casing entries
            var casingColumn = GetCasingColumn(wellConstructionElement, settings);
            // Casing and screen elements are found with Descendants, so they may sit at any depth
            // inside the WCColumn. The scale element, by contrast, must be a direct child.
            wellConstructionColumn.SetCasingColumn(casingColumn);

            // get screen entries
            var screenColumn = GetScreenColumn(wellConstructionElement, settings);
            wellConstructionColumn.SetScreenColumn(screenColumn);
            
            // get water level column
            var waterLevelColumn = GetWaterLevelColumn(wellConstructionElement, scaleSettings);
            // The water level builder gets scaleSettings rather than settings. When called from
            // Parse, both are built from the same DisplayColumn.
            wellConstructionColumn.SetWaterLevelColumn(waterLevelColumn);

            #region general WC column settings

            if (settings.ContainsKey("LithologyLocation"))
            {
                // The integer is cast straight to StratigraphyLocation. Non-numeric text throws
                // FormatException, which is not caught.
                wellConstructionColumn.LithologySettings.Location = (StratigraphyLocation) Convert.ToInt32(settings["LithologyLocation"]);
            }

            if (settings.ContainsKey("ShowHydrogeology"))
            {
                // The remaining flags pass the column's current value as fallback, so a blank
                // value keeps whatever the WellConstructionColumn constructor set.
                wellConstructionColumn.LithologySettings.ShowHydrogeology = SettingToBool(settings["ShowHydrogeology"], wellConstructionColumn.LithologySettings.ShowHydrogeology);
            }

            if (settings.ContainsKey("ShowCasing"))
            {
                wellConstructionColumn.ShowCasing = SettingToBool(settings["ShowCasing"],wellConstructionColumn.ShowCasing);
            }

            if (settings.ContainsKey("CasingColor"))
            {
                wellConstructionColumn.CasingSettings.CasingColor =
                    SettingToColor(settings["CasingColor"],
                        wellConstructionColumn.CasingSettings.CasingColor);
            }

            if (settings.ContainsKey("StickupColor"))
            {
                wellConstructionColumn.CasingSettings.StickupColor =
                    SettingToColor(settings["StickupColor"],
                        wellConstructionColumn.CasingSettings.StickupColor);
            }

            if (settings.ContainsKey("UseCasingColorForStickup"))
            {
                wellConstructionColumn.CasingSettings.UseCasingColorForStickup = SettingToBool(settings["UseCasingColorForStickup"], wellConstructionColumn.CasingSettings.UseCasingColorForStickup);
            }

            if (settings.ContainsKey("UseImageInsteadOfColor"))
            {
                wellConstructionColumn.CasingSettings.UseCasingImage = SettingToBool(settings["UseImageInsteadOfColor"], wellConstructionColumn.CasingSettings.UseCasingImage);
            }

            if (settings.ContainsKey("ShowCasingLabels"))
            {
                wellConstructionColumn.CasingSettings.ShowCasingLabel = SettingToBool(settings["ShowCasingLabels"], wellConstructionColumn.CasingSettings.ShowCasingLabel);
            }

            if (settings.ContainsKey("ShowReducer"))
            {
                wellConstructionColumn.CasingSettings.ShowReducer = SettingToBool(settings["ShowReducer"], wellConstructionColumn.CasingSettings.ShowReducer);
            }

            if (settings.ContainsKey("StackCasings"))
            {
                wellConstructionColumn.ClusterWellSettings.StackCasings = SettingToBool(settings["StackCasings"],
                    wellConstructionColumn.ClusterWellSettings.StackCasings);
            }

            if (settings.ContainsKey("OrderCasingById"))
            {
                wellConstructionColumn.ClusterWellSettings.OrderCasingById = SettingToBool(settings["OrderCasingById"],
                    wellConstructionColumn.ClusterWellSettings.OrderCasingById);
            }

            if (settings.ContainsKey("SortCasingsAscending"))
            {
                wellConstructionColumn.ClusterWellSettings.SortCasingsAscending = SettingToBool(settings["SortCasingsAscending"],
                    wellConstructionColumn.ClusterWellSettings.SortCasingsAscending);
            }

            if (settings.ContainsKey("CasingIdField"))
            {
                // The id field names are copied as raw strings; ToString on a string returns the
                // same text, and a blank value is stored blank.
                wellConstructionColumn.ClusterWellSettings.CasingIdField = settings["CasingIdField"].ToString();
            }

            if (settings.ContainsKey("ScreenIdField"))
            {
                wellConstructionColumn.ClusterWellSettings.ScreenIdField = settings["ScreenIdField"].ToString();
            }

            if (settings.ContainsKey("ScreenCasingIdField"))
            {
                wellConstructionColumn.ClusterWellSettings.ScreenCasingIdField = settings["ScreenCasingIdField"].ToString();
            }

            if (settings.ContainsKey("WaterLevelScreenIdField"))
            {
                wellConstructionColumn.ClusterWellSettings.WaterLevelScreenIdField = settings["WaterLevelScreenIdField"].ToString();
            }

            if (settings.ContainsKey("ShowScreen"))
            {
                wellConstructionColumn.ShowScreen = SettingToBool(settings["ShowScreen"], wellConstructionColumn.ShowScreen);
            }

            if (settings.ContainsKey("ScreenColor"))
            {
                wellConstructionColumn.ScreenSettings.ScreenColor =
                    SettingToColor(settings["ScreenColor"], wellConstructionColumn.ScreenSettings.ScreenColor);
            }

            if (settings.ContainsKey("UseScreenImage"))
            {
                wellConstructionColumn.ScreenSettings.UseScreenImage = SettingToBool(settings["UseScreenImage"], wellConstructionColumn.ScreenSettings.UseScreenImage);
            }

            if (settings.ContainsKey("ShowScreenLabels"))
            {
                wellConstructionColumn.ScreenSettings.ShowScreenLabel = SettingToBool(settings["ShowScreenLabels"], wellConstructionColumn.ScreenSettings.ShowScreenLabel);
            }

            if (settings.ContainsKey("ShowStickup"))
            {
                // The file's ShowStickup key controls ShowTopOfCasing.
                wellConstructionColumn.ShowTopOfCasing = SettingToBool(settings["ShowStickup"], wellConstructionColumn.ShowTopOfCasing);
            }

            if (settings.ContainsKey("ShowScale"))
            {
                wellConstructionColumn.ShowScale = SettingToBool(settings["ShowScale"], wellConstructionColumn.ShowScale);
            }

            if (settings.ContainsKey("ShowLithology"))
            {
                wellConstructionColumn.ShowLithology = SettingToBool(settings["ShowLithology"],
                    wellConstructionColumn.ShowLithology);
            }

            if (settings.ContainsKey("ShowFilling"))
            {
                wellConstructionColumn.ShowFilling= SettingToBool(settings["ShowFilling"],
                    wellConstructionColumn.ShowFilling);
            }

            if (settings.ContainsKey("ShowWaterLevels"))
            {
                wellConstructionColumn.ShowWaterLevels= SettingToBool(settings["ShowWaterLevels"],
                    wellConstructionColumn.ShowWaterLevels);
            }

            #endregion

            // Width, visibility and header properties are applied by Parse after this returns.
            return wellConstructionColumn;
        }

        /// <summary>
        /// Gets the lithology column.
        /// </summary>
        /// <param name="displayColumnElement">The display column element.</param>
        /// <param name="settings">The settings.</param>
        /// <returns></returns>
        private LithologyColumn GetLithologyColumn(XElement displayColumnElement, Dictionary<string, string> settings)
        {
            // Only a direct LithologyColumn child is recognised here.
            var lithologyElement = displayColumnElement.Element("LithologyColumn");

            if (lithologyElement == null)
            {
                // Fallback path: the recursive call below looks for a LithologyColumn under the
                // DrillingColumn, and would follow a further DrillingColumn nested inside it the
                // same way.
                var drillingElement = displayColumnElement.Element("DrillingColumn");
                if (drillingElement == null)
                {
                    return null;
                }
                return GetLithologyColumn(drillingElement,settings);
            }

            var column = new LithologyColumn((IMeasuredDepth)m_design);

            // The first ...Entities child holds the data source and field mapping. The Descendants
            // calls below dereference it, so a LithologyColumn needs at least one such child.
            var geologyEntities = GetEntityElement( lithologyElement);
			// Without a DataSource attribute, the lithology table from m_wellProfileSettings is
			// used.
			AssignColumnDataSource(column, geologyEntities, m_wellProfileSettings.LithologyTable);

			// The unit comes from a UnitId inside TopEntity. It defaults to the unit with id 300
			// when the entity or its UnitId is missing or not an integer.
			column.TopUnit = GetEntityUnit(geologyEntities.Descendants("TopEntity").FirstOrDefault());
			column.TopEntity = ParseEntity(geologyEntities.Descendants("TopEntity").FirstOrDefault());

            // Blank field names fall back to "from_" and "to_". The interval, casing and screen
            // builders use the same fallbacks.
            if (string.IsNullOrWhiteSpace(column.TopEntity))
            {
                column.TopEntity = "from_";
            }

			column.BottomUnit = GetEntityUnit(geologyEntities.Descendants("BottomEntity").FirstOrDefault());
			column.BottomEntity = ParseEntity(geologyEntities.Descendants("BottomEntity").FirstOrDefault());

            if (string.IsNullOrWhiteSpace(column.BottomEntity))
            {
                column.BottomEntity = "to_";
            }

			// Image and text both default to the lithology description field when the file names
			// neither.
			column.ImageEntity = ParseEntity(geologyEntities.Descendants("ImageEntity").FirstOrDefault());

            if (string.IsNullOrWhiteSpace(column.ImageEntity))
            {
				column.ImageEntity = m_wellProfileSettings.LithologyDescription;
            }

			column.TextEntity = ParseEntity(geologyEntities.Descendants("TextEntity").FirstOrDefault());
            if (string.IsNullOrWhiteSpace(column.TextEntity))
            {
				column.TextEntity = m_wellProfileSettings.LithologyDescription;
            }

            // The second ...Entities child, if any, describes inline annotations. Its depth and
            // text fields are read into InlineAnnotationColumn.
            var annotationEntities = GetEntityElement(lithologyElement, 1);

            if (annotationEntities != null)
            {
                // Annotations have no default source: without a DataSource attribute, the
                // annotation column gets an empty string as its table name.
                AssignColumnDataSource(column.InlineAnnotationColumn, annotationEntities, string.Empty);
                column.InlineAnnotationColumn.DepthUnit = GetEntityUnit(annotationEntities.Descendants("DepthEntity").FirstOrDefault());
                column.InlineAnnotationColumn.DepthEntity = ParseEntity(annotationEntities.Descendants("DepthEntity").FirstOrDefault());
                column.InlineAnnotationColumn.TextEntity = ParseEntity(annotationEntities.Descendants("TextEntity").FirstOrDefault());
            }

            // LithologyColumn is passed where IntervalColumn is expected, so it is assignable to
            // IntervalColumn and shares all of its display settings.
            ApplyIntervalSettings(column, settings);

            return column;
        }

        /// <summary>
        /// Gets the interval column.
        /// </summary>
        /// <param name="displayColumnElement">The display column element.</param>
        /// <param name="settings">The settings.</param>
        /// <returns></returns>
        private IntervalColumn GetIntervalColumn(XElement displayColumnElement, Dictionary<string, string> settings)
        {
            var intervalElement = displayColumnElement.Element("IntervalColumn");

            if (intervalElement == null)
            {
                return null;
            }

            // IntervalColumn takes m_design directly, without the IMeasuredDepth cast the
            // lithology builder uses.
            var column = new IntervalColumn(m_design);


            // Like lithology, an IntervalColumn needs at least one ...Entities child. There is no
            // default table, so a missing DataSource attribute leaves an empty table name.
            var entities = GetEntityElement(intervalElement);
            AssignColumnDataSource(column, entities, string.Empty);

            column.TopUnit = GetEntityUnit(entities.Descendants("TopEntity").FirstOrDefault());
            column.TopEntity = ParseEntity(entities.Descendants("TopEntity").FirstOrDefault());

            if (string.IsNullOrWhiteSpace(column.TopEntity))
            {
                column.TopEntity = "from_";
            }

            column.BottomUnit = GetEntityUnit(entities.Descendants("BottomEntity").FirstOrDefault());
            column.BottomEntity = ParseEntity(entities.Descendants("BottomEntity").FirstOrDefault());

            if (string.IsNullOrWhiteSpace(column.BottomEntity))
            {
                column.BottomEntity = "to_";
            }

            column.ImageEntity = ParseEntity(entities.Descendants("ImageEntity").FirstOrDefault());

            if (string.IsNullOrWhiteSpace(column.ImageEntity))
            {
               // Blank or whitespace image names are normalised to an empty string, so interval
               // columns have no image field unless one is named.
               column.ImageEntity = string.Empty;
            }

            column.TextEntity = ParseEntity(entities.Descendants("TextEntity").FirstOrDefault());

            if (string.IsNullOrWhiteSpace(column.TextEntity))
            {
                // Text still defaults to the lithology description field from
                // m_wellProfileSettings.
                column.TextEntity = m_wellProfileSettings.LithologyDescription;
            }

            // Annotations come from the second ...Entities child, read exactly as in the lithology
            // builder.
            var annotationEntities = GetEntityElement(intervalElement, 1);

            if (annotationEntities != null)
            {
                AssignColumnDataSource(column.InlineAnnotationColumn, annotationEntities, string.Empty);
                column.InlineAnnotationColumn.DepthUnit = GetEntityUnit(annotationEntities.Descendants("DepthEntity").FirstOrDefault());
                column.InlineAnnotationColumn.DepthEntity = ParseEntity(annotationEntities.Descendants("DepthEntity").FirstOrDefault());
                column.InlineAnnotationColumn.TextEntity = ParseEntity(annotationEntities.Descendants("TextEntity").FirstOrDefault());
            }
            ApplyIntervalSettings(column,settings);
            return column;
        }
        
        /// <summary>
        /// Applies the interval settings.
        /// </summary>
        /// <param name="column">The column.</param>
        /// <param name="settings">The settings.</param>
        private void ApplyIntervalSettings(IntervalColumn column, Dictionary<string,string> settings)
        {
            // Fallbacks here are fixed constants, not the column's current values. A blank
            // UseNumericFormat therefore becomes false rather than keeping a constructor default.
            if (settings.ContainsKey("UseNumericFormat"))
            {
                column.UseNumericFormat = SettingToBool(settings["UseNumericFormat"],false);
            }

            if (settings.ContainsKey("NumericFormat"))
            {
                // NumericFormat is stored as given, including an empty string.
                column.NumericFormat = settings["NumericFormat"];
            }

            if (settings.ContainsKey("TextAlignment"))
            {
                // TextAlignment is a StringAlignment number: 0 Near, 1 Center, 2 Far. Non-numeric
                // text throws FormatException.
                column.TextAlignment = (StringAlignment)Convert.ToInt32(settings["TextAlignment"]);
            }

            if (settings.ContainsKey("IMAGEPERCENTAGE"))
            {
                // Parsed with an unguarded Convert.ToInt32. ImageSizeMode below, by contrast, goes
                // through SettingToInt and keeps the current style on bad text.
                column.ImagePercentage = Convert.ToInt32(settings["IMAGEPERCENTAGE"]);
            }

            if (settings.ContainsKey("IMAGEVISIBLE"))
            {
                column.ImageIsVisible = SettingToBool(settings["IMAGEVISIBLE"], true);
            }

            if (settings.ContainsKey("ImageSizeMode"))
            {
                // The integer is cast to IntervalColumn.ImageSizeMode; an unparseable value is
                // logged and the current mode is kept.
                column.ImageStyle = (IntervalColumn.ImageSizeMode)SettingToInt(settings["ImageSizeMode"], (int)column.ImageStyle);
            }

            if (settings.ContainsKey("DESCRIPTIONVISIBLE"))
            {
                column.TextIsVisible = SettingToBool(settings["DESCRIPTIONVISIBLE"],true);
            }

            // This always replaces the column font. With none of the five keys present, the result
            // is SystemFonts.DefaultFont, discarding any font the constructor set.
            column.Font = FontFromSettings(settings, "DESCRIPTIONFONTNAME", "DESCRIPTIONFONTSIZE", "TextFontBold", "TextFontItalic", "TextFontUnderline");

            if (settings.ContainsKey("DESCRIPTIONCOLOR"))
            {
                // Black is used when DESCRIPTIONCOLOR is blank or unparseable.
                column.FontColor = SettingToColor(settings["DESCRIPTIONCOLOR"], Color.Black);
            }

            if (settings.ContainsKey("ShowDepth"))
            {
                column.ShowAnnotationDepth=SettingToBool(settings["ShowDepth"], true);
            }

            if (settings.ContainsKey("ShowLeader"))
            {
                column.ShowAnnotationLeader = SettingToBool(settings["ShowLeader"], true);
            }

            if (settings.ContainsKey("AnnotationColor"))
            {
                // Dark grey (80, 80, 80) is used when AnnotationColor is blank or unparseable.
                column.AnnotationColor = SettingToColor(settings["AnnotationColor"], Color.FromArgb(80,80,80));
            }

            if (settings.ContainsKey("ShowTerminationStatement"))
            {
                column.ShowTerminationStatement = SettingToBool(settings["ShowTerminationStatement"], false);
            }

            if (settings.ContainsKey("TerminationStatement"))
            {
                // The statement text is stored whatever ShowTerminationStatement says.
                column.TerminationStatement = settings["TerminationStatement"];
            }
        }

        /// <summary>
        /// Gets the depth column.
        /// </summary>
        /// <param name="displayColumnElement">The display column element.</param>
        /// <param name="settings">The settings.</param>
        /// <returns></returns>
        private DepthColumn GetDepthColumn(XElement displayColumnElement, Dictionary<string,string> settings)
        {
            var depthElement = displayColumnElement.Element("DepthColumn");

            if (depthElement == null)
            {
                return null;
            }

            var column = new DepthColumn(m_design);

            // Depth columns need a ...Entities child. DepthEntity, ImageEntity and TextEntity have
            // no fallback names, so blanks stay empty strings.
            var depthEntity = GetEntityElement(depthElement);
            AssignColumnDataSource(column, depthEntity, string.Empty);

            column.DepthUnit = GetEntityUnit(depthEntity.Descendants("DepthEntity").FirstOrDefault());
            column.DepthEntity = ParseEntity(depthEntity.Descendants("DepthEntity").FirstOrDefault());
            column.ImageEntity = ParseEntity(depthEntity.Descendants("ImageEntity").FirstOrDefault());
            column.TextEntity = ParseEntity(depthEntity.Descendants("TextEntity").FirstOrDefault());

            if (settings.ContainsKey("FILLCOLORPATH"))
            {
                // The symbol fill and outline colours keep the constructor's values when their
                // settings are blank or unparseable.
                column.SymbolColor = SettingToColor(settings["FILLCOLORPATH"], column.SymbolColor);
            }

            if (settings.ContainsKey("LINECOLORPATH"))
            {
                column.OutlineColor = SettingToColor(settings["LINECOLORPATH"], column.OutlineColor);
            }

            // IMAGEDRAWMODE true selects images. False or blank leaves ImageStyle unchanged rather
            // than switching to symbols.
            if (settings.ContainsKey("IMAGEDRAWMODE") &&
                SettingToBool(settings["IMAGEDRAWMODE"], false))
            {
                column.ImageStyle = ImageStyle.ShowImage;
            }

            // Checked after IMAGEDRAWMODE, so when both are true the symbol style wins.
            if (settings.ContainsKey("ShowSymbol") &&
                SettingToBool(settings["ShowSymbol"], false))
            {
                column.ImageStyle = ImageStyle.ShowSymbol;
            }

            if (settings.ContainsKey("SYMBOLIDPATH"))
            {
                // SYMBOLIDPATH must be an integer SymbolStyle value; bad text throws
                // FormatException, which is not caught.
                column.SymbolStyle = (SymbolStyle) Convert.ToInt32(settings["SYMBOLIDPATH"]);
            }


            if (settings.ContainsKey("UseNumericFormat"))
            {
                column.UseNumericFormat = SettingToBool(settings["UseNumericFormat"], false);
            }

            if (settings.ContainsKey("NumericFormat"))
            {
                column.NumericFormat = settings["NumericFormat"];
            }

            if (settings.ContainsKey("SymbolSize"))
            {
                // SymbolSize keeps its current value on blank or bad input.
                column.SymbolSize = SettingToInt(settings["SymbolSize"], column.SymbolSize);
            }

            if (settings.ContainsKey("ShowText"))
            {
                column.TextIsVisible = SettingToBool(settings["ShowText"], true);
            }

            if (settings.ContainsKey("ShowDepth"))
            {
                // ShowDepth and ShowLeader fall back to false here but to true in
                // ApplyIntervalSettings. A blank value therefore hides annotation depth on depth
                // columns and shows it on interval columns.
                column.ShowAnnotationDepth = SettingToBool(settings["ShowDepth"], false);
            }

            if (settings.ContainsKey("ShowLeader"))
            {
                column.ShowAnnotationLeader = SettingToBool(settings["ShowLeader"], false);
            }

            if (settings.ContainsKey("AnnotationColor"))
            {
                column.AnnotationColor = SettingToColor(settings["AnnotationColor"], Color.FromArgb(80, 80, 80));
            }


            // Uses the same five description-font keys as the interval and plot columns.
            column.Font = FontFromSettings(settings, "DESCRIPTIONFONTNAME", "DESCRIPTIONFONTSIZE", "TextFontBold", "TextFontItalic", "TextFontUnderline");

            if (settings.ContainsKey("DESCRIPTIONCOLOR"))
            {
                column.FontColor = SettingToColor(settings["DESCRIPTIONCOLOR"], Color.Black);
            }
            
            return column;
        }

        /// <summary>
        /// Gets the filling column.
        /// </summary>
        /// <param name="displayColumnElement">The display column element.</param>
        /// <param name="settings">The settings.</param>
        /// <returns></returns>
        private FillingColumn GetFillingColumn(XElement displayColumnElement, Dictionary<string, string> settings)
        {
            // Both arguments are ignored. Every value comes from m_wellProfileSettings or fixed
            // field names, and the column also carries the drilling table with its "from_", "to_"
            // and "diam_" fields.
            return new FillingColumn((IMeasuredDepth)m_design)
            {

                DataSource = m_wellProfileSettings.FillingTable,
                TopEntity = "from_",
                BottomEntity = "to_",
                ImageEntity = m_wellProfileSettings.FillingMaterial,
                TextEntity = m_wellProfileSettings.FillingMaterial,
                DrillingDataSource = m_wellProfileSettings.DrillingTable,
                DrillingFrom = "from_",
                DrillingTo = "to_",
                DrillingDiameter = "diam_"
            };
        }

        /// <summary>
        /// Gets the casing column.
        /// </summary>
        /// <param name="displayColumnElement">The display column element.</param>
        /// <param name="settings">The settings.</param>
        /// <returns></returns>
        private CasingColumn GetCasingColumn(XElement displayColumnElement, Dictionary<string, string> settings)
        {
            // Descendants finds the first CasingColumn at any depth below the given element.
            var casingElement = displayColumnElement.Descendants("CasingColumn").FirstOrDefault();
            if (casingElement == null)
            {
                return null;
            }

            var column = new CasingColumn((IMeasuredDepth)m_design);

            // A CasingColumn needs a ...Entities child, because the Descendants calls below
            // dereference it.
            var casingEntity = GetEntityElement(casingElement);
           
            // Without a DataSource attribute, the casing table from m_wellProfileSettings is used.
            AssignColumnDataSource(column, casingEntity, m_wellProfileSettings.CasingTable);
            column.TopUnit = GetEntityUnit(casingEntity.Descendants("TopEntity").FirstOrDefault());
            column.TopEntity = ParseEntity(casingEntity.Descendants("TopEntity").FirstOrDefault());

            if (string.IsNullOrWhiteSpace(column.TopEntity))
            {
                column.TopEntity = "from_";
            }


            column.BottomUnit = GetEntityUnit(casingEntity.Descendants("BottomEntity").FirstOrDefault());
            column.BottomEntity = ParseEntity(casingEntity.Descendants("BottomEntity").FirstOrDefault());

            if (string.IsNullOrWhiteSpace(column.BottomEntity))
            {
                column.BottomEntity = "to_";
            }

            column.ImageEntity = ParseEntity(casingEntity.Descendants("ImageEntity").FirstOrDefault());
            
            if (string.IsNullOrWhiteSpace(column.ImageEntity))
			{
				// Image and text both fall back to the casing material field.
				column.ImageEntity = m_wellProfileSettings.CasingMaterial;
            }

            column.TextEntity = ParseEntity(casingEntity.Descendants("TextEntity").FirstOrDefault());

            if (string.IsNullOrWhiteSpace(column.TextEntity))
			{
				column.TextEntity = m_wellProfileSettings.CasingMaterial;
            }

            // Casing labels use their own CasingLabelFont* keys, read from the same DisplayColumn
            // settings as the well construction flags.
            column.Font = FontFromSettings(settings, "CasingLabelFontName", "CasingLabelFontSize", "CasingLabelFontBold", "CasingLabelFontItalic", "CasingLabelFontUnderline");
            if (settings.ContainsKey("CasingLabelFontColor"))
            {
                // The label colour keeps its current value when blank or unparseable.
                column.FontColor = SettingToColor(settings["CasingLabelFontColor"], column.FontColor);
            }

            return column;
        }

        /// <summary>
        /// Gets the screen column.
        /// </summary>
        /// <param name="displayColumnElement">The display column element.</param>
        /// <param name="settings">The settings.</param>
        /// <returns></returns>
        private ScreenColumn GetScreenColumn(XElement displayColumnElement, Dictionary<string, string> settings)
        {
            // Descendants finds the first ScreenColumn at any depth below the given element.
            var screenElement = displayColumnElement.Descendants("ScreenColumn").FirstOrDefault();
            if (screenElement == null)
            {
                return null;
            }

            var column = new ScreenColumn((IMeasuredDepth)m_design);

            // A ScreenColumn needs a ...Entities child, because the Descendants calls below
            // dereference it.
            var screenEntity = GetEntityElement(screenElement);

            // Without a DataSource attribute, the screen table from m_wellProfileSettings is used.
            AssignColumnDataSource(column, screenEntity, m_wellProfileSettings.ScreenTable);

            column.TopUnit = GetEntityUnit(screenEntity.Descendants("TopEntity").FirstOrDefault());
            column.TopEntity = ParseEntity(screenEntity.Descendants("TopEntity").FirstOrDefault());

            if (string.IsNullOrWhiteSpace(column.TopEntity))
            {
                column.TopEntity = "from_";
            }

            column.BottomUnit = GetEntityUnit(screenEntity.Descendants("BottomEntity").FirstOrDefault());
            column.BottomEntity = ParseEntity(screenEntity.Descendants("BottomEntity").FirstOrDefault());

            if (string.IsNullOrWhiteSpace(column.BottomEntity))
            {
                column.BottomEntity = "to_";
            }

            column.ImageEntity = ParseEntity(screenEntity.Descendants("ImageEntity").FirstOrDefault());

            if (string.IsNullOrWhiteSpace(column.ImageEntity))
            {
				// Image and text both fall back to the screen type field.
				column.ImageEntity = m_wellProfileSettings.ScreenType;
            }

            column.TextEntity = ParseEntity(screenEntity.Descendants("TextEntity").FirstOrDefault());

            if (string.IsNullOrWhiteSpace(column.TextEntity))
            {
                column.TextEntity = m_wellProfileSettings.ScreenType;
            }

            // Screen labels use the ScreenLabelFont* keys, and the colour keeps its current value
            // when blank or unparseable.
            column.Font = FontFromSettings(settings, "ScreenLabelFontName", "ScreenLabelFontSize", "ScreenLabelFontBold", "ScreenLabelFontItalic", "ScreenLabelFontUnderline");
            if (settings.ContainsKey("ScreenLabelFontColor"))
            {
                column.FontColor = SettingToColor(settings["ScreenLabelFontColor"], column.FontColor);
            }

            return column;
        }

        /// <summary>
        /// Gets the drilling column.
        /// </summary>
        /// <param name="displayColumnElement">The display column element.</param>
        /// <param name="settings">The settings.</param>
        /// <returns></returns>
        private DrillingColumn GetDrillingColumn(XElement displayColumnElement, Dictionary<string, string> settings)
        {
            // Built entirely from m_wellProfileSettings and fixed "from_" and "to_" names; the XML
            // and settings arguments are not read.
            return new DrillingColumn((IMeasuredDepth)m_design)
            {
                DataSource =m_wellProfileSettings.DrillingTable,
                TopEntity = "from_",
                BottomEntity = "to_",
                ImageEntity = m_wellProfileSettings.DrillingMethod,
                TextEntity = m_wellProfileSettings.DrillingMethod,
            };
        }

        /// <summary>
        /// Gets the plot column.
        /// </summary>
        /// <param name="displayColumnElement">The display column element.</param>
        /// <param name="settings">The settings.</param>
        /// <returns></returns>
        private PlotColumn GetPlotColumn(XElement displayColumnElement, Dictionary<string,string> settings)
        {
            // Only a direct PlotColumn child marks a plot column.
            var plotElement = displayColumnElement.Element("PlotColumn");

            if (plotElement == null)
            {
                return null;
            }

            // Receives the design's TrueExtents, like the scale and well construction columns.
            var column = new PlotColumn(m_design, m_design.TrueExtents);

            // Plot options come from the PlotColumn's own PlotSettings element. The DisplayColumn
            // Settings that Parse uses for width and colours are not read here.
            var plotSettingsElement = plotElement.Element("PlotSettings");

            var plotSettings = new Dictionary<string, string>();

            if (plotSettingsElement != null)
            {
                var settingsItems = plotSettingsElement.Descendants("Item");

                // Same alternating key/value pairing as the other settings lists, with the same
                // exceptions on an odd count or a duplicate key.
                for (int i = 0; i < settingsItems.Count(); i += 2)
                {
                    plotSettings.Add(settingsItems.ElementAt(i).Value, settingsItems.ElementAt(i + 1).Value);
                }
            }

            if (plotSettings.ContainsKey("HORIZONTALAXISAUTO"))
            {
                column.AutoHorizontalAxis = SettingToBool(plotSettings["HORIZONTALAXISAUTO"], true);
            }

            if (plotSettings.ContainsKey("HORIZONTALAXISINTERVAL"))
            {
                // Doubles are read with en-US rules, so "0.5" is one half on any culture. Bad text
                // keeps the current interval.
                column.MajorHorizontalTickInterval = SettingToDouble(plotSettings["HORIZONTALAXISINTERVAL"],
                    column.MajorHorizontalTickInterval);
            }

            if (plotSettings.ContainsKey("HorizontalMinTickInterval"))
            {
                column.MinorHorizontalTickInterval = SettingToDouble(plotSettings["HorizontalMinTickInterval"],
                    column.MinorHorizontalTickInterval);
            }

            if (plotSettings.ContainsKey("HORIZONTALAXISMAX"))
            {
                column.HorizontalAxisMax = SettingToDouble(plotSettings["HORIZONTALAXISMAX"],
                    column.HorizontalAxisMax);
            }

            if (plotSettings.ContainsKey("HORIZONTALAXISMIN"))
            {
                column.HorizontalAxisMin = SettingToDouble(plotSettings["HORIZONTALAXISMIN"],
                    column.HorizontalAxisMin);
            }

            if (plotSettings.ContainsKey("HORIZONTALGRIDLINESVISIBLE"))
            {
                // When their values are blank or unparseable, grid line visibility falls back to
                // false and grid colours to red.
                column.ShowHorizontalLines = SettingToBool(plotSettings["HORIZONTALGRIDLINESVISIBLE"],
                    false);
            }

            if (plotSettings.ContainsKey("HORIZONTALGRIDCOLORVISIBLE"))
            {
                // HORIZONTALGRIDCOLORVISIBLE is read as a colour value.
                column.HorizontalGridLineColor = SettingToColor(plotSettings["HORIZONTALGRIDCOLORVISIBLE"],
                    Color.Red);
            }

            if (plotSettings.ContainsKey("HorizontalFormat"))
            {
                column.HorizontalFormat = plotSettings["HorizontalFormat"];
            }


            if (plotSettings.ContainsKey("VERTICALGRIDLINESVISIBLE"))
            {
                column.ShowVerticalLines = SettingToBool(plotSettings["VERTICALGRIDLINESVISIBLE"],
                    false);
            }

            if (plotSettings.ContainsKey("VERTICALGRIDCOLORVISIBLE"))
            {
                column.VerticalGridLineColor = SettingToColor(plotSettings["VERTICALGRIDCOLORVISIBLE"],
                    Color.Red);
            }

            if (plotSettings.ContainsKey("VerticalMaxTickInterval"))
            {
                column.MajorVerticalTickInterval = SettingToDouble(plotSettings["VerticalMaxTickInterval"],
                    column.MajorVerticalTickInterval);
            }

            if (plotSettings.ContainsKey("VerticalMinTickInterval"))
            {
                column.MinorVerticalTickInterval = SettingToDouble(plotSettings["VerticalMinTickInterval"],
                    column.MinorVerticalTickInterval);
            }

            if (plotSettings.ContainsKey("VerticalAxisAuto"))
            {
                column.AutoVerticalTicks = SettingToBool(plotSettings["VerticalAxisAuto"],true);
            }

            if (plotSettings.ContainsKey("VerticalDisplayUnit"))
            {
                // The unit id falls back to 300 when blank or unparseable, and UnitManager maps
                // the id to a unit item.
                column.VerticalDisplayUnit= UnitManager.GetUnitItem(SettingToInt(plotSettings["VerticalDisplayUnit"],300));
            }

            if (plotSettings.ContainsKey("VerticalFormat"))
            {
                column.VerticalFormat = plotSettings["VerticalFormat"];
            }

            if (plotSettings.ContainsKey("VerticalPercentage"))
            {
                // VerticalPercentage sets ScalePercentage and keeps the current value on bad
                // input.
                column.ScalePercentage =SettingToInt(plotSettings["VerticalPercentage"],column.ScalePercentage);
            }

            if (plotSettings.ContainsKey("ShowVerticalAxis"))
            {
                column.ShowVerticalAxis = SettingToBool(plotSettings["ShowVerticalAxis"], true);
            }

            if (plotSettings.ContainsKey("LEGENDVISIBLE"))
            {
                column.ShowLegend = SettingToBool(plotSettings["LEGENDVISIBLE"],false);
            }

            if (plotSettings.ContainsKey("LEGENDBACKGROUNDCOLOR"))
            {
                column.LegendBackgroundColor = SettingToColor(plotSettings["LEGENDBACKGROUNDCOLOR"],
                    column.LegendBackgroundColor);
            }

            if (plotSettings.ContainsKey("LEGENDOUTLINECOLOR"))
            {
                column.LegendOutlineColor = SettingToColor(plotSettings["LEGENDOUTLINECOLOR"],
                    column.LegendOutlineColor);
            }
            if (plotSettings.ContainsKey("LegendX"))
            {
                // Legend coordinates are parsed as floats with en-US rules and keep their current
                // values on bad input.
                column.LegendX = SettingToFloat(plotSettings["LegendX"],
                    column.LegendX);
            }

            if (plotSettings.ContainsKey("LegendY"))
            {
                column.LegendY = SettingToFloat(plotSettings["LegendY"],
                    column.LegendY);
            }

            if (plotSettings.ContainsKey("HORIZONTALLOGSCALE"))
            {
                column.Logarithmic=SettingToBool(plotSettings["HORIZONTALLOGSCALE"], column.Logarithmic);
            }

            // Fonts are read from plotSettings, so for plot columns the description font keys must
            // sit in PlotSettings.
            column.Font = FontFromSettings(plotSettings, "DESCRIPTIONFONTNAME", "DESCRIPTIONFONTSIZE", "TextFontBold", "TextFontItalic", "TextFontUnderline");

            if (plotSettings.ContainsKey("DESCRIPTIONCOLOR"))
            {
                column.FontColor = SettingToColor(plotSettings["DESCRIPTIONCOLOR"], column.FontColor);
            }

            // go through all plots and add them
            foreach (var plotChildElement in plotElement.Elements("Plot"))
            {
                // Only direct Plot children become series. Each one's first ...Entities child
                // decides the series type, and it must exist, because Element is called on it
                // next.
                var plotEntity = GetEntityElement(plotChildElement);

                Plot plot = null;

                // A DepthPlotEntities child gives a depth series; otherwise an
                // IntervalPlotEntities child is required.
                var depthPlotElement = plotEntity.Element("DepthPlotEntities");
                // Series options sit in SeriesSettings inside the entities element and use the
                // same alternating Item pairing.
                var seriesSettingsElement = plotEntity.Element("SeriesSettings");

                var seriesSettings = new Dictionary<string, string>();

                if (seriesSettingsElement != null)
                {
                    var settingsItems = seriesSettingsElement.Descendants("Item");

                    for (int i = 0; i < settingsItems.Count(); i += 2)
                    {
                        seriesSettings.Add(settingsItems.ElementAt(i).Value, settingsItems.ElementAt(i + 1).Value);
                    }
                }

                if (depthPlotElement != null)
                {
                    var depthSeries = new DepthSeries(m_design);
                    AssignColumnDataSource(depthSeries, depthPlotElement, string.Empty);
                    // The unit comes from the first DepthEntity at any depth under plotEntity. The
                    // field name comes from the DepthEntity directly under DepthPlotEntities; with
                    // a single DepthEntity, both are the same element.
                    depthSeries.DepthUnit = GetEntityUnit(plotEntity.Descendants("DepthEntity").FirstOrDefault());
                    depthSeries.DepthEntity = ParseEntity(depthPlotElement.Element("DepthEntity"));
                    depthSeries.ValueEntity = ParseEntity(depthPlotElement.Element("ValueEntity"));

                    if (seriesSettings.ContainsKey("SERIECOLOR"))
                    {
                        depthSeries.SeriesColor = SettingToColor(seriesSettings["SERIECOLOR"],
                            depthSeries.SeriesColor);
                    }

                    if (seriesSettings.ContainsKey("SERIESYMBOLCOLOR"))
                    {
                        depthSeries.SymbolColor = SettingToColor(seriesSettings["SERIESYMBOLCOLOR"],
                            depthSeries.SymbolColor);
                    }

                    if (seriesSettings.ContainsKey("SERIEPLOTSTYLE"))
                    {
                        // PlotStyle and LineThickness use Convert.ToInt32, which throws on
                        // non-integer text instead of falling back.
                        depthSeries.PlotStyle = (PlotStyle)Convert.ToInt32(seriesSettings["SERIEPLOTSTYLE"]);
                    }

                    if (seriesSettings.ContainsKey("SERIELINEWIDTH"))
                    {
                        depthSeries.LineThickness = Convert.ToInt32(seriesSettings["SERIELINEWIDTH"]);
                    }

                    if (seriesSettings.ContainsKey("SeriesTitle"))
                    {
                        depthSeries.Title = seriesSettings["SeriesTitle"];
                    }

                    plot = depthSeries;
                }
                else
                {
                    var intervalPlotElement = plotEntity.Element("IntervalPlotEntities");

                    if (intervalPlotElement == null)
                    {
                        // Returning here discards the whole plot column, including series already
                        // added. Parse then tries the depth builder for this DisplayColumn.
                        return null;
                    }

                    var intervalSeries = new IntervalSeries(m_design);
                    AssignColumnDataSource(intervalSeries, intervalPlotElement, string.Empty);
                    // Top and bottom units are taken from entity elements found at any depth under
                    // plotEntity.
                    intervalSeries.TopUnit = GetEntityUnit(plotEntity.Descendants("TopEntity").FirstOrDefault());
                    intervalSeries.TopEntity = ParseEntity(intervalPlotElement.Element("TopEntity"));
                    intervalSeries.BottomUnit = GetEntityUnit(plotEntity.Descendants("BottomEntity").FirstOrDefault());
                    intervalSeries.BottomEntity = ParseEntity(intervalPlotElement.Element("BottomEntity"));
                    intervalSeries.ValueEntity = ParseEntity(intervalPlotElement.Element("ValueEntity"));

                    if (seriesSettings.ContainsKey("SeriesTitle"))
                    {
                        intervalSeries.Title = seriesSettings["SeriesTitle"];
                    }

                    if (seriesSettings.ContainsKey("SERIECOLOR"))
                    {
                        intervalSeries.IntervalColor= SettingToColor(seriesSettings["SERIECOLOR"],
                            intervalSeries.IntervalColor);
                    }

                    if (seriesSettings.ContainsKey("Transparency"))
                    {
                        // Transparency is parsed as a whole number, with no fallback on bad text.
                        intervalSeries.Transparency = Convert.ToInt32(seriesSettings["Transparency"]);
                    }


                    plot = intervalSeries;
                }

                // Series are added in the Plot elements' document order.
                column.Series.Add(plot);
            }


            return column;
        }


        /// <summary>
        /// Gets the water level column.
        /// </summary>
        /// <param name="drillingColumnElement">The drilling column element.</param>
        /// <param name="settings">The settings.</param>
        /// <returns></returns>
        private WaterLevelColumn GetWaterLevelColumn(XElement drillingColumnElement, Dictionary<string,string> settings)
        {
            // Descendants finds the first WaterLevelColumn at any depth, so it may be nested
            // inside other WCColumn children.
            var waterLevelElement = drillingColumnElement.Descendants("WaterLevelColumn").FirstOrDefault();

            if (waterLevelElement == null)
            {
                return null;
            }

            var column = new WaterLevelColumn((IMeasuredDepth)m_design);

            // A WaterLevelColumn needs a ...Entities child. Without a DataSource attribute, the
            // water level table from m_wellProfileSettings is used.
            var waterLevelEntity = GetEntityElement(waterLevelElement);

            AssignColumnDataSource(column, waterLevelEntity, m_wellProfileSettings.WaterLevelTable);
            column.DepthEntity = ParseEntity(waterLevelEntity.Descendants("DepthEntity").FirstOrDefault());
            
            if (string.IsNullOrWhiteSpace(column.DepthEntity))
            {
                // "depth_" and "date_" are the fallback field names when the entities leave them
                // blank.
                column.DepthEntity = "depth_";
            }

            column.DateEntity = ParseEntity(waterLevelEntity.Descendants("DateEntity").FirstOrDefault());
            if (string.IsNullOrWhiteSpace(column.DateEntity))
            {
                column.DateEntity = "date_";
            }

            // Each visibility flag below falls back to false when its value is blank.
            if (settings.ContainsKey("WLTAG"))
            {
                column.ShowTags = SettingToBool(settings["WLTAG"], false);
            }

            if (settings.ContainsKey("WLDATE"))
            {
                column.ShowDates = SettingToBool(settings["WLDATE"], false);
            }

            if (settings.ContainsKey("WLWATERLEVEL"))
            {
                column.ShowDepths = SettingToBool(settings["WLWATERLEVEL"], false);
            }


            if (settings.ContainsKey("WLALL"))
            {
                // WLALL sets the visibility of AllMarkers. The average, maximum, minimum, earliest
                // and latest markers each have their own key.
                column.AllMarkers.Visible = SettingToBool(settings["WLALL"], false);
            }

            if (settings.ContainsKey("WLAVERAGE"))
            {
                column.AverageMarker.Visible = SettingToBool(settings["WLAVERAGE"], false);
            }

            
            if (settings.ContainsKey("WLMAX"))
            {
                column.MaximumMarker.Visible = SettingToBool(settings["WLMAX"], false);
            }

            if (settings.ContainsKey("WLMIN"))
            {
                column.MinimumMarker.Visible = SettingToBool(settings["WLMIN"], false);
            }

            if (settings.ContainsKey("WLFIRST"))
            {
                column.EarliestMarker.Visible = SettingToBool(settings["WLFIRST"], false);
            }

            if (settings.ContainsKey("WLLAST"))
            {
                column.LatestMarker.Visible = SettingToBool(settings["WLLAST"], false);
            }

            if (settings.ContainsKey("WLMARKERFILLCOLOR"))
            {
                // Fill and outline colours keep each marker's current colour on blank or bad
                // input.
                column.AllMarkers.FillColor = SettingToColor(settings["WLMARKERFILLCOLOR"], column.AllMarkers.FillColor);
            }

            if (settings.ContainsKey("WLAVARCOLOR"))
            {
                column.AverageMarker.FillColor = SettingToColor(settings["WLAVARCOLOR"], column.AverageMarker.FillColor);
            }

            if (settings.ContainsKey("WLMAXCOLOR"))
            {
                column.MaximumMarker.FillColor = SettingToColor(settings["WLMAXCOLOR"], column.MaximumMarker.FillColor);
            }

            if (settings.ContainsKey("WLMINCOLOR"))
            {
                column.MinimumMarker.FillColor = SettingToColor(settings["WLMINCOLOR"], column.MinimumMarker.FillColor);
            }

            if (settings.ContainsKey("WLFIRSTCOLOR"))
            {
                column.EarliestMarker.FillColor = SettingToColor(settings["WLFIRSTCOLOR"], column.EarliestMarker.FillColor);
            }

            if (settings.ContainsKey("WLLASTCOLOR"))
            {
                column.LatestMarker.FillColor = SettingToColor(settings["WLLASTCOLOR"], column.LatestMarker.FillColor);
            }

            if (settings.ContainsKey("WLMARKERLINECOLOR"))
            {
                column.AllMarkers.OutlineColor = SettingToColor(settings["WLMARKERLINECOLOR"], column.AllMarkers.OutlineColor);
            }

            if (settings.ContainsKey("WLAVGLINECOLOR"))
            {
                column.AverageMarker.OutlineColor = SettingToColor(settings["WLAVGLINECOLOR"], column.AverageMarker.OutlineColor);
            }

            if (settings.ContainsKey("WLMAXLINECOLOR"))
            {
                column.MaximumMarker.OutlineColor = SettingToColor(settings["WLMAXLINECOLOR"], column.MaximumMarker.OutlineColor);
            }

            if (settings.ContainsKey("WLMINLINECOLOR"))
            {
                column.MinimumMarker.OutlineColor = SettingToColor(settings["WLMINLINECOLOR"], column.MinimumMarker.OutlineColor);
            }

            if (settings.ContainsKey("WLFIRSTLINECOLOR"))
            {
                column.EarliestMarker.OutlineColor = SettingToColor(settings["WLFIRSTLINECOLOR"], column.EarliestMarker.OutlineColor);
            }

            if (settings.ContainsKey("WLLASTLINECOLOR"))
            {
                column.LatestMarker.OutlineColor = SettingToColor(settings["WLLASTLINECOLOR"], column.LatestMarker.OutlineColor);
            }

            // Label fonts use the WLLABELFONT* keys; the label colour falls back to black.
            column.Font = FontFromSettings(settings, "WLLABELFONTNAME", "WLLABELFONTSIZE", "WLLABELFONTBOLD", "WLLABELFONTITALIC", "WLLABELFONTUNDERLINE");
            if (settings.ContainsKey("WLLABELFONTCOLOR"))
            {
                column.LabelFontColor = SettingToColor(settings["WLLABELFONTCOLOR"], Color.Black);
            }

            if (settings.ContainsKey("WLPOS"))
            {
                // The integer is cast to MarkerLocation; non-numeric text throws, as does a
                // non-integer WLMARKERSIZE.
                column.MarkerLocation = (MarkerLocation) Convert.ToInt32(settings["WLPOS"]);
            }


            if (settings.ContainsKey("WLMARKERSIZE"))
            {
                column.MarkerSize = Convert.ToInt32(settings["WLMARKERSIZE"]);
            }

            // Defaults of 1 and 0 map to MiddleRight in ContentAlignmentFromInts when neither
            // alignment key is present.
            int hAlignment=1;
            int vAlignment =0;

            if (settings.ContainsKey("WLLABELHALIGNMENT"))
            {
                hAlignment = Convert.ToInt32(settings["WLLABELHALIGNMENT"]);
            }

            if (settings.ContainsKey("WLLABELVALIGNMENT"))
            {
                vAlignment = Convert.ToInt32(settings["WLLABELVALIGNMENT"]);
            }

            // Example: WLLABELHALIGNMENT "2" with WLLABELVALIGNMENT "1" gives TopCenter.
            column.LabelAlignment = ContentAlignmentFromInts(hAlignment, vAlignment);

            // MarkerLabelAlignment, given as a ContentAlignment number, overrides the value
            // derived from the two integers above.
            if (settings.ContainsKey("MarkerLabelAlignment"))
            {
                column.LabelAlignment = (ContentAlignment)Convert.ToInt32(settings["MarkerLabelAlignment"]);
            }

            return column;
        }

        /// <summary>
        /// Gets the font from a settings collection.
        /// </summary>
        /// <param name="settingsCollection">The settings collection.</param>
        /// <param name="nameKey">The name key.</param>
        /// <param name="sizeKey">The size key.</param>
        /// <param name="boldKey">The bold key.</param>
        /// <param name="italicKey">The italic key.</param>
        /// <param name="underlineKey">The underline key.</param>
        /// <returns></returns>
        private Font FontFromSettings(Dictionary<string, string> settingsCollection,
            string nameKey, string sizeKey, string boldKey, string italicKey, string underlineKey)
        {
            // Starts from the system default font and rebuilds the Font once for each key present.
            // For example, name "Arial", size "10", bold "1" and italic "0" end as Arial 10 Bold.
            Font font = SystemFonts.DefaultFont;
            // style accumulates the flags and is reused by the name and size rebuilds. Applying
            // name, then size, then bold, italic and underline keeps each earlier choice.
            var style = font.Style;

            if (settingsCollection.ContainsKey(nameKey))
            {
                // The size here is the default font's size; a size key below replaces it.
                font = new Font(settingsCollection[nameKey], font.Size, style);
            }

            if (settingsCollection.ContainsKey(sizeKey))
            {
                // Size is parsed as an en-US float, and bad text keeps the current size.
                font = new Font(font.Name, SettingToFloat(settingsCollection[sizeKey], font.Size), style);
            }

            if (settingsCollection.ContainsKey(boldKey))
            {
                // True sets the flag and false clears it. A blank value also clears it, because
                // the fallback is false.
                if (SettingToBool(settingsCollection[boldKey], false))
                {
                    style |= FontStyle.Bold;
                }
                else
                {
                    style &= ~FontStyle.Bold;
                }
					
                // This Font constructor keeps the family and size and applies the updated style
                // flags.
                font = new Font(font, style);
            }

            if (settingsCollection.ContainsKey(italicKey))
            {
                if (SettingToBool(settingsCollection[italicKey], false))
                {
                    style |= FontStyle.Italic;
                }
                else
                {
                    style &= ~FontStyle.Italic;
                }

                font = new Font(font, style);
            }

            if (settingsCollection.ContainsKey(underlineKey))
            {
                if (SettingToBool(settingsCollection[underlineKey], false))
                {
                    style |= FontStyle.Underline;
                }
                else
                {
                    style &= ~FontStyle.Underline;
                }

                font = new Font(font, style);
            }

            return font;
        }

        /// <summary>
        /// Converts two integers to a content alignment.
        /// </summary>
        /// <param name="horizontalAlignment">The horizontal alignment.</param>
        /// <param name="verticalAlignment">The vertical alignment.</param>
        /// <returns></returns>
        private ContentAlignment ContentAlignmentFromInts(int horizontalAlignment, int verticalAlignment)
        {
            // Horizontal 0 means left, 1 right and 2 centre; vertical 0 means middle, 1 top and 2
            // bottom. For example, (0, 2) gives BottomLeft.
            if (horizontalAlignment == 0 && verticalAlignment == 0)
            {
                return ContentAlignment.MiddleLeft;
            }

            if (horizontalAlignment == 0 && verticalAlignment == 1)
            {
                return ContentAlignment.TopLeft;
            }

            if (horizontalAlignment == 0 && verticalAlignment == 2)
            {
                return ContentAlignment.BottomLeft;
            }

            if (horizontalAlignment == 1 && verticalAlignment == 0)
            {
                return ContentAlignment.MiddleRight;
            }

            if (horizontalAlignment == 1 && verticalAlignment == 1)
            {
                return ContentAlignment.TopRight;
            }

            if (horizontalAlignment == 1 && verticalAlignment == 2)
            {
                return ContentAlignment.BottomRight;
            }

            if (horizontalAlignment == 2 && verticalAlignment == 0)
            {
                return ContentAlignment.MiddleCenter;
            }

            if (horizontalAlignment == 2 && verticalAlignment == 1)
            {
                return ContentAlignment.TopCenter;
            }

            if (horizontalAlignment == 2 && verticalAlignment == 2)
            {
                return ContentAlignment.BottomCenter;
            }

            // Any pair outside the 0 to 2 ranges gives MiddleCenter.
            return ContentAlignment.MiddleCenter;
        }

        /// <summary>
        /// Gets the scale column.
        /// </summary>
        /// <param name="displayColumnElement">The display column element.</param>
        /// <param name="scaleSettings">The scale settings.</param>
        /// <returns></returns>
        private ScaleColumn GetScaleColumn(XElement displayColumnElement, Dictionary<string, string> scaleSettings)
        {
            // Abort if it's not a scale column
            if (displayColumnElement.Element("ScaleColumn") == null)
            {
                return null;
            }

            // Receives the design's TrueExtents, like the plot and well construction columns.
            var column = new ScaleColumn(m_design, m_design.TrueExtents);

            // The scale always starts at Top 0 and Bottom 100, whatever the XML says.
            column.Top = 0;
            column.Bottom = 100;

            // Determine scale settings
            if (scaleSettings.ContainsKey("ShowLabels"))
            {
                // ShowLabels and AUTOSCALE fall back to true when blank.
                column.ShowLabels =SettingToBool(scaleSettings["ShowLabels"],true);
            }

            if (scaleSettings.ContainsKey("AUTOSCALE"))
            {
                column.AutoTicks =SettingToBool(scaleSettings["AUTOSCALE"], true);
            }

            if (scaleSettings.ContainsKey("FIRSTMARKINTERVAL"))
            {
                // Blank or unparseable intervals fall back to 10 for major ticks and 2 for minor
                // ticks.
                column.MajorTickInterval = SettingToDouble(scaleSettings["FIRSTMARKINTERVAL"], 10);
            }

            if (scaleSettings.ContainsKey("SECONDARYMARKINTERVAL"))
            {
                column.MinorTickInterval = SettingToDouble(scaleSettings["SECONDARYMARKINTERVAL"], 2);
            }

            if (scaleSettings.ContainsKey("RULERFONTCOLOR"))
            {
                column.FontColor =   SettingToColor(scaleSettings["RULERFONTCOLOR"], Color.Black);
            }

            // The ruler font uses the RULERFONT* keys; without them it is the system default font.
            column.Font = FontFromSettings(scaleSettings, "RULERFONTNAME", "RULERFONTSIZE", "RULERFONTBOLD", "RULERFONTITALIC", "RULERFONTUNDERLINE");

            if (scaleSettings.ContainsKey("FIRSTMARKCOLOR"))
            {
                column.MajorTickColor = SettingToColor(scaleSettings["FIRSTMARKCOLOR"], column.MajorTickColor);
            }

            if (scaleSettings.ContainsKey("SECONDARYMARKCOLOR"))
            {
                column.MinorTickColor = SettingToColor(scaleSettings["SECONDARYMARKCOLOR"], column.MinorTickColor);
            }

            if (scaleSettings.ContainsKey("SCALELABELPOSITION"))
            {
                // The parsed flag is negated, so a true SCALELABELPOSITION sets LabelsLeftAligned
                // to false.
                column.LabelsLeftAligned = !SettingToBool(scaleSettings["SCALELABELPOSITION"], column.LabelsLeftAligned);
            }

            if (scaleSettings.ContainsKey("ShowElevation"))
            {
                column.ShowElevation =SettingToBool(scaleSettings["ShowElevation"],false);
            }

            if (scaleSettings.ContainsKey("LabelFormat"))
            {
                column.LabelFormat = scaleSettings["LabelFormat"];
            }

            if (scaleSettings.ContainsKey("SCALEUNIT"))
            {
                // The unit id falls back to 300 when blank or unparseable.
                column.DisplayUnit =UnitManager.GetUnitItem(SettingToInt(scaleSettings["SCALEUNIT"],300));
            }

            return column;
        }

        

        /// <summary>
        /// Parses the entity.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns></returns>
        private string ParseEntity(XElement element)
        {
			// A missing entity element yields an empty string, which most callers replace with
			// their own default field names.
			if (element == null)
			{
				return string.Empty;
			}
            var entity = string.Empty;
            // The name is the text of the first DataSource descendant at any depth.
            var dataSourceElement = element.Descendants("DataSource").FirstOrDefault();

            if (dataSourceElement != null)
            {
                entity = dataSourceElement.Value;
            }

            // A DatSource descendant, when present, is read after DataSource and so overrides it.
            dataSourceElement = element.Descendants("DatSource").FirstOrDefault();

            if (dataSourceElement != null)
            {
                entity = dataSourceElement.Value;
            }

            // Only for version 1 designs, a trailing "_image" is removed by cutting from its first
            // occurrence. So "lith_image" becomes "lith", and "a_image_b_image" becomes "a".
            if (m_design.Version==1 && entity.EndsWith("_image"))
            {
                entity = entity.Remove(entity.IndexOf("_image"));
            }

            return entity;
        }

        /// <summary>
        /// Gets a unit item by looking for a unit id inside the entity element.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns></returns>
        private IUnitItem GetEntityUnit(XElement element)
        {
            // The unit with id 300 is returned for a null element, a missing UnitId, or UnitId
            // text that is not an integer.
            var unit = UnitManager.GetUnitItem(300);

            if (element == null)
            {
                return unit;
            }

            var xUnitId = element.Descendants("UnitId").FirstOrDefault();

            if (xUnitId != null)
            {
                int id = 0;
                // Any parsed integer is passed to UnitManager as is.
                if (int.TryParse(xUnitId.Value, out id))
                {
                    unit = UnitManager.GetUnitItem(id);
                }
            }

            return unit;
        }

        /// <summary>
        /// Gets the entity element.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        private XElement GetEntityElement(XElement parent, int index=0)
        {
			// Only direct children are considered. A child counts when its local name ends with
			// "Entities" (namespace ignored), e.g. DepthPlotEntities or IntervalPlotEntities.
			var children = parent.Elements();
			int entityCount = 0;
			foreach (var child in children)
			{
				if (child.Name.LocalName.EndsWith("Entities"))
				{
					// index counts only matching children: 0 is the first ...Entities child and 1
					// the second, whatever other elements lie between them.
					if (entityCount == index)
					{
						return child;
					}
					entityCount++;
				}
			}
			
			// If there are fewer matching children than index + 1, the result is null.
			return null;
        }

        /// <summary>
        /// Settings to bool.
        /// </summary>
        /// <param name="settingString">The setting string.</param>
        /// <param name="defaultValue">if set to <c>true</c> [default value].</param>
        /// <returns></returns>
        private bool SettingToBool(string settingString, bool defaultValue)
        {
            // Null, empty or whitespace text returns the caller's default.
            if (string.IsNullOrWhiteSpace(settingString))
            {
                return defaultValue;
            }

            bool finalValue = defaultValue;

            // bool.TryParse accepts "true" or "false" in any case, with surrounding whitespace.
            if (bool.TryParse(settingString, out finalValue))
            {
                return finalValue;
            }
            // Any other text is true unless it is exactly "0". So "1" and "-1" are true, "0" is
            // false, and "no" is true.
            return settingString != "0";
        }

        /// <summary>
        /// Settings to color.
        /// </summary>
        /// <param name="settingString">The setting string.</param>
        /// <param name="defaultColor">Color of the default.</param>
        /// <returns></returns>
        public Color SettingToColor(string settingString, Color defaultColor)
        {
            if (string.IsNullOrWhiteSpace(settingString))
            {
                return defaultColor;
            }
            try
            {
                // The text is a signed 32-bit integer. Color.FromArgb(int) splits it into alpha,
                // red, green and blue bytes, from high to low.
                var intColor = Color.FromArgb(Convert.ToInt32(settingString));

                // For version 1 and older, red and blue are swapped. For example, "255" gives blue
                // 255 from FromArgb, returned as pure red for version 1 and pure blue for version
                // 2. Both branches force alpha to 255.
                if (m_design.Version <= 1)
                {
                    return Color.FromArgb(255, intColor.B, intColor.G, intColor.R);
                }
                else
                {
                    return Color.FromArgb(255, intColor.R, intColor.G, intColor.B);
                }
            }
            catch (Exception exc)
            {
                // Non-numeric or out-of-range text ends up here. It is logged and the default is
                // returned.
                Logger.LogException(exc, string.Format("Failed to read setting string '{0}' as a Color.", settingString));
                return defaultColor;
            }
        }


        /// <summary>
        /// Converts a string to an integer
        /// </summary>
        /// <param name="settingString">The setting string.</param>
        /// <param name="defaultInt">The default int.</param>
        /// <returns></returns>
        public int SettingToInt(string settingString, int defaultInt)
        {

            if (string.IsNullOrWhiteSpace(settingString))
            {
                return defaultInt;
            }

            try
            {
                // Convert.ToInt32 uses the current culture and needs a whole number, so "12.0" is
                // logged and defaultInt is returned.
                return Convert.ToInt32(settingString);
            }
            catch (Exception exc)
            {
                Logger.LogException(exc, string.Format("Failed to read setting string '{0}' as an integer.", settingString));
                return defaultInt;
            }
        }

        /// <summary>
        /// Converts a string to a float, based on the US culture.
        /// </summary>
        /// <param name="settingString">The setting string.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns></returns>
        public float SettingToFloat(string settingString, float defaultValue)
        {

            if (string.IsNullOrWhiteSpace(settingString))
            {
                return defaultValue;
            }

            try
            {
                // en-US parsing makes "8.25" read as 8.25 on any culture. The comma is accepted as
                // a group separator, so "8,25" becomes 825.
                return Convert.ToSingle(settingString, new CultureInfo("en-US"));
            }
            catch (Exception exc)
            {
                Logger.LogException(exc, string.Format("Failed to read setting string '{0}' as a float.", settingString));
                return defaultValue;
            }
        }

        /// <summary>
        /// Converts a string to a double, based on the US culture.
        /// </summary>
        /// <param name="settingString">The setting string.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns></returns>
        public double SettingToDouble(string settingString, double defaultValue)
        {

            if (string.IsNullOrWhiteSpace(settingString))
            {
                return defaultValue;
            }

            try
            {
                // Same culture rules as SettingToFloat. "0.5" gives 0.5, while overflow or bad
                // text is logged and defaultValue is returned.
                return Convert.ToDouble(settingString, new CultureInfo("en-US"));
            }
            catch (Exception exc)
            {
                Logger.LogException(exc, string.Format("Failed to read setting string '{0}' as a double.", settingString));
                return defaultValue;
            }
        }


    }
}
