/*
 * Builds contour lines of a scalar field over a triangle mesh and draws them. Levels run from the
 * minimum up to, but not including, the maximum, in steps of the interval. At each level,
 * GetLineFromTriangle cuts every triangle into at most one segment, and ReArrangeIsoline joins
 * segments whose ends touch into Isoline chains. The constructor and UpdateFromData both do this,
 * and UpdateFromData then pushes the line and label settings to each chain when the object is
 * visible. MakeCompileList is a separate static path that records the raw segments straight into
 * an OpenGL display list, without chaining.
 */
using System;
using System.Collections.Generic;

using GALMETRA.V3D.Business.Model;
using GALMETRA.V3D.Interface;

namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
    /// Holds the built chains in m_isoLines; SetWorldMinPoint, Update, Draw and
    /// ViewRenderingContextReset forward to each of them.
    /// </summary>
    class Isolines: Generic3D
    {
        private System.Drawing.Color m_lineColor;
        private System.Drawing.Color m_labelColor;
        private Int32 m_lineWidth;
        private Boolean m_lineStyle;

        private Single m_labelSize;
        private Double m_interval;
        private Int32 m_numberOfContours;
        /// <summary>
        /// Passed to every new Isoline, and in UpdateFromData also set as its MinLengthToShowLabel.
        /// </summary>
        private Double m_labelOffset;
        private Boolean m_showLabels;
        private ICFValue m_value;
        private Double m_minValue, m_maxValue;
        private string m_labelFormat;
        /// <summary>
        /// Diagonal of the surface bounding box; ReArrangeIsoline scales its endpoint-matching
        /// tolerance by it, so the tolerance follows the model size.
        /// </summary>
        private Double m_radius;
        /// <summary>
        /// Handed unchanged to each Isoline that ReArrangeIsoline creates.
        /// </summary>
        private Double m_clipValue;

        /// <summary>
        /// Every level value that a build loop processes is appended here.
        /// </summary>
        private List<Double> m_isoValues = new List<Double>();
        private List<Isoline> m_isoLines = new List<Isoline>();

        private Point3D m_minPoint = new Point3D(), m_maxPoint = new Point3D();

        /// <summary>
        /// Builds nothing. Because the interval stays zero, UpdateFromData will derive the step
        /// from NumberOfContours, so either that or Interval needs setting before it is called.
        /// </summary>
        public Isolines()
        {
            m_showLabels = true;
            m_labelColor = System.Drawing.Color.Black;
            m_labelSize = 10;
            m_labelOffset = 0;
            m_interval = 0;
            m_minValue = 0;
            m_maxValue = 0;
            m_numberOfContours = 0;
            m_value = null;

            m_lineWidth = 1;
            m_lineColor = System.Drawing.Color.Black;
            m_lineStyle = true;
            m_clipValue = 0;
        }

        /// <summary>
        /// The contour count is the level span divided by the step, truncated: min 0, max 10 and
        /// step 3 give 3. The build loop below still runs levels 0, 3, 6 and 9, because it
        /// continues while the level is below the maximum.
        /// </summary>
        public Isolines(ICFValue value, List<GALMETRA.V3D.Business.Model.Triangle> triangles, Double minValue, Double maxValue, Double deltaValue, System.Guid viewId)
        {
            m_showLabels = true;
            m_labelColor = System.Drawing.Color.Black;
            m_labelSize = 10;
            m_labelOffset = 0;

            m_interval = deltaValue;
            m_minValue = minValue;
            m_maxValue = maxValue;
            m_numberOfContours = (Int32)((m_maxValue - m_minValue) / m_interval);
            m_value = value;

            m_lineWidth = 1;
            m_lineColor = System.Drawing.Color.Black;
            m_lineStyle = true;
            m_clipValue = 0;
            ViewerId = viewId;
            // Bounds start at the opposite extremes so the first vertex sets all six values; with
            // no triangles they stay at those extremes.
            m_minPoint = new Point3D(Double.MaxValue, Double.MaxValue, Double.MaxValue);
            m_maxPoint = new Point3D(Double.MinValue, Double.MinValue, Double.MinValue);
            for (int i = 0; i < triangles.Count; i++)
            {
                for (int k = 0; k < 3; k++)
                {
                    IPoint current = triangles[i].GetPoint(k);
                    if (current.X > m_maxPoint.X) m_maxPoint.X = current.X;
                    if (current.Y > m_maxPoint.Y) m_maxPoint.Y = current.Y;
                    if (current.Z > m_maxPoint.Z) m_maxPoint.Z = current.Z;

                    if (current.X < m_minPoint.X) m_minPoint.X = current.X;
                    if (current.Y < m_minPoint.Y) m_minPoint.Y = current.Y;
                    if (current.Z < m_minPoint.Z) m_minPoint.Z = current.Z;
                }
            }
            // This diagonal length sets the chaining tolerance in ReArrangeIsoline.
            m_radius = Point3D.Distance(m_minPoint, m_maxPoint);

            Double currentValue = m_minValue;
            // The positive-interval test stops a zero or negative step from looping forever; such
            // a step builds no lines.
            while (m_interval > 0 && currentValue < m_maxValue)
            {
                List<Line3D> lines = new List<Line3D>();
                List<Isoline> isos;
                for (int i = 0; i < triangles.Count; i++)
                {
                    Line3D l = GetLineFromTriangle(m_value, currentValue, triangles[i]);
                    // A triangle with no crossing or with a zero-length edge yields null, and
                    // segments of zero length are skipped too.
                    if ((l != null) && (l.Length > 0))
                        lines.Add(l);
                }
                isos = new List<Isoline>();
                // Chains this level's segments into a temporary list, which is then copied into
                // m_isoLines.
                ReArrangeIsoline(lines, isos, currentValue);
                foreach (Isoline iso in isos)
                    m_isoLines.Add(iso);
                isos.Clear();
                m_isoValues.Add(currentValue);
                currentValue += m_interval;
            }
        }

        public System.Drawing.Color LineColor 
        {
            get
            {
                return m_lineColor;
            }
            set
            {
                m_lineColor = value;
            }
        }

        public System.Drawing.Color LabelColor
        {
            get
            {
                return m_labelColor;
            }
            set
            {
                m_labelColor = value;
            }
        }

        public Int32 LineWidth 
        {
            get
            {
                return m_lineWidth;
            }
            set
            {
                m_lineWidth = value;
            }
        }

        public Boolean LineStyle 
        {
            get
            {
                return m_lineStyle;
            }
            set
            {
                m_lineStyle = value;
            }
        }

        public Single LabelSize
        {
            get
            {
                return m_labelSize;
            }
            set
            {
                m_labelSize = value;
            }
        }

        public Double Interval 
        {
            get
            {
                return m_interval;
            }
            set
            {
                
                m_interval = value;
            }
        }

        public Int32 NumberOfContours
        {
            get
            {
                return m_numberOfContours;
            }
            set
            {
                m_numberOfContours = value;
            }
        }

        public Double LabelOffset 
        {
            get
            {
                return m_labelOffset;
            }
            set
            {
                m_labelOffset = value;
            }
        }

        public Boolean ShowLabels 
        {
            get
            {
                return m_showLabels;
            }
            set
            {
                m_showLabels = value;
            }
        }

        public Double MaxValue
        {
            get
            {
                return m_maxValue;
            }
            set
            {
                m_maxValue = value;
            }
        }

        public Double MinValue
        {
            get
            {
                return m_minValue;
            }
            set
            {
                m_minValue = value;
            }
        }

        public Double ClipValue
        {
            get
            {
                return m_clipValue;
            }
            set
            {
                m_clipValue = value;
            }
        }

        public string LabelFormat
        {
            get
            {
                return m_labelFormat;
            }
            set
            {
                m_labelFormat = value;
            }
        }

        public void AddCustomLevel(ICFValue value, List<GALMETRA.V3D.Business.Model.Triangle> triangles, double customValue)
        {
        }

        /// <summary>
        /// Rebuilds every chain from a new field and mesh. When Interval is zero, the step comes
        /// from the contour count: min 0, max 10 and 4 contours give 2.5, so levels 0, 2.5, 5 and
        /// 7.5 are built. The step is stored in m_interval and reused by later calls.
        /// </summary>
        public void UpdateFromData(ICFValue value, List<GALMETRA.V3D.Business.Model.Triangle> triangles, System.Guid viewId)
        {
            ViewerId = viewId;
            m_value = value;
            m_isoLines.Clear();
            if (m_interval == 0)
            {
                m_interval = (m_maxValue - m_minValue) / m_numberOfContours;
            }

            // Same bounding-box and diagonal pass as the constructor, so the chaining tolerance
            // follows the new mesh.
            m_minPoint = new Point3D(Double.MaxValue, Double.MaxValue, Double.MaxValue);
            m_maxPoint = new Point3D(Double.MinValue, Double.MinValue, Double.MinValue);

            for (int i = 0; i < triangles.Count; i++)
            {
                for (int k = 0; k < 3; k++)
                {
                    IPoint current = triangles[i].GetPoint(k);
                    if (current.X > m_maxPoint.X) m_maxPoint.X = current.X;
                    if (current.Y > m_maxPoint.Y) m_maxPoint.Y = current.Y;
                    if (current.Z > m_maxPoint.Z) m_maxPoint.Z = current.Z;

                    if (current.X < m_minPoint.X) m_minPoint.X = current.X;
                    if (current.Y < m_minPoint.Y) m_minPoint.Y = current.Y;
                    if (current.Z < m_minPoint.Z) m_minPoint.Z = current.Z;
                }
            }
            m_radius = Point3D.Distance(m_minPoint, m_maxPoint);

            Double currentValue = m_minValue;
            while (currentValue < m_maxValue)
            {
                List<Line3D> lines = new List<Line3D>();
                List<Isoline> isos;
                for (int i = 0; i < triangles.Count; i++)
                {
                    Line3D l = GetLineFromTriangle(m_value, currentValue, triangles[i]);
                    if ((l != null) && (l.Length > 0))
                        lines.Add(l);
                }
                isos = new List<Isoline>();
                ReArrangeIsoline(lines, isos, currentValue);
                foreach (Isoline iso in isos)
                    m_isoLines.Add(iso);
                isos.Clear();
                m_isoValues.Add(currentValue);
                currentValue += m_interval;
            }

            // Chains built while the object is hidden get none of the settings below.
            if (Visible)
            {
                foreach (Isoline iso in m_isoLines)
                {
                    iso.SetWorldMinPoint(WorldMinPoint);
                    iso.Visible = true;
                    if (iso.Label != null)
                    {
                        iso.ShowLabel = m_showLabels;
                        // Label size here is 0.003 of LabelSize (10 gives 0.03); Draw later
                        // rescales it by the view's extent.
                        iso.Label.Size = Convert.ToSingle(0.003 * m_labelSize);
                        // Colours go from 0–255 bytes to 0–1 components, so 255 gives 1.0 and 51
                        // gives 0.2.
                        iso.Label.Color = new Point3D(m_labelColor.R / 255.0, m_labelColor.G / 255.0, m_labelColor.B / 255.0);
                    }
                    iso.LineWidth = m_lineWidth;
                    iso.Color = new Point3D(m_lineColor.R / 255.0, m_lineColor.G / 255.0, m_lineColor.B / 255.0);
                    iso.MinLengthToShowLabel = m_labelOffset;
                    iso.LineStyle = m_lineStyle;
                    iso.LabelFormat = m_labelFormat;
                    iso.UpdateLabels();
                }
            }
        }

        /// <summary>
        /// A null point is ignored. Otherwise a copy goes into the base field at, and each chain
        /// receives the base's WorldMinPoint rather than the argument itself.
        /// </summary>
        public override void SetWorldMinPoint(Point3D worldMin)
        {
            if (worldMin == null) return;
            at = new Point3D(worldMin);

            for (int i = 0; i < m_isoLines.Count; i++)
                m_isoLines[i].SetWorldMinPoint(WorldMinPoint);
        }

        /// <summary>
        /// Цепочки изолиний получаются упорядоченными.
        /// </summary>
        /// <param name="lines">неупорядоченный список изолиний</param>
        /// <param name="isos">упорядоченный список изолиний</param>
        private void ReArrangeIsoline(List<Line3D> lines, List<Isoline> isos, Double value)
        {
            // Builds chains greedily. The first remaining segment seeds a chain, and repeated
            // passes attach any segment with an end within eps of the chain's front end v1 or back
            // end v2, flipping it with Inverse where needed so the chain runs one way. Passes
            // repeat until one adds nothing; the chain then becomes an Isoline, and unattached
            // segments go on to the next round. Each round removes at least the seed, so the outer
            // loop ends.
            View3D viewer = View3D.GetByGuid(ViewerId);
            //cписок участков изолинии, которые надо рассматривать
            List<Line3D> lst = new List<Line3D>();
            for (int i = 0; i < lines.Count; i++)
            {
                lst.Add(lines[i]);
            }
            while (lst.Count > 0)
            {

                Boolean finish = true;
                List<GALMETRA.V3D.Business.Model.Vertex> vertices = new List<GALMETRA.V3D.Business.Model.Vertex>();
                //список просмотренных участков изолинии
                List<Line3D> chainSegments = new List<Line3D>();
                chainSegments.Add(lst[0]);
                vertices.Add(new GALMETRA.V3D.Business.Model.Vertex(lst[0].First.X, lst[0].First.Y, lst[0].First.Z));
                vertices.Add(new GALMETRA.V3D.Business.Model.Vertex(lst[0].Second.X, lst[0].Second.Y, lst[0].Second.Z));

                Point3D v1 = lst[0].First;
                Point3D v2 = lst[0].Second;
                //массив, показывающий просмотрен ли очередной участок
                bool[] found = new bool[lst.Count];
                for (int i = 0; i < found.Length; i++)
                    found[i] = false;
                found[0] = true;
                // The tolerance is a millionth of the mesh diagonal, so a diagonal of 1000 gives
                // 0.001 and the same relative gap joins ends at any model size.
                Double eps = 0.000001 * m_radius;
                while (finish)
                {
                    finish = false;
                    // Starts at 1 because index 0 is the seed. For each segment the front end is
                    // tried before the back end, so a segment touching both ends, as when a loop
                    // closes, is attached at the front only.
                    for (int i = 1; i < lst.Count; i++)
                    {
                        Line3D c = lst[i];
                        if ((!found[i]) && (Point3D.Equ(c.First, v1, eps)))
                        {
                            // A segment that starts at the front is reversed and prepended, and
                            // its far end becomes the new front.
                            finish = true;
                            found[i] = true;
                            vertices.Insert(0, new Business.Model.Vertex(c.Second.X, c.Second.Y, c.Second.Z));
                            chainSegments.Insert(0, c.Inverse());
                            v1 = c.Second;
                        }
                        else if ((!found[i]) && (Point3D.Equ(c.Second, v1, eps)))
                        {
                            // A segment that ends at the front is prepended as it is.
                            finish = true;
                            found[i] = true;
                            vertices.Insert(0, new Business.Model.Vertex(c.First.X, c.First.Y, c.First.Z));
                            chainSegments.Insert(0, c);
                            v1 = c.First;
                        }
                        else if ((!found[i]) && (Point3D.Equ(c.First, v2, eps)))
                        {
                            // Back-end matches are appended, reversed when it is their second
                            // point that touches.
                            finish = true;
                            found[i] = true;
                            vertices.Add(new GALMETRA.V3D.Business.Model.Vertex(c.Second.X, c.Second.Y, c.Second.Z));
                            chainSegments.Add(c);
                            v2 = c.Second;
                        }
                        else if ((!found[i]) && (Point3D.Equ(c.Second, v2, eps)))
                        {
                            finish = true;
                            found[i] = true;
                            vertices.Add(new Business.Model.Vertex(c.First.X, c.First.Y, c.First.Z));
                            chainSegments.Add(c.Inverse());
                            v2 = c.First;
                        }
                    }
                }
                // Every chain, even a lone seed segment, becomes its own Isoline at this level.
                Isoline isoline = new Isoline(chainSegments, value, ViewerId, m_labelOffset, m_clipValue);
                isos.Add(isoline);

                // Keeps only the unattached segments, in their order, as input for the next round.
                List<Line3D> new_weights = new List<Line3D>();
                for (int i = 0; i < lst.Count; i++)
                    if (!found[i])
                        new_weights.Add(lst[i]);
                lst = new_weights;

            }
        }
        /// <summary>
        /// Uses the same crossing test as GetLineFromTriangle, but appends the two crossing points
        /// to a flat vertex list, so each consecutive pair in the list is one segment. Triangles
        /// with no crossing add nothing.
        /// </summary>
        public static void AddLineFromTriangle(ICFValue value, List<GALMETRA.V3D.Business.Model.Vertex> lines, Double cvalue, GALMETRA.V3D.Business.Model.Triangle tri)
        {
            Double[] vals = new Double[3];
            Int32 cm = 0;
            for (int i = 0; i < 3; i++)
            {
                vals[i] = value[tri[i].X, tri[i].Y, tri[i].Z];
                // Bit i is set when vertex i is strictly above the level, so cm runs from 0 to 7;
                // a vertex exactly on the level counts as below.
                if (vals[i] > cvalue)
                    cm += (1 << i);
            }
            GALMETRA.V3D.Business.Model.Vertex p1 = null, p2 = null;

            switch (cm)
            {
                case 0:
                case 7:
                    break;
                case 1:
                case 6:
                    p1 = GALMETRA.V3D.Business.Model.Vertex.GetFromProportion(tri[0], tri[1], (vals[0] - cvalue) / (vals[0] - vals[1]));
                    p2 = GALMETRA.V3D.Business.Model.Vertex.GetFromProportion(tri[0], tri[2], (vals[0] - cvalue) / (vals[0] - vals[2]));
                    lines.Add(p1);
                    lines.Add(p2);
                    break;
                case 2:
                case 5:
                    p1 = GALMETRA.V3D.Business.Model.Vertex.GetFromProportion(tri[1], tri[0], (vals[1] - cvalue) / (vals[1] - vals[0]));
                    p2 = GALMETRA.V3D.Business.Model.Vertex.GetFromProportion(tri[1], tri[2], (vals[1] - cvalue) / (vals[1] - vals[2]));
                    lines.Add(p1);
                    lines.Add(p2);
                    break;
                case 3:
                case 4:
                    p1 = GALMETRA.V3D.Business.Model.Vertex.GetFromProportion(tri[2], tri[0], (vals[2] - cvalue) / (vals[2] - vals[0]));
                    p2 = GALMETRA.V3D.Business.Model.Vertex.GetFromProportion(tri[2], tri[1], (vals[2] - cvalue) / (vals[2] - vals[1]));
                    lines.Add(p1);
                    lines.Add(p2);
                    break;
            }
        }
        /// <summary>
        /// Returns 0 instead of dividing by zero, so Ratio(4, 0) is 0 and Ratio(4, 2) is 2.
        /// </summary>
        private static Double Ratio(Double a, Double b)
        {
            if (b == 0)
                return 0;
            else
                return a / b;
        }
        /// <summary>
        /// Returns the segment where the level cuts the triangle, interpolated along the two edges
        /// that leave the vertex alone on its side. Returns null when the level misses the triangle
        /// or when any edge has zero length.
        /// </summary>
        public static Line3D GetLineFromTriangle(ICFValue value, Double cvalue, GALMETRA.V3D.Business.Model.Triangle tri)
        {
            Line3D l = null;
            Double[] vals = new Double[3];
            Int32 cm = 0;
            for (int i = 0; i < 3; i++)
            {
                vals[i] = value[tri[i].X, tri[i].Y, tri[i].Z];
                if (vals[i] > cvalue)
                    cm += (1 << i);
            }
            GALMETRA.V3D.Business.Model.Vertex p1 = null, p2 = null;

            // Complementary masks pick the same lone vertex: 1 and 6 isolate vertex 0, 2 and 5
            // vertex 1, 3 and 4 vertex 2, while 0 and 7 mean no crossing. The fraction is measured
            // from the lone vertex: with values 5, 1, 3 and level 4, cm is 1, so edge 0–1 gets
            // (5−4)/(5−1) = 0.25 and edge 0–2 gets (5−4)/(5−3) = 0.5. The lone vertex lies on the
            // other side from both neighbours, so these divisors are never zero.
            switch (cm)
            {
                case 0:
                case 7:
                    break;
                case 1:
                case 6:
                    p1 = GALMETRA.V3D.Business.Model.Vertex.GetFromProportion(tri[0], tri[1], (vals[0] - cvalue) / (vals[0] - vals[1]));
                    p2 = GALMETRA.V3D.Business.Model.Vertex.GetFromProportion(tri[0], tri[2], (vals[0] - cvalue) / (vals[0] - vals[2]));
                    l = new Line3D(new Point3D(p1.X, p1.Y, p1.Z), new Point3D(p2.X, p2.Y, p2.Z));
                    break;
                case 2:
                case 5:
                    p1 = GALMETRA.V3D.Business.Model.Vertex.GetFromProportion(tri[1], tri[0], (vals[1] - cvalue) / (vals[1] - vals[0]));
                    p2 = GALMETRA.V3D.Business.Model.Vertex.GetFromProportion(tri[1], tri[2], (vals[1] - cvalue) / (vals[1] - vals[2]));
                    l = new Line3D(new Point3D(p1.X, p1.Y, p1.Z), new Point3D(p2.X, p2.Y, p2.Z));
                    break;
                case 3:
                case 4:
                    p1 = GALMETRA.V3D.Business.Model.Vertex.GetFromProportion(tri[2], tri[0], (vals[2] - cvalue) / (vals[2] - vals[0]));
                    p2 = GALMETRA.V3D.Business.Model.Vertex.GetFromProportion(tri[2], tri[1], (vals[2] - cvalue) / (vals[2] - vals[1]));
                    l = new Line3D(new Point3D(p1.X, p1.Y, p1.Z), new Point3D(p2.X, p2.Y, p2.Z));
                    break;
            }
            Double a = Point3D.Distance(tri[0].X, tri[0].Y, tri[0].Z, tri[1].X, tri[1].Y, tri[1].Z);
            Double b = Point3D.Distance(tri[1].X, tri[1].Y, tri[1].Z, tri[2].X, tri[2].Y, tri[2].Z);
            Double c = Point3D.Distance(tri[0].X, tri[0].Y, tri[0].Z, tri[2].X, tri[2].Y, tri[2].Z);
            // Any zero-length edge discards the segment, even when a crossing was found.
            if ((a == 0) || (b == 0) || (c == 0))
                l = null;
            if (l != null)
            {
                // Variance adds, for each edge, the squared value difference divided by the edge
                // length: values 5, 1, 3 with all edges of length 2 give 16/2 + 4/2 + 4/2 = 12.
                // Normal is VectMultiply of the edges from vertex 0 to vertices 1 and 2.
                l.Variance = Ratio((vals[0] - vals[1]) * (vals[0] - vals[1]), a) + Ratio((vals[1] - vals[2]) * (vals[1] - vals[2]), b) + Ratio((vals[0] - vals[2]) * (vals[0] - vals[2]), c);
                l.Normal = Point3D.VectMultiply(tri[1].X - tri[0].X, tri[1].Y - tri[0].Y, tri[1].Z - tri[0].Z,
                                                tri[2].X - tri[0].X, tri[2].Y - tri[0].Y, tri[2].Z - tri[0].Z);
            }
            return l;
        }
        /// <summary>
        /// Gathers crossing points for every level from minValue to below maxValue, then records
        /// them in display list compileListNo as one GL_LINES batch; since each triangle adds its
        /// points in pairs, consecutive vertices form the segments. Lighting is disabled and line
        /// width set to 1 inside the list, so both take effect whenever the list is called. No
        /// chaining, labels or styling happen on this path.
        /// </summary>
        public static void MakeCompileList(ICFValue value, List<GALMETRA.V3D.Business.Model.Triangle> triangles, Double minValue, Double maxValue, Double deltaValue, UInt32 compileListNo)
        {
            List<List<GALMETRA.V3D.Business.Model.Vertex>> lines_array = new List<List<GALMETRA.V3D.Business.Model.Vertex>>();

            Double currentValue = minValue;

            while (currentValue < maxValue)
            {
                List<GALMETRA.V3D.Business.Model.Vertex> lines = new List<GALMETRA.V3D.Business.Model.Vertex>();
                foreach (GALMETRA.V3D.Business.Model.Triangle tri in triangles)
                {
                    AddLineFromTriangle(value, lines, currentValue, tri);
                }
                lines_array.Add(lines);
                currentValue += deltaValue;
            }
            GALMETRA.OpenGL.gl.NewList(compileListNo, GALMETRA.OpenGL.gl.COMPILE);
            GALMETRA.OpenGL.gl.Disable(GALMETRA.OpenGL.gl.LIGHTING);
            GALMETRA.OpenGL.gl.LineWidth(1f);// Устанавливаем толщину
            GALMETRA.OpenGL.gl.Begin(GALMETRA.OpenGL.gl.LINES);
            foreach (List<GALMETRA.V3D.Business.Model.Vertex> vv in lines_array)
            {
                foreach (GALMETRA.V3D.Business.Model.Vertex v in vv)
                {
                    GALMETRA.OpenGL.gl.Vertex3d(v.X, v.Y, v.Z);
                }
            }
            GALMETRA.OpenGL.gl.End();
            GALMETRA.OpenGL.gl.EndList();

        }

        /// <summary>
        /// Marks each chain as updated before asking it to update.
        /// </summary>
        public override void Update()
        {
            foreach (Isoline iso in m_isoLines)
            {
                iso.Updated = true;
                iso.Update();
            }
        }

        /// <summary>
        /// Labels are resized on every frame to the view's extent. f is half the graph's width plus
        /// height, so a 200 by 100 graph gives 150, and LabelSize 10 then gives 0.003 × 10 × 150 =
        /// 4.5.
        /// </summary>
        public override void Draw()
        {
            if (!Visible)
                return;
            // Saving all attributes lets the PopAttrib at the end restore the lighting and colour
            // state that this method and the chains change.
            GALMETRA.OpenGL.gl.PushAttrib(GALMETRA.OpenGL.gl.ALL_ATTRIB_BITS);
            GALMETRA.OpenGL.gl.Disable(GALMETRA.OpenGL.gl.LIGHTING);
            GALMETRA.OpenGL.gl.Color3d(1.0, 1.0, 1.0);

            View3D current = Object3D.GetViewer(ViewerId);
            if (current == null)
                return;

            double f = 0.5 * (current.graph.MaxPoint.X - current.graph.MinPoint.X + current.graph.MaxPoint.Y - current.graph.MinPoint.Y);

            foreach (Isoline iss in m_isoLines)
            {
                if (iss.Label != null)
                    iss.Label.Size = Convert.ToSingle(0.003 * m_labelSize * f);
            }

            foreach (Isoline iso in m_isoLines)
                iso.Draw();
            GALMETRA.OpenGL.gl.Enable(GALMETRA.OpenGL.gl.LIGHTING);
            GALMETRA.OpenGL.gl.PopAttrib();
        }
        /// <summary>
        /// Forwards only to labels; chains without a label are skipped.
        /// </summary>
        public override void ViewRenderingContextReset()
        {
            foreach (Isoline iso in m_isoLines)
            {
                if (iso.Label != null)
                    iso.Label.ViewRenderingContextReset();
            }
        }
        /// <summary>
        /// Finished makes any later call do nothing; after the first call the chain list is gone.
        /// </summary>
        public override void Dispose()
        {
            if (Finished)
                return;
            if (m_isoLines != null)
            {
                m_isoLines.Clear();
                m_isoLines = null;
            }
            Finished = true;
        }
    }
}
