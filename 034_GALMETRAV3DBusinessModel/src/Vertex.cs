/*
 * Represents a 3D point with vector arithmetic (sum, difference, scaling, cross product, unit
 * normal), 2D orientation tests and binary serialization of its three coordinates. The operators
 * return new objects rather than changing their operands. Classify supplies the orientation test
 * that TriangleContains combines for point-in-triangle checks. The IPoint members report every
 * point as visible and valid, with no attributes.
 */
using System;
using System.Xml.Serialization;
using System.Data;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Exceptions;
using System.Runtime.Serialization;

namespace GALMETRA.V3D.Business.Model
{
    /// <summary>
    /// Three dimensional point. Stores three double values X,Y,Z.
    /// </summary>
    [Serializable]
    public class Vertex : IPoint, ISerializable
    {        

        double m_x;
        double m_y;
        double m_z;

        /// <summary>
        /// Euclidean length from the origin, used as the vector magnitude throughout.
        /// </summary>
        public double Length {get { return Math.Sqrt(X*X + Y*Y + Z*Z);}}
        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public Vertex()
            : base()
        {
        }

        /// <summary>
        /// Constructs vertex from a array of double (size of array must be 3)
        /// </summary>
        /// <param name="coords">Array is [x, y, z]</param>
        public Vertex(params double[] coords)
        {
            // Reads indexes 0 to 2; shorter arrays throw IndexOutOfRangeException, and extra
            // elements are ignored.
            m_x = coords[0];
            m_y = coords[1];
            m_z = coords[2];
        }

        /// <summary>
        /// Constructs vertex from X and Y coordinates, Z is set to zero
        /// </summary>
        /// <param name="x">X coordinate</param>
        /// <param name="y">Y coordinate</param>
        public Vertex(double x, double y)
        {
            m_x = x;
            m_y = y;
            m_z = 0;
        }

        /// <summary>
        /// Constructs vertex from double parameters
        /// </summary>
        /// <param name="x">X coordinate</param>
        /// <param name="y">Y coordinate</param>
        /// <param name="z">Z coordinate</param>
        public Vertex(double x, double y, double z)
            : base()
        {
            m_x = x;
            m_y = y;
            m_z = z;
        }
        #endregion
        #region IPoint Members

        /// <summary>
        /// Always reports visible; assigned values are discarded.
        /// </summary>
        public bool Visible { get { return true; } set { ; } }

        /// <summary>
        /// Coordinates of the point
        /// </summary>
        public double[] Coords
        {
            // Builds a new array on each call, so changing the array leaves the vertex unchanged.
            get { return new double[3] { m_x, m_y, m_z }; }
        }

        public bool Equals2D(Vertex other)
        {
            // Exact floating-point comparison of X and Y; Z is ignored.
            return X == other.X && Y == other.Y;
        }
        #endregion
        #region Methods

        //Calculates position of point to edge p0-p1
        public PointClassify Classify(Vertex p0, Vertex p1)
        {
            Vertex p2 = this;
            Vertex a = p1 - p0;
            Vertex b = p2 - p0;
            // sa is the Z part of (p1 − p0) × (this − p0). Positive means this lies left of the
            // directed line p0→p1 in a y-up frame, and negative means right; p0 (0,0), p1 (1,0)
            // and this (0,1) give sa 1 and Left.
            double sa = a.X * b.Y - b.X * a.Y;
            if (sa > 0)
                return PointClassify.Left;
            if (sa < 0)
                return PointClassify.Right;
            // Collinear from here on. Opposite signs on an axis mean this lies before p0, and a
            // vector longer than p1 − p0 means this lies past p1.
            if ((a.X * b.X < 0) || (a.Y * b.Y < 0))
                return PointClassify.Behind;
            if (a.Length < b.Length)
                return PointClassify.Beyond;
            // == compares references, so Origin and Destination need the very object p0 or p1; a
            // copy equal to p0 ends up as Between.
            if (p0 == p2)
                return PointClassify.Origin;
            if (p1 == p2)
                return PointClassify.Destination;
            return PointClassify.Between;
        }

        //verify if given 3 vertices forms trinagle and checks if current point is inside it
        public bool TriangleContains(Vertex a, Vertex b, Vertex c)
        {
            // True only when this lies strictly on the same side of all three edges, for either
            // winding. Points on an edge, and all points for a degenerate triangle, give false.
            return (Classify(a, b) == PointClassify.Right &&
                                Classify(b, c) == PointClassify.Right &&
                                Classify(c, a) == PointClassify.Right) ||
                            (Classify(a, b) == PointClassify.Left &&
                                Classify(b, c) == PointClassify.Left &&
                                Classify(c, a) == PointClassify.Left);
        }
        #endregion
        #region Overloads
        public static Vertex operator +(Vertex a, Vertex b)
        {
            return new Vertex(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        }

        public static Vertex operator -(Vertex a, Vertex b)
        {
            return new Vertex(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }

        
        public static Vertex operator *(double a, Vertex p)
        {
            return new Vertex(a * p.X, a * p.Y, a * p.Z);
        }

        public static Vertex GetFromDistance(Vertex s, Vertex f, double d)
        {
            double dst = (s - f).Length;
            if (dst == 0.0) return s;
            // Moves distance d from s toward f; s (0,0,0), f (10,0,0) and d 2.5 give (2.5,0,0).
            // When s and f coincide, s itself is returned, not a copy.
            return GetFromProportion(s, f, d / dst);
        }

        public static Vertex GetFromProportion(Vertex s, Vertex f, double d)
        {
            Vertex pt = new Vertex(s.X, s.Y, s.Z);
            // d is rounded to float before scaling, so the proportion carries only single
            // precision.
            pt.X += (float)d * (f.X - s.X);
            pt.Y += (float)d * (f.Y - s.Y);
            pt.Z += (float)d * (f.Z - s.Z);
            return pt;
        }

        /// <summary>
        /// Cross product a × b.
        /// </summary>
        public static Vertex VectorMultiply(Vertex a, Vertex b)
        {
            Vertex res = new Vertex();
            res.X = a.Y * b.Z - a.Z * b.Y;
            res.Y = -a.X * b.Z + a.Z * b.X;
            res.Z = a.X * b.Y - a.Y * b.X;
            return res;
        }

        /// <summary>
        /// Unit normal of triangle a, b, c from (b − a) × (c − a); collinear points give the zero
        /// vector.
        /// </summary>
        public static Vertex MakeNormal(Vertex a, Vertex b, Vertex c)
        {
            Vertex ba = b - a;
            Vertex ca = c - a;
            Vertex vn = VectorMultiply(ba, ca);
            double size = vn.Length;
            if (size == 0) 
                return vn;
            vn = 1.0 / size * vn;
            return vn;
        }
        #endregion
  
        #region IPoint Members
        public double X
        {
            get
            {
                return m_x;
            }
            set
            {
                m_x = value;
            }
        }
        
        public double Y
        {
            get
            {
                return m_y;
            }
            set
            {
                m_y = value;
            }
        }
        
        public double Z
        {
            get
            {
                return m_z;
            }
            set
            {
                m_z = value;
            }
        }

        public DataRow Attributes()
        {
            return null;
        }

        public bool IsValid(int index)
        {
            return true;
        }

        #endregion


        #region ISerializable Members

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // These key names must match the ones the protected serialization constructor reads.
            info.AddValue("m_x", m_x);
            info.AddValue("m_y", m_y);
            info.AddValue("m_z", m_z);
        }

        protected Vertex(SerializationInfo info, StreamingContext context)
        {
            try
            {
                m_x = (double)info.GetValue("m_x", typeof(double));
                m_y = (double)info.GetValue("m_y", typeof(double));
                m_z = (double)info.GetValue("m_z", typeof(double));
            }
            catch (InvalidCastException ice)
            {
                // A stored value that is not a double is reported as an InternalException, with
                // the cast error as its inner exception.
                throw new InternalException(InternalException.Errors.SurfaceWrongSerialization,
                        "Error on instantiating and serializing Surface", ice);
            }
        }

        #endregion
    }
}
