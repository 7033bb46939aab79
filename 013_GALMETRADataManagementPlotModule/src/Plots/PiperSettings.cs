/*
 * Holds Piper plot options: the parameter that scales symbols, value limits with an automatic
 * default and a 5 to 15 symbol size range. Serialize writes them as JSON, leaving out
 * ParameterSetter.
 */
using Newtonsoft.Json;
using System.Drawing.Design;

namespace GALMETRA.DataManagement.PlotModule.Plots
{
    public class PiperSettings : CustomPlotSettings
    {
        public int ProportionalParameterId { get; set; }

        public int ProportionalParameterType { get; set; }

        [JsonIgnore]
        public IParameterSetter ParameterSetter { get; set; }

        public double LowerLimit { get; set; }

        public double UpperLimit { get; set; }

        public bool AutoLimits { get; set; } = true;

        public int MinSymbolSize { get; set; } = 5;

        public int MaxSymbolSize { get; set; } = 15;

        public override string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }

    }

}
