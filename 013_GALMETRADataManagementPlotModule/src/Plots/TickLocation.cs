namespace GALMETRA.DataManagement.PlotModule.Plots
{
    /// <summary>
    /// Specifies tick positions
    /// </summary>
    public enum TickLocation
    {
        /// <summary>
        /// Out and In draw ticks on one side of the axis line; Cross draws them over it.
        /// </summary>
        Out,
        In,
        Cross
    }
}
