/*
 * Holds constant key strings for the Water Level column's settings. They cover which markers to
 * show, fill and outline colors for each marker kind, marker size, label placement and font, date
 * range options and marker position. Every value here is distinct, so no two settings share a key.
 */
namespace GALMETRA.DataManagement.WellProfiles
{
    /// <summary>
    /// Defines a collection of strings for marker types on the Water Level column.
    /// </summary>
    internal class WaterLevelColumnSettings
    {
        //Marker types
        public const string ShowAll = "WLALL";          // "All" 
        public const string ShowAverage = "WLAVERAGE";   // "Average" 
        public const string ShowMax = "WLMAX";           // "Max"
        public const string ShowMin = "WLMIN";           // "Min"
        public const string ShowEarliest = "WLFIRST";    // "Earliest"
        public const string ShowLatest = "WLLAST";       // "Latest" 
        public const string ShowTag = "WLTAG";           // "Show tag" 
        public const string ShowDate = "WLDATE";         // "Show date"
        public const string ShowDepth = "WLWATERLEVEL";  // "Show depth"

        //Colors
        public const string AvarageColor = "WLAVARCOLOR";
        /// <summary>
        /// AllColor and AllOutlineColor use marker fill and marker line keys. The other marker
        /// kinds have keys built from their own kind names.
        /// </summary>
        public const string AllColor = "WLMARKERFILLCOLOR";
        public const string EarliestColor = "WLFIRSTCOLOR";
        public const string LatestColor = "WLLASTCOLOR";
        public const string MaxColor = "WLMAXCOLOR";
        public const string MinColor = "WLMINCOLOR";

        //Colors, Outline
        public const string AvarageOutlineColor = "WLAVGLINECOLOR";
        public const string AllOutlineColor = "WLMARKERLINECOLOR";
        public const string EarliestOutlineColor = "WLFIRSTLINECOLOR";
        public const string LatestOutlineColor = "WLLASTLINECOLOR";
        public const string MaxOutlineColor = "WLMAXLINECOLOR";
        public const string MinOutlineColor = "WLMINLINECOLOR";
        /// <summary>
        /// MarkerSize is one key for all marker kinds, unlike the color keys, which exist once per
        /// kind.
        /// </summary>
        public const string MarkerSize = "WLMARKERSIZE";

        //Label properties
        public const string LabelAlignment = "MarkerLabelAlignment";
        /// <summary>
        /// The horizontal and vertical alignment keys carry the WL prefix, while LabelAlignment
        /// above does not.
        /// </summary>
        public const string LabelHorizontalAlignment = "WLLABELHALIGNMENT";
        public const string LabelVerticalAlignment = "WLLABELVALIGNMENT";
        public const string LabelFontName = "WLLABELFONTNAME";
        public const string LabelFontBold = "WLLABELFONTBOLD";
        public const string LabelFontColor = "WLLABELFONTCOLOR";
        public const string LabelFontItalic = "WLLABELFONTITALIC";
        public const string LabelFontSize = "WLLABELFONTSIZE";
        public const string LabelFontUnderline = "WLLABELFONTUNDERLINE";

        /// <summary>
        /// The date range keys in this group and the next one carry no WL prefix, unlike most keys
        /// in this class.
        /// </summary>
        public const string UseDateRange = "UseDateRange";
        public const string MinDate = "MinDate";
        public const string MaxDate = "MaxDate";

        /// <summary>
        /// This second range group sits beside UseDateRange, MinDate and MaxDate; nothing in this
        /// class ties the two groups together.
        /// </summary>
        public const string UseSpecifiedRange = "UseSpecifiedRange";
        public const string DateRangeInterval = "DateRangeInterval";
        public const string DateRangeType = "DateRangeType";
        public const string MarkerPosition = "WLPOS";
    }
}
