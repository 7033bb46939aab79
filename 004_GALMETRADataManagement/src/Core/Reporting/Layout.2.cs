using GALMETRA.DataManagement.Core.Properties;
using System;

namespace GALMETRA.DataManagement.Core.Reporting
{
    /// <summary>
    /// Class used to define document layouts
    /// </summary>
    public class Layout
    {
        /// <summary>
        /// Layout width
        /// </summary>
        public float Width { get; set; }

        /// <summary>
        /// Layout height
        /// </summary>
        public float Height { get; set; }

        /// <summary>
        /// Top margin layout value
        /// </summary>
        public float TopMargin { get; set; } = 2.54f;

        /// <summary>
        /// Bottom margin layout value
        /// </summary>
        public float BottomMargin { get; set; } = 2.54f;

        /// <summary>
        /// This property has a setter only. It writes all four margins at once, and it must appear
        /// before any individual margin in an initializer, or it will overwrite that margin.
        /// </summary>
        public float Margins { set { TopMargin = BottomMargin = LeftMargin = RightMargin = value; } }

        /// <summary>
        /// Left margin layout value
        /// </summary>
        public float LeftMargin { get; set; } = 2.54f;

        /// <summary>
        /// Right margin layout value
        /// </summary>
        public float RightMargin { get; set; } = 2.54f;

        /// <summary>
        /// Layout name
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// Layout orientation
        /// </summary>
        public Orientation Orientation { get; set; }

        /// <summary>
        /// Unit of measurement used in the layout
        /// </summary>
        public LayoutUnit Unit { get; set; }

        /// <summary>
        /// Layout type
        /// </summary>
        public LayoutType Type { get; set; }

        /// <summary>
        /// DPI
        /// </summary>
        public int DPI { get; set; } = 300;

        public int GetEffectivePixelWidth(bool includeMargins)
        {
            return GetEffectivePixelWidth(includeMargins, DPI);
        }

        public int GetEffectivePixelWidth(bool includeMargins, int dpi)
        {
            // In landscape the width is taken from Height, otherwise from Width. Only the left and
            // right margins are subtracted, and only when includeMargins is false. Example: Letter
            // in landscape, 11 in minus 2 in of margins at 300 dpi, gives 2700 px.
            var lengthInUserUnits = Orientation == Orientation.Landscape
                ? Height - (includeMargins ? 0 : (LeftMargin + RightMargin))
                : Width - (includeMargins ? 0 : (LeftMargin + RightMargin));
            return Convert.ToInt32(Unit.ConvertTo(LayoutUnit.pixel, lengthInUserUnits, dpi));
        }

        public int GetEffectivePixelHeight(bool includeMargins)
        {
            return GetEffectivePixelHeight(includeMargins, DPI);
        }

        public int GetEffectivePixelHeight(bool includeMargins, int dpi)
        {
            // In landscape the height is taken from Width, otherwise from Height, minus the top
            // and bottom margins. Example: A4 in landscape, 21 cm minus 5.08 cm at 300 dpi,
            // gives about 1880 px.
            var lengthInUserUnits = Orientation == Orientation.Landscape
                ? Width - (includeMargins ? 0 : (TopMargin + BottomMargin))
                : Height - (includeMargins ? 0 : (TopMargin + BottomMargin));
            return Convert.ToInt32(Unit.ConvertTo(LayoutUnit.pixel, lengthInUserUnits, dpi));
        }

        /// <summary>
        /// Defines ANSI A landscape format PDF settings
        /// </summary>
        public static Layout Letter
        {
            get
            {
                var layout = new Layout
                {
                    Width = 8.5f,
                    Height = 11,
                    Margins = 1f,
                    Type = LayoutType.Letter,
                    Name = Resources.LayoutNameLetter,
                    Unit = LayoutUnit.inch
                };

                return layout;
            }
        }

        /// <summary>
        /// Defines A4 landscape format PDF settings
        /// </summary>
        public static Layout A4
        {
            get
            {
                // A4 sets no Margins, so it keeps the default of 2.54 on each side, read here as
                // centimetres.
                var layout = new Layout
                {
                    Width = 21,
                    Height = 29.7f,
                    Type = LayoutType.A4,
                    Name = Resources.LayoutNameA4,
                    Unit = LayoutUnit.cm
                };

                return layout;
            }
        }

        /// <summary>
        /// Defines ANSI A landscape format PDF settings
        /// </summary>
        public static Layout Legal
        {
            get
            {
                var layout = new Layout
                {
                    Width = 8.5f,
                    Height = 14,
                    Margins = 1f,
                    Type = LayoutType.Legal,
                    Name = Resources.LayoutNameLegal,
                    Unit = LayoutUnit.inch
                };

                return layout;
            }
        }

        /// <summary>
        /// Defines ANSI B landscape format PDF settings
        /// </summary>
        public static Layout Tabloid
        {
            get
            {
                var layout = new Layout
                {
                    Width = 11,
                    Height = 17,
                    Margins = 1f,
                    Type = LayoutType.Tabloid,
                    Name = Resources.LayoutNameTabloid,
                    Unit = LayoutUnit.inch
                };

                return layout;
            }
        }
    }
}
