namespace GALMETRA.DataManagement.PlotModule.Plots
{
    /// <summary>
    /// Type of date component
    /// </summary>
    public enum DateComponent
    {
        /// <summary>
        /// The unit used when stepping date axes.
        /// </summary>
        Days,
        Months,
        Years,
        Hours,
        Minutes,
        Seconds
    }


}
