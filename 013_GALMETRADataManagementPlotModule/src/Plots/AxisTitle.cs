using System.ComponentModel;
using System.Drawing;
using Newtonsoft.Json;

namespace GALMETRA.DataManagement.PlotModule.Plots
{
    /// <summary>
    /// The title of a plot axis: its text, font and colour, and whether the text follows the
    /// axis parameters (Auto) and carries the axis unit (AppendUnit).
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [JsonObject]
    public class AxisTitle
    {
        public bool Show { get; set; } = true;

        public string Text { get; set; } = string.Empty;

        /// <summary>
        /// The text an auto title takes in place of the parameter names, when set.
        /// </summary>
        [Browsable(false)]
        public string DefaultText { get; set; }

        public bool Auto { get; set; } = true;

        public bool AppendUnit { get; set; } = true;

        public Font Font { get; set; } = new Font(PlotStyle.DefaultFontFamily, 12, FontStyle.Bold);

        public Color Color { get; set; } = Color.Black;

        [Browsable(false)]
        public int ColorHolder { get => Color.ToArgb(); set => Color = Color.FromArgb(value); }

        public override string ToString() => Text;
    }
}
