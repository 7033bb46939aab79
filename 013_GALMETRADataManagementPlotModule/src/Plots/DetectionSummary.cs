/*
 * Draws a horizontal stacked bar chart with one row per parameter. Each series adds one segment
 * per row, and its counts come from the first row of its points. AutoSizeAxes totals each
 * parameter's counts across all series into m_sampleCounts. DrawSeries and the count suffix in
 * DrawYAxis read those totals, so AutoSizeAxes must run before them. The X axis shows either the
 * percentage of each row's total or raw counts, chosen by ShowCountOnAxis. The settings object is
 * shared with both editing controls and reloaded from JSON.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using GALMETRA.Common;
using System.Linq;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.PlotModule.Properties;
using GALMETRA.DataManagement.PlotModule.Views;
using GALMETRA.DataManagement.PlotModule.Views.PlotSettings;
using Newtonsoft.Json;

namespace GALMETRA.DataManagement.PlotModule.Plots
{
    public class DetectionSummary : Scatter
    {
        /// <summary>
        /// The same instance is handed to both controls, so their edits reach drawing.
        /// DeserializeCustomSettings replaces the reference, and controls created before that keep
        /// the old object.
        /// </summary>
        private DetectionSummarySettings m_customSettings = new DetectionSummarySettings();
        /// <summary>
        /// Per-parameter totals summed over all series, indexed like DataSettings.Parameters. It is
        /// null until AutoSizeAxes runs.
        /// </summary>
        private float[] m_sampleCounts;

        public override CustomSettingsControl GetCustomControl()
        {
            return new DetectionSummarySettingsControl(m_customSettings);
        }

        public override PlotType PlotType
        {
            get { return PlotType.DetectionSummary; }
        }

        public override bool SupportsLabels
        {
            get
            {
                return false;
            }
        }

        public override bool SupportsSymbols
        {
            get
            {
                return false;
            }
        }

        public override int MaximumNumberOfParameters
        {
            get { return 0; }
        }

        public override int MinimumNumberOfParameters
        {
            get { return 1; }
        }

        /// <summary>
        /// Rebuilds the parameter list from five fixed names and skips any name KnownParameters
        /// cannot resolve.
        /// </summary>
        protected override void InitializeAxes()
        {
            List<IParameter> parameters = new List<IParameter>();

            parameters.Add(KnownParameters.GetParameter("PCE"));
            parameters.Add(KnownParameters.GetParameter("TCE"));
            parameters.Add(KnownParameters.GetParameter("Xylene"));
            parameters.Add(KnownParameters.GetParameter("Ethylbenzene"));
            parameters.Add(KnownParameters.GetParameter("Benzene"));

            int index = 0;

            DataSettings.Parameters.Clear();

            foreach (IParameter parameter in parameters)
            {
                if (parameter != null)
                {
                    DataSettings.Parameters.Add(new PlotParameter(Resources.YAxis));
                    DataSettings.Parameters[index].Axis = Resources.YAxis;
                    DataSettings.Parameters[index].Parameter = parameter.Name;
                    DataSettings.Parameters[index].Label = parameter.Name;
                    DataSettings.Parameters[index].Parameters = new List<IParameter>() { parameter };
                    // index advances only when an entry was added, so Parameters[index] always
                    // refers to the entry just appended.
                    index++;
                }
            }

            Title = (Name ?? "");

            // Settings.Axes[0] and [1] are addressed by position, so the X axis must be added
            // before the Y axis.
            Settings.Axes.Add(new PlotAxis(Resources.XAxis, Resources.Percentage));
            Settings.Axes[0].Style = AxisStyle.ForcedRange;

            Settings.Axes.Add(new PlotAxis(Resources.YAxis, Resources.Parameters));
            Settings.Axes[1].Style = AxisStyle.Detection;
            YAxis.MajorGridLines.Show = false;
        }

        public override bool GroupedSeries
        {
            get
            {
                return false;
            }
        }

        public override Dictionary<string, AxisType> SupportedLineAxes
        {
            get { return new Dictionary<string, AxisType> { { Resources.YAxis, YAxis.DataType } }; }
        }

        public override Dictionary<string, List<string>> GetAxesOptions()
        {
            return null;
        }

        public override ParameterControl GetParameterControl()
        {
            return new DetectionSummaryParameterControl(m_customSettings);
        }

        protected override void DeserializeCustomSettings()
        {
            if (string.IsNullOrWhiteSpace(CustomSettings))
            {
                m_customSettings = new DetectionSummarySettings();
            }
            else
            {
                m_customSettings = JsonConvert.DeserializeObject<DetectionSummarySettings>(CustomSettings);
            }
        }

        protected override string GenerateTitle()
        {
            return Name + " - " + GetDataSourceName();
        }

        protected override bool ValidateAxisUnits()
        {
            return true;
        }

        public override void AutoSizeAxes()
        {
            // A fresh array on each call keeps totals from piling up over repeated resizes.
            m_sampleCounts = new float[DataSettings.Parameters.Count];
            foreach (PlotSeries series in Series)
            {
                for (int i = 0; i < m_sampleCounts.Length; i++)
                {
                    // Only Points[0] is read, and each series must hold at least one value per
                    // parameter.
                    m_sampleCounts[i] += series.Points[0][i];
                }
            }

            float dataMax = DataSettings.Parameters.Count;
            float dataMin = 0;

            // In count mode the X axis ends at the largest row total, for example totals 4, 10 and
            // 7 give 10. Otherwise it is fixed at 0–100 percent.
            float valueMax = m_customSettings.ShowCountOnAxis ? m_sampleCounts.Max() : 1*100;
            float valueMin = 0*100;

            XAxis.AutoSize(valueMin, valueMax, this);
            YAxis.AutoSize(dataMin, dataMax, this);
        }

        protected override void DrawSeries(Graphics g, RectangleF plotBorder)
        {
            // This assumes at least three series, in the order MDL, below standard, exceedance.
            // Any further series keep their existing colors.
            Series[0].Color = m_customSettings.MDLColor;
            Series[1].Color = m_customSettings.BelowStandardColor;
            Series[2].Color = m_customSettings.ExceedanceColor;

            // Dividing by Count + 1 centres the bars on interior grid lines. For example, height
            // 600 with 5 parameters gives 100-pixel rows, 75-pixel bars at BarWidth 75, and
            // centres at Top+100 through Top+500.
            float availableHeight = plotBorder.Height/Convert.ToSingle(DataSettings.Parameters.Count + 1);
            float barHeight = availableHeight*m_customSettings.BarWidth/100;
            float barOffset = barHeight/2;

            float barY = plotBorder.Top;

            float[] barX = new float[DataSettings.Parameters.Count];
            float[] accumulated = new float[DataSettings.Parameters.Count];
            for (int i = 0; i < barX.Length; i++)
            {
                barX[i] = plotBorder.Left;
            }

            foreach (PlotSeries series in Series)
            {
                // Each series restarts at the top row. The half-bar offset makes barY the bar's
                // top edge, so the bar is centred on its row line.
                barY = plotBorder.Top - barOffset;
                for (int i = 0; i < DataSettings.Parameters.Count; i++)
                {
                    barY += availableHeight;
                    // Zero values draw nothing. The division below then happens only when the row
                    // total includes this nonzero value.
                    if (series.Points[0][i] != 0)
                    {
                        float maxSample = m_customSettings.ShowCountOnAxis ? m_sampleCounts[i] : 100;
                        // The end of the segment is the running sum scaled to the axis. For
                        // example, with counts 2, 3 and 5 (total 10), segments end at 20, 50 and
                        // 100 percent, or at 2, 5 and 10 in count mode.
                        float newX = XToScreen((series.Points[0][i]+accumulated[i])/m_sampleCounts[i]*maxSample, plotBorder, XAxis);
                        accumulated[i] += series.Points[0][i];
                        g.FillRectangle(new SolidBrush(series.Color), barX[i], barY, newX-barX[i], barHeight);
                        g.DrawRectangle(new Pen(Settings.LineColor), barX[i], barY, newX-barX[i], barHeight);
                        // The next series' segment in this row starts where this one ended.
                        barX[i] = newX;
                    }
                }
            }
        }

        protected override void DrawYAxis(Graphics g, PlotAxis axis, RectangleF area, PointF from, PointF to, RectangleF labelRegion)
        {
            if (!axis.Show)
            {
                return;
            }

            if (axis.AxisTitle.Show)
            {
                string title = axis.AxisTitle.Text;
                if (axis.AxisTitle.Auto)
                {
                    title = Resources.Parameters;
                }

                StringFormat labelSF = new StringFormat
                {
                    Alignment = StringAlignment.Center,
                    LineAlignment = StringAlignment.Center
                };

                // Under a -90° rotation, world X maps to negative screen Y. The rectangle
                // therefore spans from.Y up to to.Y along the axis and lies within labelRegion
                // horizontally. Rotating back by 90 restores the transform for later drawing.
                g.RotateTransform(-90);
                RectangleF titleArea = new RectangleF(-from.Y, labelRegion.Left, from.Y-to.Y, labelRegion.Width);
                g.DrawString(title, axis.AxisTitle.Font, new SolidBrush(axis.AxisTitle.Color), titleArea, labelSF);
                g.RotateTransform(90);
            }

            if (axis.MajorTickMarks.Show || axis.TickLabels.Show)
            {
                Pen pen = new Pen(axis.Color, axis.MajorTickMarks.Thickness);

                // tickX is the tick's left end, and each tick runs from tickX to tickX + Length.
                // It is shifted left by the full or half length for In or Cross ticks.
                float tickX = from.X;
                if (axis.MajorTickMarks.Location == TickLocation.In)
                {
                    tickX -= axis.MajorTickMarks.Length;
                }
                else if (axis.MajorTickMarks.Location == TickLocation.Cross)
                {
                    tickX -= axis.MajorTickMarks.Length / 2;
                }

                // This uses the same Count + 1 division as DrawSeries, so ticks line up with bar
                // centres when area matches the plot border.
                float heightIncrement = Convert.ToSingle(area.Height) / (DataSettings.Parameters.Count + 1);

                int parameterIndex = 0;
                // Ticks are walked downward from the top. Float accumulation can add a tick at or
                // near from.Y, and the index guard keeps that tick unlabelled.
                for (float heightOffset = to.Y+heightIncrement; heightOffset <= from.Y; heightOffset += heightIncrement)
                {
                    if (axis.MajorTickMarks.Show)
                    {
                        g.DrawLine(pen, tickX, heightOffset, tickX + axis.MajorTickMarks.Length, heightOffset);
                    }

                    if (axis.TickLabels.Show && parameterIndex >= 0 && parameterIndex < DataSettings.Parameters.Count)
                    {
                        string tickText = DataSettings.Parameters[parameterIndex].Label;

                        // An empty label falls back to the parameter name.
                        if (string.IsNullOrWhiteSpace(tickText))
                        {
                            tickText = DataSettings.Parameters[parameterIndex].Parameter;
                        }
                        if (m_customSettings.ShowCount)
                        {
                            // The total comes from m_sampleCounts, so it shows the count computed
                            // by the last AutoSizeAxes call.
                            tickText += string.Format(" ({0})", m_sampleCounts[parameterIndex]);
                        }

                        SizeF tickTextSize = g.MeasureString(tickText, axis.TickLabels.Font);
                        // The text's right edge sits one pixel left of the tick's far end, and the
                        // text is centred vertically on the tick.
                        g.DrawString(
                            tickText,
                            axis.TickLabels.Font,
                            new SolidBrush(axis.TickLabels.Color),
                            tickX - axis.MajorTickMarks.Length - 1 - tickTextSize.Width,
                            heightOffset - tickTextSize.Height / 2);
                        
                    }


                    parameterIndex++;
                }
            }

            // The axis line is drawn last, over the tick marks.
            g.DrawLine(new Pen(axis.Color, axis.Thickness), from, to);
        }

        protected override float GetYAxisWidth(Graphics g, PlotAxis axis)
        {
            if (!axis.Show || !axis.TickLabels.Show)
            {
                return 0;
            }

            // The horizontal extent of a rotated label is cos·width + sin·height. For example, 0°
            // gives the text width and 90° gives its height.
            double rotationRadians = Convert.ToDouble(axis.TickLabels.Rotation) * Math.PI / 180;
            float width = 0;
            for (int i = 0; i < DataSettings.Parameters.Count; i++)
            {
                // Only the Parameter name is measured, without the Label or the count suffix drawn
                // in DrawYAxis.
                string ticklabel = DataSettings.Parameters[i].Parameter;
                if (!string.IsNullOrWhiteSpace(ticklabel))
                {
                    SizeF sizef = g.MeasureString(ticklabel, axis.TickLabels.Font);
                    float newWidth = Convert.ToSingle(Math.Cos(rotationRadians) * sizef.Width + Math.Sin(rotationRadians) * sizef.Height);
                    width = Math.Max(width, newWidth);
                }
            }
            return width;
        }

    }
}
