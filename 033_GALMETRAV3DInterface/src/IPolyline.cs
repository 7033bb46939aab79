using System.Collections.Generic;
using System.Data;
namespace GALMETRA.V3D.Interface
{
    /// <summary>
    /// Defines two or more point groups.  Each point group defines a single line.
    /// </summary>
    /// <remarks>
    /// Note that attributes are shared by the IPolyline Array.  Each poly line may be used to
    /// describe a BC in different locations.
    /// </remarks>
    public interface IPolyline
    {
        /// <summary>
        /// Number of separate lines in this polyline.
        /// </summary>
        int PartCount { get; }
        /// <summary>
        /// Each part is its own open line; its points are not joined to other parts.
        /// </summary>
        List<IPoints> Parts { get; set; }
        /// <summary>
        /// One attribute row shared by every part.
        /// </summary>
        DataRow Attributes();
    }
}
