/*
 * Defines a one-parameter scatter plot that draws a line, with the chosen parameter on the Y axis
 * and normal scores on a forced-range X axis. InitializeAxes binds the parameter and builds both
 * axes. If the chemistry feature is licensed, pH field is preselected and put in the title;
 * otherwise the Y axis keeps a generic label. GenerateTitle later rebuilds the title from the data
 * source name and the chosen parameter.
 */
using System;
using System.Collections.Generic;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.PlotModule.Plots;
using GALMETRA.DataManagement.PlotModule.Views.PlotSettings;

namespace GALMETRA.DataManagement.PlotModule
{
    public class Probability : Scatter
    {
        public override PlotType PlotType => PlotType.Probability;

        /// <summary>
        /// Minimum and maximum are both 1, so exactly one parameter is used, which is why the code
        /// below reads only Parameters[0].
        /// </summary>
        public override int MaximumNumberOfParameters => 1;
        public override int MinimumNumberOfParameters => 1;
        public override Boolean ShowLine => true;

        /// <summary>
        /// Only the Y axis can carry a line, typed by the current Y axis data type; each read
        /// builds a new dictionary.
        /// </summary>
        public override Dictionary<String, AxisType> SupportedLineAxes =>
            new Dictionary<String, AxisType> { { Properties.Resources.YAxis, YAxis.DataType } };

        protected override void InitializeAxes()
        {
            // The single parameter always goes on the Y axis, whether or not chemistry is
            // licensed.
            DataSettings.Parameters[0].Axis = Properties.Resources.YAxis;
            if (Licensing.Instance.ChemistryFeatureAvailable())
            {
                DataSettings.Parameters[0].Parameter = KnownParameters.pH_Field.Name;
                DataSettings.Parameters[0].Parameters = new List<Chemistry.IParameter> { KnownParameters.pH_Field };
                Title = Name + " - " + KnownParameters.pH_Field.Name;
                Settings.Axes.Add(new PlotAxis(Properties.Resources.XAxis, Properties.Resources.NormalScore) { Style = AxisStyle.ForcedRange });
                Settings.Axes.Add(new PlotAxis(Properties.Resources.YAxis, KnownParameters.pH_Field.Name));
                YAxis.Unit = KnownParameters.pH_Field.Unit;
            }
            else
            {
                Settings.Axes.Add(new PlotAxis(Properties.Resources.XAxis, Properties.Resources.NormalScore) { Style = AxisStyle.ForcedRange });
                Settings.Axes.Add(new PlotAxis(Properties.Resources.YAxis, Properties.Resources.YAxis));
                YAxis.Unit = null;
            }
            // Runs in both branches, so the X axis always gets the normal-score default title and
            // no unit.
            XAxis.AxisTitle.DefaultText = Properties.Resources.NormalScore;
            XAxis.Unit = null;
        }

        public override ParameterControl GetParameterControl() =>
          new DefaultParameterControl();

        protected override String GenerateTitle()
        {
            // With no usable parameter the title is just source and plot name, e.g. source "A" and
            // parameter "pH" give "A - pH " plus Name, else "A " plus Name.
            if (DataSettings.Parameters.Count < 1 || DataSettings.Parameters[0] == null)
            {
                return GetDataSourceName() + " " + Name;
            }

            return GetDataSourceName() + " - " + DataSettings.Parameters[0].Parameter + " " + Name;
        }
    }
}
