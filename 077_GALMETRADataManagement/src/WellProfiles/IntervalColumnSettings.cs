/*
 * Names the setting keys of an interval column: image share, visibility and size mode, description
 * text visibility, font and colour, text style and alignment, numeric format, and the termination
 * statement.
 */
using System.Drawing.Design;
using System.Linq.Expressions;
using GALMETRA.Annotations;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services.BaseServices;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.WellProfiles
{
    class IntervalColumnSettings
    {
        public const string ImagePercentage = "IMAGEPERCENTAGE";
        public const string ImageVisible = "IMAGEVISIBLE";
        public const string ImageSizeMode = "ImageSizeMode";
        /// <summary>
        /// Constant names and key values differ here; for example, TextVisible holds
        /// DESCRIPTIONVISIBLE, so a lookup written by hand must use the value, not the constant's
        /// name.
        /// </summary>
        public const string TextVisible = "DESCRIPTIONVISIBLE";
        public const string TextFontName = "DESCRIPTIONFONTNAME";
        public const string TextFontSize = "DESCRIPTIONFONTSIZE";
        public const string TextFontColor = "DESCRIPTIONCOLOR";
        public const string TextFontBold = "TextFontBold";
        public const string TextFontItalic = "TextFontItalic";
        public const string TextFontUnderline = "TextFontUnderline";
        public const string NumericFormat = "NumericFormat";
        public const string TextAlignment = "TextAlignment";
        public const string UseNumericFormat = "UseNumericFormat";
        public const string ShowTerminationStatement = "ShowTerminationStatement";
        public const string TerminationStatement = "TerminationStatement";
    }
}
