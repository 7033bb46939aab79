/*
 * Holds the pie options and serializes them to JSON, keeping colors as ARGB integers because the
 * Color properties themselves are excluded from serialization.
 */
namespace GALMETRA.DataManagement.PlotModule.Plots
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;

    using Newtonsoft.Json;

    public class PieSettings : CustomPlotSettings
    {
        /// <summary>
        /// Serialized form of LineColor; getting converts to ARGB and setting rebuilds the color,
        /// so alpha survives the round trip.
        /// </summary>
        public int LineColorStore
        {
            get => this.LineColor.ToArgb();
            set => this.LineColor = Color.FromArgb(value);
        }

        public DashStyle LeaderStyle { get; set; }

        public int LeaderColorStore
        {
            get => this.LeaderColor.ToArgb();
            set => this.LeaderColor = Color.FromArgb(value);
        }

        /// <summary>
        /// Builds a new list from ColorsStore on every read, so edits to the returned list are
        /// lost; change ColorsStore to alter the palette. A null store yields an empty list.
        /// </summary>
        [JsonIgnoreAttribute]
        public List<Color> Colors {
            get
            {
                if (ColorsStore == null)
                {
                    return new List<Color>();
                }
                 return ColorsStore.Select(c => Color.FromArgb(c)).ToList();
            }
        }

        public override string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// These defaults apply to a new object and stay in place when deserialized JSON lacks the
        /// property.
        /// </summary>
        public SliceLabel SliceOption { get; set; } = SliceLabel.Series;
        public bool ShowLines { get; set; } = true;
        public float LineThickness { get; set; } = 1.0f;
        [JsonIgnore]
        public Color LineColor { get; set; } = Color.Black;
        public bool ShowLeaders { get; set; } = true;
        public float LeaderThickness { get; set; } = 1.0f;
        [JsonIgnore]
        public Color LeaderColor { get; set; } = Color.Black;
        /// <summary>
        /// Slice colors as ARGB values, indexed by series position.
        /// </summary>
        public List<int> ColorsStore { get; set; } = new List<int>();
    }
}
