/*
 * Presents a LegendSettings object to a PropertyGrid, passing most edits straight through to it.
 * Two properties translate between small local enums and the framework types stored in the
 * settings: title alignment maps to StringAlignment and legend location maps to DockStyle. Columns
 * and both paddings are clamped to 1..30 on write. The two fonts are cached as FriendlyFont
 * wrappers whose setters push BaseFont back to the settings.
 */
using System.ComponentModel;
using System.Drawing;
using static System.Math;
using System.Windows.Forms;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views.ProjectSettings
{
    /// <summary>
    /// Wrapper for <see cref="LegendSettings"/>.
    /// </summary>
    class LegendWrapper
    {
        /// <summary>
        /// The source.
        /// </summary>
        private LegendSettings m_source;

        /// <summary>
        /// Built once from the settings fonts in the constructor; later changes come only through
        /// the TitleFont and ItemFont setters.
        /// </summary>
        private FriendlyFont m_displayTitleFont;
        private FriendlyFont m_displayItemFont;


        /// <summary>
        /// Constructor.
        /// </summary>
        public LegendWrapper(LegendSettings source)
        {
            m_source = source;
            m_displayTitleFont = new FriendlyFont(source.TitleFont);
            m_displayItemFont = new FriendlyFont(source.ItemFont);
        }


        /// <summary>
        /// Tile locations.
        /// </summary>        
        public enum TitleLocation
        {
            /// <summary>
            /// Left, Center and Right stand for StringAlignment Near, Center and Far, as translated
            /// by TitleAlignment.
            /// </summary>
            Left,
            Center,
            Right
        }

        /// <summary>
        /// Legend locations.
        /// </summary>           
        public enum LegendLocation
        {
            /// <summary>
            /// Only four docking sides are offered here, so DockStyle.Fill and DockStyle.None
            /// cannot be chosen from the grid.
            /// </summary>
            Left,
            Right,
            Top,
            Bottom
        }

        #region Properties

        #region General

        /// <summary>
        /// The grid sorts categories by name, and a leading tab character sorts before any letter,
        /// so this category is listed ahead of the others.
        /// </summary>
        [Category("\tGeneral")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool Visible
        {
            get { return m_source.Visible; }
            set { m_source.Visible = value; }
        }

        [Category("Title")]
        public string Title
        {
            get { return m_source.Title; }
            set { m_source.Title = value; }
        }

        [Category("Title")]
        [DisplayName("Show")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowTitle
        {
            get { return m_source.ShowTitle; }
            set { m_source.ShowTitle = value; }
        }

        [Category("Title")]
        [DisplayName("Font")]
        public FriendlyFont TitleFont
        {
            get { return m_displayTitleFont; }
            set
            {
                m_displayTitleFont = value;
                m_source.TitleFont = m_displayTitleFont.BaseFont;
            }
        }

        [Category("Title")]
        [DisplayName("Color")]
        public Color TitleColor
        {
            get { return m_source.TitleColor; }
            set { m_source.TitleColor = value; }
        }

        [Category("Title")]
        [DisplayName("Alignment")]
        public TitleLocation TitleAlignment
        {
            get
            {
                // Near reads as Left and Far as Right; the remaining StringAlignment value,
                // Center, reads as Center.
                if (m_source.TitleAlignment == StringAlignment.Near)
                    return TitleLocation.Left;
                if (m_source.TitleAlignment == StringAlignment.Far)
                    return TitleLocation.Right;
                return TitleLocation.Center;
            }

            set
            {
                // Writes the inverse mapping (Left to Near, Right to Far, Center to Center), so a
                // round trip through the grid keeps the stored alignment.
                if (value == TitleLocation.Left)
                    m_source.TitleAlignment = StringAlignment.Near;
                else if (value == TitleLocation.Right)
                    m_source.TitleAlignment = StringAlignment.Far;
                else
                    m_source.TitleAlignment = StringAlignment.Center;
            }
        }

        #endregion

        #region Layout

        [Category("Layout")]
        public int Columns
        {
            get { return m_source.Columns; }
            // Clamps to 1..30: entering 0 stores 1, 45 stores 30, and 12 stores 12. The getter
            // then shows the clamped value, not what was typed.
            set { m_source.Columns = Min(30, Max(1, value)); }
        }

        [Category("Layout")]
        [DisplayName("Location")]
        public LegendLocation Location
        {
            get
            {
                // Left, Top and Bottom map one to one; Right and any other DockStyle, such as Fill
                // or None, read as Right.
                if(m_source.Location == DockStyle.Left)
                    return LegendLocation.Left;
                if (m_source.Location == DockStyle.Top)
                    return LegendLocation.Top;
                if (m_source.Location == DockStyle.Bottom)
                    return LegendLocation.Bottom;
                return LegendLocation.Right;
            }
            set
            {
                // The final else sends Right to DockStyle.Right, so every value written is one of
                // the four sides.
                if (value == LegendLocation.Left)
                    m_source.Location = DockStyle.Left;
                else if (value == LegendLocation.Top)
                    m_source.Location = DockStyle.Top;
                else if (value == LegendLocation.Bottom)
                    m_source.Location = DockStyle.Bottom;
                else
                    m_source.Location = DockStyle.Right;
            }
        }

        #endregion

        #region Items

        [Category("Items")]
        [DisplayName("Pattern size")]
        public Size ImageSize
        {
            get { return m_source.ImageSize; }
            set { m_source.ImageSize = value; }
        }


        [Category("Items")]
        [DisplayName("Font")]
        public FriendlyFont ItemFont
        {
            get { return m_displayItemFont; }
            set
            {
                // Same store-then-push order as TitleFont: the cached wrapper is replaced, then
                // its BaseFont becomes the settings item font.
                m_displayItemFont = value;
                m_source.ItemFont = m_displayItemFont.BaseFont;
            }
        }

        [Category("Items")]
        [DisplayName("Text color")]
        public Color ItemTextColor
        {
            get { return m_source.ItemTextColor; }
            set { m_source.ItemTextColor = value; }
        }

        [Category("Items")]
        [DisplayName("Inner padding")]
        public int ItemPadding
        {
            get { return m_source.ItemPadding; }
            // Clamped to 1..30 like Columns, so -5 is stored as 1.
            set { m_source.ItemPadding = Min(30, Max(1, value)); }
        }
        #endregion

        #region Frame

        [Category("Frame")]
        [DisplayName("Background color")]
        public Color BackColor
        {
            get { return m_source.BackColor; }
            set { m_source.BackColor = value; }
        }

        [Category("Frame")]
        [DisplayName("Frame color")]
        public Color FrameColor
        {
            get { return m_source.FrameColor; }
            set { m_source.FrameColor = value; }
        }

        [Category("Frame")]
        [DisplayName("Thickness")]
        public int FrameThickness
        {
            // Passed through unclamped, unlike FramePadding below.
            get { return m_source.FrameThickness; }
            set { m_source.FrameThickness = value; }
        }

        [Category("Frame")]
        [DisplayName("Exterior padding")]
        public int FramePadding
        {
            get { return m_source.FramePadding; }
            // Clamped to 1..30; for example, 31 is stored as 30.
            set { m_source.FramePadding = Min(30, Max(1, value)); }
        }

        #endregion

        #endregion
    }
}
