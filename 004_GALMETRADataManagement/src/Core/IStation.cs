namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// Minimum interfaces necessary to define a Station.
    /// </summary>
    public interface IStation
    {
        int Id { get; set; }
        string Name { get; set; }
        /// <summary>
        /// Coordinates are nullable because a station may have no position; Xunit and Yunit give
        /// their units.
        /// </summary>
        double? X { get; set; }
        double? Y { get; set; }
        string Xunit { get; set; }
        string Yunit { get; set; }
        
        /// <summary>
        /// used when exporting KML points (displayed as "Height above Ellipsoid" in G7).
        /// </summary>
        double? Elevation { get; set; }
        string ElevationUnit { get; set; }

        /// <summary>
        /// Top of Casing (vertical offset)
        /// </summary>
        double? Toc { get; set; }
        /// <summary>
        /// Depth is a separate value from the casing offset above it.
        /// </summary>
        double? Depth { get; set; }
        string TocUnit { get; set; }
    }
}
