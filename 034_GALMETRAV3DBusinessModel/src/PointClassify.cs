/*
 * Seven point-position classes; their values run from Left = 0 to Between = 6.
 */
namespace GALMETRA.V3D.Business.Model
{
    public enum PointClassify
    {
        Left,
        Right,
        Behind,
        Beyond,
        Origin,
        Destination,
        Between
    }
}
