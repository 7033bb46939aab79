using System.Drawing;

namespace GALMETRA.DataManagement.PlotModule
{
    /// <summary>
    /// A classs representing an annotation
    /// </summary>
    public class Annotation
    {
        /// <summary>
        /// Gets and sets the text of the annotation
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Gets and sets the size of the annotation.
        /// </summary>
        public SizeF Size { get; set; }

        /// <summary>
        /// Gets and sets the point at which the annotation should be drawn.
        /// </summary>
        public PointF Position { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Annotation"/> class.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="position">The position.</param>
        /// <param name="size">The size.</param>
        public Annotation(string text, PointF position, SizeF size)
        {
            this.Text = text;
            this.Size = size;
            this.Position = position;
        }
    }
    /// <summary>
    /// A class representing a legend element drawn on a plot.
    /// </summary>
    internal class LegendElement : IDraggableElement
    {
        /// <summary>
        /// The plot style settings for this legend
        /// </summary>
        IPlotStyle _styleSettings;

        private RectangleF _plotArea;

        /// <summary>
        /// Indicates if the element is highlighted or not
        /// </summary>
        public bool Highlighted { get; set; }

        /// <summary>
        /// Gets and sets the bounds of the element
        /// </summary>
        public RectangleF Bounds { get; set; }

        /// <summary>
        /// Moves the element to the specified location, storing the position as a percentage of the plot area
        /// </summary>
        public void MoveTo(PointF location)
        {
            // Offset according to the anchor point of the legend
            float offsetX = 0f;
            float offsetY = 0f;

            // The offset moves the dragged point to the corner or centre named by the anchor;
            // TopLeft and any other value keep a zero offset.
            if (_styleSettings.LegendAnchor == AnchorPoint.TopRight)
            {
                offsetX = Bounds.Width;
            }
            else if (_styleSettings.LegendAnchor == AnchorPoint.BottomLeft)
            {
                offsetY = Bounds.Height;
            }
            else if (_styleSettings.LegendAnchor == AnchorPoint.BottomRight)
            {
                offsetX = Bounds.Width;
                offsetY = Bounds.Height;
            }
            else if (_styleSettings.LegendAnchor == AnchorPoint.Center)
            {
                offsetX = Bounds.Width / 2f;
                offsetY = Bounds.Height / 2f;
            }

            // A point left of the plot area clamps to 0 percent and one right of it to 100, so the
            // stored value stays in that range when the point is outside.
            if (location.X < _plotArea.X)
            {
                _styleSettings.LegendHorizontalPosition = 0f;
            }
            else if (location.X > _plotArea.Right)
            {
                _styleSettings.LegendHorizontalPosition = 100f;
            }
            else
            {
                // Percent of the plot width, for example X 150 with offset 50 on an area starting
                // at 100 and 400 wide gives 25 percent; inside the area the offset can push the
                // value above 100.
                _styleSettings.LegendHorizontalPosition = (location.X + offsetX - _plotArea.X) / _plotArea.Width * 100f;
            }

            // The vertical position is clamped and scaled the same way against the plot height.
            if (location.Y < _plotArea.Y)
            {
                _styleSettings.LegendVerticalPosition = 0f;
            }
            else if (location.Y > _plotArea.Bottom)
            {
                _styleSettings.LegendVerticalPosition = 100f;
            }
            else
            {
                // A zero height or width in the plot area divides by zero here, giving infinity or
                // NaN.
                _styleSettings.LegendVerticalPosition = (location.Y + offsetY - _plotArea.Y) / _plotArea.Height * 100f;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LegendElement"/> class.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <param name="bounds">The bounds.</param>
        /// <param name="plotArea">The plot area.</param>
        public LegendElement(IPlotStyle settings, RectangleF bounds, RectangleF plotArea)
        {
            Bounds = bounds;
            _styleSettings = settings;
            _plotArea = plotArea;
        }
    }

    /// <summary>
    /// A class representing a line label element drawn on a plot.
    /// </summary>
    internal class LineLabelElement : IDraggableElement
    {
        /// <summary>
        /// The line this label belongs to
        /// </summary>
        private Plots.PlotLine _line;

        private RectangleF _plotArea;

        /// <summary>
        /// Indicates if the element is highlighted or not
        /// </summary>
        public bool Highlighted { get; set; }

        /// <summary>
        /// Gets and sets the bounds of the element
        /// </summary>
        public RectangleF Bounds { get; set; }

        /// <summary>
        /// Moves the element to the specified location
        /// </summary>
        public void MoveTo(PointF location)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LineLabelElement" /> class.
        /// </summary>
        /// <param name="line">The line.</param>
        /// <param name="bounds">The bounds.</param>
        /// <param name="plotArea">The plot area.</param>
        public LineLabelElement(Plots.PlotLine line, RectangleF bounds, RectangleF plotArea)
        {
            Bounds = bounds;
            _line = line;
            _plotArea = plotArea;
        }
    }
}
