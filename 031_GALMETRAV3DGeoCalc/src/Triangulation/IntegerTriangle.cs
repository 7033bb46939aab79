namespace GALMETRA.V3D.GeoCalc.Triangulation
{
    /// <summary>
    /// A triangle given by the indices of its three corners in the point list it was made from.
    /// </summary>
    public struct IntegerTriangle
    {
        public int A;
        public int B;
        public int C;

        public IntegerTriangle(int a, int b, int c)
        {
            A = a;
            B = b;
            C = c;
        }
    }
}
