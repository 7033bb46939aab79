/*
 * Holds a column and row index pair; the constructor takes the column first.
 */
namespace GALMETRA.V3D.GeoCalc
{
    public struct Index2D
    {
        public int Column;
        public int Row;
        public Index2D(int column, int row)
        {
            Column = column;
            Row = row;
        }
    }
}
