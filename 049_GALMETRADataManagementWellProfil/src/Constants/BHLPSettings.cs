/*
 * Collects the string keys the well profile module uses for general settings, display and depth
 * column options, series and axis options, entity names, column identifiers, a project property
 * and an event topic. The classes hold only constants, so what each key means rests on the code
 * that looks it up. Const values are copied into the code that uses them, so changing one changes
 * which stored entry is read.
 */
namespace GALMETRA.DataManagement.WellProfileModule.Constants
{
    /// <summary>
    /// Settings
    /// Contains names of the settings that related to well profile
    /// </summary>
    internal class BHLPSettings
    {
        #region Constants

        public const string DefaultColumnHeaderColor = "DEFAULTCOLUMNHEADERCOLOR";
        public const string DefaultColumnWidth = "DEFAULTCOLUMNWIDTH";
        public const string DefaultBackColor = "DEFAULTBACKCOLOR";
        /// <summary>
        /// Unlike the keys above, these two keep mixed case, so a case-sensitive lookup must use
        /// them exactly as written.
        /// </summary>
        public const string ShowTrueVerticalDepth = "ShowTrueVerticalDepth";
        public const string StartFromZero = "StartFromZero";

        #endregion
    }

    /// <summary>
    /// Display Column Settings
    /// Contains names of the settings that related to display column
    /// </summary>
    internal class BHLPDisplayColumnSettings
    {
        #region Constants

        /// <summary>
        /// Each value here lacks the DEFAULT prefix used in BHLPSettings, so a per-column key and
        /// its default are distinct strings.
        /// </summary>
        public const string Width = "COLUMNWIDTH";
        public const string Visible = "COLUMNVISIBLE";
        public const string ImagePercentage = "IMAGEPERCENTAGE";
        public const string ImageVisible = "IMAGEVISIBLE";
        public const string TextVisible = "DESCRIPTIONVISIBLE";
        public const string HeaderColor = "COLUMNHEADERCOLOR";
        public const string ColumnColor = "COLUMNCOLOR";

        #endregion
    }

    /// <summary>
    /// Depth Column Settings
    /// Contains names of the settings that related to depth column
    /// </summary>
    internal class DepthColumnSettings
    {
        #region Constants

        /// <summary>
        /// SymbolColor also exists in BHLPColumnSettings with a different value, so references must
        /// be qualified by class to get the right key.
        /// </summary>
        public const string SymbolColor = "FILLCOLORPATH";
        public const string SymbolOutlineColor = "LINECOLORPATH";
        public const string ShowImage = "IMAGEDRAWMODE";
        public const string SymbolId = "SYMBOLIDPATH";

        #endregion
    }

    /// <summary>
    /// Column Settings
    /// Contains names of the settings that related to column
    /// </summary>
    internal class BHLPColumnSettings
    {
        #region Constants

        // Format is Settings\Item\SeriesSetting\...
        public const string Settings = "Settings";
        public const string Item = "Item";
        public const string SeriesSettings = "SeriesSettings";
        public const string PlotSettings = "PlotSettings";
        public const string ShowElevation = "ShowElevation";
        public const string SeriesColor = "SERIECOLOR";
        public const string SymbolColor = "SERIESYMBOLCOLOR";
        public const string PlotStyle = "SERIEPLOTSTYLE";
        public const string LineWidth = "SERIELINEWIDTH";

        public const string HorizontalAxisAuto = "HORIZONTALAXISAUTO";
        public const string HorizontalAxisInterval = "HORIZONTALAXISINTERVAL";
        public const string HorizontalAxisMax = "HORIZONTALAXISMAX";
        public const string HorizontalAxisMin = "HORIZONTALAXISMIN";

        public const string HorizontalGridLinesVisible = "HORIZONTALGRIDLINESVISIBLE";
        /// <summary>
        /// The stored key is the string value, not the field name, so renaming a field keeps
        /// existing settings readable.
        /// </summary>
        public const string HorizontalGridColor = "HORIZONTALGRIDCOLORVISIBLE";

        public const string VerticalGridLinesVisible = "VERTICALGRIDLINESVISIBLE";
        public const string VerticalGridColor = "VERTICALGRIDCOLORVISIBLE";
        #endregion
    }

    /// <summary>
    /// Entities
    /// Contains names of the entities of Settings
    /// </summary>
    internal class BHLPEntities
    {
        #region Constants

        public const string DataSource = "DataSource";
        public const string DataSourceType = "DataSourceType";
        public const string TopEntity = "TopEntity";
        public const string BottomEntity = "BottomEntity";
        public const string TextEntity = "TextEntity";
        public const string ImageEntity = "ImageEntity";
        public const string DepthEntity = "DepthEntity";
        public const string DateEntity = "DateEntity";
        public const string ValueEntity = "ValueEntity";
        public const string Entities = "Entities";

        #endregion
    }

    /// <summary>
    /// Column Names
    /// Contains the column names of well profile learning tool
    /// </summary>
    internal class BHLPColumnNames
    {
        #region Constants

        /// <summary>
        /// Each value is the field name plus a Column suffix, except WellConstruction, whose value
        /// is the shorter WCColumn.
        /// </summary>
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

        #endregion
    }

    /// <summary>
    /// ProjectProperties
    /// Contains names of the project properties related to WellProfile
    /// </summary>
    internal class ProjectProperties
    {
        #region Constants

        /// <summary>
        /// This is static rather than const, so it is read at run time, can be reassigned, and
        /// cannot serve where a constant expression is required, such as a switch case label.
        /// </summary>
        public static string LastSelectedTemplate = "LastSelectedTemplate";
        #endregion
    }

    /// <summary>
    /// It derives from the infrastructure topic list, so the shared topics can also be reached
    /// through this class name, and it is public while the other classes here are internal.
    /// </summary>
    public class EventTopicNames : GALMETRA.DataManagement.Infrastructure.Interface.Constants.EventTopicNames
    {
        #region Constants

        /// <summary>
        /// As a public const, this value is copied into every other assembly that uses it, so after
        /// a change those assemblies need a rebuild to keep publishers and subscribers on the same
        /// topic.
        /// </summary>
        public const string BHLPListModified = "BHLPListModified";

        #endregion
    }
}
