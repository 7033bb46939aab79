/*
 * Sets up a δ18O versus δ2H scatter plot with exactly two parameters, each axis taking its unit
 * from the matching known parameter. Each missing parameter is reported as an error. A fixed
 * linear reference line, labelled with the plot name, is added with the coefficients cited in the
 * comments. The plot offers no axis options, uses the default parameter control and allows lines
 * on the Y axis only.
 */
using System;
using System.Collections.Generic;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.Units;
using GALMETRA.DataManagement.PlotModule.Properties;
using GALMETRA.DataManagement.PlotModule.Views.PlotSettings;

namespace GALMETRA.DataManagement.PlotModule.Plots
{
    public class MeteoricWaterLine : Scatter
    {
        public override PlotType PlotType
        {
            get { return PlotType.MeteoricWaterLine; }
        }

        public override int MaximumNumberOfParameters => 2;
        public override int MinimumNumberOfParameters => 2;

        protected override void InitializeAxes()
        {
            AddPlotParameter(0, new List<IParameter> { KnownParameters.O18 }, Resources.XAxis);
            AddPlotParameter(1, new List<IParameter> { KnownParameters.H2 }, Resources.YAxis);
            Title = Name;
            Settings.Axes.Add(new PlotAxis(Resources.XAxis, DataSettings.Parameters[0].Parameter));
            Settings.Axes.Add(new PlotAxis(Resources.YAxis, DataSettings.Parameters[1].Parameter));
            // Both checks always run, so a plot missing both isotopes reports two errors. An axis
            // whose parameter is missing keeps the unit PlotAxis gave it.
            if (KnownParameters.O18 != null)
            {
                XAxis.Unit = KnownParameters.O18.Unit;
            } else
            {
                ReportError(String.Format(Resources.PlotMissingRequiredParameter, "18O"));
            }
            if (KnownParameters.H2 != null)
            {
                YAxis.Unit = KnownParameters.H2.Unit;
            }
            else
            {
                ReportError(String.Format(Resources.PlotMissingRequiredParameter, "2H"));
            }
            // https://www.scielo.br/scielo.php?script=sci_arttext&pid=S1413-70542010000200020
            // 8.2 +/- 0.2‰ SMOW
            // + 10.8 +/- 1.3‰ SMOW
            Lines.Add(new PlotLine() { Label = Name, Equation = LineEquation.Linear, Param1 = 8.2f, Param2 = 10.8f });
        }

        public override bool GroupedSeries => false;

        /// <summary>
        /// Lines may be attached only to the Y axis, keyed by its title.
        /// </summary>
        public override Dictionary<string, AxisType> SupportedLineAxes => new Dictionary<string, AxisType>()
        {
            {Resources.YAxis, YAxis.DataType }
        };

        /// <summary>
        /// Null means this plot offers no axis options.
        /// </summary>
        public override Dictionary<string, List<string>> GetAxesOptions()
        {
            return null;
        }

        public override ParameterControl GetParameterControl()
        {
            return new DefaultParameterControl();
        }

        protected override string GenerateTitle()
        {
            return Name;
        }
    }
}
