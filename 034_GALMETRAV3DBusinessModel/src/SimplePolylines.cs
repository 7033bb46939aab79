/*
 * Keeps polylines as nested lists: each polyline is a list of parts, each part a list of IPoint
 * references. The array constructor builds one polyline with one part; AddPolyline appends an
 * IPolyline in the same shape.
 */
using System.Collections.Generic;
using GALMETRA.V3D.Interface;

namespace GALMETRA.V3D.Business.Model
{
    internal class SimplePolylines : IPolylines
    {
        private List<List<List<IPoint>>> m_polylines;

        public SimplePolylines()
        {
            m_polylines = new List<List<List<IPoint>>>();
        }

        public SimplePolylines(IPoint[] pts)
        {
            m_polylines = new List<List<List<IPoint>>>();

            List<IPoint> polyline = new List<IPoint>(pts);
            List<List<IPoint>> lines = new List<List<IPoint>>();
            lines.Add(polyline);
            m_polylines.Add(lines);
        }

        /// <summary>
        /// Copies references part by part, so later changes to the IPolyline's lists are not seen
        /// here, though edits to the points themselves are.
        /// </summary>
        public void AddPolyline(IPolyline poly)
        {
            List<List<IPoint>> polys = new List<List<IPoint>>();

            for (int i = 0; i < poly.PartCount; ++i)
            {
                IPoints pts = poly.Parts[i];
                List<IPoint> currPoly = new List<IPoint>();

                for (int j = 0; j < pts.Count; ++j)
                {
                    currPoly.Add(pts.GetPoint(j));
                }
                polys.Add(currPoly);
            }
            m_polylines.Add(polys);
        }
        #region IPolylines Members

        public int Count
        {
            get { return m_polylines.Count; }
        }

        /// <summary>
        /// Returns the inner List&lt;List&lt;IPoint&gt;&gt; typed as object, so callers must cast
        /// it to read parts.
        /// </summary>
        public object GetPolyline(int index)
        {
            return m_polylines[index];
        }

        #endregion
    }
}
