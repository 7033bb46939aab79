using System;
using System.Data;
using System.Drawing;

using GALMETRA.V3D.Interface;

namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
    /// Three-dimensional point or vector of the scene code; also carries an RGB colour as X, Y, Z
    /// in 0..1 (FromColor, One, Zero).
    /// </summary>
    public class Point3D : IPoint
    {
        private double m_x;
        private double m_y;
        private double m_z;

        public Point3D()
        {
        }

        public Point3D(double x, double y, double z)
        {
            m_x = x;
            m_y = y;
            m_z = z;
        }

        /// <summary>Takes the first three values (x, y, z or r, g, b).</summary>
        public Point3D(double[] values)
            : this(values[0], values[1], values[2])
        {
        }

        public Point3D(IPoint p)
            : this(p.X, p.Y, p.Z)
        {
        }

        public double X { get { return m_x; } set { m_x = value; } }
        public double Y { get { return m_y; } set { m_y = value; } }
        public double Z { get { return m_z; } set { m_z = value; } }

        public void SetPosition(double x, double y, double z)
        {
            m_x = x;
            m_y = y;
            m_z = z;
        }

        /// <summary>X, Y, Z as a new array (for the gl *3dv calls).</summary>
        public double[] Coords
        {
            get { return new double[] { m_x, m_y, m_z }; }
        }

        /// <summary>Sets the point as the colour r, g, b (each 0..1).</summary>
        public void SetColor(double r, double g, double b)
        {
            SetPosition(r, g, b);
        }

        /// <summary>The unit vector in this direction; a zero vector stays zero.</summary>
        public Point3D Normalize()
        {
            double len = Length;
            return len == 0 ? new Point3D(m_x, m_y, m_z) : this / len;
        }

        public Point3D Negate()
        {
            return new Point3D(-m_x, -m_y, -m_z);
        }

        /// <summary>Squared distance between two points.</summary>
        public static double Distance2(Point3D a, Point3D b)
        {
            return (b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y) + (b.Z - a.Z) * (b.Z - a.Z);
        }

        /// <summary>Cross product of the vectors (x1, y1, z1) and (x2, y2, z2).</summary>
        public static Point3D VectMultiply(double x1, double y1, double z1, double x2, double y2, double z2)
        {
            return VectMultiply(new Point3D(x1, y1, z1), new Point3D(x2, y2, z2));
        }

        public static Point3D Zero { get { return new Point3D(0, 0, 0); } }
        public static Point3D One { get { return new Point3D(1, 1, 1); } }

        public double Length { get { return Math.Sqrt(m_x * m_x + m_y * m_y + m_z * m_z); } }

        public DataRow Attributes()
        {
            return null;
        }

        public bool IsValid(int index)
        {
            return !(double.IsNaN(m_x) || double.IsNaN(m_y) || double.IsNaN(m_z));
        }

        public static Point3D FromColor(Color color)
        {
            return new Point3D(color.R / 255.0, color.G / 255.0, color.B / 255.0);
        }

        public static double Distance(double x1, double y1, double z1, double x2, double y2, double z2)
        {
            return Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1) + (z2 - z1) * (z2 - z1));
        }

        public static double Distance(Point3D a, Point3D b)
        {
            return Distance(a.X, a.Y, a.Z, b.X, b.Y, b.Z);
        }

        /// <summary>True when the points lie within eps of each other on every axis.</summary>
        public static bool Equ(Point3D a, Point3D b, double eps)
        {
            return Math.Abs(a.X - b.X) <= eps && Math.Abs(a.Y - b.Y) <= eps && Math.Abs(a.Z - b.Z) <= eps;
        }

        /// <summary>Cross product a x b.</summary>
        public static Point3D VectMultiply(Point3D a, Point3D b)
        {
            return new Point3D(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }

        /// <summary>Unit normal of the plane through three points (right-handed p0, p1, p2); zero when they are collinear.</summary>
        public static Point3D Normal(Point3D p0, Point3D p1, Point3D p2)
        {
            Point3D n = VectMultiply(p1 - p0, p2 - p0);
            double len = n.Length;
            return len == 0 ? n : n / len;
        }

        /// <summary>
        /// Column-major 4x4 rotation that turns local X towards destination - origin, with local Y
        /// in the plane of origin, destination and center (towards center).
        /// </summary>
        public static double[] MakeRotateMatrix(Point3D origin, Point3D destination, Point3D center)
        {
            Point3D x = destination - origin;
            x = x.Length == 0 ? new Point3D(1, 0, 0) : x / x.Length;
            Point3D z = VectMultiply(x, center - origin);
            if (z.Length == 0) z = VectMultiply(x, Math.Abs(x.Z) < 0.9 ? new Point3D(0, 0, 1) : new Point3D(0, 1, 0));
            z = z / z.Length;
            Point3D y = VectMultiply(z, x);
            return new double[] { x.X, x.Y, x.Z, 0, y.X, y.Y, y.Z, 0, z.X, z.Y, z.Z, 0, 0, 0, 0, 1 };
        }

        public static Point3D operator +(Point3D a, Point3D b) { return new Point3D(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        public static Point3D operator -(Point3D a, Point3D b) { return new Point3D(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public static Point3D operator *(Point3D a, double k) { return new Point3D(a.X * k, a.Y * k, a.Z * k); }
        public static Point3D operator /(Point3D a, double k) { return new Point3D(a.X / k, a.Y / k, a.Z / k); }

        public override string ToString()
        {
            return string.Format("{0}; {1}; {2}", m_x, m_y, m_z);
        }
    }
}
