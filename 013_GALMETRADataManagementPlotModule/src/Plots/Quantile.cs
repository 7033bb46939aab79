/*
 * Defines a single-parameter quantile plot on top of the scatter plot. The X axis is a fixed 0–100
 * frequency scale, and the Y axis carries the one chosen parameter, drawn as a connected line with
 * ungrouped series. InitializeAxes sets up both axes and the parameter slot. AutoSizeAxes later
 * pins X to 0–100 and fits Y to the values found in the series.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.PlotModule.Plots
{
    public class Quantile : Scatter
    {
        public override PlotType PlotType => PlotType.Quantile;
        public override int MaximumNumberOfParameters => 1;
        public override int MinimumNumberOfParameters => 1;

        public override bool GroupedSeries => false;

        public override bool ShowLine => true;

        public override Dictionary<string, AxisType> SupportedLineAxes
        {
            get
            {
                return new Dictionary<string, AxisType> { { Properties.Resources.YAxis, YAxis.DataType } };
            }
        }

        protected override void InitializeAxes()
        {
            Title = Name;
            // ForcedRange is used because the X range never depends on data; AutoSizeAxes always
            // resets it to 0 and 100.
            Settings.Axes.Add(new PlotAxis(Properties.Resources.XAxis, Properties.Resources.Frequency) { Style = AxisStyle.ForcedRange });
            XAxis.MajorTickMarks.Interval = 10;
            XAxis.MinorTickMarks.Interval = 2;
            XAxis.TickLabels.Format = string.Empty;
            // When the chemistry feature is licensed, the Y parameter defaults to Na and the axis
            // takes its unit. Otherwise the slot starts empty and the axis gets only a generic
            // title.
            if (Licensing.Instance.ChemistryFeatureAvailable())
            {
                AddPlotParameter(0, new List<IParameter>() { KnownParameters.Na }, Properties.Resources.YAxis);
                // This must come after AddPlotParameter, because it reads the parameter just
                // stored in slot 0.
                Settings.Axes.Add(new PlotAxis(Properties.Resources.YAxis, DataSettings.Parameters[0].Parameter));
                YAxis.Unit = KnownParameters.Na.Unit;
            }
            else
            {
                AddPlotParameter(0, new List<IParameter>(), Properties.Resources.YAxis);
                Settings.Axes.Add(new PlotAxis(Properties.Resources.YAxis, Properties.Resources.YAxis));
            }
        }

        public override void AutoSizeAxes()
        {
            // Only index 1 of each point, the Y value, is scanned. With no series, the starting
            // infinities reach YAxis.AutoSize unchanged.
            float max = float.NegativeInfinity, min = float.PositiveInfinity;
            foreach (var series in Series)
            {
                var curMax = series.Points.Max(x => x[1]);
                max = Math.Max(max, curMax);
                var curMin = series.Points.Min(x => x[1]);
                min = Math.Min(min, curMin);
            }
            XAxis.Max = 100f;
            XAxis.Min = 0f;
            YAxis.AutoSize(min, max, this);
        }

        protected override string GenerateTitle()
        {
            return Name;
        }
        public override Views.PlotSettings.ParameterControl GetParameterControl()
        {
            return new Views.PlotSettings.DefaultParameterControl();
        }
    }
}
