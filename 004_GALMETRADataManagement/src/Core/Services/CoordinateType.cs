namespace GALMETRA.DataManagement.Core.Services
{
    /// <summary>
    /// World coordinate type enumeration.
    /// </summary>
    public enum CoordinateType : int
    {
        /// <summary>
        /// Geographic coordinate type
        /// </summary>
        Geographic = 1,
        /// <summary>
        /// UTM coordinate type
        /// </summary>
        UTM = 2,
        /// <summary>
        /// StatePlanar coordinate type
        /// </summary>
        StatePlanar = 3,
        /// <summary>
        /// Projected coordinate type
        /// </summary>
        Projected = 4,
        /// <summary>
        /// NonEarth coordinate type
        /// </summary>
        NonEarth = 5
    }
}
