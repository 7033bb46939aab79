/*
 * Represents a segment between two 3D points, together with a normal and a variance value that
 * travel with it. First/Start and Second/Finish are two names for the same two endpoint fields.
 * The constructor copies its inputs into new points, and Inverse builds a reversed copy that keeps
 * the normal and the variance.
 */
using System;

namespace GALMETRA.V3D.Graphics3D
{
    public class Line3D
    {
        private Point3D m_begin;
        private Point3D m_end;

        private double m_variance;
        private Point3D m_normal;



        public Point3D First
        {
            get { return m_begin; }
            set { m_begin = value; }
        }

        public Point3D Second
        {
            get { return m_end; }
            set { m_end = value; }
        }

        public Point3D Start
        {
            get { return m_begin; }
            set { m_begin = value; }
        }

        public Point3D Finish
        {
            get { return m_end; }
            set { m_end = value; }
        }

        public double Variance
        {
            get { return m_variance; }
            set { m_variance = value; }
        }

        public Point3D Normal
        {
            get { return m_normal; }
            set { m_normal = value; }
        }

        /// <summary>
        /// Длинна отрезка.
        /// </summary>
        public double Length
        {
            // Euclidean distance between the endpoints; for (0,0,0) and (3,4,0) it is sqrt(9+16+0)
            // = 5.
            get
            {
                return Math.Sqrt((m_begin.X - m_end.X) * (m_begin.X - m_end.X) +
                 (m_begin.Y - m_end.Y) * (m_begin.Y - m_end.Y) +
                 (m_begin.Z - m_end.Z) * (m_begin.Z - m_end.Z));
            }
        }

        public Line3D(Point3D p1, Point3D p2)
        {
            // Fresh points are made so that later changes to p1 or p2 do not move this segment.
            Start = new Point3D(p1.X, p1.Y, p1.Z);
            Finish = new Point3D(p2.X, p2.Y, p2.Z);
            Normal = new Point3D(1, 0, 0);
            Variance = 0;
        }


        public Line3D Inverse()
        {
            // Only the endpoints swap; the normal is copied unchanged, not negated.
            Line3D line = new Line3D(Second, First);
            line.Normal = new Point3D(Normal.X, Normal.Y, Normal.Z);
            line.Variance = Variance;
            return line;
        }

    }
}
