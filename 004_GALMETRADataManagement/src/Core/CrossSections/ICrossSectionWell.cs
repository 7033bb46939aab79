/*
 * A named well with a 3D location that also supplies intervals.
 */
using GALMETRA.DataManagement.Core.Geometry;

namespace GALMETRA.DataManagement.Core.CrossSections
{
    public interface ICrossSectionWell : IIntervalContainer
    {
        string Name { get; set; }
        Point3D Location { get; set; }
    }
}
