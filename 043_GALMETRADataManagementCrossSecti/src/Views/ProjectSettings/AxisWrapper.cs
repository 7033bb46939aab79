/*
 * Exposes one Axis to a PropertyGrid as a flat set of grouped, relabelled properties. Nearly every
 * property reads and writes straight through to the wrapped Axis, so a grid edit changes that Axis
 * at once, with no copy or commit step. The two fonts are the exception: they are held as
 * FriendlyFont wrappers built in the constructor, and their setters push the underlying BaseFont
 * back to the Axis. The class is abstract; subclasses add an orientation-specific title location
 * on top of these shared properties.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

using System.Drawing.Drawing2D;

using GALMETRA.Common;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views.ProjectSettings
{
    /// <summary>
    /// Wrapper for an <see cref="Axis"/>, to be used by <see cref="PropertyGrid"/>.
    /// </summary>
    abstract class AxisWrapper
    {
        /// <summary>
        /// The source.
        /// </summary>
        protected Axis m_source;

        /// <summary>
        /// Cached display wrappers for the Axis fonts. The getters return these instead of
        /// rewrapping the Axis font on each read, and only the constructor and the font setters
        /// replace them.
        /// </summary>
        private FriendlyFont m_displayTitleFont;
        private FriendlyFont m_displayTickFont;


        /// <summary>
        /// Constructor.
        /// </summary>
        public AxisWrapper(Axis source)
        {
            m_source = source;
            // The Axis fonts are captured once here, so a font assigned to the Axis by other code
            // after construction does not show in TitleFont or TickFont.
            m_displayTitleFont = new FriendlyFont(source.TitleFont);
            m_displayTickFont = new FriendlyFont(source.TickFont);
        }

        #region Properties

        /// <summary>
        /// PropertyGrid groups by Category and shows DisplayName. That lets the minor and major
        /// tick groups reuse the labels Length, Interval, Thickness and Location while binding to
        /// different Axis members.
        /// </summary>
        [Category("Minor ticks")]
        [DisplayName("Length")]
        public float MinorTickLength
        {
            get { return m_source.MinorTickLength; }
            set { m_source.MinorTickLength = value; }
        }

        [Category("Minor ticks")]
        [DisplayName("Interval")]
        public int MinorTickCount
        {
            get { return m_source.MinorTickCount; }
            set { m_source.MinorTickCount = value; }
        }

        [Category("Minor ticks")]
        [DisplayName("Thickness")]
        public float MinorTickThickness
        {
            get { return m_source.MinorTickThickness; }
            set { m_source.MinorTickThickness = value; }
        }

        [Category("Minor ticks")]
        [DisplayName("Location")]
        public TickLocation MinorTickLocation
        {
            get { return m_source.MinorTickLocation; }
            set { m_source.MinorTickLocation = value; }
        }

        [Category("Major ticks")]
        [DisplayName("Length")]
        public float MajorTickLength
        {
            get { return m_source.MajorTickLength; }
            set { m_source.MajorTickLength = value; }
        }

        [Category("Major ticks")]
        [DisplayName("Interval")]
        public int MajorTickCount
        {
            get { return m_source.MajorTickCount; }
            set { m_source.MajorTickCount = value; }
        }

        [Category("Major ticks")]
        [DisplayName("Thickness")]
        public float MajorTickThickness
        {
            get { return m_source.MajorTickThickness; }
            set { m_source.MajorTickThickness = value; }
        }

        [Category("Major ticks")]
        [DisplayName("Location")]
        public TickLocation MajorTickLocation
        {
            get { return m_source.MajorTickLocation; }
            set { m_source.MajorTickLocation = value; }
        }

        /// <summary>
        /// YesNoTypeConverter governs how the grid turns this bool to and from its displayed text.
        /// </summary>
        [Category("General")]
        [Description("Whether or not the axis is displayed on the cross section.")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool Show
        {
            get { return m_source.Show; }
            set { m_source.Show = value; }
        }

        [Category("Style")]
        [DisplayName("Color")]
        public Color LineColor
        {
            get { return m_source.LineColor; }
            set { m_source.LineColor = value; }
        }

        [Category("Style")]
        [DisplayName("Thickness")]
        public float LineThickness
        {
            get { return m_source.LineThickness; }
            set { m_source.LineThickness = value; }
        }

        /// <summary>
        /// DashStyleTypeConverter governs how the grid lists and converts the DashStyle values.
        /// </summary>
        [Category("Style")]
        [DisplayName("Line style")]
        [TypeConverter(typeof(DashStyleTypeConverter))]
        public DashStyle LineStyle
        {
            get { return m_source.LineStyle; }
            set { m_source.LineStyle = value; }
        }

        [Category("Title")]
        public string Title
        {
            get { return m_source.Title; }
            set { m_source.Title = value; }
        }

        [Category("Title")]
        [DisplayName("Font")]
        public FriendlyFont TitleFont
        {
            get { return m_displayTitleFont; }
            set
            {
                // The wrapper is stored first and then its BaseFont is written to the Axis, so the
                // value the grid shows and the Axis font stay in step after each edit.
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

        /// <summary>
        /// Unlike TitleFont, this property names FriendlyFontEditor as its UITypeEditor, so the
        /// grid opens that editor for tick label fonts. The setter follows the same store-then-push
        /// order as TitleFont.
        /// </summary>
        [Category("Tick labels")]
        [DisplayName("Font")]
        [Editor(typeof(FriendlyFontEditor), typeof(UITypeEditor))]
        public FriendlyFont TickFont
        {
            get { return m_displayTickFont; }
            set
            {
                m_displayTickFont = value;
                m_source.TickFont = m_displayTickFont.BaseFont;
            }
        }


        [Category("Tick labels")]
        [DisplayName("Color")]
        public Color TickLabelColor
        {
            get { return m_source.TickLabelColor; }
            set { m_source.TickLabelColor = value; }
        }

        /// <summary>
        /// The value passes to the Axis unchanged; no range is enforced here.
        /// </summary>
        [Category("Tick labels")]
        [DisplayName("Rotation")]
        public float LabelRotation
        {
            get { return m_source.LabelRotation; }
            set { m_source.LabelRotation = value; }
        }

        [Category("Tick labels")]
        [DisplayName("Format")]
        public string TickFormat
        {
            get { return m_source.TickFormat; }
            set { m_source.TickFormat = value; }
        }

        #endregion
    }
}
