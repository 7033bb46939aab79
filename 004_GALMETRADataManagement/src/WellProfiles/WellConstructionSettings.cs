namespace GALMETRA.DataManagement.WellProfiles
{
    /// <summary>
    /// Defines a collection of strings that define attributes for the WellConstruction column.
    /// </summary>
    internal class WellConstructionSettings
    {
        //Lithology Settings
        public const string ShowLithology = "ShowLithology";
        /// <summary>
        /// Setting keys for the well construction column; the string values are persisted, so they
        /// must not change once profiles have been saved with them.
        /// </summary>
        public const string ShowScale = "ShowScale";
        public const string LithologyLocation = "LithologyLocation";
        public const string ShowHydrogeology = "ShowHydrogeology";
        public const string ShowModel = "ShowModel";

        //Casing Settings
        public const string ShowCasing = "ShowCasing";
        public const string CasingColor = "CasingColor";
        public const string StickupColor = "StickupColor";
        public const string ShowStickup = "ShowStickup";
        public const string UseCasingColorForStickup = "UseCasingColorForStickup";
        public const string UseImageInsteadOfColor = "UseImageInsteadOfColor";

        //Casing Label Properties
        public const string CasingLabelFontName = "CasingLabelFontName";
        public const string CasingLabelFontBold = "CasingLabelFontBold";
        public const string CasingLabelFontColor = "CasingLabelFontColor";
        public const string CasingLabelFontItalic = "CasingLabelFontItalic";
        public const string CasingLabelFontSize = "CasingLabelFontSize";
        public const string CasingLabelFontUnderline = "CasingLabelFontUnderline";
        public const string ShowCasingLabels = "ShowCasingLabels";

        /// <summary>
        /// The casing and screen id field keys name data source fields used to link screens and
        /// water levels to a casing.
        /// </summary>
        public const string ShowReducer = "ShowReducer";
        public const string StackCasings = "StackCasings";
        public const string OrderCasingById = "OrderCasingById";
        public const string SortCasingsAscending = "SortCasingsAscending";
        public const string CasingIdField = "CasingIdField";
        public const string ScreenIdField = "ScreenIdField";
        public const string ScreenCasingIdField = "ScreenCasingIdField";
        /// <summary>
        /// Links water level records to a screen by the named field.
        /// </summary>
        public const string WaterLevelScreenIdField = "WaterLevelScreenIdField";

        //Screen Settings
        public const string ShowScreen = "ShowScreen";
        public const string ScreenLabelFontName = "ScreenLabelFontName";
        public const string ScreenLabelFontBold = "ScreenLabelFontBold";
        public const string ScreenLabelFontColor = "ScreenLabelFontColor";
        public const string ScreenLabelFontItalic = "ScreenLabelFontItalic";
        public const string ScreenLabelFontSize = "ScreenLabelFontSize";
        public const string ScreenLabelFontUnderline = "ScreenLabelFontUnderline";
        public const string ShowScreenLabels = "ShowScreenLabels";
        public const string ScreenColor = "ScreenColor";
        public const string UseScreenImage = "UseScreenImage";

        //Fillings Settings
        public const string ShowFilling = "ShowFilling";

        //WaterLevels Settings
        public const string ShowWaterLevels = "ShowWaterLevels";
    }

    /// <summary>
    /// Defines a collection of strings that define attributes for the wellconstruction scale. 
    /// </summary>
    internal class ScaleSettings
    {
        /// <summary>
        /// Full name is "Scale Unit" in this file.
        /// </summary>
        public const string DisplayUnit = "SCALEUNIT";

        /// <summary>
        /// Full name is "Show Labels" in this file.
        /// </summary>
        public const string ShowLabels = "ShowLabels";
        /// <summary>
        /// Aligns the labels either to top / bottom (if set to true) or in the middle (if set to false).
        /// </summary>
        public const string LabelIsRightAligned = "SCALELABELPOSITION";
        /// <summary>
        /// Full name is "First Marker Interval Size" in this file. Determines size between the larger ruler ticks.
        /// </summary>
        public const string MajorTickInterval = "FIRSTMARKINTERVAL";
        /// <summary>
        /// Full name is "Second Marker Interval Size". Sets the minor ticks.
        /// </summary>
        public const string MinorTickInterval = "SECONDARYMARKINTERVAL";
        /// <summary>
        /// Automatic scaling of the ruler.
        /// </summary>
        public const string AutoScale = "AUTOSCALE";

        /// <summary>
        /// Full name is "First Marker Color". Changes the color of the larger ruler ticks.
        /// </summary>
        public const string MajorTickColor = "FIRSTMARKCOLOR";
        /// <summary>
        /// Full name is "Second Marker Color". Color of the minor ruler ticks.
        /// </summary>
        public const string MinorTickColor = "SECONDARYMARKCOLOR";

        //Font Details
        public const string FontName = "RULERFONTNAME";
        /// <summary>
        /// Font keys for the ruler labels; they are stored alongside the other scale keys and must
        /// keep their exact strings.
        /// </summary>
        public const string FontSize = "RULERFONTSIZE";
        public const string FontBold = "RULERFONTBOLD";
        public const string FontItalic = "RULERFONTITALIC";
        public const string FontUnderline = "RULERFONTUNDERLINE";
        public const string FontColor = "RULERFONTCOLOR";

        /// <summary>
        /// Displays the actual elevation with the marker values.
        /// </summary>
        public const string ShowElevation = "ShowElevation";

        /// <summary>
        /// Formats the marker values.
        /// </summary>
        public const string LabelFormat = "LabelFormat";
    }
}
