namespace GALMETRA.DataManagement.PlotModule.Plots
{
    /// <summary>
    /// One tick mark of an axis: its position as a fraction (0 to 1) of the axis range, and its label.
    /// </summary>
    public class AxisMark
    {
        public float Position { get; set; }

        public string Label { get; set; }
    }
}
