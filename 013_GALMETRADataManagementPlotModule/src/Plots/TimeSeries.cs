/*
 * Sets up a Scatter plot of values over time, with a date-typed X axis and ShowLine forced on.
 * With the chemistry feature licensed, InitializeAxes plots sample date against chloride, with
 * matching title and units. Without it, both parameter slots start empty and the axes carry
 * generic names. In both cases the axes are added as X, Y, X2 and Y2, with X2 hidden.
 */
using System.Collections.Generic;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.PlotModule.Properties;
using System.Globalization;

namespace GALMETRA.DataManagement.PlotModule.Plots
{
    public class TimeSeries : Scatter
    {
        public override PlotType PlotType
        {
            get
            {
                return PlotType.TimeSeries;
            }
        }

        public TimeSeries() : base()
        {
        }

        protected override void InitializeAxes()
        {
            if (Licensing.Instance.ChemistryFeatureAvailable())
            {
                AddPlotParameter(0, new List<IParameter> { KnownParameters.SampleDate }, Resources.XAxis);
                AddPlotParameter(1, new List<IParameter> { KnownParameters.Cl }, Resources.YAxis);

                // Initialize axes and chart settings - it is important to render properly :)
                Title = this.Name + " - " + KnownParameters.SampleDate.Name + "/" + KnownParameters.Cl.Name;
                Settings.Axes.Add(new PlotAxis(Resources.XAxis, KnownParameters.SampleDate.Name));
                XAxis.DataType = AxisType.Date;
                // The tick format comes from the culture that is current when the plot is
                // initialized, so plots created under different cultures get different date
                // formats.
                XAxis.TickLabels.Format = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;

                Settings.Axes.Add(new PlotAxis(Resources.YAxis, KnownParameters.Cl.Name));
                YAxis.DataType = AxisType.Numeric;

                // X has no unit because its values are dates; Y takes chloride's unit.
                XAxis.Unit = null;
                YAxis.Unit = KnownParameters.Cl.Unit;
            }
            else
            {
                // No parameters are preselected here: both slots exist but hold empty lists.
                AddPlotParameter(0, new List<IParameter>(), Resources.XAxis);
                AddPlotParameter(1, new List<IParameter>(), Resources.YAxis);
                
                // Initialize axes and chart settings - it is important to render properly :)
                Title = this.Name ?? "";
                Settings.Axes.Add(new PlotAxis(Resources.XAxis, Resources.XAxis));
                XAxis.DataType = AxisType.Date;
                XAxis.TickLabels.Format = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;

                Settings.Axes.Add(new PlotAxis(Resources.YAxis, Resources.YAxis));
                YAxis.DataType = AxisType.Numeric;

                XAxis.Unit = null;
                YAxis.Unit = null;
            }

            Settings.Axes.Add(new PlotAxis(Resources.X2Axis, Resources.X2Axis) { Style = AxisStyle.Hidden });
            Settings.Axes.Add(new PlotAxis(Resources.Y2Axis, Resources.Y2Axis));
        }

        public override bool ShowLine
        {
            get
            {
                // Fixed to true for every time series, overriding Scatter.
                return true;
            }
        }
    }
}
