/*
 * Sets up a scatter plot with exactly four parameter slots: X from Na and K, Y from Cl and SO4,
 * and two hidden slots for the sums of cations and anions, all on meq/L axes. Lines can be added
 * on the Y axis only. The plot's custom settings carry ForceIonBalance, which defaults to true and
 * is read from and written to JSON with Newtonsoft.Json.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.Units;
using GALMETRA.DataManagement.PlotModule.Properties;
using GALMETRA.DataManagement.PlotModule.Views.PlotSettings;

namespace GALMETRA.DataManagement.PlotModule.Plots
{
    public class LudwigLangelier : Scatter
    {
        public override PlotType PlotType
        {
            get { return PlotType.LudwigLangelier; }
        }

        /// <summary>
        /// Minimum equals maximum, which fixes the plot at the four slots set up in InitializeAxes.
        /// </summary>
        public override int MaximumNumberOfParameters => 4;
        public override int MinimumNumberOfParameters => 4;

        LudwigLangelierSettings m_customSettings = new LudwigLangelierSettings();
        public LudwigLangelierSettings PlotSettings => m_customSettings;

        protected override void InitializeAxes()
        {
            AddPlotParameter(0, new List<IParameter> { KnownParameters.Na, KnownParameters.K }, Resources.XAxis);
            AddPlotParameter(1, new List<IParameter> { KnownParameters.Cl, KnownParameters.SO4 }, Resources.YAxis);
            AddPlotParameter(2, new List<IParameter> { KnownParameters.SumOfCations }, Resources.Cations);
            AddPlotParameter(3, new List<IParameter> { KnownParameters.SumOfAnions }, Resources.Anions);
            Title = Name;
            // Each axis reads its parameter from the slot filled just above, so the
            // AddPlotParameter calls must come first. The visible axes lock their unit; the hidden
            // ones only set it.
            Settings.Axes.Add(new PlotAxis(Resources.XAxis, DataSettings.Parameters[0].Parameter) { LockUnit = true, Unit = ConcentrationUnits.meqPerL });
            Settings.Axes.Add(new PlotAxis(Resources.YAxis, DataSettings.Parameters[1].Parameter) { LockUnit = true, Unit = ConcentrationUnits.meqPerL });
            Settings.Axes.Add(new PlotAxis(Resources.Cations, DataSettings.Parameters[2].Parameter) { Style = AxisStyle.Hidden, Unit = ConcentrationUnits.meqPerL });
            Settings.Axes.Add(new PlotAxis(Resources.Anions, DataSettings.Parameters[3].Parameter) { Style = AxisStyle.Hidden, Unit = ConcentrationUnits.meqPerL });
            // Axis titles are shown without a unit suffix.
            XAxis.AxisTitle.AppendUnit = false;
            YAxis.AxisTitle.AppendUnit = false;
        }

        public override bool GroupedSeries => false;

        /// <summary>
        /// Lines may be attached only to the Y axis, keyed by its title.
        /// </summary>
        public override Dictionary<string, AxisType> SupportedLineAxes => new Dictionary<string, AxisType>()
        {
            {Resources.YAxis, YAxis.DataType }
        };

        protected override string GenerateTitle()
        {
            return Name;
        }

        protected override void DeserializeCustomSettings()
        {
            // Empty or whitespace settings reset to defaults, so ForceIonBalance is true again.
            if (String.IsNullOrWhiteSpace(CustomSettings))
            {
                m_customSettings = new LudwigLangelierSettings();
                return;
            }
            m_customSettings = Newtonsoft.Json.JsonConvert.DeserializeObject<LudwigLangelierSettings>(this.CustomSettings);
        }

        /// <summary>
        /// Adds only the trailing slots that are missing and leaves existing ones untouched.
        /// Example: with two slots present, only slots 2 and 3 are added.
        /// </summary>
        public override void ResetParameters()
        {
            // First, fill in all parameters for this plot type
            if (DataSettings.Parameters.Count <= 0) AddPlotParameter(0, new List<IParameter> { KnownParameters.Na, KnownParameters.K }, Resources.XAxis);
            // The replacement slots for the hidden sums get a null title, whereas InitializeAxes
            // gives them titles.
            if (DataSettings.Parameters.Count <= 1) AddPlotParameter(1, new List<IParameter> { KnownParameters.Cl, KnownParameters.SO4 }, Resources.YAxis);
            if (DataSettings.Parameters.Count <= 2) AddPlotParameter(2, new List<IParameter> { KnownParameters.SumOfCations }, null);
            if (DataSettings.Parameters.Count <= 3) AddPlotParameter(3, new List<IParameter> { KnownParameters.SumOfAnions }, null);
            
        }

        public override ParameterControl GetParameterControl()
        {
            return new LudwigLangelierParameterControl(this);
        }
    }

    public class LudwigLangelierSettings : CustomPlotSettings
    {

        /// <summary>
        /// Newtonsoft leaves this initializer's true in place when the JSON has no such property.
        /// </summary>
        public bool ForceIonBalance { get; set; } = true;
        public override string Serialize()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
    }
}
