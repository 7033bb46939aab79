/*
 * Wraps a list of SimplePoint objects as an IPoints collection whose Count and GetPoint read
 * straight from that list.
 */
using System.Collections.Generic;
using GALMETRA.V3D.Interface;
using System.Data;
using System.Linq;

namespace GALMETRA.V3D.Business.Model
{
    public class SimplePoints : IPoints
    {
        private List<SimplePoint> m_points;
        public SimplePoints()
        {
            m_points = new List<SimplePoint>();
        }

        /// <summary>
        /// ToList copies the array into a new list, so later array slot changes are not seen, but
        /// the point objects are shared.
        /// </summary>
        public SimplePoints(SimplePoint[] pts)
        {
            m_points = pts.ToList();
        }

        #region IPoints Members

        public int Count
        {
            get { return m_points.Count; }
        }

        /// <summary>
        /// Returns the stored object itself, so changing its Z changes this collection.
        /// </summary>
        public IPoint GetPoint(int index)
        {
            return m_points[index];
        }

        public DataRow Attributes
        {
            get { return null; }
        }
        #endregion
    }
}
