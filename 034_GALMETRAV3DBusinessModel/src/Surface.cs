/*
 * Represents a height field as a grid of vertices with rows and columns, which may be rotated in
 * the XY plane, and answers height queries at any XY by bilinear interpolation inside the cell
 * that holds the point. A constructor copies the grid in, or SetVertex fills it, and cached X, Y
 * and Z extents follow the data; UpdateMinMaxZ rebuilds the Z extents after bulk height edits. For
 * a grid that is not axis aligned, an origin and an angle are derived and a rotated copy is built
 * so binary searches can find cells. GetValue builds this copy on first use if a constructor did
 * not. GetObject and GetObject2D export a thinned grid as quads, normals or triangles, and they
 * skip cells that touch no-data heights.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.GeoCalc;

namespace GALMETRA.V3D.Business.Model
{
    /// <summary>
    /// Grid indices are [row, column]. The axis-aligned searches expect Y to rise with the row
    /// index along column 0 and X to rise with the column index along row 0.
    /// </summary>
    public class Surface : ISurface, IMinMax, IGeometry, IListener, IPoints, IMultiModeSerialization
    {
        /// <summary>
        /// World-space grid as copied in, read as [row, col] by every query and export. Vertex
        /// members are assigned through the indexer, so Vertex is a reference type, and points
        /// handed out by GetPoint are the stored objects.
        /// </summary>
        private VertexArray m_vertice;
        private int m_cols;
        private int m_rows;
        private int m_count;
        private int m_coordSystemId;

        /// <summary>
        /// Read and written only through the SerializationMode property.
        /// </summary>
        private SerializationMode m_serializationMode = SerializationMode.SerializeObject;

        [NonSerialized]
        protected DataRow m_attributes;

        /// <summary>
        /// Extents start inverted, with max at -MaxValue and min at +MaxValue, so the first vertex
        /// compared in SetVertex replaces them. BuildGridArray reseeds them from vertex [0,0]
        /// instead.
        /// </summary>
        private double m_maxX = -Double.MaxValue;
        private double m_maxY = -Double.MaxValue;
        private double m_maxZ = -Double.MaxValue;
        private double m_minX = Double.MaxValue;
        private double m_minY = Double.MaxValue;
        private double m_minZ = Double.MaxValue;
        [NonSerialized]
        private VertexArray m_aVertice;
        [NonSerialized]
        private ICFValue m_cfv = null;
        [NonSerialized]
        private Guid m_ownerId = Guid.Empty;

        /// <summary>
        /// Height that marks missing data. IsValidZ rejects it, so the Z shifts and the Z extents
        /// leave such vertices out.
        /// </summary>
        [NonSerialized] 
        private double m_nonElevation = -9999.0;
        /// <summary>
        /// Keeps the value 12345.0 until rotation data is derived. GetValue and the SrfFacets and
        /// SrfNormals exports test for this exact value, and when they find it they compute the
        /// origin, the angle and the rotated copy. A computed angle of exactly 0 selects the plain
        /// axis-aligned path.
        /// </summary>
        [NonSerialized]
        private double m_gridAngle = 12345.0;
        /// <summary>
        /// Pivot for the rotation. DefineOriginX and DefineOriginY derive it, or a constructor
        /// receives it.
        /// </summary>
        [NonSerialized] 
        private double m_originX;
        [NonSerialized]
        private double m_originY;

        #region constructors
        /// <summary>
        /// m_vertice stays null here, so Count is 0 and any query that indexes the grid throws.
        /// </summary>
        public Surface()
        {
        }
        /// <summary>
        /// Create rectangular Surface by Vertices
        /// </summary>
        /// <param name="vertice"></param>
        public Surface(Vertex[,] vertice)
        {
            // Order matters: origin and angle are read from the copied grid, and
            // CreateRotatedVertices needs all three set. DefineOriginX and DefineOriginY already
            // call DefineAngle, so the third step stores the same angle again.
            this.BuildGridArray(vertice);
            this.m_originX = this.DefineOriginX();
            this.m_originY = this.DefineOriginY();
            this.m_gridAngle = this.DefineAngle();
            this.CreateRotatedVertices();
        }
        /// <summary>
        /// Works like the one-argument constructor but uses a pivot chosen by the caller; only the
        /// angle is derived from the grid.
        /// </summary>
        public Surface(Vertex[,] vertice, double originX, double originY)
        {
            this.BuildGridArray(vertice);
            this.m_originX = originX;
            this.m_originY = originY;

            this.m_gridAngle = this.DefineAngle();
            this.CreateRotatedVertices();
        }
        /// <summary>
        /// Allocates a grid to be filled by SetVertex. No rotation data is built here, so
        /// m_gridAngle keeps its initial 12345.0, and the first GetValue derives the rotation from
        /// whatever vertices are present by then.
        /// </summary>
        public Surface(int rows,int cols)
        {
            this.m_rows = rows;
            this.m_cols = cols;
            this.m_vertice = new VertexArray(this.m_rows,this.m_cols);
            m_count = (this.m_rows - 1) * (this.m_cols - 1) * 4;
        }
        #endregion constructors

        /// <summary>
        /// Deep-copies the caller's array: each entry becomes a new Vertex with copied X, Y and Z,
        /// so later edits to the input do not reach the surface. The first dimension gives the row
        /// count and the second the column count. Vertex [0,0] seeds all six extents, so an empty
        /// array fails there with an index error.
        /// </summary>
        private void BuildGridArray(Vertex[,] vertice)
        {
            if (vertice == null) throw new ArgumentNullException();
            this.m_rows = vertice.GetLength(0);
            this.m_cols = vertice.GetLength(1);
            this.m_vertice = new VertexArray(this.m_rows, this.m_cols);
            m_minX = m_maxX = vertice[0, 0].X;
            m_minY = m_maxY = vertice[0, 0].Y;
            m_minZ = m_maxZ = vertice[0, 0].Z;
            m_count = (this.m_rows - 1) * (this.m_cols - 1) * 4;
            // Rows form the outer loop and columns the inner. The X and Y extents include every
            // vertex, whatever its height.
            for (int i = 0; i < this.m_rows; ++i)
                for (int j = 0; j < this.m_cols; ++j)
                {
                    this.m_vertice[i, j] = new Vertex();
                    this.m_vertice[i, j].X = vertice[i, j].X;
                    this.m_vertice[i, j].Y = vertice[i, j].Y;
                    this.m_vertice[i, j].Z = vertice[i, j].Z;
                    m_maxX = this.m_vertice[i,j].X > m_maxX ? this.m_vertice[i,j].X : m_maxX;
                    m_maxY = this.m_vertice[i,j].Y > m_maxY ? this.m_vertice[i,j].Y : m_maxY;
                    m_minX = this.m_vertice[i,j].X < m_minX ? this.m_vertice[i,j].X : m_minX;
                    m_minY = this.m_vertice[i,j].Y < m_minY ? this.m_vertice[i,j].Y : m_minY;

                    // Only heights that pass IsValidZ update the Z extents, so missing-data
                    // markers do not pull the minimum down to -9999.
                    if (IsValidZ(m_vertice[i,j].Z))
                    {
                        if (m_minZ == m_nonElevation) m_minZ = m_vertice[i, j].Z;

                        m_maxZ = m_maxZ == m_nonElevation ? m_vertice[i, j].Z : m_maxZ;
                        m_maxZ = this.m_vertice[i, j].Z > m_maxZ ? this.m_vertice[i, j].Z : m_maxZ;
                        m_minZ = this.m_vertice[i, j].Z < m_minZ ? this.m_vertice[i, j].Z : m_minZ;
                    }
                }
        }

        /// <summary>
        /// A height is valid unless it equals the missing-data marker exactly or its magnitude
        /// reaches 1e15. NaN also fails, because Math.Abs(NaN) &lt; 1e15 is false.
        /// </summary>
        private bool IsValidZ(double zValue)
        {
            return zValue != m_nonElevation && Math.Abs(zValue) < 1e15;
        }

        /// <summary>
        /// Function calculates normal as cross product of a and b
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        private Vertex MakeNormal(Vertex a, Vertex b)
        {
            // Components follow the cross product a × b. Example: a = (0,1,0) and b = (1,0,0) give
            // (0, 0, -1), so on a flat grid whose rows advance along +Y and columns along +X the
            // normal from GetNormal points down. Swapping the arguments flips the sign.
            Vertex res = new Vertex();

            res.X = a.Y * b.Z - a.Z * b.Y;
            res.Y = -(a.X * b.Z - a.Z * b.X);
            res.Z = a.X * b.Y - a.Y * b.X;

            return Normalize(res);
        }

        private Vertex Normalize(Vertex a)
        {
            // Scales a to unit length. A zero-length input, such as two coincident neighbours, is
            // not divided; the new Vertex is returned with its components left unset.
            Vertex b = new Vertex();

            double d = Math.Sqrt(a.X * a.X + a.Y * a.Y + a.Z * a.Z);

            if (d != 0)
            {
                b.X = a.X / d;
                b.Y = a.Y / d;
                b.Z = a.Z / d;
            }

            return b;
        }

        private Vertex SubPoint(IPoint a,IPoint b, bool bUseCfv)
        {
            // Returns a minus b componentwise. With bUseCfv, the Z difference is taken between the
            // m_cfv values of the two points, so m_cfv must be set in that case.
            Vertex res = new Vertex();
            res.X = a.X - b.X;
            res.Y = a.Y - b.Y;
            if (bUseCfv)
                res.Z = m_cfv[a.X,a.Y,a.Z] - m_cfv[b.X,b.Y,b.Z];
            else
                res.Z = a.Z - b.Z;
            return res;
        }

        /// <summary>
        /// Create normal in vertex from four points (first and second and so on
        /// </summary>
        /// <param name="i"></param>
        /// <param name="j"></param>
        /// <returns></returns>
        private Vertex GetNormal(int i, int j)
        {
            // Uses central differences. The vector from the row above to the row below and the
            // vector from the left column to the right column span the tangent plane at (i, j),
            // and MakeNormal crosses and normalises them. The SrfNormals export calls this at each
            // sampled corner, always with full-resolution neighbours.
            Vertex normal = new Vertex();
            int r1 = i - 1;
            int c1 = j - 1;
            int r2 = i + 1;
            int c2 = j + 1;

            // At a border the missing neighbour index is clamped to the point itself, so the
            // difference becomes one-sided. For example, at i = 0 the column vector runs from row
            // 0 to row 1 instead of row -1 to row 1.
            if (i == 0) r1 = 0;
            if (j == 0) c1 = 0;
            if (i == m_rows-1) r2 = m_rows - 1;
            if (j == m_cols-1) c2 = m_cols - 1;

            normal = MakeNormal(SubPoint(m_vertice[r2, j], m_vertice[r1, j],false), SubPoint(m_vertice[i, c2], m_vertice[i, c1],false));

            return normal;
        }

        private Vertex[,] CalcNormals(bool bUseCfv)
        {
            // Create vertex normal from four points (first and second and so on
            //
            // i,j - current point
            // v - array with normal
            //
            //    
            //  (i-1,j)
            // (i,j-1) x (i,j+1)
            //  (i+1,j)
            //
     
            Vertex[,] normal = new Vertex[m_rows,m_cols];
            for (int i = 0; i < m_rows; i++)
            {
                for (int j = 0; j < m_cols; j++)
                {
                    normal[i,j] = new Vertex();
                    int r1 = i - 1;
                    int c1 = j - 1;
                    int r2 = i + 1;
                    int c2 = j + 1;

                    if (i == 0) r1 = 0;
                    if (j == 0) c1 = 0;
                    if (i == m_rows - 1) r2 = m_rows - 1;
                    if (j == m_cols - 1) c2 = m_cols - 1;

                    normal[i, j] = MakeNormal(SubPoint(m_vertice[r2, j], m_vertice[r1, j],bUseCfv),
                                                    SubPoint(m_vertice[i, c2], m_vertice[i, c1],bUseCfv));
                }
            }
            return normal;
        }

        public void SetCFValue(ICFValue cfv)
        {
            // Stores the mapping used by the RectSrf2D export; passing null switches that mapping
            // off so raw Z is exported again.
            if (cfv != null)
            {
                m_cfv = cfv;            
            }
            else
            {
                m_cfv = null;
            }
        }

        public ICFValue GetCFValue()
        {
            return m_cfv;
        }

        public void ZPlusConstant(double constant)
        {
            // Adds constant to each valid height in place: GetPoint returns the stored vertex, so
            // writing p.Z changes the grid. Missing-data markers and out-of-range heights are left
            // untouched and keep marking no data. UpdateMinMaxZ then refreshes the Z extents and
            // the rotated copy.
            for (int i = 0; i < Count; i++)
            {
                IPoint p = GetPoint(i);
                if (IsValidZ(p.Z))
                    p.Z += constant;
            }
            UpdateMinMaxZ();
        }

        public void ZMinusConstant(double constant)
        {
            // Walks the grid like ZPlusConstant but subtracts. For example, heights 10 and -9999
            // with constant 3 become 7 and -9999.
            for (int i = 0; i < Count; i++)
            {
                IPoint p = GetPoint(i);
                if (IsValidZ(p.Z))
                    p.Z -= constant;
            }
            UpdateMinMaxZ();
        }

        public void ZMultipliedByConstant(double constant)
        {
            // Scales each valid height. A factor of 0 flattens them to 0, while marker heights
            // stay at -9999.
            for (int i = 0; i < Count; i++)
            {
                IPoint p = GetPoint(i);
                if (IsValidZ(p.Z))
                    p.Z *= constant;
            }
            UpdateMinMaxZ();
        }

        public void ZDividedByConstant(double constant)
        {
            // Divides each valid height using IEEE double rules. A constant of 0 turns nonzero
            // heights into infinities and 0 into NaN, and those then fail IsValidZ during the
            // extent scan.
            for (int i = 0; i < Count; i++)
            {
                IPoint p = GetPoint(i);
                if (IsValidZ(p.Z))
                    p.Z /= constant;
            }
            UpdateMinMaxZ();
        }

        public void UpdateMinMaxZ()
        {
            // Rescans all vertices for the Z extents. When the rotated copy exists, it also copies
            // every height into it, so GetRotatedValue sees edits made to m_vertice. The
            // Z-constant methods and Truncate call this after changing heights.
            this.m_maxZ = Double.MinValue;
            this.m_minZ = Double.MaxValue;
            for (int i = 0; i < m_rows; ++i)
                for (int j = 0; j < m_cols; ++j)
                {
                    if (m_aVertice != null) m_aVertice[i, j].Z = m_vertice[i, j].Z;
                    if (IsValidZ(m_vertice[i, j].Z))
                    {
                        m_maxZ = m_maxZ == m_nonElevation ? m_vertice[i, j].Z : m_maxZ;

                        m_maxZ = m_maxZ > m_vertice[i, j].Z ? m_maxZ : m_vertice[i, j].Z;
                        m_minZ = m_minZ < m_vertice[i, j].Z ? m_minZ : m_vertice[i, j].Z;
                    }
                }

            // When no height is valid, the minimum is still at Double.MaxValue, above the maximum,
            // and is set equal to the maximum.
            if (m_minZ > m_maxZ) m_minZ = m_maxZ;
        }

        /// <summary>
        /// Returns 0 and stores 0 when the grid counts as axis aligned. That is the case when the
        /// first row's end Y and the first column's end X match vertex [0,0] within 1e-5. Otherwise
        /// the result is also stored in m_originX.
        /// </summary>
        public double DefineOriginX()
        {
            m_originX = 0d;

            if (Math.Abs(m_vertice[0, 0].Y - m_vertice[0, m_cols - 1].Y) > 0.00001 || Math.Abs(m_vertice[0, 0].X - m_vertice[m_rows - 1, 0].X) > 0.00001)
            {
                // Vertex [0,0] and, for grids with several rows, vertex [1,0] are rotated back
                // about vertex [0,0]. With a single row, [0,0] is used again, so the offset taken
                // from xy3 is 0.
                double angle_Z = DefineAngle();

                double[] xy1 = Algorithms.Rotate2D(m_vertice[0, 0].X, m_vertice[0, 0].Y,  						//исходные параметры осей
                                                    m_vertice[0, 0].X, 			    m_vertice[0, 0].Y,
                                                    360d - angle_Z);						// (x1 y1 - обернуть относительно чего, x2 y2 - Point, угол)
                double[] xy2 = null;

                if (m_cols == 1)
                    xy2 = Algorithms.Rotate2D(m_vertice[0, 0].X, m_vertice[0, 0].Y,  						//исходные параметры осей
                                                    m_vertice[0, 0].X, m_vertice[0, 0].Y,
                                                    360d - angle_Z);
                else
                    xy2 = Algorithms.Rotate2D(m_vertice[0, 0].X, m_vertice[0, 0].Y, 						//выход двух других координат
                                                     m_vertice[0, 1].X, m_vertice[0, 1].Y,
                                                     360d - angle_Z);

                double[] xy3 = null;

                if (m_rows == 1)
                    xy3 = Algorithms.Rotate2D(m_vertice[0, 0].X, m_vertice[0, 0].Y, 						//исходные параметры осей
                                                   m_vertice[0, 0].X, m_vertice[0, 0].Y,
                                                   360d - angle_Z);
                else
                    xy3 = Algorithms.Rotate2D(m_vertice[0, 0].X, m_vertice[0, 0].Y, 
                                                m_vertice[1, 0].X, m_vertice[1, 0].Y,
                                                360d - angle_Z);

                m_originX = m_vertice[0, 0].Y - ((xy3[1] - xy1[1]) / 2);
                return m_originX;
            }

            return 0.0;
        }
        /// <summary>
        /// Applies the same axis-aligned test as DefineOriginX and returns 0 in that case.
        /// Otherwise it stores and returns vertex [0,0].X minus half the rotated X offset of column
        /// 1 in the first row, which is 0 when there is a single column.
        /// </summary>
        public double DefineOriginY()
        {
            m_originY = 0d;

            if (Math.Abs(m_vertice[0, 0].Y - m_vertice[0, m_cols - 1].Y) > 0.00001 || Math.Abs(m_vertice[0, 0].X - m_vertice[m_rows - 1, 0].X) > 0.00001)
            {
                double angle_Z = DefineAngle();

                double[] xy1 = Algorithms.Rotate2D(m_vertice[0, 0].X, m_vertice[0, 0].Y,
                                                   m_vertice[0, 0].X, m_vertice[0, 0].Y,
                                                   360d - angle_Z);

                double[] xy2 = null;

                if (m_cols == 1)
                    xy2 = Algorithms.Rotate2D(m_vertice[0, 0].X, m_vertice[0, 0].Y,
                                                    m_vertice[0, 0].X, m_vertice[0, 0].Y,
                                                    360d - angle_Z);
                else
                    xy2 = Algorithms.Rotate2D(m_vertice[0, 0].X, m_vertice[0, 0].Y,
                                                     m_vertice[0, 1].X, m_vertice[0, 1].Y,
                                                     360d - angle_Z);

                double[] xy3 = null;

                if (m_rows == 1)
                    xy3 = Algorithms.Rotate2D(m_vertice[0, 0].X, m_vertice[0, 0].Y,
                                                   m_vertice[0, 0].X, m_vertice[0, 0].Y,
                                                   360d - angle_Z);
                else
                    xy3 = Algorithms.Rotate2D(m_vertice[0, 0].X, m_vertice[0, 0].Y,
                                                m_vertice[1, 0].X, m_vertice[1, 0].Y,
                                                360d - angle_Z);

                m_originY = m_vertice[0, 0].X - ((xy2[0] - xy1[0]) / 2);
                return m_originY;
            }

            return 0.0;
        }
        /// <summary>
        /// Derives the grid rotation in degrees from the first row, or from the first column when
        /// there is only one column, and stores it in m_gridAngle. -endX and -endY are the Y and X
        /// increments, and Atan2 gives a value in (-180, 180]. Example: a first row from (0,0) to
        /// (10,10) gives endY = -10 and endX = -10, so Atan2(10, 10) is 45 degrees. An axis-aligned
        /// grid fails the 1e-5 test and yields exactly 0.
        /// </summary>
        public double DefineAngle()
        {
            m_gridAngle = 0d;

            if (Math.Abs(m_vertice[0, 0].Y - m_vertice[0, m_cols - 1].Y) > 0.00001 || Math.Abs(m_vertice[0, 0].X - m_vertice[m_rows - 1, 0].X) > 0.00001)
            {
                if (m_cols == 1)
                {
                    double endY = -m_vertice[0, 0].X + m_vertice[m_rows - 1, 0].X;
                    double endX = m_vertice[0, 0].Y - m_vertice[m_rows - 1, 0].Y;

                    m_gridAngle = Math.Atan2(-endX, -endY) * 180 / Math.PI;

                    return m_gridAngle;
                }
                else
                {
                    double endY = m_vertice[0, 0].X - m_vertice[0, m_cols - 1].X;
                    double endX = m_vertice[0, 0].Y - m_vertice[0, m_cols - 1].Y;

                    m_gridAngle = Math.Atan2(-endX, -endY) * 180 / Math.PI;

                    return m_gridAngle;
                }
            }

            return m_gridAngle;
        }
        /// <summary>
        /// Precondition: m_originX, m_originY and m_gridAngle are already set. Rotating by
        /// 360-angle undoes the grid rotation, so the rotated rows and columns become axis aligned
        /// and can be searched with a binary search.
        /// </summary>
        protected void CreateRotatedVertices()
        {
            // Allocates a new rotated grid on every call, so a rebuild after the origin or angle
            // changes replaces the previous copy. Z values are copied unrotated.
            m_aVertice = new VertexArray(m_rows, m_cols);

            for (int j = 0; j < m_rows; j++)
            {
                for (int k = 0; k < m_cols; k++)
                {
                    double[] xyNew = Algorithms.Rotate2D(m_originX, m_originY,
                                                            m_vertice[j, k].X, m_vertice[j, k].Y,
                                                            360d - m_gridAngle);

                    m_aVertice[j,k].X = xyNew[0];
                    m_aVertice[j,k].Y = xyNew[1];
                    m_aVertice[j,k].Z = m_vertice[j,k].Z;                                                            
                }
            }
        }
        public void SetVertex(int row, int col, Vertex v)
        {
            // Indices outside the grid are ignored without error. The vertex is copied into a new
            // object, and the X, Y and valid-Z extents can only widen here, never shrink.
            // m_aVertice is not updated, so rotation data built earlier does not include this
            // vertex.
            if ((row >= this.m_rows) || (row < 0) || (col >= this.m_cols) || (col < 0)) return;

            this.m_vertice[row, col] = new Vertex();
            this.m_vertice[row, col].X = v.X;
            this.m_vertice[row, col].Y = v.Y;
            this.m_vertice[row, col].Z = v.Z;

            m_maxX = v.X > m_maxX ? v.X : m_maxX;
            m_maxY = v.Y > m_maxY ? v.Y : m_maxY;
            m_minX = v.X < m_minX ? v.X : m_minX;
            m_minY = v.Y < m_minY ? v.Y : m_minY;

            if (IsValidZ(v.Z))
            {
                m_maxZ = v.Z > m_maxZ ? v.Z : m_maxZ;
                m_minZ = v.Z < m_minZ ? v.Z : m_minZ;
            }
        }
        public void DataChanged(GALMETRA.V3D.Interface.IPoints points)
        {
            // Copies coordinates from a row-major point list, index i * m_cols + j, into the
            // existing vertex objects; with 3 columns, point 7 lands in row 2, column 1. A list
            // whose count differs from rows × columns is ignored. Extents and the rotated copy are
            // not recomputed here.
            if (points.Count != this.m_cols * this.m_rows) return;
            for (int i = 0; i < this.m_rows; ++i)
                for (int j = 0; j < this.m_cols; ++j)
                {
                    int row = i * this.m_cols + j;
                    this.m_vertice[i, j].X = points.GetPoint(row).X;
                    this.m_vertice[i, j].Y = points.GetPoint(row).Y;
                    this.m_vertice[i, j].Z = points.GetPoint(row).Z;
                }
        }
        public void Truncate(ISurface surface, bool bUpWard)
        {
            // Clips this surface against another one vertex by vertex. With bUpWard each height
            // becomes the larger of its own Z and surface.GetValue at the same XY; otherwise it
            // becomes the smaller. Example: own Z 5 and other 8 give 8 upward and 5 downward.
            for (int i = 0; i < this.m_rows; ++i)
                for (int j = 0; j < this.m_cols; ++j)
                {
                    double z = surface.GetValue(this.m_vertice[i, j].X, this.m_vertice[i, j].Y);
                    double currZ = this.m_vertice[i,j].Z;

                    if (bUpWard)
                        this.m_vertice[i, j].Z = (currZ > z ? currZ : z);
                    else
                        this.m_vertice[i, j].Z = (currZ < z ? currZ : z);
                }

            UpdateMinMaxZ();
        }
        public int CoorSystemId
        {
            get
            {
                return m_coordSystemId;
            }
            set
            {
                m_coordSystemId = value;
            }
        }

        public void CloneSurfaceVertice()
        {
            // Delegates to VertexArray.CloneVertexArrays for the world grid and, when it exists,
            // the rotated copy; a null grid is skipped.
            if (this.m_vertice != null)
                this.m_vertice.CloneVertexArrays();
            if (this.m_aVertice != null)
                this.m_aVertice.CloneVertexArrays();
        }

        #region helpers
        /// <summary>
        /// Only BuildGridArray and SetVertex set the X and Y extents; height edits never change
        /// them.
        /// </summary>
        public double GetMaxX()
        {
            return this.m_maxX;
        }
        public double GetMaxY()
        {
            return this.m_maxY;
        }
        public double GetMinX()
        {
            return this.m_minX;
        }
        public double GetMinY()
        {
            return this.m_minY;
        }
        #endregion helpers

        private int FindY(double v)
        {
            // Binary search over the Y values of column 0, which must rise with the row index; it
            // returns the row i with Y[i] <= v <= Y[i+1]. Example with Y = 0, 10, 20, 30 and v =
            // 25: i = 1 fails and moves right, then i = 2 matches and 2 is returned. When the
            // midpoint reaches the upper bound, that bound is returned, so v = 35 gives 3 and v =
            // -5 gives 0. A single row, or a search that ends without a match, returns 0.
            int n1 = 0;
            int n2 = this.m_rows-1;
            int compare = 0;
            int i=0;
            if (n2 == 0)
                return 0;

            while (n1 <= n2)
            {
                i = (n1 + n2) / 2;
                if (i >= n2) return n2;

                if ((this.m_vertice[i, 0].Y <= v) && (this.m_vertice[i + 1, 0].Y >= v))
                    return i;

                if (this.m_vertice[i, 0].Y > v) compare = 1;
                else if (this.m_vertice[i, 0].Y < v) compare = -1;
                if (compare < 0) n1 = i+1;
                else n2 = i-1;
            }

            if (compare != 0)
                return 0;

            return i;
        }

        private int FindRotatedY(double v)
        {
            // Same search as FindY but over the rotated copy, so the rotated column 0 must have
            // rising Y.
            int n1 = 0;
            int n2 = this.m_rows-1;
            int compare = 0;
            int i=0;
            if (n2 == 0)
                return 0;
            

            while (n1 <= n2)
            {
                i = (n1 + n2) / 2;
                if (i >= n2) 
                    return n2;

                if ((this.m_aVertice[i, 0].Y <= v) && (this.m_aVertice[i+1, 0].Y >= v))
                    return i;

                if (this.m_aVertice[i, 0].Y > v) compare = 1;
                else if (this.m_aVertice[i, 0].Y < v) compare = -1;
                if (compare < 0) n1 = i+1;
                else n2 = i-1;
            }

            if (compare != 0)
                return 0;

            return i;
        }
        private int FindX(double v)
        {
            // Same search as FindY, run over the X values of row 0, which must rise with the
            // column index.
            int n2 = this.m_cols-1;
            int n1 = 0;
            int compare = 0;
            int i=0;
            if (n2 == 0)
                return 0;

            while (n1 <= n2)
            {
                i = (n1 + n2) / 2;
                if (i >= n2) 
                    return n2;

                if ((this.m_vertice[0, i].X <= v) && (this.m_vertice[0, i + 1].X >= v))
                    return i;

                if (this.m_vertice[0,i].X > v) compare = 1;
                else if (this.m_vertice[0, i].X < v) compare = -1;
                if (compare < 0) n1 = i+1;
                else n2 = i-1;
            }

            if (compare != 0)
                return 0;

            return i;
        }
        private int FindRotatedX(double v)
        {
            // Same search as FindX, run over the rotated copy m_aVertice.
            int n2 = this.m_cols-1;
            int n1 = 0;
            int compare = 0;
            int i=0;
            if (n2 == 0)
                return 0;
            

            while (n1 <= n2)
            {
                i = (n1 + n2) / 2;
                if (i >= n2) 
                    return n2;

                if ((this.m_aVertice[0, i].X <= v) && (this.m_aVertice[0,i+1].X >= v))
                    return i;

                if (this.m_aVertice[0, i].X > v) compare = 1;
                else if (this.m_aVertice[0,i].X < v) compare = -1;
                if (compare < 0) n1 = i+1;
                else n2 = i-1;
            }

            if (compare != 0)
                return 0;

            return i;
        }

        public double GetRotatedValue(double wx, double wy)
        {
            // Rotates the query point into the grid frame with the pivot and angle used to build
            // m_aVertice, then interpolates there as GetValue does on the plain grid.
            double[] xyNew = Algorithms.Rotate2D(m_originX, m_originY, 
                                                    wx, wy, 
                                                    360d - m_gridAngle);
            double x = xyNew[0];
            double y = xyNew[1];

            // The searches return the lower index of the bracketing interval. Adding 1 names the
            // upper row and column of the cell, and clamping keeps a query beyond the last grid
            // line inside the last cell.
            int foundY = FindRotatedY(y) + 1; //+1
            int foundX = FindRotatedX(x) + 1;
            if (foundY > m_rows - 1) foundY = m_rows-1; 
            if (foundX > m_cols - 1) foundX = m_cols-1;
            double x2 = this.m_aVertice[0,foundX].X;
            double x1;
            if (m_cols == 1)
                x1 = this.m_aVertice[0,0].X; 
            else 
                x1 = this.m_aVertice[0,foundX-1].X;
            // The query is clamped after the cell is chosen, so points off the grid take the
            // border value instead of being extrapolated.
            if (x < this.m_aVertice[0,0].X) x = this.m_aVertice[0,0].X;
            if (x > this.m_aVertice[0,m_cols - 1].X) x = this.m_aVertice[0,m_cols - 1].X;

            double y2 = this.m_aVertice[foundY,0].Y;
            double y1;
            if (m_rows == 1)
                y1 = this.m_aVertice[0,0].Y;
            else
                y1 = this.m_aVertice[ foundY-1, 0].Y;

            double dd = x2 - x1;
            double dy = y2 - y1;
            if (y < this.m_aVertice[0,0].Y) y = this.m_aVertice[0,0].Y;
            if (y > this.m_aVertice[ m_rows - 1, 0].Y) y = this.m_aVertice[ m_rows - 1, 0].Y;

            // common case
            if (m_rows > 1 && m_cols > 1)
            {
                // Inside the cell, xt and yt run from 0 at the lower column and row to 1 at the
                // upper one.
                double xt;
                if (m_cols == 1) 
                    xt = x;
                else xt = (x - x1) / dd;
                double yt;
                if (m_rows == 1)
                    yt = y;
                else yt = (y - y1) / dy;

                // Bilinear form: t1 is the lower-left height, t2 and t3 are the rises along X and
                // Y, and t4 is the twist term. GetValue has a worked cell.
                double t1 = this.m_aVertice[foundY - 1, foundX - 1].Z;
                double t2 = this.m_aVertice[foundY - 1, foundX].Z - t1;
                double t3 = this.m_aVertice[foundY, foundX - 1].Z - t1;
                double t4 = this.m_aVertice[foundY, foundX].Z + this.m_aVertice[foundY - 1, foundX - 1].Z -
                            this.m_aVertice[foundY - 1, foundX].Z - this.m_aVertice[foundY, foundX - 1].Z;

                return t2 * xt + t3 * yt + t4 * xt * yt + t1;
            }

            // 1D
            if (m_rows == 1)
            {
                // With one row, foundY is clamped to 0, so t3 and t4 become 0 and the result is a
                // linear blend along the row in xt.
                double xt;
                if (m_cols == 1)
                    xt = x;
                else
                    xt = (x - x1) / dd;

                double t1 = this.m_aVertice[0, foundX - 1].Z;
                double t2 = this.m_aVertice[0, foundX].Z - t1;
                double t3 = this.m_aVertice[foundY, foundX - 1].Z - t1;
                double t4 = this.m_aVertice[foundY, foundX].Z +
                            this.m_aVertice[0, foundX - 1].Z -
                            this.m_aVertice[0, foundX].Z - this.m_aVertice[foundY, foundX - 1].Z;

                return t2 * xt + t3 * y + t4 * xt * y + t1;
            }

            // 1D			// rows > 1 && cols == 1
            {
                // With one column, foundX is clamped to 0, so t2 and t4 cancel to 0 and the result
                // is linear along the column in yt.
                double yt = (y - y1) / dy;

                double t1 = this.m_aVertice[foundY - 1, 0].Z;
                double t2 = this.m_aVertice[foundY - 1, foundX].Z - t1;
                double t3 = this.m_aVertice[foundY, 0].Z - t1;
                double t4 = this.m_aVertice[foundY, foundX].Z +
                            this.m_aVertice[foundY - 1, 0].Z - this.m_aVertice[foundY - 1, foundX].Z -
                            this.m_aVertice[foundY, 0].Z;

                return t2 * x + t3 * yt + t4 * x * yt + t1;
            }
        }
        public double GetValue(double x, double y)
        {
            // On first use, while the angle still holds 12345.0, this derives the origin, the
            // angle and the rotated copy. A nonzero angle then routes to GetRotatedValue; an angle
            // of exactly 0 searches m_vertice directly.
            if (m_gridAngle == 12345.0)
            {
                this.m_originX = this.DefineOriginX();
                this.m_originY = this.DefineOriginY();

                this.m_gridAngle = this.DefineAngle();

                this.CreateRotatedVertices();
            }

            if (m_gridAngle != 0.0)
                return GetRotatedValue(x,y);
            else
            {

                // FindY and FindX give the lower index of the interval, and adding 1 gives the
                // upper one, clamped to the last index. lowY and lowX step back one but never
                // below 0. Example with 4 rows and y above the last row: FindY gives 3, so foundY
                // becomes 4, is clamped to 3, and lowY is 2.
                int foundY = FindY(y) + 1; //+1
                int foundX = FindX(x) + 1;

                // adjust values [0, size]
                if (foundY > m_rows - 1) foundY = m_rows - 1;
                if (foundX > m_cols - 1) foundX = m_cols - 1;
                int lowY = foundY > 0 ? foundY - 1 : 0;
                int lowX = foundX > 0 ? foundX - 1 : 0;

                double x2 = this.m_vertice[0, foundX].X;
                double x1 = this.m_vertice[0, lowX].X;
                // Clamping the query to the first and last grid lines gives points outside the
                // grid the nearest border value.
                if (x < this.m_vertice[0, 0].X) x = this.m_vertice[0, 0].X;
                if (x > this.m_vertice[0, m_cols - 1].X) x = this.m_vertice[0, m_cols - 1].X;

                double y2 = this.m_vertice[foundY, 0].Y;
                double y1 = this.m_vertice[lowY, 0].Y;

                double dx = x2 - x1;
                double dy = y2 - y1;
                if (y < this.m_vertice[0, 0].Y) y = this.m_vertice[0, 0].Y;
                if (y > this.m_vertice[m_rows - 1, 0].Y) y = this.m_vertice[m_rows - 1, 0].Y;
                // tx and ty range from 0 to 1 inside the cell. With a single row or column, dx or
                // dy is zero and that factor is taken as 0.
                double tx = m_cols == 1 ? 0 : (x - x1) / dx;
                double ty = m_rows == 1 ? 0 : (y - y1) / dy;

                // Worked cell: corners lowY/lowX = 1, lowY/foundX = 3, foundY/lowX = 5 and
                // foundY/foundX = 7 at tx = ty = 0.5 give t1 = 1, t2 = 2, t3 = 4 and t4 = 0. The
                // height is then 1 + 1 + 2 = 4, the average of the corners.
                double t1 = this.m_vertice[lowY, lowX].Z;
                double t2 = this.m_vertice[lowY, foundX].Z - t1;
                double t3 = this.m_vertice[foundY, lowX].Z - t1;
                double t4 = this.m_vertice[foundY, foundX].Z + this.m_vertice[lowY, lowX].Z -
                            this.m_vertice[lowY, foundX].Z - this.m_vertice[foundY, lowX].Z;

                return t2 * tx + t3 * ty + t4 * tx * ty + t1;
            }
        }
        public double GetValueNoThrow(double x, double y)
        {
            return this.GetValue(x,y);
        }
        public string GetSchema()
        {
            // Declares one quad Surface element whose sub-entries name the SrfFacets and
            // SrfNormals keys that GetObject answers.
            return
                "<Geometry xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" Name=\"Surface\" xmlns=\"http://schemas.example/aquamod/geometry\">" +
                "   <Element Name=\"Surface\" Type=\"Surface\" Kind=\"quad\" xmlns=\"\">" +
                "    <Sub Type=\"facets\" Key=\"SrfFacets\" />" +
                "    <Sub Type=\"normals\" Key=\"SrfNormals\" />" +
                "  </Element>" +
                " </Geometry>";
        }

        /// <summary>
        /// A surface has no 2D view.
        /// </summary>
        public string GetSchemaFor2DView()
        {
            throw new NotSupportedException();
        }

        public double[] GetDouble(string key)
        {
            return null;
        }

        public int[] GetInteger(string key)
        {
            return null;
        }

        public string[] GetString(string key)
        {
            return null;
        }

        private bool VerifyVertices(int numX, int numY, int dX, int dY, bool useCFV, double[] nans)
        {
            bool verified = true;

            for(int i = 0; i < nans.Length; i++)
            {
                if (useCFV)
                {
                    if (m_cfv[m_vertice[numX, numY].X, m_vertice[numX, numY].Y, m_vertice[numX, numY].Z] == nans[i])
                    {
                        verified = false;
                        break;
                    }
                }
                else
                {
                    if (m_vertice[numX, numY].Z == nans[i])
                    {
                        verified = false;
                        break;
                    }
                }

                if (useCFV)
                {
                    if (m_cfv[m_vertice[numX + dX, numY].X, m_vertice[numX + dX, numY].Y, m_vertice[numX + dX, numY].Z] == nans[i])
                    {
                        verified = false;
                        break;
                    }
                }
                else
                {
                    if(m_vertice[numX + dX, numY].Z == nans[i])
                    {
                        verified = false;
                        break;
                    }
                }

                if (useCFV)
                {
                    if (m_cfv[m_vertice[numX + dX, numY + dY].X, m_vertice[numX + dX, numY + dY].Y, m_vertice[numX + dX, numY + dY].Z] == nans[i])
                    {
                        verified = false;
                        break;
                    }
                }
                else
                {
                    if(m_vertice[numX + dX, numY + dY].Z == nans[i])
                    {
                        verified = false;
                        break;
                    }
                }

                if (useCFV)
                {
                    if (m_cfv[m_vertice[numX, numY + dY].X, m_vertice[numX, numY + dY].Y, m_vertice[numX, numY + dY].Z] == nans[i])
                    {
                        verified = false;
                        break;
                    }
                }
                else
                {
                    if (m_vertice[numX, numY + dY].Z == nans[i])
                    {
                        verified = false;
                        break;
                    }
                }
            }

            return verified;
        }

        public bool VerifyVertices( double[] z, double[] nans)
        {
            // Rejects a set of corner heights if any of them equals an entry of nans exactly or
            // exceeds 1e25 in magnitude. With an empty nans array nothing is checked, not even the
            // 1e25 limit, and an empty z passes too.
            bool verified = true;

            for (int i = 0; i < nans.Length; i++)
                for(int j = 0; j < z.Length; j++)
                {
                    if (z[j] == nans[i])
                        return false;

                    if (Math.Abs(z[j]) > 1e25) return false;
                }

            return verified;
        }

        public object[] GetObject(string key)
        {
            // Dispatches on an exact, case-sensitive key. An unknown key yields null, and a null
            // key throws at the first Equals call. nans comes from Defaults and feeds the cell
            // filter of the facet and normal exports.
            object[] res = null;
            int i;

            double[] nans = Defaults.GetNans();
            bool m_useCFValue = m_cfv != null;
            if (key.Equals("RectSrf2D"))
            {
                // RectSrf2D gives one height per vertex in row-major order, mapped through m_cfv
                // when it is set. It adds the size as {columns, rows} and the XY box as {minX,
                // minY, maxX, maxY}.
                int qq = m_rows * m_cols;
                double[] vert = new double[qq];
                i = 0;
                for (int j = 0; j < m_rows; j++)
                    for (int k = 0; k < m_cols; k++)
                    {
                        if(m_useCFValue)
                            vert[i] = m_cfv[m_vertice[j, k].X, m_vertice[j, k].Y, m_vertice[j, k].Z];
                        else
                            vert[i] =  m_vertice[j, k].Z;

                        i++;
                    }

                int[] size = new int[]{m_cols,m_rows};

                double[] bbox = new double[]{m_minX,m_minY,m_maxX,m_maxY};

                res = new object[]{vert,size,bbox};
            }

            // SrfGrid gives every vertex, row-major, as three parallel X, Y and Z arrays.
            if(key.Equals("SrfGrid"))
            {
                res = GetGridObject(m_vertice, m_rows, m_cols);
            }

            // SrfFacets gives one quad per kept cell of a thinned grid, four corners each, in the
            // order (j,k), (j+1,k), (j+1,k+1), (j,k+1). A grid with a single row or column has no
            // cells and returns null.
            if (key.Equals("SrfFacets"))
            {
                if (m_rows == 1 || m_cols == 1)
                {
                    return null;
                }
                int surface_quality = Defaults.GetCurrentSurfaceQuality();
                List<double> x = new List<double>();
                List<double> y = new List<double>();
                List<double> z = new List<double>();
                m_useCFValue = false;

                // The grid is thinned to at most surface_quality rows and columns.
                int u = m_rows > surface_quality ? surface_quality : m_rows;
                int w = m_cols > surface_quality ? surface_quality : m_cols;

                // Brings the rotation data up to date the same way GetValue does; the facet
                // coordinates themselves come from m_vertice.
                if (m_gridAngle == 12345.0)
                {
                    this.m_originX = this.DefineOriginX();
                    this.m_originY = this.DefineOriginY();

                    this.m_gridAngle = this.DefineAngle();

                    this.CreateRotatedVertices();
                }

                int[] rowStep = new int[u];
                int[] colStep = new int[w];

                // Row and column samples are spread evenly from the first index to the last.
                // Example: 101 rows with quality 11 give stepU = 10 and rows 0, 10, ..., 100,
                // while 5 rows with quality 3 give rows 0, 2 and 4. When no thinning is needed,
                // the step is 1 and every index is used.
                double stepU = u == m_rows ? 1 : ((double)(m_rows - 1))/((double)(u - 1));
                double stepV = w == m_cols ? 1 : ((double)(m_cols - 1))/((double)(w - 1));

                for (i = 0; i < u;i++) rowStep[i] = (int)Math.Round((double)i*stepU);
                for (i = 0; i < w; i++) colStep[i] = (int)Math.Round((double)i*stepV);

                double[] z_all = new double[4];

                for (int j = 0; j < u-1; j++)
                {
                    for (int k = 0; k < w-1; k++)
                    {
                        z_all[0] = m_vertice[rowStep[j], colStep[k]].Z;
                        z_all[1] = m_vertice[rowStep[j+1], colStep[k]].Z;
                        z_all[2] = m_vertice[rowStep[j+1], colStep[k+1]].Z;
                        z_all[3] = 	m_vertice[rowStep[j], colStep[k+1]].Z;

                        // A cell is left out entirely if any of its corner heights fails
                        // VerifyVertices, so the output has holes where data is missing.
                        if(VerifyVertices(z_all,nans))
                        {
                            x.Add(m_vertice[rowStep[j], colStep[k]].X);
                            x.Add(m_vertice[rowStep[j+1], colStep[k]].X);
                            x.Add(m_vertice[rowStep[j+1], colStep[k+1]].X);
                            x.Add(m_vertice[rowStep[j], colStep[k+1]].X);

                            y.Add(m_vertice[rowStep[j], colStep[k]].Y);
                            y.Add(m_vertice[rowStep[j+1], colStep[k]].Y);
                            y.Add(m_vertice[rowStep[j+1], colStep[k+1]].Y);
                            y.Add(m_vertice[rowStep[j], colStep[k+1]].Y);

                            z.Add(m_vertice[rowStep[j], colStep[k]].Z);
                            z.Add(m_vertice[rowStep[j+1], colStep[k]].Z);
                            z.Add(m_vertice[rowStep[j+1], colStep[k+1]].Z);
                            z.Add(m_vertice[rowStep[j], colStep[k+1]].Z);
                        }
                    }
                }

                res = new object[] { x.ToArray(), y.ToArray(), z.ToArray() };
            }
            
            // SrfNormals gives unit vertex normals for the same cells, corners and order as
            // SrfFacets. Both use the same sampling and filter, so entry n of one matches entry n
            // of the other.
            if(key.Equals("SrfNormals"))
            {
                if (m_rows == 1 || m_cols == 1)
                {
                    return null;
                }
                m_useCFValue = false;

                int surface_quality = Defaults.GetCurrentSurfaceQuality();
                int u = m_rows > surface_quality ? surface_quality : m_rows;
                int w = m_cols > surface_quality ? surface_quality : m_cols;

                if (m_gridAngle == 12345.0)
                {
                    this.m_originX = this.DefineOriginX();
                    this.m_originY = this.DefineOriginY();

                    this.m_gridAngle = this.DefineAngle();

                    this.CreateRotatedVertices();
                }

                int[] rowStep = new int[u];
                int[] colStep = new int[w];

                double stepU = u == m_rows ? 1 : ((double)(m_rows - 1))/((double)(u - 1));
                double stepV = w == m_cols ? 1 : ((double)(m_cols - 1))/((double)(w - 1));

                for (i = 0; i < u;i++) rowStep[i] = (int)Math.Round((double)i*stepU);
                for (i = 0; i < w; i++) colStep[i] = (int)Math.Round((double)i*stepV);

                List<double> x = new List<double>();
                List<double> y = new List<double>();
                List<double> z = new List<double>();

                double[] z_all = new double[4];

                for (int j = 0; j < u - 1; j++)
                    for (int k = 0; k < w-1; k++)
                    {
                        z_all[0] = m_vertice[rowStep[j], colStep[k]].Z;
                        z_all[1] = m_vertice[rowStep[j+1], colStep[k]].Z;
                        z_all[2] = m_vertice[rowStep[j+1], colStep[k+1]].Z;
                        z_all[3] = 	m_vertice[rowStep[j], colStep[k+1]].Z;

                        if(VerifyVertices(z_all,nans))
                        {
                            // Each normal is built from the full-resolution neighbours of the
                            // sampled vertex, not from the thinned grid.
                            Vertex n0 = GetNormal(rowStep[j], colStep[k]);
                            Vertex n1 = GetNormal(rowStep[j + 1], colStep[k]);
                            Vertex n2 = GetNormal(rowStep[j + 1], colStep[k + 1]);
                            Vertex n3 = GetNormal(rowStep[j], colStep[k + 1]);

                            x.Add(n0.X);
                            x.Add(n1.X);
                            x.Add(n2.X);
                            x.Add(n3.X);

                            y.Add(n0.Y);
                            y.Add(n1.Y);
                            y.Add(n2.Y);
                            y.Add(n3.Y);

                            z.Add(n0.Z);
                            z.Add(n1.Z);
                            z.Add(n2.Z);
                            z.Add(n3.Z);
                        }
                    }

                res = new object[] { x.ToArray(), y.ToArray(), z.ToArray() };
            }

            // TINSrf2D is answered by GetObject2D, which does not read the key.
            if (key.Equals("TINSrf2D"))
                return this.GetObject2D(key);

            return res;
        }

        /// <summary>
        /// Flattens a grid row by row into X, Y and Z arrays of rows × cols entries each.
        /// </summary>
        private static object[] GetGridObject(VertexArray vertice, int rows, int cols)
        {
            List<double> x = new List<double>();
            List<double> y = new List<double>();
            List<double> z = new List<double>();

            for (int i = 0; i < rows; i++)
                for (int j = 0; j < cols; j++)
                {
                    x.Add(vertice[i, j].X);
                    y.Add(vertice[i, j].Y);
                    z.Add(vertice[i, j].Z);
                }

            object[] ret = new object[3];
            ret[0] = x.ToArray();
            ret[1] = y.ToArray();
            ret[2] = z.ToArray();

            return ret;
        }

        /// <summary>
        /// Triangulates the thinned grid: each kept cell becomes the triangles (p0, p2, p1) and
        /// (p2, p3, p1). Every triangle corner is appended as its own vertex, so vertices are not
        /// shared and n advances by six per cell. a, b and c collect the first, second and third
        /// vertex index of each triangle; the first kept cell gives a = {0, 3}, b = {1, 4} and c =
        /// {2, 5}.
        /// </summary>
        public object[] GetObject2D(string key)
        {
            object[] res = null;
            int surface_quality = Defaults.GetCurrentSurfaceQuality();
            // Sampling and the cell filter match the SrfFacets export. A single row or column
            // makes u - 1 or w - 1 zero, so the arrays come back empty rather than null.
            int u = m_rows > surface_quality ? surface_quality : m_rows;
            int w = m_cols > surface_quality ? surface_quality : m_cols;
            double[] nans = Defaults.GetNans();
            int[] rowStep = new int[u];
            int[] colStep = new int[w];

            double stepU = u == m_rows ? 1 : ((double)(m_rows - 1))/((double)(u - 1));
            double stepV = w == m_cols ? 1 : ((double)(m_cols - 1))/((double)(w - 1));

            for (int i = 0; i < u; i++) rowStep[i] = (int)Math.Round((double)i*stepU);
            for (int j = 0; j < w; j++) colStep[j] = (int)Math.Round((double)j*stepV);

            List<double> x = new List<double>();
            List<double> y = new List<double>();
            List<double> z = new List<double>();

            List<int> a = new List<int>();
            List<int> b = new List<int>();
            List<int> c = new List<int>();

            int n = 0;

            double[] z_all = new double[4];
            for (int i = 0; i < u-1; i++)
                for (int j = 0; j < w-1; j++)
                {
                    z_all[0] = m_vertice[rowStep[i], colStep[j]].Z;
                    z_all[1] = m_vertice[rowStep[i+1], colStep[j]].Z;
                    z_all[2] = m_vertice[rowStep[i+1], colStep[j+1]].Z;
                    z_all[3] = 	m_vertice[rowStep[i], colStep[j+1]].Z;

                    // p0 and p2 are the left and right corners on the lower sampled row, and p1
                    // and p3 are those on the upper row. Their coordinates are copied into the
                    // lists.
                    IPoint p0 = m_vertice[rowStep[i], colStep[j]];
                    IPoint p2 = m_vertice[rowStep[i], colStep[j + 1]];
                    IPoint p1 = m_vertice[rowStep[i + 1], colStep[j]];
                    IPoint p3 = m_vertice[rowStep[i + 1], colStep[j + 1]];

                    if(VerifyVertices(z_all, nans))
                    {
                        x.Add(p0.X);
                        y.Add(p0.Y);
                        z.Add(p0.Z);
                        a.Add(n);
                        n++;

                        x.Add(p2.X);
                        y.Add(p2.Y);
                        z.Add(p2.Z);
                        b.Add(n);
                        n++;

                        x.Add(p1.X);
                        y.Add(p1.Y);
                        z.Add(p1.Z);
                        c.Add(n);
                        n++;

                        x.Add(p2.X);
                        y.Add(p2.Y);
                        z.Add(p2.Z);
                        a.Add(n);
                        n++;

                        x.Add(p3.X);
                        y.Add(p3.Y);
                        z.Add(p3.Z);
                        b.Add(n);
                        n++;

                        x.Add(p1.X);
                        y.Add(p1.Y);
                        z.Add(p1.Z);
                        c.Add(n);
                        n++;
                    }
                }

            // Slots 0 to 2 hold coordinates and slots 3 to 5 the triangle index arrays; slot 6
            // holds a fixed {0, 1} pair.
            res = new object[8];
            res[0] = x.ToArray();
            res[1] = y.ToArray();
            res[2] = z.ToArray();

            res[3] = a.ToArray();
            res[4] = b.ToArray();
            res[5] = c.ToArray();

            res[6] = new double[] { 0, 1 };

            return res;
        }

        /// <summary>
        /// Create normal in vertex from four points (first and second and so on
        /// </summary>
        /// <param name="v"></param>
        /// <param name="i"></param>
        /// <param name="j"></param>
        /// <param name="rows"></param>
        /// <param name="cols"></param>
        /// <returns></returns>
        private Vertex GetNormal(VertexArray v, int i, int j, int rows, int cols)
        {
            Vertex normal = new Vertex();
            int r1 = i - 1;
            int c1 = j - 1;
            int r2 = i + 1;
            int c2 = j + 1;


            if (i == 0) r1 = 0;
            if (j == 0) c1 = 0;
            if (i == rows - 1) r2 = rows - 1;
            if (j == cols - 1) c2 = cols - 1;

            normal = MakeNormal(SubPoint(v[r2, j], v[r1, j], false), SubPoint(v[i, c2], v[i, c1], false));

            return normal;
        }

        public IEnumerable<IGeometry> GetGeometries(string key)
        {
            return null;
        }

        #region members
        /// <summary>
        /// SizeX counts columns and SizeY counts rows, matching the second and first grid index.
        /// </summary>
        public int SizeX
        {
            get
            {
                return this.m_cols;
            }

        }

        public int SizeY
        {
            get
            {
                return this.m_rows;
            }

        }
        #endregion members

        #region IListener Member

        public void Command(IEvent event_arg)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        #region ISurface Members


        /// <summary>
        /// BuildGridArray, SetVertex and UpdateMinMaxZ keep the Z extents, which cover only heights
        /// that pass IsValidZ.
        /// </summary>
        public double GetMaxZ()
        {
            return this.m_maxZ;
        }

        public double GetMinZ()
        {
            return this.m_minZ;
        }

        #endregion

        #region IPoints Members

        /// <summary>
        /// Count and GetPoint expose the grid as a flat row-major list.
        /// </summary>
        public int Count
        {
            get 
            {
                return m_rows * m_cols;
            }
        }

        public IPoint GetPoint(int index)
        {
            // The local rows holds the column (index % m_cols), and cols holds the row (index /
            // m_cols). Example with 3 columns: index 7 gives row 2, column 1. The stored vertex is
            // returned, so changes made through it edit the surface.
            int rows = index % m_cols;
            int cols = index / m_cols;

            return m_vertice[cols, rows];
        }

        #endregion

        #region IPersistable Members

        public System.Data.DataRow Attributes
        {
            get 
            {
                return m_attributes;
            }
        }

        #endregion

        #region IMultiModeSerialization Members

        public GALMETRA.V3D.Interface.SerializationMode SerializationMode
        {
            // Defaults to SerializeObject.
            get
            {
                return m_serializationMode;
            }
            set
            {
                m_serializationMode = value;
            }
        }

        private bool IsIPersistable(Type fieldType)
        {
            bool result = false;
            Type[] ifaces = fieldType.GetInterfaces();
            foreach (Type t in ifaces)
            {
                if (t == typeof(GALMETRA.V3D.Interface.IPersistable))
                {
                    result = true;
                    break;
                }
            }

            return result;
        }
        #endregion
    }
}
