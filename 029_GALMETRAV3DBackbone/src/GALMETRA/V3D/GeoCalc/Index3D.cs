/*
 * Plain value structs holding a layer-row-column index and a start-end integer pair.
 */
namespace GALMETRA.V3D.GeoCalc
{
    public struct Index3D
    {
        public int Column, Row, Layer;
    }

    public struct PairOfInt
    {
        public int StartIndex, EndIndex;
    }
}
