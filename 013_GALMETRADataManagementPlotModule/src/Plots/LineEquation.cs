namespace GALMETRA.DataManagement.PlotModule.Plots
{
    /// <summary>
    /// The type of line, how it renders, also if there is a corresponding legend element
    /// </summary>
    public enum LineEquation
    {
        Horizontal,
        Vertical,
        Linear,

        /// <summary>
        /// Time series data that will be adjusted to match the ends of the plot
        /// </summary>
        TimeSeries,
        /// <summary>
        /// A line tied to a legend entry, unlike the plain reference lines above.
        /// </summary>
        Standard
    }
}
