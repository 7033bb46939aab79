/*
 * Describes a coordinate system by id, name and type, and renders its DotSpatial projection as an
 * ESRI string once one is assigned.
 */
using DotSpatial.Projections;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.Common;
using DotSpatialProjectionInfo = DotSpatial.Projections.ProjectionInfo;

namespace GALMETRA.DataManagement.DotSpatialProjection
{
    class CoordinateSystem : ICoordinateSystem
    {
        public CoordinateType CoordinateType { get; set; } = CoordinateType.Projected;

        public CoordinateSystem(CoordinateType type, int id, string name)
        {
            Id = id;
            Name = name;
            CoordinateType = type;
        }

        public int Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Left null by the constructor, so it must be set before GetProjectionString yields a real
        /// projection.
        /// </summary>
        public DotSpatialProjectionInfo Projection { get; set; }

        public IUnitItem Unit { get; set; }

        public string GetProjectionString()
        {
            if (Projection == null)
            {
                // With no projection the result is the text "-1" rather than null.
                return (-1).ToString();
            }
            return Projection.ToEsriString();
        }
    }
}
