/*
 * Holds a triangle as three integer indexes into a vertex list, as Triangulate returns them.
 */
namespace GALMETRA.V3D.Business.Model
{
    public struct TriangleP
    {
        public int p1;
        public int p2;
        public int p3;
        
        public TriangleP(int point1, int point2, int point3)
        {
            p1 = point1;
            p2 = point2;
            p3 = point3;
        }
    }
}
