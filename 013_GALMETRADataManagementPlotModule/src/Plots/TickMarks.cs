using System.ComponentModel;
using Newtonsoft.Json;

namespace GALMETRA.DataManagement.PlotModule.Plots
{
    /// <summary>
    /// The major or minor tick marks of an axis: the interval between them (in axis units, or in
    /// Granularity units on a date axis), their length and thickness in pixels, and their side.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [JsonObject]
    public class TickMarks
    {
        public bool Show { get; set; } = true;

        public float Interval { get; set; } = 1;

        public DateComponent Granularity { get; set; } = DateComponent.Days;

        public float Length { get; set; } = 5;

        public float Thickness { get; set; } = 1;

        public TickLocation Location { get; set; } = TickLocation.Out;

        public override string ToString() => Interval.ToString();
    }
}
