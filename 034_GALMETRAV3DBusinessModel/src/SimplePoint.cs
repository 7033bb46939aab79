/*
 * Holds one point as three doubles set by the constructor and read or written through X, Y and Z,
 * so callers holding it as IPoint can change any coordinate in place.
 */
using System.Data;
using GALMETRA.V3D.Interface;

namespace GALMETRA.V3D.Business.Model
{
    public class SimplePoint : IPoint
    {
        // private member variables
        private double m_x;
        private double m_y;
        private double m_z;

        // constructor
        public SimplePoint(double x, double y, double z)
        {
            m_x = x;
            m_y = y;
            m_z = z;
        }

        #region Implementation of IPoint
        public double X
        {
            get { return m_x; }
            set { m_x = value; }
        }

        public double Y
        {
            get { return m_y; }
            set { m_y = value; }
        }

        public double Z
        {
            get { return m_z; }
            set { m_z = value; }
        }

        /// <summary>
        /// Returns null, so this point carries no attribute row.
        /// </summary>
        public DataRow Attributes()
        {
            return null;
        }
        #endregion

        /// <summary>
        /// Returns false for every index; the argument is never read.
        /// </summary>
        public bool IsValid(int index)
        {
            return false;
        }
    }
}
