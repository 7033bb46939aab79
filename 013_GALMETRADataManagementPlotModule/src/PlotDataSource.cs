namespace GALMETRA.DataManagement.PlotModule
{
    /// <summary>
    /// Types of data that can be used for the source of a plot
    /// </summary>
    public enum PlotDataSource
    {
        /// <summary>
        /// The Active values follow what is currently selected; the rest use the matching Id in
        /// IPlotDataSettings.
        /// </summary>
        ActiveSampleSet,
        ActiveSamples,
        ActiveStation,
        SampleSet,
        StationGroup,
        Sample,
        Station,
        Symbol,
        Query,
        /// <summary>
        /// Draws from DirectInjectionData instead of the chemistry database.
        /// </summary>
        DirectInjection,
        StationSamples
    }
}
