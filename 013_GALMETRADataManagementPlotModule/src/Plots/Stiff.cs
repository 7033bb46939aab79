/*
 * Draws a Stiff diagram, in which an even number of series is split into a left half and a right
 * half. Each series' first value is plotted as a horizontal distance from a vertical centre line,
 * and the points are joined into one closed polygon. The constructor sets six default parameter
 * groups and two axes: index 0 is the meq/L concentration axis and index 1 is the parameter-name
 * axis. ParameterAxis relies on that order. DrawPlot measures labels and ruler space, lays out the
 * polygon, draws the centre axis with row ticks and labels, then draws a mirrored concentration
 * ruler below. GetLegendIndexer builds one icon per row, using the same pairing of Series[i] with
 * Series[i + Count/2].
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Core.Units;
using GALMETRA.DataManagement.PlotModule.Properties;
using GALMETRA.DataManagement.PlotModule.Views;
using GALMETRA.DataManagement.PlotModule.Views.PlotSettings;

namespace GALMETRA.DataManagement.PlotModule.Plots
{
    public class Stiff : Radial
    {
        #region Variable declarations

        /// <summary>
        /// Legend indexer built by the most recent GetLegendIndexer call; each call replaces it.
        /// </summary>
        LegendRenderer.AdditionalLegendEntryIndexer m_indexer;

        #endregion

        #region Public Properties

        public override PlotType PlotType { get { return PlotType.Stiff; } }

        /// <summary>
        /// Second entry of Settings.Axes, the string-typed axis added last in the constructor;
        /// because it is read by index, the constructor's axis order must be kept.
        /// </summary>
        private PlotAxis ParameterAxis { get { return Settings.Axes[1]; } }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public Stiff() : base()
        {
            // Inherited parameters are cleared, so after construction only the six groups below
            // exist; groups 0 and 4 each list two parameters.
            DataSettings.Parameters.Clear();

            AddPlotParameter(0, new List<IParameter>() { KnownParameters.Na, KnownParameters.K }, Resources.StiffAxis);
            AddPlotParameter(1, new List<IParameter>() { KnownParameters.Ca }, Resources.StiffAxis);
            AddPlotParameter(2, new List<IParameter>() { KnownParameters.Mg }, Resources.StiffAxis);
            AddPlotParameter(3, new List<IParameter>() { KnownParameters.Cl }, Resources.StiffAxis);
            AddPlotParameter(4, new List<IParameter>() { KnownParameters.CO3, KnownParameters.HCO3 }, Resources.StiffAxis);
            AddPlotParameter(5, new List<IParameter>() { KnownParameters.SO4 }, Resources.StiffAxis);
            
            // Axes are rebuilt so index 0 is concentration and index 1 is the parameter axis, the
            // order ParameterAxis depends on.
            Settings.Axes.Clear();
            Settings.Axes.Add(new PlotAxis(Resources.StiffAxis, Resources.StiffAxis) { Unit = ConcentrationUnits.meqPerL } );
            Settings.Axes.Add(new PlotAxis(Resources.ParameterAxis, Resources.ParameterAxis) { DataType = AxisType.String });

            ParameterAxis.Style = AxisStyle.Parameter;

            // The unit is locked to meq/L, and when the title is drawn the unit's short name is
            // appended in parentheses.
            Axis.Unit = ConcentrationUnits.meqPerL;
            Axis.LockUnit = true;
            Axis.Style = AxisStyle.Stiff;
            Axis.AxisTitle.Auto = false;
            Axis.AxisTitle.AppendUnit = true;
            Axis.AxisTitle.Text = Resources.Concentration;
            Axis.MajorGridLines.Style = DashStyle.Solid;
        }

        #endregion

        #region IPlot Implmentation

        /// <summary>
        /// Four series give at least two rows, which keeps the row-spacing divisor Count/2 - 1 in
        /// DrawPlot above zero; ten series give at most five rows.
        /// </summary>
        public override int MinimumNumberOfParameters { get { return 4; } }

        public override int MaximumNumberOfParameters { get { return 10; } }

        protected override void DrawPlot(Graphics g, RectangleF boundary)
        {
            // The left and right halves must be equal in size, so an odd count is reported and
            // nothing is drawn.
            if (Series.Count % 2 == 1)
            {
                ReportError(Resources.EvenNumberOfParametersRequired);
                return; //Early exit
            }

            float labelWidth = 0.0F;
            float labelHeight = 0.0F;
            // Horizontal scale reference. It starts at the axis maximum and grows to the largest
            // first value of any series, so the widest vertex reaches exactly the half-width.
            // Example: Axis.Max 10 and a series at 12 give maxValue 12.
            float maxValue = (float) Axis.Max;

            foreach (var series in Series)
            {
                var titleSize = g.MeasureString(series.Title, Axis.AxisTitle.Font);
                // Label space is reserved only when parameter labels are shown, with a 5% margin
                // on the widest title.
                if (ParameterAxis.TickLabels.Show)
                {
                    labelWidth = Math.Max(labelWidth, titleSize.Width * 1.05F);
                    labelHeight = Math.Max(labelHeight, titleSize.Height);
                }
                maxValue = (float) Math.Max(maxValue, series.Points[0][0]);                               
            }

            // Halved because labels are centred on the top and bottom rows, so only half a label
            // overhangs each end. The next line splits the width left after two label columns into
            // one half-width per side of the centre line.
            labelHeight /= 2.0f;

            //Bounding box for graph - one edge is at the left, right, or vertical center of the polygon
            float width = (int)((boundary.Width - labelWidth*2.0F) / 2.0F);
            // Height reserved under the polygon for the concentration ruler: tick overhang, tick
            // labels and axis title, each text line with 2 px spacing.
            float height = 0.0F;

            if (Axis.Show)
            {
                // Only the part of a tick below the ruler takes space: full length for Out, half
                // for Cross, none for In. The taller of the minor and major ticks wins.
                float headerTailHeight = 0.0F;
                if (Axis.MinorTickMarks.Show)
                {
                    if(Axis.MinorTickMarks.Location == TickLocation.Out)
                    {
                        headerTailHeight = Axis.MinorTickMarks.Length;
                    }
                    else if(Axis.MinorTickMarks.Location == TickLocation.Cross)
                    {
                        headerTailHeight = Axis.MinorTickMarks.Length/2.0F;
                    }
                }

                if (Axis.MajorTickMarks.Show)
                {
                    if (Axis.MajorTickMarks.Location == TickLocation.Out)
                    {
                        headerTailHeight = Math.Max(headerTailHeight, Axis.MajorTickMarks.Length);
                    }
                    else if (Axis.MajorTickMarks.Location == TickLocation.Cross)
                    {
                        headerTailHeight = Math.Max(headerTailHeight, Axis.MajorTickMarks.Length / 2.0F);
                    }

                    if (Axis.TickLabels.Show)
                    {
                        // A sample string of digits and E gives a label height that does not
                        // depend on the actual tick values.
                        height += g.MeasureString("0123456789E", Axis.TickLabels.Font).Height + 2.0F;
                    }
                }

                height += headerTailHeight;

                if (Axis.AxisTitle.Show)
                {
                    height += g.MeasureString(Axis.AxisTitle.Text, Axis.AxisTitle.Font).Height + 2.0F;
                }
            }

            // What remains after the ruler area and the two half-label overhangs is the polygon's
            // vertical extent.
            float polygonHeight = boundary.Bottom - boundary.Top - height - 2* labelHeight;


            // top and bottom lie on the vertical centre line, which is the zero-concentration line
            // for both halves.
            var top = new PointF((boundary.Width / 2.0F) + boundary.Left, boundary.Top + labelHeight);
            var bottom = new PointF((boundary.Width / 2.0F) + boundary.Left, top.Y + polygonHeight);

            // Rows are spaced evenly, with the first row at top and the last at bottom. Example:
            // six series give three rows, so a 200 px polygon gives 100 px per row.
            float heightPerSeries = (bottom.Y - top.Y) / (Series.Count / 2.0F - 1); //Calculate relative height for each parameter

            var v = new PointF[Series.Count];
            
            var numPoints = Series.Count / 2;
            // Left vertices run top to bottom from Series[0], and right vertices run bottom to top
            // from the last series, so the outline never crosses itself. Row r pairs Series[r] on
            // the left with Series[r + Count/2] on the right; with six series, v is S0, S1, S2,
            // S5, S4, S3. Example: maxValue 10, width 200 and value 5 put a point 100 px from
            // centre.
            for (var i = 0; i < Series.Count / 2; i++)
            {
                v[i] = new PointF((Series[i].Points[0][0] / maxValue * -width) + top.X, top.Y + heightPerSeries * i);
                v[numPoints + i] = new PointF((Series[Series.Count - 1 - i].Points[0][0] / maxValue * width) + top.X, bottom.Y - heightPerSeries * i);
                
            }

            // Fill and outline need at least three vertices.
            if (v.Length > 2)
            {
                if (m_customSettings.ShowFill)
                {
                    g.FillPolygon(new SolidBrush(m_customSettings.FillColor), v);
                }

                if (m_customSettings.ShowLine)
                {
                    var linePen = new Pen(m_customSettings.LineColor, m_customSettings.LineThickness);
                    g.DrawPolygon(linePen, v);
                }
            }
            #region Draw Parameter Ticks
            if (ParameterAxis.Show)
            {
                var pen = new Pen(ParameterAxis.Color, ParameterAxis.Thickness);
                // Tick half-length is 5% of the half-width, but never less than 5 px.
                float tickMarkHalfLength = Math.Max(5, width * 0.05F);
                

                g.DrawLine(pen, top, bottom);
                g.DrawLine(pen, top.X - tickMarkHalfLength, top.Y, top.X + tickMarkHalfLength, top.Y);
                g.DrawLine(pen, bottom.X - tickMarkHalfLength, bottom.Y, bottom.X + tickMarkHalfLength, bottom.Y);

                var brush = new SolidBrush(ParameterAxis.TickLabels.Color);

                // One tick crosses the centre line at each row, spaced as the polygon rows.
                for (var i = 0; i < Series.Count / 2; i++)
                {
                    var p = new PointF((boundary.Width / 2.0F) + boundary.Left, top.Y + i * heightPerSeries);
                    g.DrawLine(pen, p.X - tickMarkHalfLength, p.Y, p.X + tickMarkHalfLength, p.Y);

                    //Draw Tick Text
                    if (ParameterAxis.TickLabels.Show)
                    {
                        // Left labels sit at the boundary's left edge. The right label at bottom -
                        // i*heightPerSeries shows Series[Count - i - 1], which matches the
                        // polygon's row pairing.
                        GraphicsExtensions.DrawText(g, Series[i].Title, ParameterAxis.TickLabels.Font, brush, boundary.X, top.Y + i * heightPerSeries, ContentAlignment.MiddleLeft);

                        GraphicsExtensions.DrawText(g, Series[Series.Count - i - 1].Title, ParameterAxis.TickLabels.Font, brush, boundary.X + boundary.Width, bottom.Y - i * heightPerSeries, ContentAlignment.MiddleRight);
                    }
                }
            }
            #endregion

            #region Draw Concentration Ruler
            if (Axis.Show)
            {
                // Horizontal centre, equal to top.X, where concentration zero sits and from which
                // ticks are mirrored outward.
                float textxStart = (boundary.Right - boundary.Left) / 2 + boundary.Left;
                // The ruler starts half a label height below bottom, clearing the bottom row's
                // labels.
                float rulerStart = bottom.Y + labelHeight;

                if (Axis.AxisTitle.Show)
                {
                    var titleBrush = new SolidBrush(Axis.AxisTitle.Color);
                    var text = Axis.AxisTitle.Text;
                    if (Axis.AxisTitle.AppendUnit)
                    {
                        if (Axis.Unit != null)
                        {
                            text += " (" + Axis.Unit.ShortName + ")";
                        }
                    }

                    // The title is centred half a text height above the boundary bottom; its
                    // height is measured without the unit suffix.
                    float dropDown = g.MeasureString(Axis.AxisTitle.Text, Axis.AxisTitle.Font).Height / 2.0F;
                    g.DrawText(text, Axis.AxisTitle.Font, titleBrush, textxStart, boundary.Bottom - dropDown, ContentAlignment.MiddleCenter);
                }

                float x = 0;
                var gridLinePen = new Pen(Axis.Color, Axis.Thickness);
                var majorPen = new Pen(Axis.Color, Axis.MajorTickMarks.Thickness);
                var minorPen = new Pen(Axis.Color, Axis.MinorTickMarks.Thickness);

                float startTick = 0;
                float xStart = boundary.X + labelWidth;
                float xEnd = boundary.X + labelWidth + width * 2;

                // midPathStart and midPathEnd bound a tick vertically: it starts on the ruler for
                // Out, a full length above for In, and half a length above for Cross.
                float midPathStart = rulerStart;
                if (Axis.MinorTickMarks.Location == TickLocation.In)
                {
                    midPathStart -= Axis.MinorTickMarks.Length;
                }
                else if (Axis.MinorTickMarks.Location == TickLocation.Cross)
                {
                    midPathStart -= Axis.MinorTickMarks.Length / 2.0F;
                }

                var midPathEnd = midPathStart + Axis.MinorTickMarks.Length;
                float pathEnd = midPathEnd;
                
                g.DrawLine(gridLinePen, xStart, rulerStart, xEnd, rulerStart);

                if (Axis.MinorTickMarks.Show)
                {
                    // Minor ticks run from zero to Axis.Max, scaled by maxValue like the polygon;
                    // the x > 0 test stops the centre tick being drawn twice.
                    for (; x <= Axis.Max; x += Axis.MinorTickMarks.Interval)
                    {
                        float xPos = x / maxValue * width;

                        g.DrawLine(minorPen, textxStart - xPos, midPathStart, textxStart - xPos, midPathEnd);

                        if (x > 0)
                        {
                            g.DrawLine(minorPen, textxStart + xPos, midPathStart, textxStart + xPos, midPathEnd);
                        }
                    }
                }

                midPathStart = rulerStart;
                if (Axis.MajorTickMarks.Location == TickLocation.In)
                {
                    midPathStart -= Axis.MajorTickMarks.Length;
                }
                else if (Axis.MajorTickMarks.Location == TickLocation.Cross)
                {
                    midPathStart -= Axis.MajorTickMarks.Length / 2.0F;
                }

                // pathEnd is the lower of the minor and major tick ends, so labels start 2 px
                // below whichever reaches further.
                pathEnd = Math.Max(midPathEnd, midPathStart + Axis.MajorTickMarks.Length);
                midPathEnd = midPathStart + Axis.MajorTickMarks.Length;

                x = 0;

                // textEnd holds the right edge of the last right-side label drawn and is used to
                // skip labels that would overlap it.
                var textEnd = 0.0F;

                var brush = new SolidBrush(Axis.TickLabels.Color);

                for (; x <= Axis.Max; x += Axis.MajorTickMarks.Interval)
                {
                    float xPos = x / maxValue * width;

                    if (Axis.MajorTickMarks.Show)
                    {
                        g.DrawLine(majorPen, textxStart - xPos, midPathStart, textxStart - xPos, midPathEnd);

                        if (x > 0)
                        {
                            g.DrawLine(majorPen, textxStart + xPos, midPathStart, textxStart + xPos, midPathEnd);
                        }
                    }

                    if (Axis.TickLabels.Show)
                    {
                        string text = x.ToString(Axis.TickLabels.Format);

                        float centerDistance = g.MeasureString(text, Axis.TickLabels.Font).Width / 2.0F;

                        // A label pair is drawn only when the right-hand label starts past
                        // textEnd, and one test covers both sides because they mirror. Example:
                        // with centre 300, a 10 px wide "0" is drawn and sets textEnd to 305. A
                        // tick at xPos 8 would start at 303 and is skipped; one at xPos 20 starts
                        // at 315 and is drawn.
                        if (textxStart + xPos - centerDistance > textEnd)
                        {
                            textEnd = textxStart + xPos + centerDistance;
                            g.DrawText(text, Axis.TickLabels.Font, brush, textxStart - xPos, pathEnd + 2, ContentAlignment.TopCenter);
                            if (x > 0)
                            {
                                g.DrawText(x.ToString(Axis.TickLabels.Format), Axis.TickLabels.Font, brush, textxStart + xPos, pathEnd + 2, ContentAlignment.TopCenter);
                            }
                        }
                    }
                }
            #endregion
            }
        }

        /// <summary>
        /// Returns a new StiffParameterControl on each call.
        /// </summary>
        public override ParameterControl GetParameterControl()
        {
            return new StiffParameterControl();
        }
        
        /// <summary>
        /// Builds one 17x17 icon and entry per row, titled with that row's left and right series.
        /// The first row's icon has its fill in the lower half, middle rows show a full band, and
        /// the last row's icon has its fill in the upper half with a line in the axis colour.
        /// </summary>
        internal override LegendRenderer.LegendEntryIndexer GetLegendIndexer()
        {
            m_indexer = new LegendRenderer.AdditionalLegendEntryIndexer(this, false);
            
            var numPoints = Series.Count / 2;

            var borderPen = new Pen(m_customSettings.LineColor);
            var fillPen = new SolidBrush(m_customSettings.FillColor);
            var majorPen = new Pen(ParameterAxis.Color, ParameterAxis.Thickness);
            var axisPen = new Pen(Axis.Color, Axis.Thickness);

            //Create the first member
            var lowerBitmap = new Bitmap(17, 17);

            using (Graphics gLBitmap = Graphics.FromImage(lowerBitmap))
            {
                if (m_customSettings.ShowFill)
                {
                    gLBitmap.FillRectangle(fillPen, 0, 8, 18, 8);
                }
                if (m_customSettings.ShowLine)
                {
                    gLBitmap.DrawLines(borderPen, new Point[]
                    {
                        new Point(0, 17),
                        new Point(0, 8),
                        new Point(16, 8),
                        new Point(16, 17)
                    });
                }
                // Parameter-axis tick at mid-height with the centre stem running down from it.
                gLBitmap.DrawLine(majorPen, 6, 8, 10, 8);
                gLBitmap.DrawLine(majorPen, 8, 8, 8, 17);
            }

            //Add Legend entry for first member
            m_indexer.AddImage(Series[0].Title + " - " + Series[numPoints].Title, lowerBitmap);

            // Middle rows run from 1 to numPoints - 2, because the first and last rows have their
            // own icons.
            for (var i = 1; i < numPoints - 1; i++)
            {
                Bitmap mid = new Bitmap(17, 17);
                using (Graphics gMBitmap = Graphics.FromImage(mid))
                {
                    if (m_customSettings.ShowFill)
                    {
                        gMBitmap.FillRectangle(fillPen, 0, 0, 18, 18);
                    }
                    if (m_customSettings.ShowLine)
                    {
                        gMBitmap.DrawLine(borderPen, 0, 0, 0, 18);
                        gMBitmap.DrawLine(borderPen, 16, 0, 16, 18);
                    }
                    gMBitmap.DrawLine(majorPen, 6, 8, 10, 8);
                    gMBitmap.DrawLine(majorPen, 8, 0, 8, 17);
                }
                m_indexer.AddImage(Series[i].Title + " - " + Series[i + numPoints].Title, mid);
            }

            //Create last member of list
            Bitmap topBitmap = new Bitmap(17, 17);
            using (Graphics gTBitmap = Graphics.FromImage(topBitmap))
            {
                if (m_customSettings.ShowFill)
                {
                    gTBitmap.FillRectangle(fillPen, 0, 0, 18, 8);
                }
                if (m_customSettings.ShowLine)
                {
                    gTBitmap.DrawLines(borderPen, new Point[]
                    {
                        new Point(0, 0),
                        new Point(0, 8),
                        new Point(16, 8),
                        new Point(16, 0)
                    });
                }
                // Horizontal line in the concentration axis colour across the middle, with the
                // stem reaching it from above.
                gTBitmap.DrawLine(axisPen, 0, 8, 16, 8);
                gTBitmap.DrawLine(majorPen, 8, 0, 8, 8);
            }
            //Add entry for last member
            m_indexer.AddImage(Series[numPoints - 1].Title + " - " + Series[Series.Count - 1].Title, topBitmap);

            //Return the indexer
            return m_indexer;
        }
        #endregion

        #region Serializer and Deserializer
        public override void AfterSettingsRestored()
        {
            // Restored parameter-axis settings are kept. Only when none were restored does the
            // axis take its colour and thickness from the concentration axis's major grid lines.
            if (ParameterAxis.SettingsRestored)
                return;

            //if Parameter axis is not already setup, Set Defaults
            ParameterAxis.Color = Axis.MajorGridLines.Color;
            ParameterAxis.Thickness = Axis.MajorGridLines.Thickness;
        }
        #endregion
    }
}
