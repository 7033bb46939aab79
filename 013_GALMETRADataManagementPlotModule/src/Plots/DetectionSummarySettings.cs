/*
 * Holds the detection summary's user options, which Serialize writes as JSON. Colors are excluded
 * from JSON and carried as ARGB integers through the *Store properties.
 */
using Newtonsoft.Json;
using System.Drawing;

namespace GALMETRA.DataManagement.PlotModule.Plots
{
    public class DetectionSummarySettings: CustomPlotSettings
    {
        /// <summary>
        /// The bar height as a percentage of each parameter's row height.
        /// </summary>
        public int BarWidth { get; set; } = 75;

        [JsonIgnore]
        public Color MDLColor { get; set; } = Color.Gray;

        [JsonIgnore]
        public Color BelowStandardColor { get; set; } = Color.LightGreen;

        [JsonIgnore]
        public Color ExceedanceColor { get; set; } = Color.Salmon;

        /// <summary>
        /// This property sets the color as a side effect, so a deserialized ARGB value replaces the
        /// Gray default.
        /// </summary>
        public int MDLColorStore
        {
            get { return MDLColor.ToArgb(); }
            set { MDLColor = Color.FromArgb(value); }
        }

        public int BelowStandardColorStore
        {
            get { return BelowStandardColor.ToArgb(); }
            set { BelowStandardColor = Color.FromArgb(value); }
        }

        public int ExceedanceColorStore
        {
            get { return ExceedanceColor.ToArgb(); }
            set { ExceedanceColor = Color.FromArgb(value); }
        }

        /// <summary>
        /// Appends each parameter's total count to its Y-axis label.
        /// </summary>
        public bool ShowCount { get; set; } = false;

        /// <summary>
        /// Scales the X axis in raw counts instead of percent.
        /// </summary>
        public bool ShowCountOnAxis { get; set; } = false;

        public override string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
