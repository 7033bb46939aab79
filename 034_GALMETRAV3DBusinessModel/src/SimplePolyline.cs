/*
 * Stores a polyline as a list of IPoints parts; PartCount reports that list's size and Parts hands
 * out the list itself, so callers can add or replace parts.
 */
using System.Collections.Generic;
using System.Data;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Backbone;

namespace GALMETRA.V3D.Business.Model
{
    public class SimplePolyline : IPolyline
    {
        private List<IPoints> m_polyline;

        public SimplePolyline()
        {
            m_polyline = new List<IPoints>();
        }
        #region IPolyline Members

        public int PartCount
        {
            get { return m_polyline.Count; }
        }

        public List<IPoints> Parts
        {
            get { return m_polyline; }
            // Assigning null makes later PartCount reads throw.
            set { m_polyline = value; }
        }

        public DataRow Attributes()
        {
            return null;
        }

        #endregion
    }
}
