/*
 * Wraps a growable list of Point3D values behind the IPoints interface, so callers can clear,
 * append, count and fetch points by index; it supplies no attribute row.
 */
using System.Collections.Generic;

using GALMETRA.V3D.Interface;

namespace GALMETRA.V3D.Graphics3D
{
    public class PointList : IPoints
    {
        List<Point3D> points;

        #region IPoints Members

        public PointList()
        {
            points = new List<Point3D>();
        }

        public void Clear()
        {
            points.Clear();
        }

        public void Add(Point3D point)
        {
            points.Add(point);
        }

        public int Count
        {
            get
            {
                return points.Count;
            }
        }

        public GALMETRA.V3D.Interface.IPoint GetPoint(int index)
        {
            // The list is indexed directly, so an out-of-range index throws
            // ArgumentOutOfRangeException; the point is cast to IPoint through object.
            return (GALMETRA.V3D.Interface.IPoint)(object)points[index];
        }

        public System.Data.DataRow Attributes
        {
            get
            {
                return null;
            }
        }

        #endregion
    }
}
