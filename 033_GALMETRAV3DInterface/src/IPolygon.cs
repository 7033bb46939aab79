using System.Collections.Generic;
using System.Data;
namespace GALMETRA.V3D.Interface
{
    /// <summary>
    /// Defines two or more point groups.  The first point group identifies
    /// the first point in a poly line as being the same a the last point in the poly line
    /// thus forming a closed boundary.
    /// Other poly line point groups defined the boundaries of holes in the polygon
    /// </summary>
    /// <remarks>
    /// Note that attributes are shared by the IPolygon Array.
    /// </remarks>
    public interface IPolygon
    {
        /// <summary>
        /// Number of rings; part 0 is the closed outer boundary and any later parts are holes.
        /// </summary>
        int PartCount { get; }
        /// <summary>
        /// A ring is closed when its first point equals its last, so no extra closing segment is
        /// needed.
        /// </summary>
        List<IPoints> Parts { get; set; }
        /// <summary>
        /// Attributes shared by the whole polygon, not per part.
        /// </summary>
        DataRow Attributes();
    }
}
