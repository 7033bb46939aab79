/*
 * Builds a well-profile design object from a BHLP XML document. ParseFile, ParseString and
 * ParseXml each obtain an XDocument, construct a parser around it with the template id and
 * services, and call Parse. Parse reads the Design Version and Settings, creates the design in
 * m_design, then walks every DisplayColumn and tries the column builders in a fixed order until
 * one recognizes a child element and returns a configured column. Settings are stored as
 * alternating key and value Item elements and turned into dictionaries, and the SettingTo helpers
 * convert their strings, falling back to supplied defaults. Several helpers read m_design.Version,
 * so they work only after Parse has created the design.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.CrossSections;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.WellProfiles;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.EDDTemplate;
using System.Xml.Linq;

namespace GALMETRA.DataManagement.WellProfiles
{
    /// <summary>
    /// Each instance parses one document. State lives in m_sourceXML, m_templateId and m_design.
    /// m_design is assigned by Parse and shared by every column builder and conversion helper.
    /// </summary>
    public class BHLPXmlParser
    {
        /// <summary>
        /// The two services are handed on to the BHLPDesign constructor. m_wellProfileSettings
        /// supplies default table and field names for columns whose XML leaves them blank.
        /// </summary>
        private ITemplateService _templateService;
        private IWellProfileService _wellProfileService;
        private IWellProfileSettings m_wellProfileSettings;

        /// <summary>
        /// Creates an instance of the parser
        /// </summary>
        /// <param name="sourceXml"></param>
        private BHLPXmlParser(XDocument sourceXml, int templateId, ITemplateService templateService, IWellProfileService wellProfileService, IWellProfileSettings wellProfileSettings)
        {
            // The constructor only stores its arguments. Nothing is parsed until Parse runs, and
            // m_design stays null until then.
            m_sourceXML = sourceXml;
            m_templateId = templateId;
            _templateService = templateService;
            _wellProfileService = wellProfileService;
            m_wellProfileSettings = wellProfileSettings;
        }

        /// <summary>
        /// Creates an instance of the Parser and then parses the given file
        /// </summary>
        /// <param name="xmlFilePath"></param>
        /// <returns></returns>
        public static IBHLPDesign ParseFile(string xmlFilePath, int templateId, ITemplateService templateService, IWellProfileService wellProfileService, IWellProfileSettings wellProfileSettings)
        {
            // XDocument.Load reads the whole file up front, so a missing file or malformed XML
            // throws here, before any design is created.
            var parser = new BHLPXmlParser(XDocument.Load(xmlFilePath), templateId, templateService, wellProfileService, wellProfileSettings);
            return parser.Parse();
        }

        /// <summary>
        /// Creates an instance of the Parser and parses the passed in xml string
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        public static IBHLPDesign ParseString(string xml, int templateId, ITemplateService templateService, IWellProfileService wellProfileService, IWellProfileSettings wellProfileSettings)
        {
            // XDocument.Parse throws on malformed XML before the parser instance is built.
            var parser = new BHLPXmlParser(XDocument.Parse(xml), templateId, templateService, wellProfileService, wellProfileSettings);
            return parser.Parse();
        }

        /// <summary>
        /// Creates an instance of the parser and parses the XML doc
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static IBHLPDesign ParseXml(XDocument doc, int templateId, ITemplateService templateService, IWellProfileService wellProfileService, IWellProfileSettings wellProfileSettings)
        {
            // Takes an already loaded document, so the caller can parse the same XDocument without
            // reading it again; the parser only reads from it.
            var parser = new BHLPXmlParser(doc, templateId, templateService, wellProfileService, wellProfileSettings);
            return parser.Parse();
        }

        /// <summary>
        /// Parses the XML to an IBHLPDesign object.
        /// </summary>
        /// <returns></returns>
        public IBHLPDesign Parse()
        {
            // Stays 1 when the Design element or its Version attribute is absent. If the attribute
            // is present but is not an integer, int.TryParse still overwrites this with 0. Version
            // 0 takes the version-1-or-lower color path in SettingToColor but skips the version-1
            // suffix stripping in ParseEntity.
            int version = 1;

            // The root element must be named BHLP; otherwise Element returns null and the chained
            // call throws. A missing Design child is tolerated and yields version 1 and no
            // design-level settings.
            XElement designRoot = m_sourceXML.Element("BHLP").Element("Design");

            if (designRoot != null)
            {
                XAttribute attr = designRoot.Attribute("Version");
                if (attr != null)
                {
                    int.TryParse(attr.Value, out version);
                }
            }

            //create the new design
            m_design = new BHLPDesign(_templateService, _wellProfileService, version, m_templateId);

            //get all display column entries and create the cuttings objects.
            IEnumerable<XElement> displayEntries = m_sourceXML.Descendants("DisplayColumn");

            // Design-level settings come only from a Settings element directly under Design. Each
            // DisplayColumn's own Settings are read separately inside the loop below.
            XElement designEntriesElement = designRoot != null ? designRoot.Element("Settings") : null;

            //get the design settings.
            Dictionary<string, string> designSettings = new Dictionary<string, string>();
            if (designEntriesElement != null)
            {
                // Items are read in document order at any depth and paired as key then value, so
                // Items "HEADERHEIGHT", "40" give the entry HEADERHEIGHT = "40". A repeated key
                // makes Dictionary.Add throw ArgumentException, and an odd Item count makes
                // ElementAt throw ArgumentOutOfRangeException.
                IEnumerable<XElement> allItems = designEntriesElement.Descendants("Item");
                for (int i = 0; i < allItems.Count(); i = i + 2)
                {
                    designSettings.Add(allItems.ElementAt(i).Value, allItems.ElementAt(i + 1).Value);
                }
            }
            // When a key is missing, each design property keeps the value BHLPDesign gave it.
            // SettingToInt and SettingToColor also fall back to that current value when the text
            // cannot be converted.
            if (designSettings.ContainsKey("DEFAULTCOLUMNWIDTH")) {m_design.DefaultColumnWidth = SettingToInt(designSettings["DEFAULTCOLUMNWIDTH"], m_design.DefaultColumnWidth);}
            if (designSettings.ContainsKey("DEFAULTCOLUMNHEADERCOLOR")) { m_design.DefaultHeaderColor = SettingToColor(designSettings["DEFAULTCOLUMNHEADERCOLOR"], m_design.DefaultHeaderColor); }
            if (designSettings.ContainsKey("DEFAULTBACKCOLOR")) { m_design.DefaultBackgroundColor = SettingToColor(designSettings["DEFAULTBACKCOLOR"], m_design.DefaultBackgroundColor); }
            // Convert.ToBoolean accepts only true or false text, in any case and with surrounding
            // spaces, so a stored value of 1 throws out of Parse here, unlike the SettingToBool
            // conversions used elsewhere.
            if (designSettings.ContainsKey("ShowTrueVerticalDepth")) { m_design.ShowTrueVerticalDepth = Convert.ToBoolean(designSettings["ShowTrueVerticalDepth"]); }
            if (designSettings.ContainsKey("StartFromZero")) {m_design.UseZeroForTop = Convert.ToBoolean(designSettings["StartFromZero"]);}
            if (designSettings.ContainsKey("HEADERHEIGHT")) { m_design.HeaderHeight = SettingToInt(designSettings["HEADERHEIGHT"], m_design.HeaderHeight); }
            if ( designSettings.ContainsKey("OutlineColor")) {m_design.LineColor = SettingToColor(designSettings["OutlineColor"], m_design.LineColor);}
            if (designSettings.ContainsKey("OutlineThickness")) { m_design.LineWith = SettingToInt(designSettings["OutlineThickness"], m_design.LineWith); }

            // Every DisplayColumn anywhere in the document is visited in document order, so
            // accepted columns reach the design in the order they appear in the XML.
            foreach (XElement displayColumnElement in displayEntries)
            {
                // A DisplayColumn with no Header descendant is skipped entirely, even if it holds
                // a valid column definition.
                XElement headerElement = displayColumnElement.Descendants("Header").FirstOrDefault();
                if (headerElement != null)
                {
                    //get the settings now so they can be passed into the column creation to optimize loading
                    //not all columns need settings, or all settings, that are getting passed in.
                    designSettings = GetSettingsDictionary(displayColumnElement);

                    // From here designSettings holds this column's own Settings; the design-level
                    // values were already applied above. Builders are tried in a fixed order and
                    // the first non-null result wins. Each builder checks for its own direct
                    // child: WCColumn, ScaleColumn, LithologyColumn or DrillingColumn,
                    // IntervalColumn, PlotColumn, DepthColumn. A DisplayColumn holding several of
                    // these becomes the earliest kind in that list.
                    IBHLPColumn column = GetWellConstructionColumn(displayColumnElement, designSettings);

                    if (column == null)
                    {
                        column = GetScaleColumn(displayColumnElement, designSettings);
                    }

                    if (column == null)
                    {
                        column = GetLithologyColumn(displayColumnElement, designSettings);
                    }

                    if (column == null)
                    {
                        column = GetIntervalColumn(displayColumnElement, designSettings);
                    }

                    // GetPlotColumn also returns null when one of its Plot elements has neither
                    // depth nor interval entities, which lets the same DisplayColumn fall through
                    // to the depth-column check.
                    if (column == null)
                    {
                        column = GetPlotColumn(displayColumnElement, designSettings);
                    }

                    if (column == null)
                    {
                        column = GetDepthColumn(displayColumnElement, designSettings);
                    }


                    //if the column is not null, we were successful creating one.
                    if (column != null)
                    {
                        //parse the header settings
                        column.Header.Caption = headerElement.Descendants("Value").FirstOrDefault().Value;

                        //internally stores fonts as pts
                        column.Header.Font = GetFont(headerElement.Descendants("Font").FirstOrDefault());
                        // ShowCaption is looked up anywhere under the Header and applied only when
                        // present. A blank value keeps the column's existing setting through the
                        // SettingToBool default.
                        if (headerElement.Descendants("ShowCaption").FirstOrDefault() != null)
                        {
                            column.Header.ShowCaption = SettingToBool(headerElement.Descendants("ShowCaption").FirstOrDefault().Value, column.Header.ShowCaption);
                        }
                        // The font color is read from Header/Font/Color as direct children,
                        // whereas GetFont above took the first Font found at any depth. A missing
                        // element passes null to SettingToColor, which keeps the column's current
                        // font color.
                        XElement headerFontElement = headerElement.Element("Font");
                        XElement headerFontColorElement = headerFontElement != null ? headerFontElement.Element("Color") : null;
                        column.Header.FontColor = SettingToColor(headerFontColorElement != null ? headerFontColorElement.Value : null, column.Header.FontColor);

                        //give the column its design default width
                        column.Width = m_design.DefaultColumnWidth;
                        // The header color starts at the design default and is replaced below only
                        // if the column's own Settings contain COLUMNHEADERCOLOR. The width
                        // assigned just above works the same way with COLUMNWIDTH.
                        column.Header.Color = m_design.DefaultHeaderColor;


                        //parse the header alignment, default to MiddleCenter (32) if we can't parse it, stored as an int
                        try
                        {
                            int alignment;
                            // A missing Alignment element makes .Value throw a
                            // NullReferenceException, which the catch below turns into a logged
                            // message and the MiddleCenter default. A non-numeric value takes the
                            // else branch without logging. Any integer is cast as is, so numbers
                            // that are not ContentAlignment members are stored unchanged.
                            if (int.TryParse(headerElement.Element("Alignment").Value, out alignment))
                            {
                                // if parsing is successful, assing value
                                column.Header.Alignment = (ContentAlignment)alignment;
                            }
                            else
                            {
                                // if parsing is unsuccesful, assign default value
                                column.Header.Alignment = ContentAlignment.MiddleCenter;
                            }
                        }
                        catch (Exception ex)
                        {
                            // The caption is already set at this point, so the log message names
                            // the column being parsed.
                            Logger.LogException(ex, "Could not read the header alignment value for column " + column.Header.Caption);
                            column.Header.Alignment = ContentAlignment.MiddleCenter;
                        }


                        // COLUMNWIDTH goes through Convert.ToInt32 rather than SettingToInt, so a
                        // non-numeric width throws out of Parse instead of falling back.
                        // COLUMNCOLOR falls back to the design background color when unreadable,
                        // not to the column's current color.
                        if (designSettings.ContainsKey("COLUMNWIDTH")) { column.Width = Convert.ToInt32(designSettings["COLUMNWIDTH"]); }
                        if (designSettings.ContainsKey("COLUMNVISIBLE")) { column.Visible = SettingToBool(designSettings["COLUMNVISIBLE"], true); }
                        if (designSettings.ContainsKey("COLUMNHEADERCOLOR")) { column.Header.Color = SettingToColor(designSettings["COLUMNHEADERCOLOR"], m_design.DefaultHeaderColor); }
                        if (designSettings.ContainsKey("COLUMNCOLOR")) { column.ColumnColor = SettingToColor(designSettings["COLUMNCOLOR"], m_design.DefaultBackgroundColor); }
                        // Only columns that a builder recognized reach the design; unrecognized
                        // DisplayColumns are dropped without logging.
                        m_design.Columns.Add(column);
                    }
                }
            }

            // Returns the design even if no column was recognized. Calling Parse again on the same
            // instance creates a new design and replaces m_design.
            return m_design;
        }

        /// <summary>
        /// Reads the font info from the element.
        /// </summary>
        /// <param name="fontElement"></param>
        /// <returns></returns>
        private Font GetFont(XElement fontElement)
        {
            // A missing Font element, or one without a Name, yields the system default font and
            // ignores any Size or Style given.
            if (fontElement == null) { return SystemFonts.DefaultFont; }
            if (fontElement.Element("Name") == null) { return SystemFonts.DefaultFont; }

            // Size defaults to 8 points and is parsed with en-US rules, so "9.75" reads as 9.75
            // whatever the machine culture. A malformed size throws FormatException out of the
            // call.
            float fontSizeInPoints = 8.0f;
            if (fontElement.Element("Size") != null)
            {
                fontSizeInPoints = Convert.ToSingle(fontElement.Element("Size").Value, new CultureInfo("en-US"));
            }

            FontStyle fontStyle = FontStyle.Regular;
            if (fontElement.Element("Style") != null)
            {
                int fontStyleValue = (int)fontStyle;
                // Style is an integer of FontStyle flags, so 3 gives Bold | Italic and 4 gives
                // Underline. Unparseable text leaves the style Regular.
                if (int.TryParse(fontElement.Element("Style").Value, out fontStyleValue))
                {
                    fontStyle = (FontStyle)fontStyleValue;
                }
            }

            return new Font(fontElement.Element("Name").Value, fontSizeInPoints, fontStyle);
        }

        /// <summary>
        /// Assign a column's data source and data source type, given an element.  If the element is null, defaults to use the default value and source type table.
        /// </summary>
        /// <param name="column">The column to make the source assignment on.</param>
        /// <param name="entitiesElement">The element to search for the attribute on.</param>
        /// <param name="defaultValue">Default value to assign (without the &lt;&gt;).</param>
        /// <returns></returns>
        private void AssignColumnDataSource(IDataColumn column, XElement entitiesElement, string defaultValue)
        {
            // A null entities element leaves the column's existing DataSource and DataSourceType
            // untouched rather than applying the default value.
            if (entitiesElement == null)
                return;

            //no data source attribute, default to table type
            if (entitiesElement.Attribute("DataSource") == null ||string.IsNullOrWhiteSpace(entitiesElement.Attribute("DataSource").Value))
            {
                // A missing or blank DataSource falls back to the caller's default. That default
                // is the lithology, casing, screen or water-level table from the well-profile
                // settings, or an empty string for interval, depth, plot and annotation sources.
                column.DataSource = defaultValue;
                column.DataSourceType = SourceType.Table;
                return;
            }

            //We have a data source attribut with Query prefix, its a query, so let's parse it into the DataSource and identify it as a Query.
            if (entitiesElement.Attribute("DataSource").Value.StartsWith("QUERY::"))
            {
                // The seven characters removed are exactly the QUERY:: prefix, so "QUERY::select
                // x" becomes DataSource "select x". This check runs before the DataSourceType
                // check, so that attribute is ignored for prefixed values.
                column.DataSource = entitiesElement.Attribute("DataSource").Value.Substring(7);
                column.DataSourceType = SourceType.Query;
                return;
            }

            //We have a data source type attribute, parse it:
            if (entitiesElement.Attribute("DataSourceType") != null)
            {
                //default to Table type
                SourceType type = SourceType.Table;

                //attempt to parse it
                try
                {
                    // This Enum.Parse overload is case-sensitive and also accepts numeric text. An
                    // unknown name is logged, the type stays Table, and the DataSource text is
                    // still assigned as written.
                    type = (SourceType)Enum.Parse(typeof(SourceType), entitiesElement.Attribute("DataSourceType").Value);
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                    //parse failure likely indicates someone hand crafted the xml template, so we'll go with default, we don't care as much since they hand-crafted it.
                }

                //assign the value.
                column.DataSourceType = type;
                column.DataSource = entitiesElement.Attribute("DataSource").Value;

                return;
            }

            // A DataSource with no prefix and no DataSourceType attribute is taken as a table
            // name.
            column.DataSource = entitiesElement.Attribute("DataSource").Value;
            column.DataSourceType = SourceType.Table;
        }

        /// <summary>
        /// Returns a dictionary of settings pulled from the parentElement.
        /// </summary>
        /// <param name="parentElement"></param>
        /// <returns></returns>
        private Dictionary<string, string> GetSettingsDictionary(XElement parentElement)
        {
            // Builds a fresh dictionary on each call from the Settings element directly under
            // parentElement. With no Settings element the dictionary is empty, so every
            // ContainsKey check in the builders is false and their defaults stay in place.
            Dictionary<string, string> settings = new Dictionary<string, string>();
            //pickup the settings element.
            XElement settingsElement = parentElement.Element("Settings");
            if (settingsElement != null)
            {
                IEnumerable<XElement> allItems = settingsElement.Descendants("Item");
                // Uses the same pairing as the design settings: even positions are keys and odd
                // positions values, at any depth below Settings. A duplicate key throws
                // ArgumentException from Add.
                for (int i = 0; i < allItems.Count(); i = i + 2)
                {
                    settings.Add(allItems.ElementAt(i).Value, allItems.ElementAt(i + 1).Value);
                }
            }
            return settings;
        }

        /// <summary>
        /// Returns a WellConstructionColumn if the passed in XElement holds a well construction column, or null.
        /// </summary>
        /// <param name="displayColumnElement"></param>
        /// <param name="settings"></param>
        /// <returns></returns>
        private WellConstructionColumn GetWellConstructionColumn(XElement displayColumnElement, Dictionary<string, string> settings)
        {
            // Only a direct WCColumn child marks a well-construction column. The sub-column
            // builders are then given the WCColumn element, so they search inside it rather than
            // inside the DisplayColumn.
            XElement wellConstructionElement = displayColumnElement.Element("WCColumn");
            if (wellConstructionElement != null)
            {
                // Built from the same DisplayColumn Settings as the settings argument, but as a
                // separate dictionary; only the water-level builder receives it.
                Dictionary<string, string> wellConstructionSettings = GetSettingsDictionary(displayColumnElement);

                //create the column:
                WellConstructionColumn column = new WellConstructionColumn(m_design, m_design.TrueExtents, m_design);

                // The scale, lithology, casing, screen and water-level builders return null when
                // their element is missing, and that null is passed to the matching setter.
                // Filling and drilling are created from well-profile defaults whatever the XML
                // holds.
                ScaleColumn scaleColumn = GetScaleColumn(wellConstructionElement, settings);
                column.SetScaleColumn(scaleColumn);

                // GetLithologyColumn also accepts a DrillingColumn child of WCColumn and builds
                // the lithology from the LithologyColumn nested inside it.
                LithologyColumn lithologyColumn = GetLithologyColumn(wellConstructionElement, settings);
                column.SetLithologyColumn(lithologyColumn);

                DrillingColumn drillingColumn = GetDrillingColumn(wellConstructionElement, settings);
                column.SetDrillingColumn(drillingColumn);

                FillingColumn fillingColumn = GetFillingColumn(wellConstructionElement, settings);
                column.SetFillingColumn(fillingColumn);

                CasingColumn casingColumn = GetCasingColumn(wellConstructionElement, settings);
                column.SetCasingColumn(casingColumn);

                ScreenColumn screenColumn = GetScreenColumn(wellConstructionElement, settings);
                column.SetScreenColumn(screenColumn);

                WaterLevelColumn waterLevelColumn = GetWaterLevelColumn(wellConstructionElement, wellConstructionSettings);
                column.SetWaterLevelColumn(waterLevelColumn);

                //well construction settings
                //which lithology to show
                if (settings.ContainsKey("LithologyLocation")) { column.LithologySettings.Location = (StratigraphyLocation)Convert.ToInt32(settings["LithologyLocation"]); }
                // LithologyLocation is cast from its integer without a range check, and
                // Convert.ToInt32 throws on non-numeric text. Stratigraphy changes only when a
                // flag reads true. ShowModel is applied after ShowHydrogeology, so the model
                // interpretation wins when both are true; with neither true the column's own
                // default remains.
                if (settings.ContainsKey("ShowHydrogeology") && SettingToBool(settings["ShowHydrogeology"], false)) { column.LithologySettings.Stratigraphy = InterpretationType.Hydrogeology; }
                if (settings.ContainsKey("ShowModel") && SettingToBool(settings["ShowModel"], false)) { column.LithologySettings.Stratigraphy = InterpretationType.Model; }



                //casing settings
                if (settings.ContainsKey("ShowCasing")) { column.ShowCasing = SettingToBool(settings["ShowCasing"], column.ShowCasing); }
                // Casing and stickup colors fall back to their current values on unreadable text,
                // so a bad color leaves the column default rather than black.
                if (settings.ContainsKey("CasingColor")) { column.CasingSettings.CasingColor = SettingToColor(settings["CasingColor"], column.CasingSettings.CasingColor); }
                if (settings.ContainsKey("StickupColor")) { column.CasingSettings.StickupColor = SettingToColor(settings["StickupColor"], column.CasingSettings.StickupColor); }
                if (settings.ContainsKey("UseCasingColorForStickup")) { column.CasingSettings.UseCasingColorForStickup = SettingToBool(settings["UseCasingColorForStickup"], column.CasingSettings.UseCasingColorForStickup); }
                if (settings.ContainsKey("UseImageInsteadOfColor")) { column.CasingSettings.UseCasingImage = SettingToBool(settings["UseImageInsteadOfColor"], column.CasingSettings.UseCasingImage); }
                if (settings.ContainsKey("ShowCasingLabels")) { column.CasingSettings.ShowCasingLabel = SettingToBool(settings["ShowCasingLabels"], column.CasingSettings.ShowCasingLabel); }
                if (settings.ContainsKey("ShowReducer")) { column.CasingSettings.ShowReducer = SettingToBool(settings["ShowReducer"], column.CasingSettings.ShowReducer); }

                //cluster well settings
                if (settings.ContainsKey("StackCasings")) { column.ClusterWellSettings.StackCasings = SettingToBool(settings["StackCasings"], column.ClusterWellSettings.StackCasings); }
                if (settings.ContainsKey("OrderCasingById")) { column.ClusterWellSettings.OrderCasingById = SettingToBool(settings["OrderCasingById"], column.ClusterWellSettings.OrderCasingById); }
                if (settings.ContainsKey("SortCasingsAscending")) { column.ClusterWellSettings.SortCasingsAscending = SettingToBool(settings["SortCasingsAscending"], column.ClusterWellSettings.SortCasingsAscending); }
                // The id field names are copied as raw strings; ToString on a string returns the
                // same string.
                if (settings.ContainsKey("CasingIdField")){	column.ClusterWellSettings.CasingIdField = settings["CasingIdField"].ToString(); }
                if (settings.ContainsKey("ScreenIdField")) { column.ClusterWellSettings.ScreenIdField = settings["ScreenIdField"].ToString(); }
                if (settings.ContainsKey("ScreenCasingIdField")) { column.ClusterWellSettings.ScreenCasingIdField = settings["ScreenCasingIdField"].ToString(); }
                if (settings.ContainsKey("WaterLevelScreenIdField")) { column.ClusterWellSettings.WaterLevelScreenIdField = settings["WaterLevelScreenIdField"].ToString(); }
                

                //screen settings
                if (settings.ContainsKey("ShowScreen")) { column.ShowScreen = SettingToBool(settings["ShowScreen"], column.ShowScreen); }
                if (settings.ContainsKey("ScreenColor")) { column.ScreenSettings.ScreenColor = SettingToColor(settings["ScreenColor"], column.ScreenSettings.ScreenColor); }
                if (settings.ContainsKey("UseScreenImage")) { column.ScreenSettings.UseScreenImage = SettingToBool(settings["UseScreenImage"], column.ScreenSettings.UseScreenImage); }
                if (settings.ContainsKey("ShowScreenLabels")) { column.ScreenSettings.ShowScreenLabel = SettingToBool(settings["ShowScreenLabels"], column.ScreenSettings.ShowScreenLabel); }

                //well construction settings
                if (settings.ContainsKey("ShowStickup")) { column.ShowTopOfCasing = SettingToBool(settings["ShowStickup"], column.ShowTopOfCasing); }
                if (settings.ContainsKey("ShowScale")) { column.ShowScale = SettingToBool(settings["ShowScale"], column.ShowScale); }
                if (settings.ContainsKey("ShowLithology")) { column.ShowLithology = SettingToBool(settings["ShowLithology"], column.ShowLithology); }
                if (settings.ContainsKey("ShowFilling")) { column.ShowFilling = SettingToBool(settings["ShowFilling"], column.ShowFilling); }

                // Each show flag uses the column's current value as its fallback, so a blank
                // setting leaves that visibility unchanged.
                if (settings.ContainsKey("ShowWaterLevels")) { column.ShowWaterLevels = SettingToBool(settings["ShowWaterLevels"], column.ShowWaterLevels); }

                return column;
            }

            return null;
        }

        /// <summary>
        ///  Returns a LithologyColumn if the passed in XElement holds a lithology column, or null.
        /// </summary>
        /// <param name="displayColumnElement"></param>
        /// <param name="settings"></param>
        /// <returns></returns>
        private LithologyColumn GetLithologyColumn(XElement displayColumnElement, Dictionary<string, string> settings)
        {
            // Only a direct LithologyColumn child is accepted here. When it is absent, the method
            // looks for a DrillingColumn child further down.
            XElement lithologyColumnElement = displayColumnElement.Element("LithologyColumn");
            if (lithologyColumnElement != null)
            {
                //create the column
                LithologyColumn column = new LithologyColumn(m_design, m_design);

                // The first child whose name ends in Entities holds the data source and field
                // names. The Descendants calls below require it to exist, since a null here throws
                // on the first lookup.
                XElement entitiesElement = GetEntityElement(lithologyColumnElement);

                // Without a DataSource attribute, the lithology table named in the well-profile
                // settings is used as a table source.
                AssignColumnDataSource(column, entitiesElement, m_wellProfileSettings.LithologyTable);

                //set all the IDataEntries
                column.TopUnit = GetEntityUnit(entitiesElement.Descendants("TopEntity").FirstOrDefault());
                column.TopEntity = ParseEntity(entitiesElement.Descendants("TopEntity").FirstOrDefault());
                // Blank top and bottom field names fall back to from_ and to_, the same names the
                // filling, drilling, casing and screen columns use.
                if (string.IsNullOrWhiteSpace(column.TopEntity)) { column.TopEntity = "from_"; }

                column.BottomUnit = GetEntityUnit(entitiesElement.Descendants("BottomEntity").FirstOrDefault());
                column.BottomEntity = ParseEntity(entitiesElement.Descendants("BottomEntity").FirstOrDefault());
                if (string.IsNullOrWhiteSpace(column.BottomEntity)) { column.BottomEntity = "to_"; }

                column.ImageEntity = ParseEntity(entitiesElement.Descendants("ImageEntity").FirstOrDefault());
                // Image and text both default to the lithology description field, so with neither
                // field given both read the same field.
                if (string.IsNullOrWhiteSpace(column.ImageEntity)) { column.ImageEntity = m_wellProfileSettings.LithologyDescription; }

                column.TextEntity = ParseEntity(entitiesElement.Descendants("TextEntity").FirstOrDefault());
                if (string.IsNullOrWhiteSpace(column.TextEntity)) { column.TextEntity = m_wellProfileSettings.LithologyDescription; }

                //Data annotation
                entitiesElement = GetEntityElement(lithologyColumnElement, 1);
                // The second Entities child, when present, configures the inline annotation column
                // with its own data source, defaulting to an empty table name.
                if (entitiesElement != null)
                {
                    AssignColumnDataSource(column.InlineAnnotationColumn, entitiesElement, string.Empty);

                    column.InlineAnnotationColumn.DepthUnit = GetEntityUnit(entitiesElement.Descendants("DepthEntity").FirstOrDefault());
                    column.InlineAnnotationColumn.DepthEntity = ParseEntity(entitiesElement.Descendants("DepthEntity").FirstOrDefault());
                    column.InlineAnnotationColumn.TextEntity = ParseEntity(entitiesElement.Descendants("TextEntity").FirstOrDefault());
                }

                //add settings
                ApplyIntervalSettings(column, settings);

                return column;
            }

            //it is possible for the element we received to be the DrillingColumn, which also has the Lithology entries, so we'll pipe it into GetLithologyColumn if we can find a column.
            XElement drillingColumnElement = displayColumnElement.Element("DrillingColumn");
            if (drillingColumnElement != null)
            {
                // The DrillingColumn element is searched for its own LithologyColumn child. A
                // DrillingColumn nested inside it would recurse again, so the depth is bounded by
                // the XML nesting.
                return GetLithologyColumn(drillingColumnElement, settings);
            }

            //we could not find a lithology column element or a drilling column element
            return null;
        }

        /// <summary>
        /// Follows the lithology builder's layout with different fallbacks: an empty default table,
        /// no image field, and the lithology description as text. Unlike the lithology builder, it
        /// does not look inside a DrillingColumn.
        /// </summary>
        private IntervalColumn GetIntervalColumn(XElement displayColumnElement, Dictionary<string, string> settings)
        {
            XElement intervalColumnElement = displayColumnElement.Element("IntervalColumn");
            if (intervalColumnElement != null)
            {
                //create the column
                IntervalColumn column = new IntervalColumn(m_design, m_design);

                // As with lithology, the Entities child must exist for the lookups below.
                XElement entitiesElement = GetEntityElement(intervalColumnElement);

                AssignColumnDataSource(column, entitiesElement, string.Empty);

                //set all the IDataEntries
                column.TopUnit = GetEntityUnit(entitiesElement.Descendants("TopEntity").FirstOrDefault());
                column.TopEntity = ParseEntity(entitiesElement.Descendants("TopEntity").FirstOrDefault());
                if (string.IsNullOrWhiteSpace(column.TopEntity)) { column.TopEntity = "from_"; }

                column.BottomUnit = GetEntityUnit(entitiesElement.Descendants("BottomEntity").FirstOrDefault());
                column.BottomEntity = ParseEntity(entitiesElement.Descendants("BottomEntity").FirstOrDefault());
                if (string.IsNullOrWhiteSpace(column.BottomEntity)) { column.BottomEntity = "to_"; }

                column.ImageEntity = ParseEntity(entitiesElement.Descendants("ImageEntity").FirstOrDefault());
                // A blank image field stays empty, whereas lithology defaults it to the
                // description field.
                if (string.IsNullOrWhiteSpace(column.ImageEntity)) { column.ImageEntity = string.Empty; }

                column.TextEntity = ParseEntity(entitiesElement.Descendants("TextEntity").FirstOrDefault());
                if (string.IsNullOrWhiteSpace(column.TextEntity)) { column.TextEntity = m_wellProfileSettings.LithologyDescription; }

                //Data annotation
                entitiesElement = GetEntityElement(intervalColumnElement, 1);
                if (entitiesElement != null)
                {
                    AssignColumnDataSource(column.InlineAnnotationColumn, entitiesElement, string.Empty);

                    column.InlineAnnotationColumn.DepthUnit = GetEntityUnit(entitiesElement.Descendants("DepthEntity").FirstOrDefault());
                    column.InlineAnnotationColumn.DepthEntity = ParseEntity(entitiesElement.Descendants("DepthEntity").FirstOrDefault());
                    column.InlineAnnotationColumn.TextEntity = ParseEntity(entitiesElement.Descendants("TextEntity").FirstOrDefault());
                }

                //add settings
                ApplyIntervalSettings(column, settings);

                return column;
            }

            //interval is not a different element, nothing else left to adapt. The old way was that the lithology column element was also used for Interval
            return null;
        }

        /// <summary>
        /// Shared by lithology and interval columns; a LithologyColumn is accepted here as an
        /// IntervalColumn. Keys absent from the dictionary keep the column's defaults, except the
        /// font, which is always replaced.
        /// </summary>
        private void ApplyIntervalSettings(IntervalColumn column, Dictionary<string, string> settings)
        {
            if (settings.ContainsKey("UseNumericFormat")) { column.UseNumericFormat = SettingToBool(settings["UseNumericFormat"], false); }
            if (settings.ContainsKey("NumericFormat")) { column.NumericFormat = settings["NumericFormat"]; }
            // TextAlignment is a StringAlignment stored as its integer and cast without a range
            // check. Convert.ToInt32 throws on non-numeric text here and for IMAGEPERCENTAGE
            // below.
            if (settings.ContainsKey("TextAlignment")) { column.TextAlignment = (StringAlignment)Convert.ToInt32(settings["TextAlignment"]); }
            if (settings.ContainsKey("IMAGEPERCENTAGE")) { column.ImagePercentage = Convert.ToInt32(settings["IMAGEPERCENTAGE"]); }
            if (settings.ContainsKey("IMAGEVISIBLE")) { column.ImageIsVisible = SettingToBool(settings["IMAGEVISIBLE"], true); }
            // Unlike TextAlignment, an unreadable ImageSizeMode keeps the current style through
            // SettingToInt.
            if (settings.ContainsKey("ImageSizeMode")) { column.ImageStyle = (IntervalColumn.ImageSizeMode)SettingToInt(settings["ImageSizeMode"], (int)column.ImageStyle); }

            if (settings.ContainsKey("DESCRIPTIONVISIBLE")){column.TextIsVisible = SettingToBool(settings["DESCRIPTIONVISIBLE"], true);}
            // Called unconditionally, so a column with none of these keys still gets the system
            // default font rather than whatever font it had.
            column.Font = FontFromSettings(settings, "DESCRIPTIONFONTNAME", "DESCRIPTIONFONTSIZE", "TextFontBold", "TextFontItalic", "TextFontUnderline");
            if (settings.ContainsKey("DESCRIPTIONCOLOR")) { column.FontColor = SettingToColor(settings["DESCRIPTIONCOLOR"], Color.Black); }

            if (settings.ContainsKey("ShowDepth")) { column.ShowAnnotationDepth = SettingToBool(settings["ShowDepth"], true); }
            if (settings.ContainsKey("ShowLeader")) { column.ShowAnnotationLeader = SettingToBool(settings["ShowLeader"], true); }
            // The annotation color falls back to a dark gray of (80, 80, 80) only when the stored
            // text cannot be converted.
            if (settings.ContainsKey("AnnotationColor")) { column.AnnotationColor = SettingToColor(settings["AnnotationColor"], Color.FromArgb(80,80,80)); }

            if (settings.ContainsKey("ShowTerminationStatement")) { column.ShowTerminationStatement = SettingToBool(settings["ShowTerminationStatement"], false); }
            if (settings.ContainsKey("TerminationStatement")) { column.TerminationStatement = settings["TerminationStatement"]; }
        } 

        /// <summary>
        /// Returns a DepthColumn or null if the column could not be produced.
        /// </summary>
        /// <param name="displayColumnElement"></param>
        /// <param name="settings"></param>
        /// <returns></returns>
        private DepthColumn GetDepthColumn(XElement displayColumnElement, Dictionary<string, string> settings)
        {
            // Only a direct DepthColumn child is accepted; this is the last builder Parse tries.
            // Its Entities child must exist for the lookups below. Unlike the interval builders,
            // blank field names are left empty rather than given defaults.
            XElement depthColumnElement = displayColumnElement.Element("DepthColumn");
            if (depthColumnElement != null)
            {
                DepthColumn column = new DepthColumn(m_design, m_design);
                XElement entitiesElement = GetEntityElement(depthColumnElement);

                AssignColumnDataSource(column, entitiesElement, string.Empty);

                column.DepthUnit = GetEntityUnit(entitiesElement.Descendants("DepthEntity").FirstOrDefault());
                column.DepthEntity = ParseEntity(entitiesElement.Descendants("DepthEntity").FirstOrDefault());
                column.ImageEntity = ParseEntity(entitiesElement.Descendants("ImageEntity").FirstOrDefault());
                column.TextEntity = ParseEntity(entitiesElement.Descendants("TextEntity").FirstOrDefault());


                if (settings.ContainsKey("FILLCOLORPATH")) { column.SymbolColor = SettingToColor(settings["FILLCOLORPATH"], column.SymbolColor); }
                if (settings.ContainsKey("LINECOLORPATH")) { column.OutlineColor = SettingToColor(settings["LINECOLORPATH"], column.OutlineColor); }
                // IMAGEDRAWMODE and ShowSymbol each set a style only when true. ShowSymbol is
                // applied second, so it wins when both are true.
                if (settings.ContainsKey("IMAGEDRAWMODE") && SettingToBool(settings["IMAGEDRAWMODE"], false)) { column.ImageStyle = ImageStyle.ShowImage; }
                if (settings.ContainsKey("ShowSymbol") && SettingToBool(settings["ShowSymbol"], false)) { column.ImageStyle = ImageStyle.ShowSymbol; }

                if (settings.ContainsKey("SYMBOLIDPATH"))
                {
                     // The symbol style is cast from its integer, and non-numeric text throws out
                     // of Parse.
                     column.SymbolStyle = (SymbolStyle)Convert.ToInt32(settings["SYMBOLIDPATH"]);
                }

                if (settings.ContainsKey( "UseNumericFormat")) { column.UseNumericFormat = SettingToBool(settings["UseNumericFormat"],false); }
                if (settings.ContainsKey("NumericFormat")) { column.NumericFormat = settings["NumericFormat"]; }
                if (settings.ContainsKey("SymbolSize")) { column.SymbolSize = SettingToInt(settings["SymbolSize"], column.SymbolSize); }

                if (settings.ContainsKey("ShowText")) { column.TextIsVisible = SettingToBool(settings["ShowText"], true); }

                // Depth and leader annotation flags fall back to false on blank text here, where
                // the interval builder falls back to true.
                if (settings.ContainsKey("ShowDepth")) { column.ShowAnnotationDepth = SettingToBool(settings["ShowDepth"], false); }
                if (settings.ContainsKey("ShowLeader")) { column.ShowAnnotationLeader = SettingToBool(settings["ShowLeader"], false); }
                if (settings.ContainsKey("AnnotationColor")) { column.AnnotationColor = SettingToColor(settings["AnnotationColor"], Color.FromArgb(80, 80, 80)); }

                // The font is always replaced, as in ApplyIntervalSettings, so missing keys mean
                // the system default font.
                column.Font = FontFromSettings(settings, "DESCRIPTIONFONTNAME", "DESCRIPTIONFONTSIZE", "TextFontBold", "TextFontItalic", "TextFontUnderline");
                if (settings.ContainsKey("DESCRIPTIONCOLOR")) { column.FontColor = SettingToColor(settings["DESCRIPTIONCOLOR"], Color.Black); }

                return column;
            }

            //we could not find a depth column element
            return null;
        }

        /// <summary>
        /// Creates the filling column with the default filling and drilling entities; the element and settings are not used.
        /// </summary>
        /// <param name="displayColumnElement"></param>
        /// <param name="settings"></param>
        /// <returns></returns>
        private FillingColumn GetFillingColumn(XElement displayColumnElement, Dictionary<string, string> settings)
        {
            // Every field name is fixed or comes from the well-profile settings. DataSource is
            // assigned directly rather than through AssignColumnDataSource, so no source type is
            // set here.
            var result = new FillingColumn(m_design, m_design)
            {
                DataSource = m_wellProfileSettings.FillingTable,
                TopEntity = "from_",
                BottomEntity = "to_",
                ImageEntity = m_wellProfileSettings.FillingMaterial,
                TextEntity = m_wellProfileSettings.FillingMaterial,
                DrillingDataSource =  m_wellProfileSettings.DrillingTable,
                DrillingFrom = "from_",
                DrillingTo  = "to_",
                DrillingDiameter = "diam_"
            };

            return result;
        }

        private CasingColumn GetCasingColumn(XElement displayColumnElement, Dictionary<string, string> settings)
        {
            // Descendants searches the whole WCColumn subtree, so a CasingColumn nested at any
            // depth is found, and the first in document order wins.
            XElement casingColumnElement = displayColumnElement.Descendants("CasingColumn").FirstOrDefault();
            if (casingColumnElement != null)
            {
                CasingColumn casingColumn = new CasingColumn(m_design, m_design);

                XElement entitiesElement = GetEntityElement(casingColumnElement);

                // A missing DataSource falls back to the casing table from the well-profile
                // settings, and blank image and text fields fall back to the casing material
                // field.
                AssignColumnDataSource(casingColumn, entitiesElement, m_wellProfileSettings.CasingTable);

                //depth entities
                casingColumn.TopUnit = GetEntityUnit(entitiesElement.Descendants("TopEntity").FirstOrDefault());
                casingColumn.TopEntity = ParseEntity(entitiesElement.Descendants("TopEntity").FirstOrDefault());
                if (string.IsNullOrWhiteSpace(casingColumn.TopEntity)) { casingColumn.TopEntity = "from_"; }
                casingColumn.BottomUnit = GetEntityUnit(entitiesElement.Descendants("BottomEntity").FirstOrDefault());
                casingColumn.BottomEntity = ParseEntity(entitiesElement.Descendants("BottomEntity").FirstOrDefault());
                if (string.IsNullOrWhiteSpace(casingColumn.BottomEntity)) { casingColumn.BottomEntity = "to_"; }

                //label entities
                casingColumn.ImageEntity = ParseEntity(entitiesElement.Descendants("ImageEntity").FirstOrDefault());
                if (string.IsNullOrWhiteSpace(casingColumn.ImageEntity)) { casingColumn.ImageEntity = m_wellProfileSettings.CasingMaterial; }

                casingColumn.TextEntity = ParseEntity(entitiesElement.Descendants("TextEntity").FirstOrDefault());
                if (string.IsNullOrWhiteSpace(casingColumn.TextEntity)) { casingColumn.TextEntity = m_wellProfileSettings.CasingMaterial; }


                // Label font keys use the CasingLabel prefix; with none of them present the label
                // uses the system default font.
                casingColumn.Font = FontFromSettings(settings, "CasingLabelFontName", "CasingLabelFontSize", "CasingLabelFontBold", "CasingLabelFontItalic", "CasingLabelFontUnderline");
                if (settings.ContainsKey("CasingLabelFontColor")) { casingColumn.FontColor = SettingToColor(settings["CasingLabelFontColor"], casingColumn.FontColor); }
                return casingColumn;
            }

            return null;
        }

        private ScreenColumn GetScreenColumn(XElement displayColumnElement, Dictionary<string, string> settings)
        {
            // Mirrors the casing builder with screen-specific defaults: the screen table, the
            // screen type field for image and text, and ScreenLabel font keys.
            XElement screenColumnElement = displayColumnElement.Descendants("ScreenColumn").FirstOrDefault();
            if (screenColumnElement != null)
            {
                ScreenColumn screenColumn = new ScreenColumn(m_design, m_design);

                XElement entitiesElement = GetEntityElement(screenColumnElement);

                AssignColumnDataSource(screenColumn, entitiesElement, m_wellProfileSettings.ScreenTable);

                //depth entities
                screenColumn.TopUnit = GetEntityUnit(entitiesElement.Descendants("TopEntity").FirstOrDefault());
                screenColumn.TopEntity = ParseEntity(entitiesElement.Descendants("TopEntity").FirstOrDefault());
                if (string.IsNullOrWhiteSpace(screenColumn.TopEntity)) { screenColumn.TopEntity = "from_"; }
                screenColumn.BottomUnit = GetEntityUnit(entitiesElement.Descendants("BottomEntity").FirstOrDefault());
                screenColumn.BottomEntity = ParseEntity(entitiesElement.Descendants("BottomEntity").FirstOrDefault());
                if (string.IsNullOrWhiteSpace(screenColumn.BottomEntity)) { screenColumn.BottomEntity = "to_"; }

                //label entities
                screenColumn.ImageEntity = ParseEntity(entitiesElement.Descendants("ImageEntity").FirstOrDefault());
                if (string.IsNullOrWhiteSpace(screenColumn.ImageEntity)) { screenColumn.ImageEntity = m_wellProfileSettings.ScreenType; }

                screenColumn.TextEntity = ParseEntity(entitiesElement.Descendants("TextEntity").FirstOrDefault());
                if (string.IsNullOrWhiteSpace(screenColumn.TextEntity)) { screenColumn.TextEntity = m_wellProfileSettings.ScreenType; }

                screenColumn.Font = FontFromSettings(settings, "ScreenLabelFontName", "ScreenLabelFontSize", "ScreenLabelFontBold", "ScreenLabelFontItalic", "ScreenLabelFontUnderline");
                if (settings.ContainsKey("ScreenLabelFontColor")) { screenColumn.FontColor = SettingToColor(settings["ScreenLabelFontColor"], screenColumn.FontColor); }
                return screenColumn;
            }
            return null;
        }

        /// <summary>
        /// Assigns the default drilling entities and ignores the element and any settings.
        /// </summary>
        /// <param name="displayColumnElement"></param>
        /// <param name="settings"></param>
        /// <returns></returns>
        private DrillingColumn GetDrillingColumn(XElement displayColumnElement, Dictionary<string, string> settings)
        {
            // Like the filling builder, this uses the drilling table and drilling method field
            // from the well-profile settings, with from_ and to_ as depth fields.
            var result = new DrillingColumn(m_design, m_design)
            {
                DataSource = m_wellProfileSettings.DrillingTable,
                TopEntity = "from_",
                BottomEntity = "to_",
                ImageEntity = m_wellProfileSettings.DrillingMethod,
                TextEntity = m_wellProfileSettings.DrillingMethod
            };

            return result;
        }

        /// <summary>
        /// Returns a PlotColumn if the passed in XElement holds a plot column, or null.
        /// </summary>
        /// <param name="displayColumnElement"></param>
        /// <param name="settings"></param>
        /// <returns></returns>
        private PlotColumn GetPlotColumn(XElement displayColumnElement, Dictionary<string, string> settings)
        {
            // Axis and legend options are read from a PlotSettings element under PlotColumn rather
            // than from the DisplayColumn Settings passed in.
            XElement plotColumnElement = displayColumnElement.Element("PlotColumn");
            if (plotColumnElement != null)
            {
                PlotColumn column = new PlotColumn(m_design, m_design.TrueExtents, m_design);

                //pipe the column settings into the visual interface
                XElement plotSettingsElement = plotColumnElement.Element("PlotSettings");

                //put all the settings into a settings dictionary
                Dictionary<string, string> plotSettings = new Dictionary<string, string>();
                // Uses the same alternating key and value Item layout as the other settings
                // blocks.
                if (plotSettingsElement != null)
                {
                    IEnumerable<XElement> allItems = plotSettingsElement.Descendants("Item");
                    for (int i = 0; i < allItems.Count(); i = i + 2)
                    {
                        plotSettings.Add(allItems.ElementAt(i).Value, allItems.ElementAt(i + 1).Value);
                    }
                }

                //detect what settings are contained in the plotSettings collection
                if (plotSettings.ContainsKey("HORIZONTALAXISAUTO")) { column.AutoHorizontalAxis = SettingToBool(plotSettings["HORIZONTALAXISAUTO"], true); }
                // Axis-auto and show-axis flags fall back to true on blank text, and grid-line
                // flags to false. Numeric intervals and limits are parsed with en-US rules and
                // keep the column's current values when unparseable.
                if (plotSettings.ContainsKey("HORIZONTALAXISINTERVAL")) { column.MajorHorizontalTickInterval = SettingToDouble(plotSettings["HORIZONTALAXISINTERVAL"], column.MajorHorizontalTickInterval); }
                if (plotSettings.ContainsKey("HorizontalMinTickInterval")) { column.MinorHorizontalTickInterval = SettingToDouble(plotSettings["HorizontalMinTickInterval"], column.MinorHorizontalTickInterval); }
                if (plotSettings.ContainsKey("HORIZONTALAXISMAX")) { column.HorizontalAxisMax = SettingToDouble(plotSettings["HORIZONTALAXISMAX"], column.HorizontalAxisMax); }
                if (plotSettings.ContainsKey("HORIZONTALAXISMIN")) { column.HorizontalAxisMin = SettingToDouble(plotSettings["HORIZONTALAXISMIN"], column.HorizontalAxisMin); }
                if (plotSettings.ContainsKey("HORIZONTALGRIDLINESVISIBLE")) { column.ShowHorizontalLines = SettingToBool(plotSettings["HORIZONTALGRIDLINESVISIBLE"], false); }
                // The HORIZONTALGRIDCOLORVISIBLE key carries a color, and unreadable text gives
                // red. VERTICALGRIDCOLORVISIBLE below works the same way.
                if (plotSettings.ContainsKey("HORIZONTALGRIDCOLORVISIBLE")) { column.HorizontalGridLineColor = SettingToColor(plotSettings["HORIZONTALGRIDCOLORVISIBLE"], Color.Red); }
                if (plotSettings.ContainsKey("HorizontalFormat")) { column.HorizontalFormat = plotSettings["HorizontalFormat"]; }
                if (plotSettings.ContainsKey("VERTICALGRIDLINESVISIBLE")) { column.ShowVerticalLines = SettingToBool(plotSettings["VERTICALGRIDLINESVISIBLE"], false); }
                if (plotSettings.ContainsKey("VERTICALGRIDCOLORVISIBLE")) { column.VerticalGridLineColor = SettingToColor(plotSettings["VERTICALGRIDCOLORVISIBLE"], Color.Red); }
                if (plotSettings.ContainsKey("VerticalMaxTickInterval")) { column.MajorVerticalTickInterval = SettingToDouble(plotSettings["VerticalMaxTickInterval"], column.MajorVerticalTickInterval); }
                if (plotSettings.ContainsKey("VerticalMinTickInterval")) { column.MinorVerticalTickInterval = SettingToDouble(plotSettings["VerticalMinTickInterval"], column.MinorVerticalTickInterval); }
                if (plotSettings.ContainsKey("VerticalAxisAuto")) { column.AutoVerticalTicks = SettingToBool(plotSettings["VerticalAxisAuto"], true); }
                // VerticalDisplayUnit is a unit id looked up through UnitManager. Id 300 is used
                // when the text is unreadable, the same id that GetEntityUnit and the scale column
                // fall back to.
                if (plotSettings.ContainsKey("VerticalDisplayUnit")) { column.VerticalDisplayUnit = UnitManager.GetUnitItem(SettingToInt(plotSettings["VerticalDisplayUnit"], 300)); }
                if (plotSettings.ContainsKey("VerticalFormat")) { column.VerticalFormat = plotSettings["VerticalFormat"]; }
                // VerticalPercentage is stored on the column's ScalePercentage.
                if (plotSettings.ContainsKey("VerticalPercentage")) { column.ScalePercentage = SettingToInt(plotSettings["VerticalPercentage"], column.ScalePercentage); }
                if (plotSettings.ContainsKey("ShowVerticalAxis")) { column.ShowVerticalAxis = SettingToBool(plotSettings["ShowVerticalAxis"], true); }
                if (plotSettings.ContainsKey("LEGENDVISIBLE")) { column.ShowLegend = SettingToBool(plotSettings["LEGENDVISIBLE"], false); }
                if (plotSettings.ContainsKey("LEGENDBACKGROUNDCOLOR")) { column.LegendBackgroundColor = SettingToColor(plotSettings["LEGENDBACKGROUNDCOLOR"], column.LegendBackgroundColor); }
                if (plotSettings.ContainsKey("LEGENDOUTLINECOLOR")) { column.LegendOutlineColor = SettingToColor(plotSettings["LEGENDOUTLINECOLOR"], column.LegendOutlineColor); }
                if (plotSettings.ContainsKey("LegendX")) { column.LegendX = SettingToFloat(plotSettings["LegendX"], column.LegendX); }
                if (plotSettings.ContainsKey("LegendY")) { column.LegendY = SettingToFloat(plotSettings["LegendY"], column.LegendY); }
                if (plotSettings.ContainsKey("HORIZONTALLOGSCALE")) { column.Logarithmic = SettingToBool(plotSettings["HORIZONTALLOGSCALE"], column.Logarithmic); }

                column.Font = FontFromSettings(plotSettings, "DESCRIPTIONFONTNAME", "DESCRIPTIONFONTSIZE", "TextFontBold", "TextFontItalic", "TextFontUnderline");
                if (plotSettings.ContainsKey("DESCRIPTIONCOLOR")) { column.FontColor = SettingToColor(plotSettings["DESCRIPTIONCOLOR"], column.FontColor); }

                // Each direct Plot child becomes one series, added in document order. A plot
                // column with no Plot elements is still returned, with no series.
                foreach (XElement plot in plotColumnElement.Elements("Plot"))
                {
                    //may have more than 1 plot entity
                    XElement entitiesElement = GetEntityElement(plot);
                    //settings that relate to the Plot Entities will be found in the settings Element,
                    // which is nested under the entities element.
                    XElement plotEntitySettingsElement = entitiesElement.Element("SeriesSettings");

                    //put all the settings into a settings dictionary
                    Dictionary<string, string> seriesSettings = new Dictionary<string, string>();
                    if (plotEntitySettingsElement != null)
                    {
                        IEnumerable<XElement> allItems = plotEntitySettingsElement.Descendants("Item");
                        for (int i = 0; i < allItems.Count(); i = i + 2)
                        {
                            seriesSettings.Add(allItems.ElementAt(i).Value, allItems.ElementAt(i + 1).Value);
                        }
                    }

                    Plot newPlot = null;

                    //is it a depth plot
                    XElement plotEntityElement = entitiesElement.Element("DepthPlotEntities");
                    // A DepthPlotEntities child makes a depth series; without one, an
                    // IntervalPlotEntities child is required.
                    if (plotEntityElement != null)
                    {
                        DepthSeries depthPlot = new DepthSeries(m_design, m_design);

                        AssignColumnDataSource(depthPlot, plotEntityElement, string.Empty);

                        // The unit is searched at any depth under the outer Entities element. The
                        // field names come only from direct children of DepthPlotEntities and stay
                        // blank when missing.
                        depthPlot.DepthUnit = GetEntityUnit(entitiesElement.Descendants("DepthEntity").FirstOrDefault());
                        depthPlot.DepthEntity = ParseEntity(plotEntityElement.Element("DepthEntity"));
                        depthPlot.ValueEntity = ParseEntity(plotEntityElement.Element("ValueEntity"));

                        if (seriesSettings.ContainsKey("SERIECOLOR")) { depthPlot.SeriesColor = SettingToColor(seriesSettings["SERIECOLOR"], depthPlot.SeriesColor); }
                        if (seriesSettings.ContainsKey("SERIESYMBOLCOLOR")) { depthPlot.SymbolColor = SettingToColor(seriesSettings["SERIESYMBOLCOLOR"], depthPlot.SymbolColor); }
                        // Plot style and line width go through Convert.ToInt32, so non-numeric
                        // text throws out of Parse rather than falling back.
                        if (seriesSettings.ContainsKey("SERIEPLOTSTYLE")) { depthPlot.PlotStyle = (PlotStyle)Convert.ToInt32(seriesSettings["SERIEPLOTSTYLE"]); }
                        if (seriesSettings.ContainsKey("SERIELINEWIDTH")) { depthPlot.LineThickness = Convert.ToInt32(seriesSettings["SERIELINEWIDTH"]); }

                        if (seriesSettings.ContainsKey("SeriesTitle")) { depthPlot.Title = seriesSettings["SeriesTitle"]; }

                        newPlot = depthPlot;
                    }
                    else
                    {
                        plotEntityElement = entitiesElement.Element("IntervalPlotEntities");
                        // Returning here abandons the whole plot column, including any series
                        // already added, and Parse then tries GetDepthColumn on the same
                        // DisplayColumn.
                        if (plotEntityElement == null)
                            return null;

                        IntervalSeries intervalPlot = new IntervalSeries(m_design, m_design);

                        AssignColumnDataSource(intervalPlot, plotEntityElement, string.Empty);

                        // Units are read from TopEntity and BottomEntity anywhere under the outer
                        // Entities element. The names come from direct children of
                        // IntervalPlotEntities and stay blank when missing.
                        intervalPlot.TopUnit = GetEntityUnit(entitiesElement.Descendants("TopEntity").FirstOrDefault());
                        intervalPlot.TopEntity = ParseEntity(plotEntityElement.Element("TopEntity"));

                        intervalPlot.BottomUnit = GetEntityUnit(entitiesElement.Descendants("BottomEntity").FirstOrDefault());
                        intervalPlot.BottomEntity = ParseEntity(plotEntityElement.Element("BottomEntity"));

                        intervalPlot.ValueEntity = ParseEntity(plotEntityElement.Element("ValueEntity"));

                        if (seriesSettings.ContainsKey("SeriesTitle")) { intervalPlot.Title = seriesSettings["SeriesTitle"]; }
                        if (seriesSettings.ContainsKey("SERIECOLOR")) { intervalPlot.IntervalColor = SettingToColor(seriesSettings["SERIECOLOR"], intervalPlot.IntervalColor); }
                        // Transparency is taken as an integer without a range check, and
                        // non-numeric text throws.
                        if (seriesSettings.ContainsKey("Transparency")) { intervalPlot.Transparency = Convert.ToInt32(seriesSettings["Transparency"]); }

                        newPlot = intervalPlot;
                    }
                    column.Series.Add(newPlot);
                }
                
                return column;
            }

            return null;
        }

        /// <summary>
        /// Returns a WaterLevelColumn or null if the column could not be produced.
        /// </summary>
        /// <param name="drillingColumnElement"></param>
        /// <param name="settings"></param>
        /// <returns></returns>
        private WaterLevelColumn GetWaterLevelColumn(XElement drillingColumnElement, Dictionary<string, string> settings)
        {
            // Descendants finds the first WaterLevelColumn anywhere under the WCColumn element
            // passed in.
            XElement waterLevelColumnElement = drillingColumnElement.Descendants("WaterLevelColumn").FirstOrDefault();
            if (waterLevelColumnElement != null)
            {
                WaterLevelColumn column = new WaterLevelColumn(m_design, m_design);

                XElement entitiesElement = GetEntityElement(waterLevelColumnElement);

                // A missing DataSource falls back to the water-level table from the well-profile
                // settings. Blank depth and date fields fall back to depth_ and date_.
                AssignColumnDataSource(column, entitiesElement, m_wellProfileSettings.WaterLevelTable);

                column.DepthEntity = ParseEntity(entitiesElement.Descendants("DepthEntity").FirstOrDefault());
                if (string.IsNullOrWhiteSpace(column.DepthEntity)) { column.DepthEntity = "depth_"; }
                column.DateEntity = ParseEntity(entitiesElement.Descendants("DateEntity").FirstOrDefault());
                if (string.IsNullOrWhiteSpace(column.DateEntity)) { column.DateEntity = "date_"; }

                // Label and marker visibility flags fall back to false on blank text and are
                // touched only when their key exists.
                if (settings.ContainsKey("WLTAG")){ column.ShowTags = SettingToBool(settings["WLTAG"], false);}
                if (settings.ContainsKey("WLDATE")) { column.ShowDates = SettingToBool(settings["WLDATE"], false); }
                if (settings.ContainsKey("WLWATERLEVEL")) { column.ShowDepths = SettingToBool(settings["WLWATERLEVEL"], false); }

                if (settings.ContainsKey("WLALL")) { column.AllMarkers.Visible = SettingToBool(settings["WLALL"], false); }
                if (settings.ContainsKey("WLAVERAGE")) { column.AverageMarker.Visible = SettingToBool(settings["WLAVERAGE"], false); }
                if (settings.ContainsKey("WLMAX")) { column.MaximumMarker.Visible = SettingToBool(settings["WLMAX"], false); }
                if (settings.ContainsKey("WLMIN")) { column.MinimumMarker.Visible = SettingToBool(settings["WLMIN"], false); }
                if (settings.ContainsKey("WLFIRST")) { column.EarliestMarker.Visible = SettingToBool(settings["WLFIRST"], false); }
                if (settings.ContainsKey("WLLAST")) { column.LatestMarker.Visible = SettingToBool(settings["WLLAST"], false); }

                // Each marker fill and outline color keeps its current value when the text cannot
                // be read as a color.
                if (settings.ContainsKey("WLMARKERFILLCOLOR")) { column.AllMarkers.FillColor = SettingToColor(settings["WLMARKERFILLCOLOR"], column.AllMarkers.FillColor); }
                if (settings.ContainsKey("WLAVARCOLOR")) { column.AverageMarker.FillColor = SettingToColor(settings["WLAVARCOLOR"], column.AverageMarker.FillColor); }
                if (settings.ContainsKey("WLMAXCOLOR")) { column.MaximumMarker.FillColor = SettingToColor(settings["WLMAXCOLOR"], column.MaximumMarker.FillColor); }
                if (settings.ContainsKey("WLMINCOLOR")) { column.MinimumMarker.FillColor = SettingToColor(settings["WLMINCOLOR"], column.MinimumMarker.FillColor); }
                if (settings.ContainsKey("WLFIRSTCOLOR")) { column.EarliestMarker.FillColor = SettingToColor(settings["WLFIRSTCOLOR"], column.EarliestMarker.FillColor); }
                if (settings.ContainsKey("WLLASTCOLOR")) { column.LatestMarker.FillColor = SettingToColor(settings["WLLASTCOLOR"], column.LatestMarker.FillColor); }
                if (settings.ContainsKey("WLMARKERLINECOLOR")) { column.AllMarkers.OutlineColor = SettingToColor(settings["WLMARKERLINECOLOR"], column.AllMarkers.OutlineColor); }
                if (settings.ContainsKey("WLAVGLINECOLOR")) { column.AverageMarker.OutlineColor = SettingToColor(settings["WLAVGLINECOLOR"], column.AverageMarker.OutlineColor); }
                if (settings.ContainsKey("WLMAXLINECOLOR")) { column.MaximumMarker.OutlineColor = SettingToColor(settings["WLMAXLINECOLOR"], column.MaximumMarker.OutlineColor); }
                if (settings.ContainsKey("WLMINLINECOLOR")) { column.MinimumMarker.OutlineColor = SettingToColor(settings["WLMINLINECOLOR"], column.MinimumMarker.OutlineColor); }
                if (settings.ContainsKey("WLFIRSTLINECOLOR")) { column.EarliestMarker.OutlineColor = SettingToColor(settings["WLFIRSTLINECOLOR"], column.EarliestMarker.OutlineColor); }
                if (settings.ContainsKey("WLLASTLINECOLOR")) { column.LatestMarker.OutlineColor = SettingToColor(settings["WLLASTLINECOLOR"], column.LatestMarker.OutlineColor); }

                if (settings.ContainsKey("UseDateRange")) { column.DateRange.UseDateRange = SettingToBool(settings["UseDateRange"], column.DateRange.UseDateRange); }
                // Dates are parsed with en-US rules for design versions below 3 and with the
                // invariant culture from version 3 on. Unreadable text keeps the current range
                // bound.
                if (settings.ContainsKey("MinDate")) { column.DateRange.MinDate = SettingToDateTime(settings["MinDate"],column.DateRange.MinDate); }
                if (settings.ContainsKey("MaxDate")) { column.DateRange.MaxDate = SettingToDateTime(settings["MaxDate"], column.DateRange.MaxDate); }
                if (settings.ContainsKey("UseSpecifiedRange")) { column.DateRange.Specified = SettingToBool(settings["UseSpecifiedRange"], column.DateRange.Specified); }
                if (settings.ContainsKey("DateRangeInterval")) { column.DateRange.IntervalCount = SettingToInt(settings["DateRangeInterval"], column.DateRange.IntervalCount); }
                // DateRangeType is an integer cast to DateComponent, and the current component is
                // kept if the text is unreadable.
                if (settings.ContainsKey("DateRangeType")) { column.DateRange.DateComponent = (DateComponent)SettingToInt(settings["DateRangeType"], (int)column.DateRange.DateComponent); }

                column.Font = FontFromSettings(settings, "WLLABELFONTNAME", "WLLABELFONTSIZE", "WLLABELFONTBOLD", "WLLABELFONTITALIC", "WLLABELFONTUNDERLINE");

                if (settings.ContainsKey("WLLABELFONTCOLOR")) { column.LabelFontColor = SettingToColor(settings["WLLABELFONTCOLOR"], Color.Black); }
                // Marker position and size go through Convert.ToInt32 directly, so non-numeric
                // text throws out of Parse.
                if (settings.ContainsKey("WLPOS")){column.MarkerLocation = (MarkerLocation)Convert.ToInt32(settings["WLPOS"]);}
                if (settings.ContainsKey("WLMARKERSIZE")){column.MarkerSize = Convert.ToInt32(settings["WLMARKERSIZE"]);}

                //preset the alignment defaults:
                int horizontalAlignment = 1;
                // With no alignment keys, the defaults 1 and 0 map to MiddleRight in
                // ContentAlignmentFromInts.
                int verticalAlignment = 0;

                //try to parse the settings
                if (settings.ContainsKey("WLLABELHALIGNMENT")) {horizontalAlignment = Convert.ToInt32(settings["WLLABELHALIGNMENT"]);}
                // Non-numeric alignment text throws from Convert.ToInt32 here rather than keeping
                // the defaults.
                if (settings.ContainsKey("WLLABELVALIGNMENT")) { verticalAlignment = Convert.ToInt32(settings["WLLABELVALIGNMENT"]);}

                //convert the settings to a ContentAlignment
                column.LabelAlignment = ContentAlignmentFromInts(horizontalAlignment, verticalAlignment);

                //a ContentAlignment value stored directly overrides the horizontal/vertical alignment settings.
                if (settings.ContainsKey("MarkerLabelAlignment")) { column.LabelAlignment = (ContentAlignment)Convert.ToInt32(settings["MarkerLabelAlignment"]); }
                return column;
            }

            return null;
        }

        /// <summary>
        /// Starts from the system default font and rebuilds the Font after each key found, so later
        /// keys build on earlier ones. For example, name "Arial", size "10" and bold "true" give
        /// Arial 10 pt Bold. Absent keys keep the default font's name, size and style.
        /// </summary>
        private Font FontFromSettings(Dictionary<string, string> settingsCollection, string nameKey, string sizeKey, string boldKey, string italicKey, string underlineKey)
        {
            Font font = SystemFonts.DefaultFont;
            // Style starts from the default font's own style, so setting or clearing one flag
            // leaves the others as they were.
            FontStyle fontStyle = font.Style;

            if (settingsCollection.ContainsKey(nameKey))
            {
                // The size stays the default font's size until the size key replaces it.
                font = new Font(settingsCollection[nameKey], font.Size, fontStyle);
            }

            if (settingsCollection.ContainsKey(sizeKey))
            {
                // Size is parsed with en-US rules, and unreadable text keeps the current size.
                font = new Font(font.Name, SettingToFloat(settingsCollection[sizeKey], font.Size), fontStyle);
            }

            if (settingsCollection.ContainsKey(boldKey))
            {
                // Bold, italic and underline follow one pattern. A value SettingToBool reads as
                // true sets the flag, and one it reads as false clears it. Blank text counts as
                // false.
                if (SettingToBool(settingsCollection[boldKey], false))
                {
                    fontStyle = fontStyle | FontStyle.Bold;
                }
                else
                {
                    fontStyle = fontStyle & ~FontStyle.Bold;
                }
                font = new Font(font, fontStyle);
            }

            if (settingsCollection.ContainsKey(italicKey))
            {
                if (SettingToBool(settingsCollection[italicKey], false))
                {
                    fontStyle = fontStyle | FontStyle.Italic;
                }
                else
                {
                    fontStyle = fontStyle & ~FontStyle.Italic;
                }

                font = new Font(font, fontStyle);
            }

            if (settingsCollection.ContainsKey(underlineKey))
            {
                if (SettingToBool(settingsCollection[underlineKey], false))
                {
                    fontStyle = fontStyle | FontStyle.Underline;
                }
                else
                {
                    fontStyle = fontStyle & ~FontStyle.Underline;
                }

                font = new Font(font, fontStyle);
            }

            return font;
        }

        /// <summary>
        /// Horizontal 0, 1 and 2 select left, right and center; vertical 0, 1 and 2 select middle,
        /// top and bottom. For example, (2, 1) gives TopCenter, and any other pair falls back to
        /// MiddleCenter.
        /// </summary>
        private ContentAlignment ContentAlignmentFromInts(int horizontalAlignment, int verticalAlignment)
        {
            if (horizontalAlignment == 0 && verticalAlignment == 0) { return ContentAlignment.MiddleLeft; }
            if (horizontalAlignment == 0 && verticalAlignment == 1) { return ContentAlignment.TopLeft; }
            if (horizontalAlignment == 0 && verticalAlignment == 2) { return ContentAlignment.BottomLeft; }

            if (horizontalAlignment == 1 && verticalAlignment == 0) { return ContentAlignment.MiddleRight; }
            if (horizontalAlignment == 1 && verticalAlignment == 1) { return ContentAlignment.TopRight; }
            if (horizontalAlignment == 1 && verticalAlignment == 2) { return ContentAlignment.BottomRight; }

            if (horizontalAlignment == 2 && verticalAlignment == 0) { return ContentAlignment.MiddleCenter; }
            if (horizontalAlignment == 2 && verticalAlignment == 1) { return ContentAlignment.TopCenter; }
            if (horizontalAlignment == 2 && verticalAlignment == 2) { return ContentAlignment.BottomCenter; }

            return ContentAlignment.MiddleCenter;
        }

        /// <summary>
        /// Returns a ScaleColumn or null
        /// </summary>
        /// <param name="displayColumnElement"></param>
        /// <param name="scaleSettings"></param>
        /// <returns></returns>
        private ScaleColumn GetScaleColumn(XElement displayColumnElement, Dictionary<string, string> scaleSettings)
        {
            // Looks only for a direct ScaleColumn child. For a well-construction column the
            // element passed is WCColumn, so the scale must sit directly under it.
            if (displayColumnElement.Element("ScaleColumn") == null)
                return null;

            ScaleColumn scaleColumn = new ScaleColumn(m_design, m_design.TrueExtents, m_design);

            //set the defaults:
            scaleColumn.Top = 0;
            // A fixed range of 0 to 100 is set before the settings are read, and no key handled in
            // this method changes it.
            scaleColumn.Bottom = 100;

            if (scaleSettings.ContainsKey("ShowLabels")) { scaleColumn.ShowLabels = SettingToBool(scaleSettings["ShowLabels"], true); }
            // ShowLabels and AUTOSCALE fall back to true on blank text. The major and minor tick
            // intervals fall back to 10 and 2 when unparseable.
            if (scaleSettings.ContainsKey("AUTOSCALE")) { scaleColumn.AutoTicks = SettingToBool(scaleSettings["AUTOSCALE"], true); }
            if (scaleSettings.ContainsKey("FIRSTMARKINTERVAL")) { scaleColumn.MajorTickInterval = SettingToDouble(scaleSettings["FIRSTMARKINTERVAL"], 10.0); }
            if (scaleSettings.ContainsKey("SECONDARYMARKINTERVAL")) { scaleColumn.MinorTickInterval = SettingToDouble(scaleSettings["SECONDARYMARKINTERVAL"], 2.0); }
            if (scaleSettings.ContainsKey("RULERFONTCOLOR")) { scaleColumn.FontColor = SettingToColor(scaleSettings["RULERFONTCOLOR"], Color.Black); }

            scaleColumn.Font = FontFromSettings(scaleSettings, "RULERFONTNAME", "RULERFONTSIZE", "RULERFONTBOLD", "RULERFONTITALIC", "RULERFONTUNDERLINE");

            if (scaleSettings.ContainsKey("FIRSTMARKCOLOR")) { scaleColumn.MajorTickColor = SettingToColor(scaleSettings["FIRSTMARKCOLOR"], scaleColumn.MajorTickColor); }
            if (scaleSettings.ContainsKey("SECONDARYMARKCOLOR")) { scaleColumn.MinorTickColor = SettingToColor(scaleSettings["SECONDARYMARKCOLOR"], scaleColumn.MinorTickColor); }
            // SCALELABELPOSITION is stored inverted: a value read as true makes the labels not
            // left-aligned, and false makes them left-aligned.
            if (scaleSettings.ContainsKey("SCALELABELPOSITION")) { scaleColumn.LabelsLeftAligned = !SettingToBool(scaleSettings["SCALELABELPOSITION"], scaleColumn.LabelsLeftAligned); }
            if (scaleSettings.ContainsKey("ShowElevation")) { scaleColumn.ShowElevation = SettingToBool(scaleSettings["ShowElevation"], false); }
            if (scaleSettings.ContainsKey("LabelFormat")) { scaleColumn.LabelFormat = scaleSettings["LabelFormat"]; }
            // SCALEUNIT is a unit id resolved through UnitManager, with 300 used when the text is
            // unreadable.
            if (scaleSettings.ContainsKey("SCALEUNIT")) { scaleColumn.DisplayUnit = UnitManager.GetUnitItem(SettingToInt(scaleSettings["SCALEUNIT"], 300)); }

            return scaleColumn;
        }

        /// <summary>
        /// Reads the field name from the first DataSource descendant, then from the first DatSource
        /// descendant if one exists, which replaces any DataSource value. A null element, or one
        /// with neither child, gives an empty string.
        /// </summary>
        private string ParseEntity(XElement element)
        {
            if (element == null)
                return string.Empty;

            string value = string.Empty;

            XElement child = element.Descendants("DataSource").FirstOrDefault();
            if (child != null)
            {
                value = child.Value;
            }

            child = element.Descendants("DatSource").FirstOrDefault();
            if (child != null)
            {
                value = child.Value;
            }

            // Only version 1 designs strip an _image suffix, cutting at its first occurrence, so
            // "lith_image" becomes "lith". Other versions keep the name as written.
            if (m_design.Version == 1 && value.EndsWith("_image"))
                value = value.Remove(value.IndexOf("_image"));

            return value;
        }

        private IUnitItem GetEntityUnit(XElement element)
        {
            // Unit id 300 is used for a null element, a missing UnitId or non-integer text. Any
            // parsed id is passed to UnitManager as is.
            IUnitItem defaultUnit = UnitManager.GetUnitItem(300);

            if (element == null)
                return defaultUnit;

            XElement child = element.Descendants("UnitId").FirstOrDefault();
            if (child != null)
            {
                int id = 0;
                if (int.TryParse(child.Value, out id))
                {
                    defaultUnit = UnitManager.GetUnitItem(id);
                }
            }

            return defaultUnit;
        }

        private XElement GetEntityElement(XElement parent, int index = 0)
        {
            // Scans only direct children in document order, counting those whose local name ends
            // in Entities. With children AEntities, Settings and BEntities, index 0 returns
            // AEntities and index 1 returns BEntities. Fewer than index + 1 matches gives null.
            IEnumerable<XElement> allChildren = parent.Elements();
            int counter = 0;
            foreach (XElement element in allChildren)
            {
                if (element.Name.LocalName.EndsWith("Entities"))
                {
                    if (counter == index)
                    {
                        return element;
                    }
                    else
                    {
                        counter++;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Attempts to read a setting string as a boolean type, if it fails, returns default.
        /// </summary>
        /// <param name="settingString"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        private bool SettingToBool(string settingString, bool defaultValue)
        {
            // Blank text returns the default. Text that bool.TryParse accepts, such as True or
            // false in any case, returns that value. Any other text is true unless it is exactly
            // 0, so 1 gives true and 0 gives false.
            if (string.IsNullOrWhiteSpace(settingString)) { return defaultValue; }

            bool isTrue = defaultValue;

            //try to parse the string as a bool
            if (bool.TryParse(settingString, out isTrue))
            {
                return isTrue;
            }

            //Could be a zero or 1 as well.
            return settingString != "0";
        }

        /// <summary>
        /// Attempts to read a setting string as a color, if it fails, returns default.  Also forces * 255 alpha as per BHLP.
        /// </summary>
        /// <param name="settingString"></param>
        /// <param name="defaultColor"></param>
        /// <returns></returns>
        public Color SettingToColor(string settingString, Color defaultColor)
        {
            // Blank text returns the default. Other text must be a decimal integer, which is
            // unpacked as in Color.FromArgb(int), and the alpha is then forced to 255. Because
            // this reads m_design.Version, it works only after Parse has created the design.
            if (string.IsNullOrWhiteSpace(settingString)) { return defaultColor; }

            try
            {
                Color newColor = Color.FromArgb(Convert.ToInt32(settingString));

                // Versions 1 and lower swap the red and blue bytes. Text "255" unpacks to R=0,
                // G=0, B=255, which version 1 returns as opaque red (255, 0, 0) and version 2 as
                // opaque blue (0, 0, 255). Non-numeric or out-of-range text is logged and returns
                // the default.
                if (m_design.Version <= 1)
                {
                    //version 1 designs are just BGR instead of ARGB
                    return Color.FromArgb(255, newColor.B, newColor.G, newColor.R);
                }
                else
                {
                    //versions 2+ are actually ARGB
                    return Color.FromArgb(255, newColor.R, newColor.G, newColor.B);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, string.Format("Failed to read setting string '{0}' as a Color.", settingString));
                return defaultColor;
            }
        }

        /// <summary>
        /// Attempts to read a setting string as an integer, if it fails, returns default.
        /// </summary>
        /// <param name="settingString"></param>
        /// <param name="defaultInt"></param>
        /// <returns></returns>
        public int SettingToInt(string settingString, int defaultInt)
        {
            // Convert.ToInt32 uses the current culture. Text such as 12.5, or a number outside the
            // Int32 range, throws, is logged, and returns the default.
            if (string.IsNullOrWhiteSpace(settingString)) { return defaultInt; }
            try
            {
                return Convert.ToInt32(settingString);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, string.Format("Failed to read setting string '{0}' as an integer.", settingString));
                return defaultInt;
            }
        }

        /// <summary>
        /// Attempts to read a setting string as a DateTime value, if it fails, returns default.
        /// </summary>
        /// <param name="settingString"></param>
        /// <param name="defaultDateTime"></param>
        /// <returns></returns>
        public DateTime SettingToDateTime(string settingString, DateTime defaultDateTime)
        {
            if (string.IsNullOrWhiteSpace(settingString)) { return defaultDateTime; }
            try
            {
                // Versions below 3 use en-US rules, which includes version 0 from an unreadable
                // Version attribute.
                if (m_design.Version < 3)
                {
                    return DateTime.Parse(settingString, new CultureInfo("en-US"));
                }
                else
                {
                    return DateTime.Parse(settingString, CultureInfo.InvariantCulture);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, string.Format("Failed to read setting string '{0}' as DateType.", settingString));
                return defaultDateTime;
            }
        }

        /// <summary>
        /// Attempts to read a setting string as a float, if it fails, returns default.
        /// </summary>
        /// <param name="settingString"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public float SettingToFloat(string settingString, float defaultValue)
        {
            if (string.IsNullOrWhiteSpace(settingString)) { return defaultValue; }

            try
            {
                // en-US rules make the dot the decimal separator whatever the machine culture, so
                // "2.5" reads as 2.5. Failures are logged and return the default.
                return Convert.ToSingle(settingString, new CultureInfo("en-US"));
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, string.Format("Failed to read setting string '{0}' as a float.", settingString));
                return defaultValue;
            }
        }

        /// <summary>
        /// Attempts to read a setting string as a double, if it fails, returns default.
        /// </summary>
        /// <param name="settingString"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public double SettingToDouble(string settingString, double defaultValue)
        {
            if (string.IsNullOrWhiteSpace(settingString)) { return defaultValue; }

            try
            {
                // Uses the same en-US rules as SettingToFloat at double precision, and failures
                // are logged and return the default.
                return Convert.ToDouble(settingString, new CultureInfo("en-US"));
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, string.Format("Failed to read setting string '{0}' as a double.", settingString));
                return defaultValue;
            }
        }

        /// <summary>
        /// The document being parsed, set once by the constructor.
        /// </summary>
        private XDocument m_sourceXML;
        /// <summary>
        /// Created by Parse and returned to the caller. Until Parse runs it is null, and the
        /// helpers that read m_design.Version would throw.
        /// </summary>
        private IBHLPDesign m_design;
        /// <summary>
        /// Passed unchanged to the BHLPDesign constructor.
        /// </summary>
        private readonly int m_templateId;
    }
}
