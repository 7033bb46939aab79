/*
 * Names the keys for a water level column. These cover which readings to show (all, average,
 * maximum, minimum, earliest, latest) and which label parts to show (tag, date, level). They also
 * cover fill and outline colours for each reading kind, marker size and position, and label
 * alignment and font.
 */
using GALMETRA.DataManagement.Core.Services.BaseServices;
using GALMETRA.Common;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services.DataService;
using System.Drawing.Design;

namespace GALMETRA.DataManagement.WellProfiles
{
    class WaterLevelColumnSettings
    {
        public const string ShowAll = "WLALL";
        public const string ShowAverage = "WLAVERAGE";
        public const string ShowMax = "WLMAX";
        public const string ShowMin = "WLMIN";
        public const string ShowEarliest = "WLFIRST";
        public const string ShowLatest = "WLLAST";
        public const string ShowTag = "WLTAG";
        public const string ShowDate = "WLDATE";
        /// <summary>
        /// ShowDepth is stored under WLWATERLEVEL.
        /// </summary>
        public const string ShowDepth = "WLWATERLEVEL";
        /// <summary>
        /// Colour keys come in pairs per reading kind, a fill and a line colour; the average pair
        /// is spelt WLAVARCOLOR and WLAVGLINECOLOR, and the all-readings pair uses marker keys.
        /// </summary>
        public const string AvarageColor = "WLAVARCOLOR";
        public const string AllColor = "WLMARKERFILLCOLOR";
        public const string EarliestColor = "WLFIRSTCOLOR";
        public const string LatestColor = "WLLASTCOLOR";
        public const string MaxColor = "WLMAXCOLOR";
        public const string MinColor = "WLMINCOLOR";
        public const string AvarageOutlineColor = "WLAVGLINECOLOR";
        public const string AllOutlineColor = "WLMARKERLINECOLOR";
        public const string EarliestOutlineColor = "WLFIRSTLINECOLOR";
        public const string LatestOutlineColor = "WLLASTLINECOLOR";
        public const string MaxOutlineColor = "WLMAXLINECOLOR";
        public const string MinOutlineColor = "WLMINLINECOLOR";
        public const string MarkerSize = "WLMARKERSIZE";
        /// <summary>
        /// LabelAlignment has no WL prefix, unlike the separate horizontal and vertical alignment
        /// keys below it.
        /// </summary>
        public const string LabelAlignment = "MarkerLabelAlignment";
        public const string LabelHorizontalAlignment = "WLLABELHALIGNMENT";
        public const string LabelVerticalAlignment = "WLLABELVALIGNMENT";
        public const string LabelFontName = "WLLABELFONTNAME";
        public const string LabelFontBold = "WLLABELFONTBOLD";
        public const string LabelFontColor = "WLLABELFONTCOLOR";
        public const string LabelFontItalic = "WLLABELFONTITALIC";
        public const string LabelFontSize = "WLLABELFONTSIZE";
        public const string LabelFontUnderline = "WLLABELFONTUNDERLINE";
        public const string MarkerPosition = "WLPOS";
    }
}
