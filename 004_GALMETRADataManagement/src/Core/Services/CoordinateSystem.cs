/*
 * Holds a coordinate system's id, type (NonEarth unless set) and unit; the projection string is
 * just the id as text, so 4326 gives "4326".
 */
using GALMETRA.Common;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Services
{
    class CoordinateSystem : ICoordinateSystem
    {
        public int Id { get; set; }

        public CoordinateType CoordinateType { get; set; } = CoordinateType.NonEarth;

        public string Name { get; set; }

        public IUnitItem Unit { get; set; }

        public string GetProjectionString()
        {
            return Id.ToString();
        }
    }
}
