using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using Newtonsoft.Json;

namespace GALMETRA.DataManagement.PlotModule.Plots
{
    /// <summary>
    /// The major or minor grid lines drawn across the plot area at an axis's tick marks.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [JsonObject]
    public class GridLines
    {
        public bool Show { get; set; } = true;

        public Color Color { get; set; } = Color.LightGray;

        [Browsable(false)]
        public int ColorHolder { get => Color.ToArgb(); set => Color = Color.FromArgb(value); }

        public DashStyle Style { get; set; } = DashStyle.Dot;

        public float Thickness { get; set; } = 1;

        public override string ToString() => Style.ToString();
    }
}
