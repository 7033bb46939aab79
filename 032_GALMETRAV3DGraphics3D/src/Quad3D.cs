/*
 * Holds one four-cornered face: four index slots, four corner points and four normals, each array
 * preallocated.
 */
using OpenGL;

namespace GALMETRA.V3D.Graphics3D
{
    #region Quad3D
    class Quad3D
    {
        public int[] Indexes=new int[4];
        public Point3D[] Points=new Point3D[4];
        public Point3D[] Normals=new Point3D[4];

        public Quad3D()
        {
        }




    }
    #endregion
}
