/*
 * Keeps a triangulated copy of the facet polygons read from a geometry table, lets the user pick
 * them on screen, and highlights the picked ones. Update reads the vertex rows, groups consecutive
 * rows by primary id and part number, and triangulates each group. It fills lists that line up:
 * when a key column is used, triangle i, m_keys[i] and m_primitivesIds[m_keys[i]] all describe the
 * same group. Touch and the two Inside overloads project every triangle with the current OpenGL
 * matrices and change m_selected, a list of group indices, according to the selection mode. Draw
 * overlays the selected groups, MakeCompileList compiles all triangles into a display list, and
 * ModifySelectedList turns the selected indices back into identifiers, so Update must run before
 * any of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMETRA.V3D.Business.Model;
using GALMETRA.V3D.Backbone;
using SelectionMode = GALMETRA.V3D.Graphics3D.SelectManipulator.PickupMode;
using GALMETRA.V3D.Interface;

namespace GALMETRA.V3D.Graphics3D
{
    class PickupPolygons : Generic3D
    {
        /// <summary>
        /// Group index from the most recent successful Touch; it is -1 when the hit happened while
        /// no keys were built.
        /// </summary>
        int m_selectedKey;
        Polygons3D m_poly = null;
        /// <summary>
        /// Triangles built by Update; index i here matches index i in m_keys whenever keys exist.
        /// </summary>
        List<Triangle> m_primitives = new List<Triangle>();
        /// <summary>
        /// Group index for each triangle, which is a position in m_primitivesIds. It is filled only
        /// when Update finds a usable key column; otherwise it stays empty and picking records no
        /// group.
        /// </summary>
        List<int> m_keys = new List<int>();
        /// <summary>
        /// Selected group indices; this may hold -1 from a Touch with no keys, which
        /// ModifySelectedList skips.
        /// </summary>
        List<int> m_selected = new List<int>();
        /// <summary>
        /// One identifier per primary-id group, in the order the groups appear in the vertex rows.
        /// </summary>
        List<ShapeIdentifier> m_primitivesIds = new List<ShapeIdentifier>();
        int m_usedKey;//field in external object used as key
        /// <summary>
        /// Maps a group index to the display colour used by MakeCompileList.
        /// </summary>
        KeyPalette palette = new KeyPalette();

        #region constructor
        public PickupPolygons(Polygons3D poly)
        {
            m_poly = poly;
        }
        #endregion
        /// <summary>
        /// Rebuilds every list from the facets table facetsKey of geo. keyNo picks an optional key
        /// column that tags triangles with their group.
        /// </summary>
        public void Update(IGeometry geo, int keyNo, string facetsKey)
        {
            m_primitives.Clear();
            m_keys.Clear();
            m_selected.Clear();
            m_primitivesIds.Clear();
            Selector par = new Selector(geo, "");
            string descr = par.GetDescr(keyNo);
            // The key column counts only when its sub-name is the facets table or empty, and,
            // further down, only when the facets table has a column with the same description and
            // the key is two-dimensional.
            bool useKey = par.GetSubName(keyNo) == facetsKey || par.GetSubName(keyNo) == "";
            Selector par1 = new Selector(geo, facetsKey);
            int nx = par1.getNoByName("X");
            int ny = par1.getNoByName("Y");
            int nz = par1.getNoByName("Z");
            int np = par1.getNoByName("PRIMARY");
            int nh = par1.getNoByName("PARTS");
            // Missing coordinate, primary or parts columns abort the update with an exception.
            if (nx < 0 || ny < 0 || nz < 0) throw new ApplicationException("XYZ coordinates are required for visualization");
            if (np < 0 || nh < 0) throw new ApplicationException("Primary id and parts keys are required for visualization");
            int nk = -1;
            if (useKey)
            {
                nk = par1.GetPosByDescr(descr);
                useKey = nk >= 0 && par.GetDimension(keyNo) == 2;
            }
            m_usedKey = keyNo;
            object[] obj = geo.GetObject(facetsKey);
            double[] px = (double[])obj[nx];
            double[] py = (double[])obj[ny];
            double[] pz = (double[])obj[nz];
            Guid[] pid = (Guid[])obj[np];
            int[] ph = (int[])obj[nh];
            int[] ck = null;
            if (useKey) ck = (int[])obj[nk];
            // parts holds, for each primary-id group, the vertex counts of its consecutive runs
            // that share one part number. For example, rows A/0, A/0, A/0, A/1, A/1, B/0 give
            // parts [[3,2],[1]].
            List<List<int>> parts = new List<List<int>>();
            Guid curPid = Guid.Empty;
            int curPh = -1;
            int curPhOld = -1;
            int curCk = -1;
            int curCkOld = -1;
            bool first = true;
            int count = 0;
            List<int> partCounts = new List<int>();
            int n;
            for (int i = 0; i < px.Length; i++)
            {
                Guid pi = pid[i];
                int phi = ph[i];
                if (ck!=null) curCk = ck[i];
                // A change in either the part number or the primary id closes the current run; on
                // the first row it only opens one.
                if (phi != curPh || pi != curPid)
                {
                    if (!first) partCounts.Add(count);
                    curPhOld = curPh;
                    curPh = phi;
                    count = 0;
                    first = false;
                }
                else
                {
                    // curCkOld takes the key of each row that continues a run, and that value goes
                    // into the group's identifier when the group closes.
                    curCkOld = curCk;
                }

                // A new primary id closes the group: its run counts become one entry of parts, and
                // its identifier is stored at the same index, so parts and m_primitivesIds stay
                // parallel.
                if (pi != curPid)
                {
                    if (!first && partCounts.Count>0)
                    {
                        m_primitivesIds.Add(new ShapeIdentifier(curPid, curPhOld, curCkOld));
                        parts.Add(partCounts);
                        curCkOld = curCk;
                    }
                    partCounts = new List<int>();
                    curPid = pi;
                }
                first = false;
                ++count;
            }
            // Flushes the last run and group, which the loop never closes because no later row
            // changes the id.
            if (count > 0) partCounts.Add(count);
            if (partCounts.Count > 0)
            {
                parts.Add(partCounts);
                m_primitivesIds.Add(new ShapeIdentifier(curPid, curPhOld, curCkOld));
            }

            // n walks the flat coordinate arrays in the same row order in which the counts were
            // collected.
            n = 0;
            List<Triangle> prms = new List<Triangle>();
            for (int k = 0; k < parts.Count; k++ )
            {
                List<int> partCounts1 = parts[k];
                Vertex[][] pParts = new Vertex[partCounts1.Count][];
                for (int j = 0; j < partCounts1.Count; j++)
                {
                    // A run whose last vertex repeats its first is a closed ring. From 5 such rows
                    // only 4 become vertices, and the extra step after the copy still moves n past
                    // all 5. An open run of 4 keeps all 4 vertices.
                    int count1 = partCounts1[j] - 1;
                    bool cycled = true;
                    if (px[n] != px[n + count1] || py[n] != py[n + count1] || pz[n] != pz[n + count1])
                    {
                        count1++;
                        cycled = false;
                    }
                    pParts[j] = new Vertex[count1];
                    for (int i = 0; i < count1; i++ )
                    {
                        pParts[j][i] = new Vertex(px[n], py[n], pz[n]);
                        n++;
                    }
                    if (cycled) n++;
                }
                // All parts of one group are triangulated together. When keys are used, each
                // resulting triangle is tagged with the group index k, not with the key column's
                // value.
                List<Triangle> list = Triangle.MakeTrianglesArray(pParts, -1.0, partCounts1.Count);
                if (useKey)
                {
                    foreach (Triangle tr1 in list)
                    {
                        m_keys.Add(k);
                    }
                }
                prms.AddRange(list);
            }
            m_primitives = prms;
        }
        /// <summary>
        /// Appends the identifier of each selected group and ignores indices outside
        /// m_primitivesIds, such as -1.
        /// </summary>
        public override void ModifySelectedList(List<ShapeIdentifier> selectedIds)
        {
            foreach (int i in m_selected)
            {
                if (i >= 0 && i < m_primitivesIds.Count) selectedIds.Add(m_primitivesIds[i]);
            }
        }
        /// <summary>
        /// Replaces the selection with every group whose identifier Key equals one of the given
        /// keys. A key that matches no group adds nothing, and a key repeated in the input adds its
        /// groups again.
        /// </summary>
        public override void SelectFeatures(int[] keys)
        {
            try
            {
                m_selected.Clear();
                for (int i = 0; i < keys.Length; i++)
                {
                    int k = keys[i];
                    for (int j = 0; j < m_primitivesIds.Count; j++)
                    {
                        ShapeIdentifier d = m_primitivesIds[j];
                        if (k == d.Key)
                        {
                            m_selected.Add(j);
                        }
                    }
                }
            }
            catch (NullReferenceException)
            {
                throw;
            }
        }
        /// <summary>
        /// Picks the nearest triangle under screen point x, y and applies mode to the selection.
        /// zPosition returns the hit's window depth, or 1.0 when nothing is hit.
        /// </summary>
        public override bool Touch(double x, double y, double radius, out double zPosition, SelectionMode mode)
        {
            // Clear mode empties the selection and reports success without any hit test.
            if (mode == SelectionMode.Clear)
            {
                m_selected.Clear();
                zPosition = 1.0;
                return true;
            }
            double[] proj = new double[16];
            double[] modelv = new double[16];
            int[] view = new int[4];
            // The matrices are read from the current GL state, so the projection matches whatever
            // was last set up for drawing.
            OpenGL.gl.GetDoublev(OpenGL.gl.MODELVIEW_MATRIX, modelv);
            OpenGL.gl.GetDoublev(OpenGL.gl.PROJECTION_MATRIX, proj);
            OpenGL.gl.GetIntegerv(OpenGL.gl.VIEWPORT, view);
            double[] pxWorld = new double[3];
            double[] pyWorld = new double[3];
            double[] pzWorld = new double[3];
            double distance = 1.0;
            bool found = false;
            int newKey = -1;
            zPosition = 1.0;
            for (int i = 0; i < m_primitives.Count; i++)
            {
                Point3D[] points = new Point3D[3];
                for (int j = 0; j < 3; j++)
                {
                    points[j] = new Point3D(m_primitives[i].GetPoint(j).X, m_primitives[i].GetPoint(j).Y, m_primitives[i].GetPoint(j).Z);
                }
                Point2D[] points1 = new Point2D[points.Length];
                for (int j = 0; j < points.Length; j++)
                {
                    // Vertices are shifted by WorldMinPoint exactly as they are when drawn, so
                    // projected positions match what is on screen.
                    OpenGL.glu.Project(points[j].X - WorldMinPoint.X, points[j].Y - WorldMinPoint.Y, points[j].Z - WorldMinPoint.Z, modelv, proj, view, out pxWorld[j], out pyWorld[j], out pzWorld[j]);
                    // gluProject measures y from the bottom of the viewport; subtracting it from
                    // the viewport height gives the top-down y in which x and y arrive.
                    pyWorld[j] = (int)view[3] - pyWorld[j];
                    points1[j] = new Point2D(pxWorld[j], pyWorld[j]);
                }
                if (Utilities.InsidePoly(x, y, points1))
                {
                    // The mean window depth of the three vertices ranks the hits. Starting at 1.0,
                    // the far end of the default depth range, a triangle counts only if it is
                    // nearer, and the nearest one wins. For example, depths 0.4 and 0.3 under the
                    // cursor pick the 0.3 triangle.
                    double tmp = Utilities.Mean(pzWorld);
                    if (tmp < distance)
                    {
                        distance = tmp;
                        // Without keys newKey stays -1, so the hit still reports found but selects
                        // no real group.
                        if (m_keys.Count > 0) newKey = m_keys[i];
                        found = true;
                    }
                }
            }
            if (found)
            {
                // Normal replaces the selection, Additive adds the group if it is absent,
                // Exclusive toggles it, and None leaves the selection unchanged.
                switch (mode)
                {
                    case SelectionMode.None:
                        break;
                    case SelectionMode.Normal:
                        m_selected.Clear();
                        m_selected.Add(newKey);
                        break;
                    case SelectionMode.Additive:
                        if (!m_selected.Contains(newKey)) m_selected.Add(newKey);
                        break;
                    case SelectionMode.Exclusive:
                        if (m_selected.Contains(newKey)) m_selected.Remove(newKey); else m_selected.Add(newKey);
                        break;
                }
                m_selectedKey = newKey;
                zPosition = distance;
            }
            return found;
        }
        /// <summary>
        /// Unlike Touch, every triangle whose projection meets the rectangle contributes, not only
        /// the nearest. The collected group indices are merged into m_selected by
        /// SelectManipulator.Merge according to mode.
        /// </summary>
        public override bool Inside(System.Drawing.RectangleF rectangle, SelectionMode mode)
        {
            if (mode == SelectionMode.Clear)
            {
                m_selected.Clear();
                return true;
            }
            SetList<int> newKeys = new SetList<int>();
            double[] proj = new double[16];
            double[] modelv = new double[16];
            int[] view = new int[4];
            OpenGL.gl.GetDoublev(OpenGL.gl.MODELVIEW_MATRIX, modelv);
            OpenGL.gl.GetDoublev(OpenGL.gl.PROJECTION_MATRIX, proj);
            OpenGL.gl.GetIntegerv(OpenGL.gl.VIEWPORT, view);
            Point2D[] cornets = new Point2D[4];
            double[] pxWorld = new double[4];
            double[] pyWorld = new double[4];
            double[] pzWorld = new double[4];
            bool found = false;
            for (int i = 0; i < m_primitives.Count; i++)
            {
                Point3D[] points = new Point3D[3];
                for (int j = 0; j < 3; j++)
                {
                    points[j] = new Point3D(m_primitives[i].GetPoint(j).X, m_primitives[i].GetPoint(j).Y, m_primitives[i].GetPoint(j).Z);
                }
                var points1 = new System.Drawing.PointF[points.Length];
                for (int j = 0; j < points.Length; j++)
                {
                    OpenGL.glu.Project(points[j].X - WorldMinPoint.X, points[j].Y - WorldMinPoint.Y, points[j].Z - WorldMinPoint.Z, modelv, proj, view, out pxWorld[j], out pyWorld[j], out pzWorld[j]);
                    pyWorld[j] = (int)view[3] - pyWorld[j];
                    points1[j] = new System.Drawing.PointF((float)pxWorld[j], (float)pyWorld[j]);
                }
                if (Utilities.IntersectRectWithTriangle(rectangle, points1))
                {
                    if (m_keys.Count > 0) newKeys.Add(m_keys[i]);
                    found = true;
                }
            }
            if (found)
            {
                SelectManipulator.Merge(m_selected, (List<int>)newKeys, mode);
            }
            return found;
        }
        /// <summary>
        /// Same steps as the rectangle overload, but each projected triangle is tested against an
        /// arbitrary screen polygon.
        /// </summary>
        public override bool Inside(System.Drawing.PointF[] polygon, SelectionMode mode)
        {
            if (mode == SelectionMode.Clear)
            {
                m_selected.Clear();
                return true;
            }
            SetList<int> newKeys = new SetList<int>();
            double[] proj = new double[16];
            double[] modelv = new double[16];
            int[] view = new int[4];
            OpenGL.gl.GetDoublev(OpenGL.gl.MODELVIEW_MATRIX, modelv);
            OpenGL.gl.GetDoublev(OpenGL.gl.PROJECTION_MATRIX, proj);
            OpenGL.gl.GetIntegerv(OpenGL.gl.VIEWPORT, view);
            Point2D[] cornets = new Point2D[4];
            double[] pxWorld = new double[4];
            double[] pyWorld = new double[4];
            double[] pzWorld = new double[4];
            bool found = false;
            for (int i = 0; i < m_primitives.Count; i++)
            {
                Point3D[] points = new Point3D[3];
                for (int j = 0; j < 3; j++)
                {
                    points[j] = new Point3D(m_primitives[i].GetPoint(j).X, m_primitives[i].GetPoint(j).Y, m_primitives[i].GetPoint(j).Z);
                }
                var points1 = new System.Drawing.PointF[points.Length];
                for (int j = 0; j < points.Length; j++)
                {
                    OpenGL.glu.Project(points[j].X - WorldMinPoint.X, points[j].Y - WorldMinPoint.Y, points[j].Z - WorldMinPoint.Z, modelv, proj, view, out pxWorld[j], out pyWorld[j], out pzWorld[j]);
                    pyWorld[j] = (int)view[3] - pyWorld[j];
                    points1[j] = new System.Drawing.PointF((float)pxWorld[j], (float)pyWorld[j]);
                }
                if (Utilities.IntersectPolygonWithTriangle(polygon, points1))
                {
                    if (m_keys.Count > 0) newKeys.Add(m_keys[i]);
                    found = true;
                }
            }
            if (found)
            {
                SelectManipulator.Merge(m_selected, (List<int>)newKeys, mode);
            }
            return found;
        }
        /// <summary>
        /// Rebuilds display list clist from scratch with all triangles, so it must be compiled
        /// again after Update. When keys exist, each triangle is coloured by its group's palette
        /// colour.
        /// </summary>
        public bool MakeCompileList(uint clist)
        {
            OpenGL.gl.DeleteLists(clist, 1);
            OpenGL.gl.NewList(clist, OpenGL.gl.COMPILE);
            OpenGL.gl.Begin(OpenGL.gl.TRIANGLES);
            for (int i = 0; i < m_primitives.Count; i++)
            {
                Point3D[] points = new Point3D[3];
                for (int j = 0; j < 3; j++)
                {
                    points[j] = new Point3D(m_primitives[i].GetPoint(j).X, m_primitives[i].GetPoint(j).Y, m_primitives[i].GetPoint(j).Z);
                }
                if (m_keys.Count > 0)
                {
                    System.Drawing.Color c = palette.GetColor(m_keys[i]);
                    ColorGL colorGL = Utilities.MakeColor(c);
                    OpenGL.gl.Color3d(colorGL.Colors[0], colorGL.Colors[1], colorGL.Colors[2]);

                }
                // Per-face normal computed from the two edges that leave the first vertex.
                Point3D p = Utilities.MakeNormal(Utilities.SubPoints(points[1], points[0]), Utilities.SubPoints(points[2], points[0]));
                OpenGL.gl.Normal3d(p.X, p.Y, p.Z);
                for (int j = 0; j < points.Length; j++)
                {
                    OpenGL.gl.Vertex3d(points[j].X - WorldMinPoint.X, points[j].Y - WorldMinPoint.Y, points[j].Z - WorldMinPoint.Z);
                }
            }
            OpenGL.gl.End();
            OpenGL.gl.EndList();
            return true;
        }
        /// <summary>
        /// Overlays only the selected groups as translucent triangles; when there are no keys,
        /// nothing is drawn.
        /// </summary>
        public override void Draw()
        {
            if (!Visible) return;
            // Saves all attributes so the colour, blend and offset settings below are undone by
            // the final PopAttrib.
            OpenGL.gl.PushAttrib(OpenGL.gl.ALL_ATTRIB_BITS);
            // A negative polygon offset pulls the overlay toward the viewer, so it passes the
            // depth test against the same triangles already drawn at equal depth.
            OpenGL.gl.PolygonOffset(-1f, -2f);
            OpenGL.gl.Enable(OpenGL.gl.POLYGON_OFFSET_FILL);
            OpenGL.gl.Color4d(1, 1, 0.8, 0.5);
            OpenGL.gl.Enable(OpenGL.gl.BLEND);
            OpenGL.gl.BlendFunc(OpenGL.gl.SRC_ALPHA, OpenGL.gl.ONE_MINUS_SRC_ALPHA);
            OpenGL.gl.Begin(OpenGL.gl.TRIANGLES);
            for (int i = 0; i < m_primitives.Count; i++)
            {
                Point3D[] points = new Point3D[3];
                for (int j = 0; j < 3; j++)
                {
                    points[j] = new Point3D(m_primitives[i].GetPoint(j).X, m_primitives[i].GetPoint(j).Y, m_primitives[i].GetPoint(j).Z);
                }
                if (m_keys.Count==0 || !m_selected.Contains(m_keys[i]))
                    continue;
                Point3D p = Utilities.MakeNormal(Utilities.SubPoints(points[1], points[0]), Utilities.SubPoints(points[2], points[0]));
                OpenGL.gl.Normal3d(p.X, p.Y, p.Z);
                for (int j = 0; j < points.Length; j++)
                {
                    OpenGL.gl.Vertex3d(points[j].X - WorldMinPoint.X, points[j].Y - WorldMinPoint.Y, points[j].Z - WorldMinPoint.Z);
                }
            }
            OpenGL.gl.End();
            OpenGL.gl.Disable(OpenGL.gl.POLYGON_OFFSET_FILL);
            OpenGL.gl.Disable(OpenGL.gl.BLEND);
            OpenGL.gl.PopAttrib();
        }
        /// <summary>
        /// Drops the triangles and keys; the instance should not be drawn or picked afterwards.
        /// </summary>
        public override void Dispose()
        {
            m_primitives.Clear();
            m_primitives = null;
            m_keys.Clear();
            m_keys = null;
        }
    }
}
