/*
 * Carries interpolation inputs: the row and column counts, the extents, the source points and the
 * interpolator type, with no defaults or checks of its own.
 */
using System.Drawing;
using System.Drawing.Imaging;
using GALMETRA.DataManagement.Core.Geometry;
using Point3DCollection = GALMETRA.DataManagement.Core.Geometry.Point3DCollection;
using Size = System.Drawing.Size;

namespace GALMETRA.DataManagement.SceneViewerModule.Surfaces
{
    public class InterpolationSettings
    {
        public int NumberOfRows { get; set; }
        public int NumberOfCols { get; set; }
	    public Extents Extents { get; set; }
        public Point3DCollection SourcePoints { get; set; }
        public GALMETRA.Interpolation.InterpolatorType InterpolationType { get; set; }
    }
}
