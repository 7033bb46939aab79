namespace GALMETRA.DataManagement.Projection
{
    /// <summary>
    /// Holds EPSG:Coordinate Reference Systems (CRS) Ids
    /// https://spatialreference.org/ref/epsg/4326/
    /// </summary>
    public class CoordinateSystemIds
    {
        /// <summary>
        /// Negative sentinel, outside the EPSG code range, marking unprojected local coordinates.
        /// </summary>
        public const int Local = -1;
        public const int WGS84 = 4326;
    }
}
