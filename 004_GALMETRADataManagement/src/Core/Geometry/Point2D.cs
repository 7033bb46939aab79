/*
 * Mutable two-dimensional point, plus Point3D, which adds Z and implicit conversions to and from
 * System.Drawing.PointF.
 */
namespace GALMETRA.DataManagement.Core.Geometry
{
    public class Point2D
    {
        #region Fields

        /// <summary>
        /// Protected so that the Point3D constructors can set the coordinates directly.
        /// </summary>
        protected double m_x;
        protected double m_y;
        #endregion

        #region Constructors

        public Point2D()
        {
            m_x = 0;
            m_y = 0;
        }

        public Point2D(double x, double y)
        {
            m_x = x;
            m_y = y;
        }
        #endregion

        #region Properties

        public double X
        {
            get => m_x;
            set => m_x = value;
        }

        public double Y
        {
            get => m_y;
            set => m_y = value;
        }
        #endregion
    }

    /// <summary>
    /// Because Point3D is a Point2D, grid nodes and 3D line vertices can be passed straight to the
    /// planar geometry routines.
    /// </summary>
    public class Point3D : Point2D
    {
        #region Constructors
        double m_z;

        public Point3D()
        {
            m_x = 0;
            m_y = 0;
            m_z = 0;
        }

        public Point3D(double x, double y)
        {
            m_x = x;
            m_y = y;
            m_z = 0;
        }

        public Point3D(double x, double y, double z)
        {
            m_x = x;
            m_y = y;
            m_z = z;
        }
        #endregion

        #region Properties

        public double Z
        {
            get => m_z;
            set => m_z = value;
        }
        #endregion

        /// <summary>
        /// The cross-section views keep a line point as a PointF (map X/Y); Z stays 0 one way and
        /// is dropped the other.
        /// </summary>
        public static implicit operator Point3D(System.Drawing.PointF point) => new Point3D(point.X, point.Y);
        /// <summary>
        /// X and Y are narrowed to float here, so coordinates lose precision.
        /// </summary>
        public static implicit operator System.Drawing.PointF(Point3D point) => new System.Drawing.PointF((float)point.X, (float)point.Y);
    }
}
