using System.ComponentModel;
using System.Drawing;

using GALMETRA.DataManagement.Core.CrossSections;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    /// <summary>
    /// A label with an optional symbol and leader, shown at a point of interest on a cross section.
    /// </summary>
    public class CrossSectionLabel : ILabel
    {
        #region Properties

        /// <summary>
        /// The font to use for the label.
        /// </summary>
        [Category("Label"), Description("The font used for the label."), DisplayName("Font")]
        public FriendlyFont DisplayFont { get; set; } = new FriendlyFont(SystemFonts.DefaultFont);

        /// <summary>
        /// Whether or not to show the label.
        /// </summary>
        [Category("Label"), Description("Whether or not to show this label on the cross section."), DisplayName("Show")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowLabel { get; set; } = true;

        /// <summary>
        /// The text of the label.
        /// </summary>
        [Category("Label")]
        public virtual string Text { get; set; }

        /// <summary>
        /// The color of the text of the label.
        /// </summary>
        [Category("Label"), Description("The color of the text for this label."), DisplayName("Text color")]
        public Color LabelColor { get; set; } = Color.Black;

        /// <summary>
        /// Where the label should be aligned with respect to the label point.
        /// </summary>
        [Category("Label"), Description("How this label is aligned with respect to the point of interest."), DisplayName("Alignment")]
        public ContentAlignment LabelAlignment { get; set; } = ContentAlignment.BottomRight;

        /// <summary>
        /// A Font that is used to draw a text label.
        /// </summary>
        [Browsable(false)]
        public Font Font
        {
            get
            {
                // Reads through DisplayFont, so the two properties always describe the same font.
                return DisplayFont.BaseFont;
            }
            set
            {
                // Wraps the font in a new FriendlyFont, so DisplayFont is replaced rather than
                // changed in place.
                DisplayFont = new FriendlyFont(value);
            }
        }

        /// <summary>
        /// How many degrees to rotate the label.
        /// </summary>
        [Category("Label"), Description("The amount that this label is rotated (in degrees)."), DisplayName("Rotation")]
        public float LabelRotation { get; set; }

        /// <summary>
        /// The color of the border.
        /// </summary>
        [Category("Label"), Description("The color of the border."), DisplayName("Border color")]
        public Color BorderColor { get; set; } = Color.Black;

        /// <summary>
        /// Whether or not to show a border around the label.
        /// </summary>
        [Category("Label"), Description("Whether or not to show a border around this label."), DisplayName("Show border")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowBorder { get; set; }

        /// <summary>
        /// The thickness (in pixels) of the border.
        /// </summary>
        [Category("Label"), Description("The thickness of the border line."), DisplayName("Border thickness")]
        public float BorderThickness
        {
            get
            {
                return m_labelBorderThickness;
            }
            set
            {
                m_labelBorderThickness = value;
                // Values of zero or below become 1, so a border is never drawn with no width.
                if (m_labelBorderThickness <= 0) m_labelBorderThickness = 1;
                // Capped at 10; for example, setting 25 stores 10.
                if (m_labelBorderThickness > 10) m_labelBorderThickness = 10;
            }
        }
        private float m_labelBorderThickness = 1;

        /// <summary>
        /// The color of the background of the label.
        /// </summary>
        [Category("Label"), Description("The color of the background of the label."), DisplayName("Background color")]
        public Color BackgroundColor { get; set; } = Color.White;

        /// <summary>
        /// The padding (in pixels) of the border.
        /// </summary>
        [Category("Label"), Description("The amount of space (in pixels) that separates the border from the text."), DisplayName("Border padding")]
        public float Padding
        {
            get
            {
                return m_labelPadding;
            }
            set
            {
                m_labelPadding = value;
                // A negative value falls back to the default of 2, not to 0, so setting -5 gives 2
                // while setting 0 keeps 0.
                if (m_labelPadding < 0) m_labelPadding = 2;
                // Capped at 100; for example, setting 150 stores 100.
                if (m_labelPadding > 100) m_labelPadding = 100;
            }
        }
        private float m_labelPadding = 2;

        /// <summary>
        /// Whether or not to draw a background behind the label.
        /// </summary>
        [Category("Label"), Description("Whether or not to show a background behind this label."), DisplayName("Show background")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowBackground { get; set; }

        /// <summary>
        /// Whether or not to show the symbol.
        /// </summary>
        [Category("Symbol"), Description("Whether or not to show the symbol."), DisplayName("Show")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowSymbol { get; set; } = true;

        /// <summary>
        /// The color for the marker.
        /// </summary>
        [Category("Symbol"), Description("The color of interior of the symbol."), DisplayName("Color")]
        public Color SymbolColor { get; set; } = Color.Magenta;

        /// <summary>
        /// The size (in pixels) of the symbol.
        /// </summary>
        [Category("Symbol"), Description("The size of the symbol."), DisplayName("Size")]
        public float SymbolSize
        {
            get
            {
                return m_symbolSize;
            }
            set
            {
                m_symbolSize = value;
                // Zero or negative sizes become 1 so the symbol keeps a drawable size.
                if (m_symbolSize <= 0) m_symbolSize = 1;
                // Capped at 200; for example, setting 500 stores 200.
                if (m_symbolSize > 200) m_symbolSize = 200;
            }
        }
        private float m_symbolSize = 10;

        /// <summary>
        /// What shape to render for this well symbol.
        /// </summary>
        [Category("Symbol"), Description("The shape of the symbol."), DisplayName("Shape")]
        public Shape SymbolShape { get; set; }

        /// <summary>
        /// The color of the outline for the symbol.
        /// </summary>
        [Category("Symbol"), Description("The color of the outline of the symbol."), DisplayName("Outline color")]
        public Color SymbolOutlineColor { get; set; } = Color.Black;

        /// <summary>
        /// Whether or not to show a connecting line between the symbol and the label.
        /// </summary>
        [Category("Leader"), Description("Whether or not to show a connecting line between the symbol and the label."), DisplayName("Show")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowLeader { get; set; }

        /// <summary>
        /// The point that represents the location of the label's point of interest.
        /// </summary>
        [Browsable(false)]
        public PointF Target { get; set; } = new PointF(0, 0);

        /// <summary>
        /// Separate from Target, which holds the point of interest; this property is not used by
        /// CopySettings.
        /// </summary>
        [Browsable(false)]
        public PointF Location { get; set; }

        #endregion

        //
        // Methods
        //
        #region Methods

        /// <summary>
        /// Copy the properties from the source marker.
        /// </summary>
        /// <param name="source">The source marker to copy from.</param>
        public void CopySettings(ILabel source)
        {
            // Text, Target and Location are not copied, so the label keeps its own text and
            // position.
            BackgroundColor = source.BackgroundColor;
            ShowBorder = source.ShowBorder;
            ShowBackground = source.ShowBackground;
            // Copied through the setters, so the clamping above applies to Padding, SymbolSize and
            // BorderThickness here too.
            Padding = source.Padding;
            LabelAlignment = source.LabelAlignment;
            LabelRotation = source.LabelRotation;
            SymbolColor = source.SymbolColor;
            LabelColor = source.LabelColor;
            ShowSymbol = source.ShowSymbol;
            ShowLabel = source.ShowLabel;
            SymbolShape = source.SymbolShape;
            SymbolSize = source.SymbolSize;
            SymbolOutlineColor = source.SymbolOutlineColor;
            // Sets the font through the Font setter, which builds a new FriendlyFont from the
            // source's base font.
            Font = source.Font;
            BorderColor = source.BorderColor;
            BorderThickness = source.BorderThickness;
            // LabelRotation and LabelAlignment are assigned a second time with the same values;
            // removing these two lines does not change the result.
            LabelRotation = source.LabelRotation;
            LabelAlignment = source.LabelAlignment;
        }

        #endregion
    }
}
