/*
 * Holds a pickable copy of a polygon layer's triangles and tracks which polygon groups are
 * selected. Update reads the point columns of a geometry object, splits them into runs by primary
 * id and part key, and triangulates each primary's rings; when the active key qualifies, it tags
 * every triangle with its group index. Touch and the two Inside overloads project those triangles
 * to window coordinates with the current OpenGL matrices and change the selection set according to
 * the pickup mode. Draw then overlays only the triangles whose group is selected, so Update must
 * run before picking or drawing has any effect.
 */
using System;
using System.Collections.Generic;
using OpenGL;
using System.Drawing;

namespace GALMETRA.V3D.Graphics3D
{
    class PickupPolygonsWithTextures : Generic3D
    {
        private int m_selectedKey;
        private int m_usedKey;

        PolygonsWithTextures3D m_poly = null;

        /// <summary>
        /// Triangles built by the last Update, in the order the groups were read; picking and
        /// drawing index this list and m_keys with the same i.
        /// </summary>
        private List<GALMETRA.V3D.Business.Model.Triangle> m_primitives = new List<GALMETRA.V3D.Business.Model.Triangle>();

        /// <summary>
        /// Group index per triangle, filled only when Update finds the active key usable; it is
        /// then exactly as long as m_primitives, otherwise empty, and every reader checks Count
        /// &gt; 0 before indexing it.
        /// </summary>
        private List<Int32> m_keys = new List<Int32>();

        /// <summary>
        /// Group indices currently selected: Touch adds, removes or replaces entries by mode, the
        /// Inside overloads merge into it, and Draw highlights triangles whose key appears here.
        /// </summary>
        private List<Int32> m_selected = new List<Int32>();

        private KeyPalette palette = new KeyPalette();

        public PickupPolygonsWithTextures(PolygonsWithTextures3D poly)
        {
            m_poly = poly;
        }

        /// <summary>
        /// Rebuilds triangles and per-triangle keys from the object named facetsKey, discarding the
        /// previous selection. keyNo is looked up in an unfiltered selector to get its description
        /// and sub-name. The key yields per-triangle tags only when it belongs to facetsKey or has
        /// no sub-name, its description exists among facetsKey's columns, and it is
        /// two-dimensional.
        /// </summary>
        public void Update(GALMETRA.V3D.Interface.IGeometry geo, int keyNo, string facetsKey)
        {
            m_primitives.Clear();
            m_keys.Clear();

            m_selected.Clear();

            Selector selector = new Selector(geo, "");

            string descr = selector.GetDescr(keyNo);

            bool bKeyIsProp = (selector.GetSubName(keyNo) == facetsKey || selector.GetSubName(keyNo) == "");

            Selector selector2 = new Selector(geo, facetsKey);

            // Column positions inside facetsKey; a negative position means the column is missing,
            // and the checks below throw an ApplicationException before any data is read.
            int key_x = selector2.getNoByName("X");
            int key_y = selector2.getNoByName("Y");
            int key_z = selector2.getNoByName("Z");
            int key_primary = selector2.getNoByName("PRIMARY");
            int key_parts = selector2.getNoByName("PARTS");

            if (key_x < 0 || key_y < 0 || key_z < 0)
                throw new ApplicationException("XYZ coordinates are required for visualization");

            if (key_primary < 0 || key_parts < 0)
                throw new ApplicationException("Primary id and parts keys are required for visualization");

            int posDesc = -1;

            // posDesc is looked up only for a candidate key; a key of another dimension or without
            // a matching column turns bKeyIsProp false, which leaves m_keys empty so later picks
            // report key -1 or record nothing.
            if (bKeyIsProp)
            {
                posDesc = selector2.GetPosByDescr(descr);
                bKeyIsProp = (posDesc >= 0) && (selector.GetDimension(keyNo) == 2);
            }

            m_usedKey = keyNo;

            // The casts below require X, Y and Z to be double arrays, PRIMARY a Guid array and
            // PARTS an int array, all indexed by point.
            object[] keys = geo.GetObject(facetsKey);

            double[] x = (double[])keys[key_x];
            double[] y = (double[])keys[key_y];
            double[] z = (double[])keys[key_z];
            Guid[] primaries = (Guid[])keys[key_primary];
            int[] parts = (int[])keys[key_parts];
            int[] keyInfo = null;

            if (bKeyIsProp)
                keyInfo = (int[])keys[posDesc];

            // assemble the rings of each primary object (one ring per run of equal part keys)
            List<List<int>> partsArrayArray = new List<List<int>>();

            Guid prim = Guid.Empty;
            int key_cur = -1;
            bool first = true;
            int count = 0;

            List<int> partsArray = new List<int>();

            // Walks the points once. A change of part key or primary id closes the current run and
            // appends its point count to partsArray; a change of primary id also pushes partsArray
            // as one group and starts a new one. The count is appended before the push, so a run
            // that ends at a primary boundary stays with its own primary. Example: primaries
            // A,A,A,A,B,B with parts 1,1,2,2,1,1 give runs of 2 and 2 for A and one run of 2 for
            // B.
            for (int i = 0; i < x.Length; i++)
            {
                Guid primNow = primaries[i];

                int key_now = parts[i];

                if (key_now != key_cur || primNow != prim)
                {
                    if (!first)
                        partsArray.Add(count);

                    key_cur = key_now;
                    count = 0;
                    first = false;
                }

                if (primNow != prim)
                {
                    if (!first)
                    {
                        partsArrayArray.Add(partsArray);
                    }

                    partsArray = new List<int>();
                    prim = primNow;
                }

                first = false;

                count++;

            }

            // The loop never closes the final run, so its count and its group are added here; with
            // no points both checks fail and no group is produced.
            if (count > 0)
            {
                partsArray.Add(count);
            }


            if (partsArray.Count > 0)
                partsArrayArray.Add(partsArray);

            // index walks x, y and z in the same order the counts were taken, so the groups
            // consume the point arrays sequentially.
            int index = 0;

            List<GALMETRA.V3D.Business.Model.Triangle> primitives = new List<GALMETRA.V3D.Business.Model.Triangle>();

            // traverse all parts
            for (int i = 0; i < partsArrayArray.Count; i++)
            {
                List<int> pal = partsArrayArray[i];

                // One vertex array per run, and each run drops its last point: a run of 5 points
                // gives a 4-vertex ring, while the extra index++ after the inner loop still
                // advances index by 5.
                GALMETRA.V3D.Business.Model.Vertex[][] polygons = new GALMETRA.V3D.Business.Model.Vertex[pal.Count][];

                // traverse the rings in each part
                for (int k = 0; k < pal.Count; k++)
                {
                    // initialize array
                    polygons[k] = new GALMETRA.V3D.Business.Model.Vertex[pal[k] - 1];

                    // fill the array with point coordinates
                    for (int j = 0; j < pal[k] - 1; j++)
                    {
                        polygons[k][j] = new GALMETRA.V3D.Business.Model.Vertex(x[index], y[index], z[index]);
                        index++;
                    }

                    index++;
                }

                // triangulate all rings assuming that fist ring is an outer ring and others are inner rings
                List<GALMETRA.V3D.Business.Model.Triangle> trs = GALMETRA.V3D.Business.Model.Triangle.MakeTrianglesArray(polygons, -1.0f, pal.Count);

                // Every triangle of group i is tagged with i itself, so selection works on whole
                // primary objects rather than on single triangles.
                if (bKeyIsProp)
                {
                    foreach (GALMETRA.V3D.Business.Model.Triangle tr in trs)
                        m_keys.Add(i);
                }

                primitives.AddRange(trs);
            }

            m_primitives = primitives;
            
        }

        /// <summary>
        /// Single-point pick. Each triangle is projected with glu.Project, and its y is flipped to
        /// viewport height minus y, turning OpenGL's bottom-up window y into a top-down value for
        /// comparison with (x, y). Among the triangles that contain the point, the one with the
        /// smallest mean window depth wins. Depth starts at 1.0, the far-plane value, so only
        /// triangles in front of it can be hit. Returns whether any triangle was hit and reports
        /// its depth in zPosition.
        /// </summary>
        public override bool Touch(double x, double y, double radius, out double zPosition, GALMETRA.V3D.Graphics3D.SelectManipulator.PickupMode mode)
        {
            // Clear empties the selection without a hit test and reports success at depth 1.0.
            if (mode == GALMETRA.V3D.Graphics3D.SelectManipulator.PickupMode.Clear)
            {
                m_selected.Clear();
                zPosition = 1.0;
                return true;
            }

            double[] modelMatrix = new double[16];
            double[] projMatrix = new double[16];
            int[] viewport = new int[4];

            // Reads the matrices current at call time, so picking must run with the same modelview
            // and projection that were used to draw the scene.
            gl.GetDoublev(gl.GL_MODELVIEW_MATRIX, modelMatrix);
            gl.GetDoublev(gl.GL_PROJECTION_MATRIX, projMatrix);
            gl.GetIntegerv(gl.GL_VIEWPORT, viewport);

            double[] xc = new double[3];
            double[] yc = new double[3];
            double[] zc = new double[3];

            double pos = 1.0;

            bool bRes = false;

            int minKey =  -1;

            zPosition = 1.0;


            for (int i = 0; i < m_primitives.Count; i++)
            {
                Point3D[] p = new Point3D[3];

                for (int k = 0; k < 3; k++)
                {
                    p[k] = new Point3D(m_primitives[i].GetPoint(k).X, m_primitives[i].GetPoint(k).Y, m_primitives[i].GetPoint(k).Z);
                }

                Point2D[] p2d = new Point2D[p.Length];

                for (int k = 0; k < p.Length; k++)
                {

                    glu.Project(p[k].X, p[k].Y, p[k].Z, modelMatrix, projMatrix, viewport, out xc[k], out yc[k], out zc[k]);

                    yc[k] = (viewport[3] - yc[k]);          

                    p2d[k] = new Point2D(xc[k], yc[k]);

                }

                if (Utilities.InsidePoly(x, y, p2d))
                {
                    double v = Utilities.Mean(zc);

                    // Example: hit triangles with mean depths 0.4 and then 0.3 leave pos at 0.3
                    // with the second triangle's key; with m_keys empty a hit still counts, but
                    // minKey stays -1.
                    if (v < pos)
                    {
                        pos = v;
                        
                        if(m_keys.Count>0)
                            minKey = m_keys[i];
                       
                       bRes = true;    
                    }
                }
            }

            // Normal replaces the selection with the hit key, Additive adds it once, Exclusive
            // toggles it, and None only reports the hit.
            if (bRes)
            {
                switch (mode)
                {
                    case GALMETRA.V3D.Graphics3D.SelectManipulator.PickupMode.None:
                        break;
                    case GALMETRA.V3D.Graphics3D.SelectManipulator.PickupMode.Normal:
                        m_selected.Clear();
                        m_selected.Add(minKey);
                        break;
                    case GALMETRA.V3D.Graphics3D.SelectManipulator.PickupMode.Additive:
                        if (!m_selected.Contains(minKey))
                            m_selected.Add(minKey);
                        break;
                    case GALMETRA.V3D.Graphics3D.SelectManipulator.PickupMode.Exclusive:
                        if (m_selected.Contains(minKey))
                            m_selected.Remove(minKey);
                        else
                            m_selected.Add(minKey);
                        break;
                    default:
                        break;
                }

                m_selectedKey = minKey;

                zPosition = pos;
            }

            return bRes;

        }

        /// <summary>
        /// Rectangle pick: collects the key of every triangle whose projected outline meets the
        /// rectangle, not just the nearest one, then merges that set into the selection by mode.
        /// Returns true when any triangle met the rectangle, even if there are no keys to record.
        /// </summary>
        public override bool Inside(RectangleF rectangle, GALMETRA.V3D.Graphics3D.SelectManipulator.PickupMode mode)
        {
            if (mode == GALMETRA.V3D.Graphics3D.SelectManipulator.PickupMode.Clear)
            {
                m_selected.Clear();
                return true;
            }


            // SetList gathers each key once, even when many triangles of the same group meet the
            // rectangle.
            SetList<Int32> selected = new SetList<Int32>();

            double[] modelMatrix = new double[16];
            double[] projMatrix = new double[16];
            int[] viewport = new int[4];

            gl.GetDoublev(gl.GL_MODELVIEW_MATRIX, modelMatrix);
            gl.GetDoublev(gl.GL_PROJECTION_MATRIX, projMatrix);
            gl.GetIntegerv(gl.GL_VIEWPORT, viewport);

            Point2D[] p2d = new Point2D[4];

            double[] xc = new double[4];
            double[] yc = new double[4];
            double[] zc = new double[4];

            bool bRes = false;

            for (int i = 0; i < m_primitives.Count; i++)
            {
                Point3D[] p = new Point3D[3];

                for (int k = 0; k < 3; k++)
                {
                    p[k] = new Point3D(m_primitives[i].GetPoint(k).X, m_primitives[i].GetPoint(k).Y, m_primitives[i].GetPoint(k).Z);
                }

                PointF[] p2df = new PointF[p.Length];

                for (int k = 0; k < p.Length; k++)
                {
                    glu.Project(p[k].X, p[k].Y, p[k].Z, modelMatrix, projMatrix, viewport, out xc[k], out yc[k], out zc[k]);
                    yc[k] = (viewport[3] - yc[k]);
                    p2df[k] = new PointF((float)xc[k], (float)yc[k]);
                }

                if (Utilities.IntersectRectWithTriangle(rectangle, p2df))
                {
                    if(m_keys.Count>0)
                        selected.Add(m_keys[i]);

                    bRes = true;
                }
            }

            if (bRes)
            {
                SelectManipulator.Merge(m_selected, selected, mode);
            }

            return bRes;
        }

        /// <summary>
        /// Same as the rectangle overload, but a screen polygon is tested against each projected
        /// triangle.
        /// </summary>
        public override bool Inside(PointF[] polygon, GALMETRA.V3D.Graphics3D.SelectManipulator.PickupMode mode)
        {
            if (mode == GALMETRA.V3D.Graphics3D.SelectManipulator.PickupMode.Clear)
            {
                m_selected.Clear();
                return true;
            }

            SetList<Int32> selected = new SetList<Int32>();

            double[] modelMatrix = new double[16];
            double[] projMatrix = new double[16];
            int[] viewport = new int[4];

            gl.GetDoublev(gl.GL_MODELVIEW_MATRIX, modelMatrix);
            gl.GetDoublev(gl.GL_PROJECTION_MATRIX, projMatrix);
            gl.GetIntegerv(gl.GL_VIEWPORT, viewport);

            Point2D[] p2d = new Point2D[4];

            double[] xc = new double[4];
            double[] yc = new double[4];
            double[] zc = new double[4];

            bool bRes = false;

            for (int i = 0; i < m_primitives.Count; i++)
            {
                Point3D[] p = new Point3D[3];

                for (int k = 0; k < 3; k++)
                {
                    p[k] = new Point3D(m_primitives[i].GetPoint(k).X, m_primitives[i].GetPoint(k).Y, m_primitives[i].GetPoint(k).Z);
                }

                PointF[] p2df = new PointF[p.Length];

                for (int k = 0; k < p.Length; k++)
                {
                    glu.Project(p[k].X, p[k].Y, p[k].Z, modelMatrix, projMatrix, viewport, out xc[k], out yc[k], out zc[k]);
                    yc[k] = (viewport[3] - yc[k]);
                    p2df[k] = new PointF((float)xc[k], (float)yc[k]);
                }

                if (Utilities.IntersectPolygonWithTriangle(polygon, p2df))
                {
                    if (m_keys.Count > 0)
                        selected.Add(m_keys[i]);

                    bRes = true;
                }
            }

            if (bRes)
            {
                SelectManipulator.Merge(m_selected, selected, mode);
            }

            return bRes;
        }

        /// <summary>
        /// Records all triangles into display list clist, replacing whatever it held, coloured per
        /// group through the key palette when keys exist; the normal is built from the edges p1-p0
        /// and p2-p0, so its direction follows the vertex order.
        /// </summary>
        public bool MakeCompileList(uint clist)
        {
            gl.DeleteLists(clist, 1);

            gl.NewList(clist, gl.GL_COMPILE);

            gl.Begin(gl.GL_TRIANGLES);
            
            for (int i = 0; i < m_primitives.Count; i++)
            {
                Point3D[] p = new Point3D[3];

                for (int k = 0; k < 3; k++)
                {
                    p[k] = new Point3D(m_primitives[i].GetPoint(k).X, m_primitives[i].GetPoint(k).Y, m_primitives[i].GetPoint(k).Z);
                }

                if (m_keys.Count > 0)
                {
                    Color clr = palette.GetColor(m_keys[i]);
                    ColorGL cl = Utilities.MakeColor(clr);
                    gl.Color3d(cl.Colors[0], cl.Colors[1], cl.Colors[2]);
                }

                Point3D normal = Utilities.MakeNormal(Utilities.SubPoints(p[1], p[0]), Utilities.SubPoints(p[2], p[0]));
                gl.Normal3d(normal.X, normal.Y, normal.Z);

                    for (int f = 0; f < p.Length; f++)
                    {
                        gl.Vertex3d(p[f].X, p[f].Y, p[f].Z);


                    }
            }

            gl.End();
            gl.EndList();
            return true;
        }

        /// <summary>
        /// Overlays the selected groups in translucent pale yellow at alpha 0.5. The negative
        /// polygon offset pulls these fills toward the viewer so that coincident triangles drawn at
        /// the same depth do not hide them; offset and blending are both disabled again at the end.
        /// </summary>
        public override void Draw()
        {


            if (!this.Visible)
                return;

            gl.PolygonOffset(-1.0f, -2.0f);

            gl.Enable(gl.GL_POLYGON_OFFSET_FILL);

            gl.Color4d(1.0, 1.0, 0.8, 0.5);

            gl.Enable(gl.GL_BLEND);
            gl.BlendFunc(gl.GL_SRC_ALPHA, gl.GL_ONE_MINUS_SRC_ALPHA);

            gl.Begin(gl.GL_TRIANGLES);

            for (int i = 0; i < m_primitives.Count; i++)
            {
                Point3D[] p = new Point3D[3];

                for (int k = 0; k < 3; k++)
                {
                    p[k] = new Point3D(m_primitives[i].GetPoint(k).X, m_primitives[i].GetPoint(k).Y, m_primitives[i].GetPoint(k).Z);
                }

                // Without keys nothing can be selected, so every triangle is skipped and the
                // Begin/End pair draws nothing.
                if (m_keys.Count == 0)
                    continue;

                if (!m_selected.Contains(m_keys[i]))
                    continue;

                Point3D normal = Utilities.MakeNormal(Utilities.SubPoints(p[1], p[0]), Utilities.SubPoints(p[2], p[0]));
                gl.Normal3d(normal.X, normal.Y, normal.Z);


                for (int f = 0; f < p.Length; f++)
                {

                    gl.Vertex3d(p[f].X, p[f].Y, p[f].Z);


                }

            }

            gl.End();
            gl.Disable(gl.GL_POLYGON_OFFSET_FILL);

            gl.Disable(gl.GL_BLEND);
        }

    }
}
