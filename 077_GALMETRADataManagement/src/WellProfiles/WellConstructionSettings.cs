/*
 * Names the keys for a well construction column, each stored under its own constant name. They
 * cover lithology, scale and hydrogeology display, casing and stickup colours, and casing and
 * screen label fonts. They also cover casing ordering, the id fields for casings, screens and
 * water levels, and screen, filling and water level display.
 */
using GALMETRA.DataManagement.Core.Services.BaseServices;
using GALMETRA.Common;
using GALMETRA.DataManagement.Data;
using System.Drawing.Design;
using GALMETRA.DataManagement.Core;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.WellProfiles
{
    /// <summary>
    /// Constant names in XML
    /// </summary>
    class WellConstructionSettings
    {
        public const string ShowLithology = "ShowLithology";
        public const string ShowScale = "ShowScale";
        public const string LithologyLocation = "LithologyLocation";
        public const string ShowHydrogeology = "ShowHydrogeology";
        public const string ShowCasing = "ShowCasing";
        public const string CasingColor = "CasingColor";
        public const string StickupColor = "StickupColor";
        public const string ShowStickup = "ShowStickup";
        /// <summary>
        /// Stickup colour comes either from StickupColor or, through this flag, from CasingColor.
        /// </summary>
        public const string UseCasingColorForStickup = "UseCasingColorForStickup";
        public const string UseImageInsteadOfColor = "UseImageInsteadOfColor";
        public const string CasingLabelFontName = "CasingLabelFontName";
        public const string CasingLabelFontBold = "CasingLabelFontBold";
        public const string CasingLabelFontColor = "CasingLabelFontColor";
        public const string CasingLabelFontItalic = "CasingLabelFontItalic";
        public const string CasingLabelFontSize = "CasingLabelFontSize";
        public const string CasingLabelFontUnderline = "CasingLabelFontUnderline";
        public const string ShowCasingLabels = "ShowCasingLabels";
        public const string ShowReducer = "ShowReducer";
        /// <summary>
        /// Casing layout keys: stacking, ordering by id and the sort direction.
        /// </summary>
        public const string StackCasings = "StackCasings";
        public const string OrderCasingById = "OrderCasingById";
        public const string SortCasingsAscending = "SortCasingsAscending";
        /// <summary>
        /// Id field keys hold the names of the fields chosen as ids for casings, screens, screen
        /// casings and water level screens.
        /// </summary>
        public const string CasingIdField = "CasingIdField";
        public const string ScreenIdField = "ScreenIdField";
        public const string ScreenCasingIdField = "ScreenCasingIdField";
        public const string WaterLevelScreenIdField = "WaterLevelScreenIdField";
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
        public const string ShowFilling = "ShowFilling";
        public const string ShowWaterLevels = "ShowWaterLevels";
    }
}
