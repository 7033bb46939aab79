/*
 * Fixed key text for well profile settings, display and depth columns, plot series and axes, data
 * entity roles and column type names. The classes hold only const strings and no state or
 * behaviour. A const value is copied into each caller when it is compiled, so changing a value
 * changes the key every caller uses.
 */
using System.Windows.Forms;

using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.WellProfiles
{
    /// <summary>
    /// Some of the key text is in upper case and some matches the constant name, so the stored key
    /// cannot be inferred from the name.
    /// </summary>
    internal class BHLPSettings
    {
        public const string DefaultColumnHeaderColor = @"DEFAULTCOLUMNHEADERCOLOR";
        public const string DefaultColumnWidth = @"DEFAULTCOLUMNWIDTH";
        public const string DefaultBackColor = @"DEFAULTBACKCOLOR";
        public const string HeaderHeight = @"HEADERHEIGHT";
        public const string ShowTrueVerticalDepth = @"ShowTrueVerticalDepth";
        public const string StartFromZero = @"StartFromZero";
        public const string OutlineColor = "OutlineColor";
        public const string OutlineThickness = "OutlineThickness";
    }

    /// <summary>
    /// TextVisible holds DESCRIPTIONVISIBLE and HeaderCaption holds the word Value. To trace a key,
    /// search for its value text rather than the constant name.
    /// </summary>
    internal class BHLPDisplayColumnSettings
    {
        public const string Width = @"COLUMNWIDTH";
        public const string Visible = @"COLUMNVISIBLE";
        public const string ImagePercentage = @"IMAGEPERCENTAGE";
        public const string ImageVisible = @"IMAGEVISIBLE";
        public const string TextVisible = @"DESCRIPTIONVISIBLE";
        public const string HeaderColor = @"COLUMNHEADERCOLOR";
        public const string ColumnColor = @"COLUMNCOLOR";
        public const string HeaderCaption = "Value";
        public const string ShowHeaderCaption = "ShowCaption";
        public const string HeaderCaptionAlignment = "Alignment";
    }

    /// <summary>
    /// SymbolColor here holds FILLCOLORPATH, not the SERIESYMBOLCOLOR of
    /// BHLPColumnSettings.SymbolColor, so the two constants with the same name are different keys.
    /// </summary>
    internal class DepthColumnSettings
    {
        public const string SymbolColor = @"FILLCOLORPATH";
        public const string SymbolOutlineColor = @"LINECOLORPATH";
        /// <summary>
        /// ShowImage holds IMAGEDRAWMODE, and ShowSymbol is a separate key.
        /// </summary>
        public const string ShowImage = @"IMAGEDRAWMODE";
        public const string SymbolId = @"SYMBOLIDPATH";
        public const string UseNumericFormat = @"UseNumericFormat";
        public const string NumericFormat = @"NumericFormat";
        public const string ShowSymbol = "ShowSymbol";
        public const string SymbolSize = "SymbolSize";
        public const string ShowText = "ShowText";
        public const string ShowDepth = "ShowDepth";
        public const string ShowLeader = "ShowLeader";
        public const string AnnotationColor = "AnnotationColor";
        /// <summary>
        /// The font name, size and colour keys use a DESCRIPTION prefix, while the bold, italic and
        /// underline keys keep TextFont in their text.
        /// </summary>
        public const string TextFontName = "DESCRIPTIONFONTNAME";
        public const string TextFontSize = "DESCRIPTIONFONTSIZE";
        public const string TextFontColor = "DESCRIPTIONCOLOR";
        public const string TextFontBold = "TextFontBold";
        public const string TextFontItalic = "TextFontItalic";
        public const string TextFontUnderline = "TextFontUnderline";
    }

    /// <summary>
    /// Settings and Item are general keys. The keys inside the Old Serie region cover series, plot
    /// style, axes and legend.
    /// </summary>
    internal class BHLPColumnSettings
    {
        public const string Settings = @"Settings";
        public const string Item = @"Item";

        #region Old Serie

        public const string SeriesSettings = "SeriesSettings";
        public const string PlotSettings = "PlotSettings";
        public const string ShowElevation = @"ShowElevation";
        public const string SeriesColor = @"SERIECOLOR";
        public const string SymbolColor = @"SERIESYMBOLCOLOR";
        public const string PlotStyle = @"SERIEPLOTSTYLE";
        public const string SeriesTitle = @"SeriesTitle";
        public const string LineWidth = @"SERIELINEWIDTH";

        public const string HorizontalAxisAuto = @"HORIZONTALAXISAUTO";
        public const string HorizontalMajorTickInterval = @"HORIZONTALAXISINTERVAL";
        public const string HorizontalMinorTickInterval = @"HorizontalMinTickInterval";
        public const string HorizontalAxisMax = @"HORIZONTALAXISMAX";
        public const string HorizontalAxisMin = @"HORIZONTALAXISMIN";
        public const string HorizontalGridLinesVisible = @"HORIZONTALGRIDLINESVISIBLE";
        /// <summary>
        /// Both grid colour keys end in VISIBLE, like the grid line visibility keys, but they
        /// differ by the GRIDCOLOR part and stay separate entries.
        /// </summary>
        public const string HorizontalGridColor = @"HORIZONTALGRIDCOLORVISIBLE";
        public const string HorizontalFormat = @"HorizontalFormat";

        public const string VerticalGridLinesVisible = @"VERTICALGRIDLINESVISIBLE";
        public const string VerticalGridColor = @"VERTICALGRIDCOLORVISIBLE";
        public const string VerticalAxisAuto = @"VerticalAxisAuto";
        public const string VerticalDisplayUnit = @"VerticalDisplayUnit";
        public const string VerticalFormat = @"VerticalFormat";
        /// <summary>
        /// The vertical major tick key reads VerticalMaxTickInterval, while the horizontal one is
        /// HORIZONTALAXISINTERVAL, so the two axes follow no shared pattern.
        /// </summary>
        public const string VerticalMajorTickInterval = @"VerticalMaxTickInterval";
        public const string VerticalMinorTickInterval = @"VerticalMinTickInterval";
        public const string VerticalPercentage = @"VerticalPercentage";
        public const string ShowVerticalAxis = @"ShowVerticalAxis";

        public const string ShowLegend = @"LEGENDVISIBLE";
        public const string LegendBackgroundColor = @"LEGENDBACKGROUNDCOLOR";
        public const string LegendOutlineColor = @"LEGENDOUTLINECOLOR";
        public const string LegendX = @"LegendX";
        public const string LegendY = @"LegendY";

        /// <summary>
        /// The logarithmic setting has HORIZONTAL in its key text.
        /// </summary>
        public const string Logarithmic = @"HORIZONTALLOGSCALE";
        public const string Transparency = @"Transparency";
        #endregion
    }

    /// <summary>
    /// Keys that name a data source, its type and the entity that fills each role, such as top,
    /// bottom, text, image, depth, date and value.
    /// </summary>
    internal class BHLPEntities
    {
        // Data Source
        public const string DataSource = @"DataSource";
        public const string DataSourceType = @"DataSourceType";
        public const string TopEntity = @"TopEntity";
        public const string BottomEntity = @"BottomEntity";
        public const string TextEntity = @"TextEntity";
        public const string ImageEntity = @"ImageEntity";
        public const string DepthEntity = @"DepthEntity";
        public const string DateEntity = @"DateEntity";
        public const string ValueEntity = @"ValueEntity";
        public const string UnitId = @"UnitId";
        public const string Entities = @"Entities";
        public const string DepthPlotEntities = @"DepthPlotEntities";
        /// <summary>
        /// The constant is spelled IntevalPlotEntities, but its value is IntervalPlotEntities, so
        /// code must refer to the constant by its name exactly as written.
        /// </summary>
        public const string IntevalPlotEntities = @"IntervalPlotEntities";
    }

    /// <summary>
    /// Each column type name ends in Column; WellConstruction uses the shorter WCColumn.
    /// </summary>
    internal class BHLPColumnNames
    {
        public const string Lithology = "LithologyColumn";
        public const string Interval = "IntervalColumn";
        public const string Scale = "ScaleColumn";
        public const string WaterLevel = "WaterLevelColumn";
        public const string Drilling = "DrillingColumn";
        public const string Filling = "FillingColumn";
        public const string Screen = "ScreenColumn";
        public const string Plot = "PlotColumn";
        public const string Casing = "CasingColumn";
        public const string WellConstruction = "WCColumn";
        public const string Depth = "DepthColumn";
    }
}
