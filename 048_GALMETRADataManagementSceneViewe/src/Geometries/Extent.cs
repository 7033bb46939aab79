/*
 * Plain pair of double bounds, stored as given without checking that Min ≤ Max.
 */
namespace GALMETRA.DataManagement.SceneViewerModule.Geometries
{
    public struct Extent
    {
        public double Min;
        public double Max;

        public Extent(double min, double max)
        {
            Min = min;
            Max = max;
        }
    }
}
