/*
 * Supplies two preset coordinate systems: a local one measured in meters and WGS84 measured in
 * degrees.
 */
using GALMETRA.Common;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Projection;

namespace GALMETRA.DataManagement.Core.Services
{
    public static class CoordinateSystems
    {
        /// <summary>
        /// Each property read builds a new instance, so a caller can change the result without
        /// affecting later reads or other callers.
        /// </summary>
        public static ICoordinateSystem Local => new CoordinateSystem()
        {
            Id = CoordinateSystemIds.Local,
            CoordinateType = CoordinateType.NonEarth,
            Name = "Local",
            Unit = Units.LengthUnits.Meters
        };

        public static ICoordinateSystem World => new CoordinateSystem()
        {
            Id = CoordinateSystemIds.WGS84,
            CoordinateType = CoordinateType.Geographic,
            Name = "WGS84",
            Unit = Units.AngleUnits.Degrees
        };
    }
}
