using System.ComponentModel;
using System.Drawing;
using Newtonsoft.Json;

namespace GALMETRA.DataManagement.PlotModule.Plots
{
    /// <summary>
    /// The labels written at an axis's major tick marks: number or date format, font, colour and
    /// rotation in degrees.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [JsonObject]
    public class TickLabels
    {
        public bool Show { get; set; } = true;

        public string Format { get; set; } = "0.0";

        public Font Font { get; set; } = new Font(PlotStyle.DefaultFontFamily, 10);

        public Color Color { get; set; } = Color.Black;

        [Browsable(false)]
        public int ColorHolder { get => Color.ToArgb(); set => Color = Color.FromArgb(value); }

        public int Rotation { get; set; }

        public override string ToString() => Format;
    }
}
