/*
 * Represents a 3D triangle as three corner vertices plus one normal per corner, and gathers static
 * routines that break triangles and polygons into smaller triangles. TriangulateWithRadius seeds a
 * triangle's XY outline with evenly spaced edge points and a staggered interior grid. It runs a 2D
 * Delaunay triangulation over them through Triangulate and keeps the clockwise results.
 * MakeTriangulationWithRadius instead halves the longest edge recursively, and SmallTriangle
 * splits by midpoints a fixed number of times. The polygon routines derive a size from the XY
 * bounding box and pass per-part vertex arrays onward after resetting the static tries list that
 * addTri appends to.
 */
using System;
using System.Data;
using System.Collections.Generic;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.GeoCalc.Triangulation;
using GALMETRA.V3D.GeoCalc;
using GALMETRA.V3D.Exceptions;
using GALMETRA.V3D.Backbone;

namespace GALMETRA.V3D.Business.Model
{
    public partial class Triangle : IPoints
    {
        /// <summary>
        /// Corner points in order; their winding decides the sign of GetNormal and of the proj
        /// value from Square.
        /// </summary>
        Vertex[] m_points = new Vertex[3];
        /// <summary>
        /// One normal per corner; both constructors fill all three entries with the same face
        /// normal object.
        /// </summary>
        Vertex[] m_normals = new Vertex[3];
        
        private SerializationMode m_serializationMode;
        
        /// <summary>
        /// Copies the first three points of pts into new Vertex objects and ignores any further
        /// points. It then computes the face normal once and stores that single instance for every
        /// corner, so changing it through one entry changes all three.
        /// </summary>
        public Triangle(IPoints pts)
        {
            if (pts.Count < 3)
                throw new ApplicationException("For Triangle 3 points are needed");
            for (int i = 0; i < 3; i++)
            {
                IPoint pt = pts.GetPoint(i);
                m_points[i] = new Vertex();
                m_points[i].X = pt.X;
                m_points[i].Y = pt.Y;
                m_points[i].Z = pt.Z;
                m_points[i].Visible = true;
            }
            Vertex normal = GetNormal();
            for (int i = 0; i < 3; i++)
                m_normals[i] = normal;
        }

        /// <summary>
        /// Stores the first three given vertices by reference, not as copies. Triangles built from
        /// shared vertices, as SmallTriangle and SplitTriangle build them, therefore share those
        /// objects. At least three vertices are required.
        /// </summary>
        public Triangle(params Vertex[] pts)
        {
            if (pts.Length < 3)
                throw new ApplicationException("For Triangle 3 points are needed");
            for (int i = 0; i < 3; i++)
            {
                m_points[i] = pts[i];
            }
            Vertex normal = GetNormal();
            for (int i = 0; i < 3; i++)
                m_normals[i] = normal;
        }

        public double Perimeter
        {
            get
            {
                // Sum of the three 3D edge lengths; TriangulateWithRadius compares it with three
                // times maxsize.
                return (m_points[0] - m_points[1]).Length + (m_points[1] - m_points[2]).Length + (m_points[2] - m_points[0]).Length;
            }
        }

        /// <summary>
        /// Replacing a corner does not recompute Normals.
        /// </summary>
        public Vertex this[int index]
        {
            get
            {
                return m_points[index];
            }
            set
            {
                m_points[index] = value;
            }
        }

        public Vertex[] Normals
        {
            get { return m_normals; }
            set { m_normals = value; }
        }
	
        #region IPoints Members

        public int Count
        {
            get { return 3; }
        }

        public IPoint GetPoint(int index)
        {
            return m_points[index];
        }

        public DataRow Attributes{ get{ return null; }}

        #endregion

        /// <summary>
        /// Unit normal from the cross product (p1 − p0) × (p2 − p0); for (0,0,0), (1,0,0), (0,1,0)
        /// it gives (0,0,1). A degenerate triangle yields the zero vector because the scaling is
        /// skipped when the length is zero.
        /// </summary>
        public Vertex GetNormal()
        {
            Vertex v1 = m_points[1] - m_points[0];
            Vertex v2 = m_points[2] - m_points[0];
            Vertex v3 = new Vertex();
            v3.X = v1.Y * v2.Z - v1.Z * v2.Y;
            v3.Y = -v1.X * v2.Z + v1.Z * v2.X;
            v3.Z = v1.X * v2.Y - v1.Y * v2.X;
            if (v3.Length > 0)
                v3 =1.0/v3.Length * v3;
            return v3;
        }


        /// <summary>
        /// Returns the length of the same cross product, which is twice the triangle's area, and
        /// sets proj to its Z part, which is twice the signed area of the XY projection. For
        /// (0,0,0), (1,0,0), (0,1,0) it returns 1 and proj is 1; reversing the corner order makes
        /// proj −1.
        /// </summary>
        public double Square(out double proj)
        {
            Vertex v1 = m_points[1] - m_points[0];
            Vertex v2 = m_points[2] - m_points[0];
            Vertex v3 = new Vertex(v1.Y * v2.Z - v1.Z * v2.Y, v1.Z * v2.X - v1.X*v2.Z, v1.X*v2.Y - v1.Y*v2.X);
            proj = v3.Z;
            return Math.Sqrt(v3.X * v3.X + v3.Y * v3.Y + v3.Z * v3.Z); 
        }

        /// <summary>
        /// Replaces a single corner normal; because the constructors share one instance, this is
        /// the way one corner gets its own normal.
        /// </summary>
        public void SetNormal(int index, Vertex nrm)
        {
            m_normals[index] = nrm;
        }

        #region Triangle methods

        /// <summary>
        /// Static list shared by all callers; MakeTriangles(poly, maxRadius) replaces it with a new
        /// empty list, and addTri appends to it.
        /// </summary>
        private static List<Triangle> tries;

        //tess methods
        private static void addTri(double [] v1, double [] v2, double [] v3)
        {
            // Each array must hold at least three doubles (x, y, z), since the Vertex(params
            // double[]) constructor reads indexes 0 to 2.
            Triangle tri = new Triangle(
                new Vertex(v1), new Vertex(v2), new Vertex(v3));        
            tries.Add(tri);
        }
        private static uint etype = 999;
        /// <summary>
        /// Records the primitive type in etype and restarts the cnt counter.
        /// </summary>
        private static void BeginTess(uint type)
        {
            etype = type;
            cnt = 0;
        }

        private static int cnt = 0;

        private static double[][] vertices = new double[4][];

        /// <summary>
        /// Address of the buffer GetCombineVertex writes into, three doubles per combined vertex.
        /// </summary>
        private static nint combines;

        /// <summary>
        /// Limit for cntCmb, counted in doubles rather than vertices.
        /// </summary>
        private static int maxCombineCount = 100;

        private static int cntCmb = 0;

        /// <summary>
        /// Copies the three coordinates at coords into the next free slot of the combines buffer
        /// and returns that slot's address in outData; vrtxData and weights are not read. cntCmb
        /// advances by 3 before the limit check. The 33rd call still succeeds (cntCmb 99), and the
        /// 34th throws (cntCmb 102 &gt; 100) before writing anything.
        /// </summary>
        private static unsafe void GetCombineVertex(nint coords, nint vrtxData, nint weights,out nint outData)
        {
            double* pc = (double*)coords;
            double* pt = (double*)combines + cntCmb;
            cntCmb+=3;
            if (cntCmb > maxCombineCount)
                throw new ApplicationException("Too many intersections in Polygon tesselating");
            for (int i = 0; i < 3; i++)
                pt[i] = pc[i];
            outData = (nint)pt;
        }

        /// <summary>
        /// Splits tri at its three edge midpoints into four triangles and recurses depth times, so
        /// tmp receives 4^depth triangles (16 for depth 2); depth 0 or less adds tri unchanged. All
        /// four children keep the parent's winding and share the midpoint objects a, b and c.
        /// </summary>
        static void SmallTriangle(Triangle tri, int depth, List<Triangle> tmp)
        {
            if (depth <= 0)
            {
                tmp.Add(tri);
                return;
            }

            Vertex a = new Vertex();
            a.X = 0.5 * tri[0].X + 0.5 * tri[1].X;
            a.Y = 0.5 * tri[0].Y + 0.5 * tri[1].Y;
            a.Z = 0.5 * tri[0].Z + 0.5 * tri[1].Z;
            Vertex b = new Vertex();
            b.X = 0.5 * tri[1].X + 0.5 * tri[2].X;
            b.Y = 0.5 * tri[1].Y + 0.5 * tri[2].Y;
            b.Z = 0.5 * tri[1].Z + 0.5 * tri[2].Z;
            Vertex c = new Vertex();
            c.X = 0.5 * tri[2].X + 0.5 * tri[0].X;
            c.Y = 0.5 * tri[2].Y + 0.5 * tri[0].Y;
            c.Z = 0.5 * tri[2].Z + 0.5 * tri[0].Z;


            Triangle tr1 = new Triangle(tri[0], a, c);
            Triangle tr2 = new Triangle(tri[1], b, a);
            Triangle tr3 = new Triangle(tri[2], c, b);
            Triangle tr4 = new Triangle(a, b, c);

            SmallTriangle(tr1, depth - 1, tmp);
            SmallTriangle(tr2, depth - 1, tmp);
            SmallTriangle(tr3, depth - 1, tmp);
            SmallTriangle(tr4, depth - 1, tmp);
        }

        #endregion
        
        #region Foreach triangle Find vertices inside it and next make delaynay
        /// <summary>
        /// Adds interior sample points of an XY triangle recursively. d is the incenter (corners
        /// weighted by the opposite side lengths), and dst, its distance to side p1-p2, is the
        /// inradius. If that is under 0.7·step nothing is added. Otherwise d is added, then points
        /// along each spoke from d toward a corner, and then each of the three sub-triangles formed
        /// with d is filled.
        /// </summary>
        static void FillFromTriangle(PointD p1, PointD p2, PointD p3, double step, List<Vertex> Vertices)
        {
            double a = Math.Sqrt((p2.X-p3.X)*(p2.X-p3.X) + (p2.Y-p3.Y)*(p2.Y-p3.Y));
            double b = Math.Sqrt((p3.X-p1.X)*(p3.X-p1.X) + (p3.Y-p1.Y)*(p3.Y-p1.Y));
            double c = Math.Sqrt((p2.X-p1.X)*(p2.X-p1.X) + (p2.Y-p1.Y)*(p2.Y-p1.Y));
            PointD d = new PointD((a*p1.X + b*p2.X + c*p3.X)/ (a+b+c), (a*p1.Y + b*p2.Y + c*p3.Y)/ (a+b+c));
            double dst = Distance(d, p1,p2);
            if (dst < step * 0.7) 
                return;
            Vertices.Add(new Vertex(d.X,d.Y,0));
            double tdl = LineLength(d,p1);
            // The spoke is cut into cns steps of tdl/cns; tdl 5 and step 2 give cns 3 and points
            // at one and two thirds of the way. A point's distance from the two sides meeting at
            // that corner falls linearly from dst to zero, so the loop stops once it would drop
            // below 0.7·step.
            int cns = (int)(tdl/step) + 1;
            double dx = (p1.X - d.X) / cns;
            double dy = (p1.Y - d.Y) / cns;
            for (int i = 1; i < cns; i++)
            {
                double newdst = dst* (cns - i) / cns;
                if (newdst < step*0.7) { break; }
                Vertex n1 = new Vertex(d.X + i*dx, d.Y + i*dy,0);
                Vertices.Add(n1);
            }
            double tdl1 = LineLength(d, p2);
            cns = (int)(tdl1 / step) + 1;
            double dx1 = (p2.X - d.X) / cns;
            double dy1 = (p2.Y - d.Y) / cns;
            for (int i = 1; i < cns; i++)
            {
                double newdst = dst * (cns - i) / cns;
                if (newdst < step * 0.7) { break; }
                Vertex n1 = new Vertex(d.X + i * dx1, d.Y + i * dy1, 0);
                Vertices.Add(n1);
            }
            double tdl2 = LineLength(d, p3);
            cns = (int)(tdl2 / step) + 1;
            double dx2 = (p3.X - d.X) / cns;
            double dy2 = (p3.Y - d.Y) / cns;
            for (int i = 1; i < cns; i++)
            {
                double newdst = dst * (cns - i) / cns;
                if (newdst < step * 0.7) { break; }
                Vertex n1 = new Vertex(d.X + i * dx2, d.Y + i * dy2, 0);
                Vertices.Add(n1);
            }
            // Recursion ends in sub-triangles whose inradius is below 0.7·step.
            FillFromTriangle(p1, p2, d, step, Vertices);
            FillFromTriangle(p2, p3, d, step, Vertices);
            FillFromTriangle(p3, p1, d, step, Vertices);
        }

        static double LineLength (PointD a, PointD b)
        {
            return Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
        }
        
        /// <summary>
        /// Collects XY sample points for tri into Vertices: its three corners with Z dropped,
        /// evenly spaced points on each edge, and then incenter-based interior points from
        /// FillFromTriangle with step maxsize.
        /// </summary>
        static void FillPoints(Triangle tri, double maxsize, List<Vertex> Vertices)
        {
            Vertex v1 = new Vertex(tri.GetPoint(0).X, tri.GetPoint(0).Y);
            Vertex v2 = new Vertex(tri.GetPoint(1).X, tri.GetPoint(1).Y);
            Vertex v3 = new Vertex(tri.GetPoint(2).X, tri.GetPoint(2).Y);

            Vertices.Add(v1);
            Vertices.Add(v2);
            Vertices.Add(v3);

            Vertex z1 = tri.m_points[0] - tri.m_points[1];
            // Splits the edge into cnt equal parts of at most about 1.3·maxsize. Length 10 with
            // maxsize 2 gives 10/2.6 ≈ 3.8, so cnt is 4, with interior points at 2.5, 5 and 7.5.
            // Lengths are measured in 3D, but only X and Y are kept.
            int cnt = (int)(z1.Length / (maxsize * 1.3)) + 1;
            double len = z1.Length/cnt;
            for (int i = 1; i < cnt; i++)
            {
                Vertex xt1 = Vertex.GetFromDistance(tri.m_points[0], tri.m_points[1], (i)*len);
                Vertices.Add(new Vertex(xt1.X,xt1.Y,0));
            }


            Vertex z2 = tri.m_points[1] - tri.m_points[2];
            cnt = (int)(z2.Length / (maxsize * 1.3)) + 1;
            len = z2.Length / cnt;
            for (int i = 1; i < cnt; i++)
            {
                Vertex xt1 = Vertex.GetFromDistance(tri.m_points[1], tri.m_points[2], (i) * len);
                Vertices.Add(new Vertex(xt1.X,xt1.Y,0));
            }


            Vertex z3 = tri.m_points[2] - tri.m_points[0];
            cnt = (int)(z3.Length / (maxsize * 1.3)) + 1;
            len = z3.Length / cnt;
            for (int i = 1; i < cnt; i++)
            {
                Vertex xt1 = Vertex.GetFromDistance(tri.m_points[2], tri.m_points[0], (i) * len);
                Vertices.Add(new Vertex(xt1.X, xt1.Y, 0));
            }
            FillFromTriangle(new PointD(v1.X, v1.Y), new PointD (v2.X, v2.Y), new PointD (v3.X, v3.Y), 
                maxsize, Vertices);
        }

        /// <summary>
        /// Appends to triangles either tri itself, when its perimeter is at most 3·maxsize or
        /// maxsize is not positive, or a Delaunay mesh of its XY outline built from edge points and
        /// an interior grid. Mesh vertices all have Z = 0. A null list makes it return without
        /// doing anything.
        /// </summary>
        public static void TriangulateWithRadius(Triangle tri, double maxsize, List<Triangle> triangles)
        {
            if (triangles == null) return;
            if (tri.Perimeter<=maxsize*3 || maxsize <= 0)
            {
                triangles.Add (tri);
                return;
            }
            List<Vertex> Vertices = new List<Vertex>();



            Vertex v1 = new Vertex(tri.GetPoint(0).X, tri.GetPoint(0).Y) ;
            Vertex v2 = new Vertex(tri.GetPoint(1).X, tri.GetPoint(1).Y) ;
            Vertex v3 = new Vertex(tri.GetPoint(2).X, tri.GetPoint(2).Y) ;

            Vertices.Add(v1);
            Vertices.Add(v2);
            Vertices.Add(v3);

            Vertex z1 = tri.m_points[0] - tri.m_points[1];
            // Same edge spacing rule as in FillPoints.
            int cnt = (int)(z1.Length / (maxsize * 1.3))+1;
            double len = z1.Length / cnt;
            for (int i = 1; i < cnt; i++)
            {
                Vertex xt1 = Vertex.GetFromDistance(tri.m_points[0], tri.m_points[1], (i) * len);
                Vertices.Add(new Vertex(xt1.X, xt1.Y, 0));
            }


            Vertex z2 = tri.m_points[1] - tri.m_points[2];
            cnt = (int)(z2.Length / (maxsize * 1.3)) + 1;
            len = z2.Length / cnt;
            for (int i = 1; i < cnt; i++)
            {
                Vertex xt1 = Vertex.GetFromDistance(tri.m_points[1], tri.m_points[2], (i) * len);
                Vertices.Add(new Vertex(xt1.X, xt1.Y, 0));
            }


            Vertex z3 = tri.m_points[2] - tri.m_points[0];
            cnt = (int)(z3.Length / (maxsize*1.3))+1;
            len = z3.Length / cnt;
            for (int i = 1; i < cnt; i++)
            {
                Vertex xt1 = Vertex.GetFromDistance(tri.m_points[2], tri.m_points[0], (i)*len);
                Vertices.Add(new Vertex(xt1.X, xt1.Y, 0));
            }


            // Bounding box of the three corners, which are Vertices[0..2]; the stored grid points
            // are offset from it.
            double minX = double.MaxValue;
            double minY = double.MaxValue;
            double maxX = double.MinValue;
            double maxY = double.MinValue;
            for (int i = 0; i < 3; i++)
            {
                minX = Vertices[i].X < minX ? Vertices[i].X : minX;
                minY = Vertices[i].Y < minY ? Vertices[i].Y : minY;
                maxX = Vertices[i].X > maxX ? Vertices[i].X : maxX;
                maxY = Vertices[i].Y > maxY ? Vertices[i].Y : maxY;
            }

            PointD z11 = new PointD(tri[0].X, tri[0].Y);
            PointD z22 = new PointD(tri[1].X, tri[1].Y);
            PointD z33 = new PointD(tri[2].X, tri[2].Y);

            // The same box taken from tri directly; it positions the test point and bounds the
            // loops.
            double minX1 = Math.Min(z11.X, Math.Min(z22.X, z33.X));
            double minY1 = Math.Min(z11.Y, Math.Min(z22.Y, z33.Y));
            double maxX1 = Math.Max(z11.X, Math.Max(z22.X, z33.X));
            double maxY1 = Math.Max(z11.Y, Math.Max(z22.Y, z33.Y));
            
            // Cell count and size per axis: width 10 with maxsize 2 gives cntx1 6 and dx ≈ 1.67.
            // Cells are sampled at their centers.
            int cntx1 = (int)((maxX - minX)/maxsize) + 1;
            double dx = (maxX - minX)/cntx1;
            int cnty1 = (int)((maxY - minY) / maxsize) + 1;
            double dy = (maxY - minY) / cnty1;
            for (int i = 0; i <= cntx1; i++)
            {
                for (int j = 0; j <= cnty1; j++)
                {
                    // Odd rows shift half a cell in X, giving a staggered grid.
                    double offs1 = (j%2)*dx/2;
                    Vertex point1 = new Vertex(minX1 + (i+.5) * dx + offs1, minY1 + (j+.5) * dy);
                    // A grid point is kept only if it lies strictly inside the triangle and at
                    // least 0.4·maxsize from each edge line, which keeps it apart from the edge
                    // points already added.
                    if (point1.TriangleContains(v1,v2,v3) && 
                        VerifyPoint(new PointD(point1.X,point1.Y), z11,z22,z33, .4 * maxsize))
                         Vertices.Add(new Vertex (minX + (i+.5) * dx + offs1 ,minY + (j+.5) * dy,0));
                    // The loops stop once a cell center passes the box, so the inclusive bounds
                    // add at most one extra row or column.
                    if (minY1 + (j + .5) * dy > maxY1)
                    {
                        break;
                    }
                }
                if (minX1 + (i+0.5) * dx > maxX1)
                {
                    break;
                }
            }
            // Indexes in tris refer to positions in Vertices.
            List<TriangleP> tris = Triangulate(Vertices);
            for (int i = 0; i < tris.Count; i++)
            {
                TriangleP tn = tris[i];
                Triangle trn = new Triangle(Vertices[tn.p1], Vertices[tn.p2], Vertices[tn.p3]);

                double z111 = 0.0;
                // Keeps only triangles whose XY cross product has a negative Z, meaning clockwise
                // in an x-right, y-up frame. The rest are written to the console and dropped.
                trn.Square(out z111);
                if (z111 < 0)
                    triangles.Add(new Triangle(Vertices[tn.p1], Vertices[tn.p2], Vertices[tn.p3]));
                else
                    System.Console.WriteLine("Bad triangle : " + i.ToString());
            }
        }
        #endregion

        #region Retrieving Triangles from Polygon

        /// <summary>
        /// Creates triangles from IPolygon with default output quality
        /// </summary>
        /// <param name="poly">Given polygon</param>
        /// <returns>List of triangles</returns>
        public static List<Triangle> MakeTriangles(IPolygon poly)
        {
            double minX = double.MaxValue;
            double maxX = double.MinValue;
            double minY = double.MaxValue;
            double maxY = double.MinValue;
            for (int p = 0; p < poly.PartCount; p++)
            {
                IPoints pts = poly.Parts[p];
                for (int i = 0; i < pts.Count; i++)
                {
                    IPoint pt = pts.GetPoint(i);
                    minX = minX > pt.X ? pt.X : minX;
                    minY = minY > pt.Y ? pt.Y : minY;
                    maxX = maxX < pt.X ? pt.X : maxX;
                    maxY = maxY < pt.Y ? pt.Y : maxY;
                }
            }
            // maxRadius is the XY bounding-box width plus height, divided by the quality setting;
            // width 100, height 50 and quality 30 give 5.
            int quality = Defaults.GetCurrentSurfaceQuality();
            double maxRadius = ((maxX - minX) + (maxY - minY)) / quality;
            return MakeTriangles(poly, maxRadius);
        }

        /// <summary>
        /// Returns the larger side of the XY bounding box over all parts, not the largest distance
        /// between two points.
        /// </summary>
        public static double GetDiameter(IPolygon poly)
        {
            double minX = double.MaxValue;
            double minY = double.MaxValue;
            double maxX = double.MinValue;
            double maxY = double.MinValue;
            for (int p = 0; p < poly.PartCount; p++)
            {
                IPoints pts = poly.Parts[p];
                for (int i = 0; i < pts.Count; i++)
                {
                    IPoint pt = pts.GetPoint(i);
                    if (pt.X < minX) minX = pt.X;
                    if (pt.Y < minY) minY = pt.Y;
                    if (pt.X > maxX) maxX = pt.X;
                    if (pt.Y > maxY) maxY = pt.Y;
                }
            }
            return Math.Max(maxX - minX, maxY - minY);
        }

        /// <summary>
        /// Creates delunay triangles from IPolygon with given output quality
        /// </summary>
        /// <param name="poly">Given polygon</param>
        /// <param name="maxRadius">Radius of triangles</param>
        /// <returns>List of triangles</returns>
        public static List<Triangle> MakeTriangles(IPolygon poly, double maxRadius)
        {
            // Resets the shared static list before the parts are converted.
            tries = new List<Triangle>();
            Vertex[][] vrts = new Vertex[poly.PartCount][];
            for (int i = 0; i < poly.PartCount; i++)
            {
                IPoints pts = poly.Parts[i];
                // A part with fewer than three points keeps a null entry in vrts, so the array
                // length still equals PartCount.
                if (pts.Count < 3)
                {
                } else
                {
                    IPoint pt1 = pts.GetPoint(0);
                    IPoint pt2 = pts.GetPoint(pts.Count - 1);
                    // A closing point equal to the first in X, Y and Z is dropped, so a closed
                    // ring of 5 points becomes 4 vertices.
                    int cnt = (pt1.X == pt2.X && pt1.Y == pt2.Y && pt1.Z == pt2.Z) ? pts.Count - 1 : pts.Count;
                    vrts[i] = new Vertex[cnt];
                    for (int j = 0; j < cnt; j++)
                    {
                        IPoint curPt = pts.GetPoint(j);
                        vrts[i][j] = new Vertex();
                        vrts[i][j].X = curPt.X;
                        vrts[i][j].Y = curPt.Y;
                        vrts[i][j].Z = curPt.Z;
                    }
                }
            }
            return MakeTrianglesArray(vrts, maxRadius, poly.PartCount);
        }

        /// <summary>
        /// Edge lengths are 3D, and na and nb come out as one of the corner pairs 0-1, 1-2 or 0-2
        /// that SplitTriangle expects.
        /// </summary>
        private static bool VerifyTriangle(Triangle tri, double radius, out int na, out int nb)
        {
            Vertex z1 = tri[0] - tri[1];
            Vertex z2 = tri[1] - tri[2];
            Vertex z3 = tri[0] - tri[2];
            double dz1 = z1.Length;
            double dz2 = z2.Length;
            double dz3 = z3.Length;

            // Accepts the triangle unless one edge is at least as long as both others and longer
            // than radius; na and nb then name that edge's corners. When two edges tie for longest
            // the first one checked is taken.
            if (dz1 >= Math.Max(dz2, dz3) && dz1 > radius)
            {
                na = 0; nb = 1;
                return false;
            }
            if (dz2 >= Math.Max(dz1, dz3) && dz2 > radius)
            {
                na = 1; nb = 2;
                return false;
            }
            if (dz3 > Math.Max(dz2, dz1) && dz3 > radius)
            {
                na = 0; nb = 2;
                return false;
            }
            na = nb = 0;
            return true;
        }

        /// <summary>
        /// Cuts tri at the midpoint v of edge na-nb into two triangles. nc is the remaining corner,
        /// because the indexes 0, 1 and 2 sum to 3. Both halves keep the parent's winding and share
        /// v and the corners by reference. A pair such as 0-0 gives nc 3 and throws.
        /// </summary>
        private static void SplitTriangle(Triangle tri, int na, int nb, out Triangle a, out Triangle b)
        {
            Vertex v = 0.5 * (tri[na] + tri[nb]);
            int nc = 3 - na - nb;
            switch (nc)
            {
                case 0:
                    a = new Triangle(tri[0], tri[1], v);
                    b = new Triangle(v, tri[2], tri[0]);
                    break;
                case 1:
                    a = new Triangle(tri[0], tri[1], v);
                    b = new Triangle(v, tri[1], tri[2]);
                    break;
                case 2:
                    a = new Triangle(tri[0], v, tri[2]);
                    b = new Triangle(v, tri[1], tri[2]);
                    break;
                default:
                    throw new ApplicationException("Internal error in SplitTriangle");
            }
        }

        /// <summary>
        /// Halves the longest edge recursively until every triangle's longest edge is at most
        /// radius, and adds the results depth first. A right triangle with legs 4 and radius 3
        /// splits at the 5.66 hypotenuse into two triangles with sides 4, 2.83 and 2.83. Each is
        /// then split at its leg, giving four triangles whose longest side is 2.83. A radius of
        /// zero or less adds tri unchanged.
        /// </summary>
        public static void MakeTriangulationWithRadius(Triangle tri, double radius, List<Triangle> triangles)
        {
            int na, nb;
            if (radius <= 0 || VerifyTriangle(tri, radius, out na, out nb))
                triangles.Add(tri);
            else
            {
                Triangle a, b;
                SplitTriangle(tri, na, nb, out a, out b);
                MakeTriangulationWithRadius(a, radius, triangles);
                MakeTriangulationWithRadius(b, radius, triangles);
            }
        }

        #endregion

        #region Retrieving PointD[] from Polygon

        /// <summary>
        /// Distance from p to the infinite line through a and b, written as Ax + By + C = 0 with
        /// normal (A, B); a and b must differ, since Z is the length of b − a.
        /// </summary>
        static double Distance(PointD p, PointD a, PointD b)
        {
            double A = b.Y - a.Y;
            double B = -(b.X - a.X);
            double C = -a.X * b.Y + a.Y * b.X;
            double T = Math.Abs(A * p.X + B * p.Y + C);
            double Z = Math.Sqrt(A * A + B * B);
            return T / Z;
        }

        /// <summary>
        /// True when pnt is at least dist from each of the three edge lines.
        /// </summary>
        static bool VerifyPoint(PointD pnt, PointD p1, PointD p2, PointD p3, double dist)
        {
            if (Distance(pnt, p1, p2) < dist) return false;
            if (Distance(pnt, p2, p3) < dist) return false;
            if (Distance(pnt, p3, p1) < dist) return false;
            return true;
        }


        /// <summary>
        /// Runs a 2D Delaunay triangulation over the XY parts of vertices with tolerance 0.00001
        /// and returns each triangle as three indexes into the input list.
        /// </summary>
        public static List<TriangleP> Triangulate(List <Vertex> vertices)
        {
            List<PointD> dTriangles = new List<PointD>();
            foreach (Vertex vert in vertices)
            {
                PointD pt = new PointD(vert.X, vert.Y);
                dTriangles.Add(pt);
            }
            IntegerTriangle[] tris = Delaunay2D.Triangulate(dTriangles, 0.00001);
            List<TriangleP> triangles = new List<TriangleP>();
            for (int i = 0; i < tris.Length; i++)
            {
                IntegerTriangle trn = tris[i];
                triangles.Add(new TriangleP(trn.A,trn.B,trn.C));
            }
            return triangles;
        }

        #endregion
    }
}
