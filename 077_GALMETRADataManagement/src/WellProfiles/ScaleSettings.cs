/*
 * Names the keys for a depth scale's settings: unit, labels and their position, major and minor
 * tick intervals and colours, automatic scaling, ruler font and elevation display.
 */
using GALMETRA.DataManagement.Core.Services.BaseServices;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.WellProfiles
{
    /// <summary>
    /// Constant names in XML
    /// </summary>
    class ScaleSettings
    {
        public const string DisplayUnit = "SCALEUNIT";
        public const string ShowLabels = "ShowLabels";
        /// <summary>
        /// Key values differ from names here: label alignment is stored under SCALELABELPOSITION,
        /// and major and minor ticks under FIRSTMARK and SECONDARYMARK keys.
        /// </summary>
        public const string LabelIsRightAligned = "SCALELABELPOSITION";
        public const string MajorTickInterval = "FIRSTMARKINTERVAL";
        public const string MinorTickInterval = "SECONDARYMARKINTERVAL";
        public const string AutoScale = "AUTOSCALE";
        public const string MajorTickColor = "FIRSTMARKCOLOR";
        public const string MinorTickColor = "SECONDARYMARKCOLOR";
        public const string FontName = "RULERFONTNAME";
        public const string FontSize = "RULERFONTSIZE";
        public const string FontBold = "RULERFONTBOLD";
        public const string FontItalic = "RULERFONTITALIC";
        public const string FontUnderline = "RULERFONTUNDERLINE";
        public const string FontColor = "RULERFONTCOLOR";
        public const string ShowElevation = "ShowElevation";
        public const string LabelFormat = "LabelFormat";
    }
}
