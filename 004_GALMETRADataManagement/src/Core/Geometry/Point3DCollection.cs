/*
 * Ordered list of 3D points, used as one part of a Polygon3D; points without a Z get Z 0.
 */
using System.Collections.Generic;

namespace GALMETRA.DataManagement.Core.Geometry
{

    public class Point3DCollection
    {
        private List<Point3D> m_points;

        #region Constructors

        public Point3DCollection()
        {
            m_points = new List<Point3D>();
        }

        /// <summary>
        /// Returns the live list, so changes made by callers change the collection.
        /// </summary>
        public List<Point3D> Points => m_points;

        #endregion

        #region Methods

        public void AddPoint(double x, double y, double z)
        {
            var p = new Point3D(x, y, z);
            m_points.Add(p);
        }
        public void AddPoint(double x, double y)
        {
            var p = new Point3D(x, y);
            m_points.Add(p);
        }


        #endregion
    }
}
