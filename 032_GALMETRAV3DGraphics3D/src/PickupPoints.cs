/*
 * Keeps the vertex positions of one geometry sub-object with a key for each vertex, and lets the
 * user pick those vertices on screen. Update must run first. It fills the position list, the
 * parallel key list and a list of shape identifiers, and every other method reads these. Touch and
 * both Inside overloads project each vertex with the current OpenGL matrices and change the set of
 * selected keys according to the pickup mode. SelectFeatures sets that set from outside, and
 * ModifySelectedList turns it back into identifiers. Draw marks the vertices whose key is
 * selected, and MakeCompileList bakes a key-coloured bitmap marker for each vertex into a display
 * list.
 */
using System;
using System.Collections.Generic;

namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
    /// Summary description for PickupPoints.
    /// </summary>
    internal class PickupPoints : Generic3D
    {
        /// <summary>
        /// Vertex positions in the order the geometry arrays hold them; when keys are loaded, index
        /// i lines up with index i of m_keys.
        /// </summary>
        private List<Point3D> m_primitives = new List<Point3D>();

        /// <summary>
        /// Either empty or exactly as long as m_primitives; every method checks Count &gt; 0 before
        /// indexing it, and an empty list means the vertices carry no key.
        /// </summary>
        private List<int> m_keys = new List<int>();

        private int m_selectedKey;

        private int m_usedKey;

        /// <summary>
        /// Keys currently selected; a key stands for every vertex carrying it, so selecting one key
        /// highlights all of those vertices.
        /// </summary>
        private List<int> m_selected = new List<int>();

        private Points m_points = null;
        
        private string[] key_names = null;

        /// <summary>
        /// Maps a key to the colour of its markers in MakeCompileList.
        /// </summary>
        private KeyPalette palette = new KeyPalette();

        /// <summary>
        /// One identifier per run of consecutive vertices that share layer, shape and key; Update
        /// builds it, and SelectFeatures and ModifySelectedList search it.
        /// </summary>
        private List<Backbone.ShapeIdentifier> m_primitivesIds = new List<Backbone.ShapeIdentifier>();

        public PickupPoints(Points pts)
        {
            m_points = pts;
        }
                
        /// <summary>
        /// Rebuilds all per-vertex state from the sub-object named subKey; keyNo picks the
        /// attribute whose values become the vertex keys.
        /// </summary>
        public void Update(Interface.IGeometry geo, int keyNo, string subKey)
        {
            // All four lists are emptied first, so a call that finds nothing leaves no stale
            // vertices behind.
            m_primitives.Clear();
            m_keys.Clear();
            m_selected.Clear();
            m_primitivesIds.Clear();
            
            Selector sel = new Selector(geo, subKey);
            string descr = sel.GetDescr(keyNo);
            // Keys are taken only from an attribute that belongs to this sub-object or to none.
            bool findKeys = sel.GetSubName(keyNo) == subKey || sel.GetSubName(keyNo) == "";
            
            Selector geo_sel = new Selector(geo, subKey);
            int noX = geo_sel.getNoByName("X");
            int noY = geo_sel.getNoByName("Y");
            int noZ = geo_sel.getNoByName("Z");
            // If any of the X, Y, Z columns is missing, the else branch is skipped and every list
            // stays empty after the clears above.
            if (noX < 0 || noY < 0 || noZ < 0)
            {
                noX = 0; noY = 1; noZ = 2;
            }
            else
            {
                int vertexKeyPos = -1;
                if (findKeys)
                {
                    vertexKeyPos = geo_sel.GetPosByDescr(descr);
                    // The key column must also exist in this sub-object and have dimension 0;
                    // otherwise positions load without keys.
                    findKeys = vertexKeyPos >= 0 && sel.GetDimension(keyNo) == 0;
                }
                
                object[] pts = geo.GetObject(subKey);
                double[] xa = (double[])pts[noX];
                double[] ya = (double[])pts[noY];
                double[] za = (double[])pts[noZ];

                // Columns 3 and 4 are read as layer ids and shape ids at fixed positions, whatever
                // positions X, Y and Z have.
                Guid[] layerIdsa = (Guid[])pts[3];
                int[] shapeIdsa = (int[])pts[4];

                int[] keysa = null;
                if (findKeys) keysa = (int[])pts[vertexKeyPos];
                // These hold the previous vertex's layer, shape and key, so that only a change in
                // one of them starts a new identifier.
                Guid prevl = Guid.Empty;
                int preS = -1;
                int preK = -1;


                for (int i=0; i< xa.Length; i++)
                {
                    Point3D pnt = new Point3D(xa[i], ya[i], za[i] );
                    m_primitives.Add(pnt);

                    if (findKeys)
                    {
                        m_keys.Add(keysa[i]);
                        // Only consecutive duplicates are merged: triples A, A, B, A give three
                        // identifiers A, B, A, so the same identifier can appear twice.
                        if (prevl != layerIdsa[i] || preS != shapeIdsa[i] || preK != keysa[i])
                        {
                            Backbone.ShapeIdentifier objId = new Backbone.ShapeIdentifier(layerIdsa[i], shapeIdsa[i], keysa[i]);
                            m_primitivesIds.Add(objId);
                            prevl = layerIdsa[i];
                            preS = shapeIdsa[i];
                            preK = keysa[i];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds to the caller's list every identifier whose key is selected and that the list does
        /// not already contain; existing entries stay, and nothing is added when keys were never
        /// loaded.
        /// </summary>
        public override void ModifySelectedList(List<Backbone.ShapeIdentifier> selectedIds)
        {
            foreach (int key in m_selected)
            {
                for (int i = 0; i < m_primitivesIds.Count; i++)
                {
                    Backbone.ShapeIdentifier item = m_primitivesIds[i];
                    if (item.Key == key && !selectedIds.Contains(item)) selectedIds.Add(item);
                }
            }
        }

        /// <summary>
        /// A key is recorded once, however many identifiers match it; keys with no identifier
        /// are dropped.
        /// </summary>
        public override void SelectFeatures(int[] keys)
        {
            // A null keys array throws at keys.Length, and the handler rethrows it unchanged.
            try
            {
                // The previous selection is replaced, not extended; a key repeated in the array is
                // added once per repetition.
                m_selected.Clear();
                for (int j = 0; j < keys.Length; j++)
                {
                    int key = keys[j];
                    for (int i = 0; i < m_primitivesIds.Count; i++)
                    {
                        Backbone.ShapeIdentifier item = m_primitivesIds[i];
                        if (key == item.Key)
                        {
                            m_selected.Add(key);
                            break;
                        }
                    }
                }
            }
            catch (NullReferenceException)
            {
                // this exception occurs if Key is null
                throw;
            }
        }
        
        /// <summary>
        /// Hit-tests every vertex against a circle of the given pixel radius around (x, y) and
        /// updates the selection by mode; returns whether any vertex was hit and puts the greatest
        /// window depth among the hits in zPosition.
        /// </summary>
        public override bool Touch(double x, double y, double radius, out double zPosition, SelectManipulator.PickupMode mode)
        {
            // Clear empties the selection and reports a hit with depth 1.0, whether or not
            // anything lies under the cursor.
            if (mode == SelectManipulator.PickupMode.Clear)
            {
                m_selected.Clear();
                zPosition = 1.0;
                return true;
            }

            double[] model = new double[16];
            double[] proj = new double[16];
            int[] view = new int[4];

            // The matrices come from the current OpenGL state, so this must run while the same
            // modelview and projection as in Draw are loaded.
            OpenGL.gl.GetDoublev(OpenGL.gl.GL_MODELVIEW_MATRIX, model);
            OpenGL.gl.GetDoublev(OpenGL.gl.GL_PROJECTION_MATRIX, proj);
            OpenGL.gl.GetIntegerv(OpenGL.gl.GL_VIEWPORT, view);

            double rx = 0;
            double ry = 0;
            double rz = 0;
            zPosition = 0;

            double rzMax = 0;
            bool find = false;

            int key = -1;
            for (int i = 0; i < m_primitives.Count; i++)
            {
                // The WorldMinPoint shift matches the one used when drawing, so projected
                // positions line up with what is on screen.
                OpenGL.glu.Project(m_primitives[i].X - WorldMinPoint.X,
                                   m_primitives[i].Y - WorldMinPoint.Y,
                                   m_primitives[i].Z - WorldMinPoint.Z,
                                   model, proj, view, out rx, out ry, out rz);
                // glu.Project returns y measured from the bottom of the window; subtracting it
                // from the viewport height gives y from the top, as (x, y) is given.
                ry = view[3] - ry;

                // The test is strict: with a click at (100, 100) and radius 5, a vertex at (103,
                // 104) gives 9 + 16 = 25, which is not below 25, so it is missed.
                if ((rx - x) * (rx - x) + (ry - y) * (ry - y) < radius * radius)
                {
                    if (rz > rzMax) rzMax = rz;

                    find = true;
                    // The key kept is that of the last hit vertex in list order, not the nearest
                    // one; with no keys loaded it stays -1, and -1 is what the mode switch
                    // records.
                    if (m_keys.Count > 0)
                        key = m_keys[i];
                }
            }

            if (find)
            {
                switch (mode)
                {
                    // Normal replaces the selection with this one key, Additive adds it if absent,
                    // and Exclusive toggles it.
                    case SelectManipulator.PickupMode.Normal:
                        m_selected.Clear();
                        m_selected.Add(key);
                        break;
                    case SelectManipulator.PickupMode.Additive:
                        if (!m_selected.Contains(key)) m_selected.Add(key);
                        break;
                    case SelectManipulator.PickupMode.Exclusive:
                        if (m_selected.Contains(key)) m_selected.Remove(key);
                        else m_selected.Add(key);
                        break;
                }
                m_selectedKey = key;
                // PointSelectionManipulator compares this depth across figures to choose one.
                zPosition = rzMax;
            }
            return find;
        }

        /// <summary>
        /// Selects all vertices whose projection falls inside the screen polygon and merges their
        /// keys into the selection by mode; Clear empties the selection and returns true.
        /// </summary>
        public override bool Inside(System.Drawing.PointF[] polygon, SelectManipulator.PickupMode mode)
        {
            if (mode == SelectManipulator.PickupMode.Clear)
            {
                m_selected.Clear();
                return true;
            }

            List<int> selected = new List<int>();
            
            double[] model = new double[16];
            double[] proj = new double[16];
            int[] view = new int[4];
            OpenGL.gl.GetDoublev(OpenGL.gl.GL_MODELVIEW_MATRIX, model);
            OpenGL.gl.GetDoublev(OpenGL.gl.GL_PROJECTION_MATRIX, proj);
            OpenGL.gl.GetIntegerv(OpenGL.gl.GL_VIEWPORT, view);

            Point2D[] poly = new Point2D[4];

            double rx = 0;
            double ry = 0;
            double rz = 0;

            bool find = false;

            int key = -1;
            for (int i = 0; i < m_primitives.Count; i++)
            {
                OpenGL.glu.Project(m_primitives[i].X - WorldMinPoint.X,
                                   m_primitives[i].Y - WorldMinPoint.Y,
                                   m_primitives[i].Z - WorldMinPoint.Z,
                                   model, proj, view, out rx, out ry, out rz);
                ry = view[3] - ry;

                if (Utilities.InsidePoly(rx, ry, polygon))
                {
                    // find becomes true for any vertex inside, even when no keys are loaded; Merge
                    // then receives an empty list.
                    find = true;
                    if (m_keys.Count > 0)
                    {
                        key = m_keys[i];
                        // A key is added once per vertex inside, so the list passed to Merge can
                        // hold repeats.
                        selected.Add(key);
                    }
                }
            }

            if (find)
            {
                SelectManipulator.Merge(m_selected, selected, mode);
            }
            return find;
        }

        /// <summary>
        /// Works like the polygon overload but uses an axis-aligned rectangle in top-down window
        /// pixels.
        /// </summary>
        public override bool Inside(System.Drawing.RectangleF rectangle, SelectManipulator.PickupMode mode)
        {
            if (mode == SelectManipulator.PickupMode.Clear)
            {
                m_selected.Clear();
                return true;
            }

            List<int> selected = new List<int>();
            
            double[] model = new double[16];
            double[] proj = new double[16];
            int[] view = new int[4];
            OpenGL.gl.GetDoublev(OpenGL.gl.GL_MODELVIEW_MATRIX, model);
            OpenGL.gl.GetDoublev(OpenGL.gl.GL_PROJECTION_MATRIX, proj);
            OpenGL.gl.GetIntegerv(OpenGL.gl.GL_VIEWPORT, view);

            Point2D[] poly = new Point2D[4];

            double rx = 0;
            double ry = 0;
            double rz = 0;

            bool find = false;

            int key = -1;
            for (int i = 0; i < m_primitives.Count; i++)
            {
                OpenGL.glu.Project(m_primitives[i].X - WorldMinPoint.X,
                                   m_primitives[i].Y - WorldMinPoint.Y,
                                   m_primitives[i].Z - WorldMinPoint.Z,
                               model, proj, view, out rx, out ry, out rz);
                ry = view[3] - ry;

                // Edges are inclusive: with X 10 and Width 20, every rx from 10 to 30 counts, both
                // ends included.
                if (rx >= rectangle.X && rx <= rectangle.X + rectangle.Width &&
                    ry >= rectangle.Y && ry <= rectangle.Y + rectangle.Height)
                {
                    find = true;
                    if (m_keys.Count > 0)
                    {
                        key = m_keys[i];
                        selected.Add(key);
                    }
                }
            }

            if (find)
            {
                SelectManipulator.Merge(m_selected, selected, mode);
            }
            return find;
        }

        /// <summary>
        /// Compiles one 32x32 bitmap per vertex, centred by the 16,16 origin and coloured by key;
        /// raster positions are in world coordinates shifted by WorldMinPoint like every other
        /// projection here. Returns the list id, which is new when 0 is passed.
        /// </summary>
        public uint MakeCompileList(uint clist, byte[] bitmapGL)
        {
            // The id passed in is reused after its contents are dropped; a new id is generated
            // only for 0.
            if (clist == 0) clist = OpenGL.gl.GenLists(1);
            else OpenGL.gl.DeleteLists(clist, 1);
            OpenGL.gl.NewList(clist, OpenGL.gl.GL_COMPILE);

            for (int i = 0; i < m_primitives.Count; i++)
            {
                if (m_keys.Count > 0)
                {
                    // The colour is set before RasterPos because OpenGL takes the raster colour at
                    // the moment the raster position is set; with no keys, every marker uses the
                    // colour current at that time.
                    System.Drawing.Color c = palette.GetColor(m_keys[i]);
                    ColorGL cgl = Utilities.MakeColor(c);
                    OpenGL.gl.Color3d(cgl.Colors[0], cgl.Colors[1], cgl.Colors[2]);
                }

                OpenGL.gl.RasterPos3d(m_primitives[i].X - WorldMinPoint.X, m_primitives[i].Y - WorldMinPoint.Y, m_primitives[i].Z - WorldMinPoint.Z);

                OpenGL.gl.Bitmap(32, 32, 16, 16, 0, 0, bitmapGL);
            }
            OpenGL.gl.EndList();
            return clist;
        }
        
        /// <summary>
        /// Marks selected vertices as 5-pixel smooth blue points with depth testing off, so they
        /// show through surfaces in front of them; nothing is drawn when no keys are loaded.
        /// </summary>
        public override void Draw()
        {
            if (!Visible) return;
            // All attributes are pushed, so PopAttrib at the end also restores the point size,
            // lighting, smoothing and depth state changed below.
            OpenGL.gl.PushAttrib(OpenGL.gl.GL_ALL_ATTRIB_BITS);
            float[] pointSizeBuf = new float[1];
            OpenGL.gl.GetFloatv(OpenGL.gl.GL_POINT_SIZE, pointSizeBuf);
            float pointSize = pointSizeBuf[0];
            OpenGL.gl.PointSize(5.0f);
            OpenGL.gl.Disable(OpenGL.gl.GL_LIGHTING);
            OpenGL.gl.Enable(OpenGL.gl.GL_POINT_SMOOTH);
            OpenGL.gl.Color3d(0, 0, 1.0);
            OpenGL.gl.Disable(OpenGL.gl.GL_DEPTH_TEST);
            OpenGL.gl.Begin(OpenGL.gl.GL_POINTS);
            for (int i = 0; i < m_primitives.Count; i++)
            {
                if (m_keys.Count > 0 && m_selected.Contains(m_keys[i]))
                    OpenGL.gl.Vertex3d(m_primitives[i].X - WorldMinPoint.X, m_primitives[i].Y - WorldMinPoint.Y, m_primitives[i].Z - WorldMinPoint.Z);
            }
            OpenGL.gl.End();
            OpenGL.gl.PointSize(pointSize);
            OpenGL.gl.Enable(OpenGL.gl.GL_LIGHTING);
            OpenGL.gl.Disable(OpenGL.gl.GL_POINT_SMOOTH);
            OpenGL.gl.Enable(OpenGL.gl.GL_DEPTH_TEST);
            OpenGL.gl.PopAttrib();
        }

        public override void Dispose()
        {
            // Only the position and key lists are released; after this, any method that walks
            // m_primitives or m_keys throws NullReferenceException, so the object must not be used
            // again.
            m_primitives.Clear();
            m_primitives = null;
            m_keys.Clear();
            m_keys = null;
        }
    }
}
