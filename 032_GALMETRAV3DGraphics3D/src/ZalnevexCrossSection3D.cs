/*
 * Renders a cross-section surface as textured triangles recorded in one OpenGL display list for a
 * single viewer. The constructor taking a TElement finds which interpretation key ("Geology",
 * "Hydrogeology", "Model") holds points, records it on the plugin and fills the bounding box that
 * GetMinMax reports. Update and UpdateSettings make the viewer's rendering context current, load
 * its style settings and call UpdateCompileList. That method reads point arrays from the plugin,
 * drops hidden points, groups and triangulates them in the unfolded section plane (distance along
 * section, Z), maps them back to world X, Y and hands them to MakeCompileList. Draw calls Update
 * whenever the object is visible, then replays the list with texturing on.
 */
using OpenGL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Services;
using GALMETRA.V3D.Backbone.Services.SettingsServices;
using GALMETRA.V3D.Backbone.Utility;
using GALMETRA.V3D.Business.Model;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Schemas;
using GALMETRA.V3D.Schemas.Geometry;
using GALMETRA.V3D.Settings;


namespace GALMETRA.V3D.Graphics3D
{
    class ZalnevexCrossSection3D : Generic3D
    {
        #region Private Properties


        /// <summary>
        /// Bounding box of the section; it starts inverted at ±1e35 so GetMinMax leaves the
        /// caller's box unchanged until MakeMinMax stores real extents.
        /// </summary>
        Point3D minPoint = new Point3D();
        Point3D maxPoint = new Point3D();

        /// <summary>
        /// OpenGL display list name; 0 means not yet allocated, and both MakeMinMax and
        /// MakeCompileList allocate it with GenLists(1) only in that case.
        /// </summary>
        uint compileList = 0;

        internal TElement m_Element;

        /// <summary>
        /// Key passed to IGeometry.GetObject to fetch this section's point arrays; MakeMinMax
        /// appends "/" and an interpretation type to it.
        /// </summary>
        string m_pointsKey;
        string m_SettingsPath = String.Empty;
        float m_fontSize;
        internal float m_lineWidth = 1f;

        ColorGL m_lineColor = new ColorGL(System.Drawing.Color.Bisque);
        /// <summary>
        /// Coordinate arrays stored by MakeMinMax from the interpretation that had points.
        /// </summary>
        double[] m_xs;
        double[] m_ys;
        double[] m_zs;
        /// <summary>
        /// Set by MakeMinMax to 0.2% of the summed X and Y extents.
        /// </summary>
        double m_radius;

        /// <summary>
        /// Style table for this object in this viewer; GetVisibleItem reads per-item visibility
        /// from it.
        /// </summary>
        PropertyTable m_visualSettings;
        Dictionary<string, System.Drawing.Bitmap> m_colorTextures;

        System.Drawing.Bitmap m_defaultTexture;

        bool m_ShowLabels = false;
        DirectTexts3D m_Labels = null;
        /// <summary>
        /// Marks that no draw has happened yet.
        /// </summary>
        bool firstDraw = true;
        #endregion Private Properties


        #region Constructors

        /// <summary>
        /// Without ViewerId or a points key, the Update call here relies on UpdateSettings
        /// returning early when no viewer is found.
        /// </summary>
        public ZalnevexCrossSection3D(object plugin)
        {
            m_refObject = plugin;
            minPoint.SetPosition(1e35, 1e35, 1e35);
            maxPoint.SetPosition(-1e35, -1e35, -1e35);
            Update();
        }

        /// <summary>
        /// Reads the points key and settings path from the "Sub" child of the XML element; without
        /// that child the constructor returns before Update.
        /// </summary>
        public ZalnevexCrossSection3D(object plugin, XmlElement elem)
        {
            m_refObject = plugin;
            minPoint.SetPosition(1e35, 1e35, 1e35);
            maxPoint.SetPosition(-1e35, -1e35, -1e35);
            m_XmlElement = elem;
            XmlElement subElem = (XmlElement)m_XmlElement.SelectSingleNode("Sub");
            if (subElem == null)
                return;

            m_pointsKey = subElem.GetAttribute("Key");
            if (subElem == null)
                m_SettingsPath = "/Style";
            else
                m_SettingsPath = subElem.InnerText;

            Update();
        }

        /// <summary>
        /// The points key comes from the element's first sub-collection entry; MakeMinMax runs
        /// before Update so the interpretation type is set on the plugin before UpdateCompileList
        /// reads it.
        /// </summary>
        public ZalnevexCrossSection3D(object plugin, TElement elem, Guid viewerId)
        {
            m_refObject = plugin;
            ViewerId = viewerId;
            minPoint.SetPosition(1e35, 1e35, 1e35);
            maxPoint.SetPosition(-1e35, -1e35, -1e35);
            m_Element = elem;
            m_pointsKey = elem.SubCollection[0].Key;
            string subType = elem.Type;

            m_SettingsPath = "/Style";
            Updated = true;

            MakeMinMax();
            Update();
        }

        #endregion


        #region Public methods

        /// <summary>
        /// Grows the caller's box to include this section's box, one axis at a time. Example:
        /// pmin.X = 10 and minPoint.X = 4 gives pmin.X = 4, while a minPoint.X still at 1e35 leaves
        /// it at 10.
        /// </summary>
        public override void GetMinMax(ref Point3D pmin, ref Point3D pmax)
        {
            if (minPoint.X < pmin.X)
                pmin.X = minPoint.X;
            if (minPoint.Y < pmin.Y)
                pmin.Y = minPoint.Y;
            if (minPoint.Z < pmin.Z)
                pmin.Z = minPoint.Z;
            if (maxPoint.X > pmax.X)
                pmax.X = maxPoint.X;
            if (maxPoint.Y > pmax.Y)
                pmax.Y = maxPoint.Y;
            if (maxPoint.Z > pmax.Z)
                pmax.Z = maxPoint.Z;
        }

        /// <summary>
        /// Swallows any exception from UpdateSettings and writes it to debug output, so a failure
        /// here never stops Draw.
        /// </summary>
        public override void Update()
        {
            try
            {
                UpdateSettings();
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine(e);
            }
        }

        /// <summary>
        /// Returns silently when ViewerId does not resolve to a View3D. A NullReferenceException
        /// while loading the stored settings switches the line colour to aqua and still rebuilds
        /// the list with whatever m_visualSettings already holds; any other exception is logged and
        /// rethrown.
        /// </summary>
        public override void UpdateSettings()
        {
            try
            {
                View3D viewer = null;
                object vwr = View3D.GetByGuid(ViewerId);
                if (!(vwr as View3D != null))
                {
                    return;
                }
                viewer = vwr as View3D;
                // The context must be current before UpdateCompileList issues GL calls, or the
                // list would be recorded into another viewer's context.
                viewer.RenderingContext.MakeCurrent();
                try
                {
                    ObjectSettings objectSettings = ServiceManager.Services.SettingsService.Store.GetObject((m_refObject as IIdentifiable).Id);

                    ExternalSettings externalSettings = objectSettings.GetExternalSettings(ViewerId);
                    m_visualSettings = externalSettings.Value.GetByPath(StringKey.Path_Style);
                }
                catch (NullReferenceException)
                {
                    m_lineColor = new ColorGL(System.Drawing.Color.Aqua);
                    UpdateCompileList();
                    return;
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    throw;
                }

               

                UpdateCompileList();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                throw;
            }
        }


        /// <summary>
        /// Because Update runs on each visible draw, the display list is rebuilt from the plugin's
        /// data on every frame before it is replayed.
        /// </summary>
        public override void Draw()
        {
            if (!Visible)
                return;
            Update();

            // Magic
            gl.PushAttrib(AttribMask.AllAttribBits);
            gl.Color3d(1, 1, 0);
            gl.TexParameteri(gl.TEXTURE_2D, gl.TEXTURE_WRAP_S, gl.REPEAT);
            gl.TexParameteri(gl.TEXTURE_2D, gl.TEXTURE_WRAP_T, gl.REPEAT);
            gl.TexParameteri(gl.TEXTURE_2D, gl.TEXTURE_MAG_FILTER, gl.LINEAR);
            gl.TexParameteri(gl.TEXTURE_2D, gl.TEXTURE_MIN_FILTER, gl.LINEAR);
            gl.TexEnvi(gl.TEXTURE_ENV, gl.TEXTURE_ENV_MODE, gl.MODULATE);
            gl.Enable(gl.TEXTURE_2D);
            // \Magic
            gl.Color3d(1, 1, 1);
            gl.CallList(compileList);
            // Magic #2
            gl.Disable(gl.TEXTURE_2D);
            gl.PopAttrib();
            // \Magic #2
        }
        #endregion Public methods


        #region Private methods

        /// <summary>
        /// Tries the interpretation keys in order and stops at the first whose X array is
        /// non-empty, storing that type on the plugin. A null result from GetObject returns at
        /// once, leaving the bounds untouched; otherwise the last fetched arrays give the bounds.
        /// </summary>
        private void MakeMinMax()
        {
            IGeometry geomInt = (m_refObject as IGeometry);
            if (geomInt == null)
                throw new Exception("IGeometry interface is required");

            bool result = false;
            object[] arrays = null;
            string[] types = {"Geology", "Hydrogeology", "Model"};

            int i = 0;
            while (result == false && i < 3)
            {
                arrays = geomInt.GetObject(m_pointsKey + "/" + types[i]);
                if (arrays == null)
                    return;

                double[] X = (double[]) arrays[0];
                if (X != null && X.Length != 0)
                {
                    result = true;
                    (m_refObject as IZalnevexInterpretation).CurrentInterpretationType = types[i];
                }
                i++;
            }

            double[] parameterXs = (double[])arrays[0];
            double[] parameterYs = (double[])arrays[1];
            double[] parameterZs = (double[])arrays[2];
            this.m_xs = parameterXs;
            this.m_ys = parameterYs;
            this.m_zs = parameterZs;
            Guid[] parameterIdGuids = (Guid[])arrays[3];
            // The list name is reserved here so a later MakeCompileList reuses it.
            if (compileList == 0)
                compileList = gl.GenLists(1);
            var parameterMinX = parameterXs.Min();
            var parameterMaxX = parameterXs.Max();
            var parameterMinY = parameterYs.Min();
            var parameterMaxY = parameterYs.Max();
            var parameterMinZ = parameterZs.Min();
            var parameterMaxZ = parameterZs.Max();
            // Example: X from 0 to 1000 and Y from 0 to 500 give 0.002 * (1000 + 500) = 3.
            double cf = 0.002*(parameterMaxX - parameterMinX + parameterMaxY - parameterMinY);
            m_radius = cf;

            if (maxPoint == null)
                maxPoint = new Point3D();
            if (minPoint == null)
                minPoint = new Point3D();

            maxPoint.X = parameterMaxX;
            maxPoint.Y = parameterMaxY;
            maxPoint.Z = parameterMaxZ;
            minPoint.X = parameterMinX;
            minPoint.Y = parameterMinY;
            minPoint.Z = parameterMinZ;
        }

        /// <summary>
        /// Returns the world-space length that matches the on-screen height of "()" in Tahoma at
        /// the legend station font size plus 2. It projects the triangle's first vertex (shifted by
        /// WorldMinPoint as in the list) to window coordinates, moves it that many pixels along X,
        /// unprojects, and measures the 3D distance. Textures thus repeat at a fixed screen size
        /// for the current view.
        /// </summary>
        private float GetTextureStepSize(Triangle tr)
        {
            View3D viewer = View3D.GetByGuid(ViewerId);

            // The settings are looked up by ViewerId itself; the "/Style" entry must be a
            // Settings4Viewer holding the legend table.
            ObjectSettings objectSettings = ServiceManager.Services.SettingsService.Store.GetObject(ViewerId);
            if (objectSettings == null) throw new ArgumentNullException("StoreUserInputToSettings error");
            ExternalSettings externalSettings = objectSettings.GetExternalSettings(ViewerId);
            if (externalSettings == null)
            {
                externalSettings = new ExternalSettings();
                objectSettings.SetViewer(ViewerId, "View3D", externalSettings);
            }
            Settings4Viewer settings4Viewer = (Settings4Viewer)externalSettings.Value["/Style"];


            String LegendPath = "/Style/Legend/Stations";
            PropertyTable LegendTable = (PropertyTable)(((PropertyTable)settings4Viewer)[LegendPath]);
            int fontsize = (int)LegendTable[StringKey.Size] + 2;

            

            System.Drawing.Bitmap myBitmap = new System.Drawing.Bitmap(100, 100);
            System.Drawing.Graphics graph = System.Drawing.Graphics.FromImage(myBitmap);
            System.Drawing.Font font = new System.Drawing.Font("Tahoma", fontsize);
            float letterWidth = graph.MeasureString("()", font).Height;


            double[] modelMatrix = new double[16];
            double[] projMatrix = new double[16];
            int[] viewport = new int[4];
            // These read the matrices current at call time, so the step depends on the view in
            // place when the list is rebuilt.
            gl.GetDoublev(gl.MODELVIEW_MATRIX, modelMatrix);
            gl.GetDoublev(gl.PROJECTION_MATRIX, projMatrix);
            gl.GetIntegerv(gl.VIEWPORT, viewport);
            double x, y, z;
            double f = tr.GetPoint(0).X - WorldMinPoint.X;
            double g = tr.GetPoint(0).Y - WorldMinPoint.Y;
            double h = tr.GetPoint(0).Z - WorldMinPoint.Z;
            glu.Project(f, g, h, modelMatrix, projMatrix, viewport, out x, out y, out z);
            double xf = x + letterWidth;
            double yf = y;
            double zf = z;
            double w2, x2, y2;
            // Despite their names, w2, x2 and y2 receive the unprojected X, Y and Z.
            glu.UnProject(xf, yf, zf, modelMatrix, projMatrix, viewport, out w2, out x2, out y2);

            float myCoord = (float)Math.Sqrt((w2 - f) * (w2 - f) + (x2 - g) * (x2 - g) + (y2 - h) * (y2 - h));
            // The bitmap, graphics and font exist only for measuring and are released before
            // returning.
            graph.Dispose();
            myBitmap.Dispose();
            font.Dispose();
            return myCoord;
        }

        /// <summary>
        /// Records the triangles into the display list, three vertices each, with s taken from
        /// dists (three per triangle, same order) and t from Z. With no triangles the steps stay
        /// 20; with a null WorldMinPoint nothing is recorded and the old list stays.
        /// </summary>
        private void MakeCompileList(List<Triangle> triangles, List<int> attrKeys,
    List<double> dists, List<string> textureIds, List<string> colors)
        {
            if (compileList == 0)
                compileList = gl.GenLists(1);
            if (WorldMinPoint == null)
                return;

            float myStep = 20;
            double ve = 1;
            float myStepZ = 20;
            if (triangles.Count > 0)
            {
                myStep = GetTextureStepSize(triangles[0]);
                View3D viewer = View3D.GetByGuid(ViewerId);
                ve = viewer.VerticalExaggeration;
                // Dividing by vertical exaggeration keeps textures square on screen. Example: step
                // 10 with exaggeration 2 gives a Z step of 5.
                myStepZ = (float)(myStep / ve);
            }

            gl.NewList(compileList, gl.COMPILE);

            gl.TexParameteri(gl.TEXTURE_2D, gl.TEXTURE_WRAP_S, gl.REPEAT);
            gl.TexParameteri(gl.TEXTURE_2D, gl.TEXTURE_WRAP_T, gl.REPEAT);
            gl.TexParameteri(gl.TEXTURE_2D, gl.TEXTURE_MAG_FILTER, gl.LINEAR);
            gl.TexParameteri(gl.TEXTURE_2D, gl.TEXTURE_MIN_FILTER, gl.LINEAR);
            gl.TexEnvi(gl.TEXTURE_ENV, gl.TEXTURE_ENV_MODE, gl.MODULATE);
            gl.Enable(gl.TEXTURE_2D);

            gl.Begin(gl.TRIANGLES);
            int triangleId = 0;
            string oldTextureId = "";
            string oldColor = "";
            System.Drawing.Bitmap myBitmap = null;
            foreach (Triangle t in triangles)
            {
                // A change of texture id or colour ends the current triangle batch, since a new
                // texture image cannot be loaded between Begin and End; runs of equal values share
                // one upload.
                if (textureIds[triangleId] != oldTextureId || colors[triangleId] != oldColor)
                {
                    gl.End();
                    oldTextureId = textureIds[triangleId];
                    oldColor = colors[triangleId];
                    // An empty id maps to the provider's "$Unknown$" texture.
                    if (string.IsNullOrEmpty(oldTextureId))
                        oldTextureId = "$Unknown$";
                    if (oldTextureId != null)
                        myBitmap = (m_refObject as ITextureProvider).GetTexture(oldTextureId);

                    gl.TexImage2D(gl.TEXTURE_2D, 0, gl.RGBA8, 0, myBitmap);

                    gl.Begin(gl.TRIANGLES);
                }

                // s is the distance along the section divided by the step, so with REPEAT wrapping
                // the texture tiles every step along the section and every Z step vertically.
                gl.TexCoord2d(dists[3 * triangleId] / myStep, t.GetPoint(0).Z / myStepZ);
                Vertex norm = t.GetNormal();
                // One normal per triangle, applied to all three vertices.
                gl.Normal3dv(norm.Coords);
                //0
                if (WorldMinPoint == null)
                    gl.Vertex3d(t.GetPoint(0).X, t.GetPoint(0).Y, t.GetPoint(0).Z);
                else
                    gl.Vertex3d(t.GetPoint(0).X - WorldMinPoint.X, t.GetPoint(0).Y - WorldMinPoint.Y, t.GetPoint(0).Z - WorldMinPoint.Z);
                

                //1
                gl.TexCoord2d(dists[3 * triangleId + 1] / myStep, t.GetPoint(1).Z / myStepZ);

                if (WorldMinPoint == null)
                    gl.Vertex3d(t.GetPoint(1).X, t.GetPoint(1).Y, t.GetPoint(1).Z);
                else
                    gl.Vertex3d(t.GetPoint(1).X - WorldMinPoint.X, t.GetPoint(1).Y - WorldMinPoint.Y, t.GetPoint(1).Z - WorldMinPoint.Z);
                

                //2
                gl.TexCoord2d(dists[3 * triangleId + 2] / myStep, t.GetPoint(2).Z / myStepZ);

                if (WorldMinPoint == null)
                    gl.Vertex3d(t.GetPoint(2).X, t.GetPoint(2).Y, t.GetPoint(2).Z);
                else
                    gl.Vertex3d(t.GetPoint(2).X - WorldMinPoint.X, t.GetPoint(2).Y - WorldMinPoint.Y, t.GetPoint(2).Z - WorldMinPoint.Z);
                

                triangleId++;
            }
            gl.End();
            gl.Disable(gl.TEXTURE_2D);
            gl.EndList();
        }

        private bool GetVisibleItem(string path)
        {
            // A missing settings entry counts as hidden; with no style settings stored at all
            // (the fallback in UpdateSettings) every item is shown.
            if (m_visualSettings == null)
                return true;
            var x = (PropertyTable)m_visualSettings[path];
            if (x != null)
                return (bool)x[StringKey.Visible];
            return false;
        }

        /// <summary>
        /// Returns one flag per item: true when both the whole cross-section line and the item
        /// under this interpretation type are visible. Settings are looked up again only when the
        /// cross or item value differs from the previous entry, so consecutive equal entries reuse
        /// the result. crosses must be at least as long as items; null or empty items give an empty
        /// list.
        /// </summary>
        private List<bool> GetActiveItems(string[] items, string[] crosses, string intType)
        {
            List<bool> results = new List<bool>();
            if (items == null || items.Length == 0)
                return results;
            string oldValue = items[0];
            string oldCross = crosses[0];
            bool isItemVisible = GetVisibleItem("/Style/CrossSection/Interpretation/" + oldCross + "/" + intType + "/" + oldValue);
            bool isWholeLineVisible = GetVisibleItem("/Style/CrossSection/" + oldCross);
            for (int i = 0; i < items.Length; i++)
            {
                if (crosses[i] != oldCross)
                {
                    oldCross = crosses[i];
                    isWholeLineVisible = GetVisibleItem("/Style/CrossSection/" + oldCross);
                }
                if (items[i] != oldValue)
                {
                    oldValue = items[i];
                    isItemVisible = GetVisibleItem("/Style/CrossSection/Interpretation/" + oldCross + "/" + intType + "/" + oldValue);
                }
                results.Add(isItemVisible && isWholeLineVisible);

            }
            return results;
        }
        /// <summary>
        /// Keeps the entries of vals whose flag at the same index is true, in order. Example: vals
        /// [a, b, c] with flags [true, false, true] gives [a, c]. actives needs at least as many
        /// entries as vals, and the result length is the number of true flags.
        /// </summary>
        private T[] getActiveValues<T>(T[] vals, List<bool> actives)
        {
            int count = actives.Count(x => x == true);
            T[] results = new T[count];
            for (int i = 0, j = 0; j < vals.Length; j++)
            {
                if (actives[j])
                {
                    results[i] = vals[j];
                    i++;
                }
            }
            return results;
        }
        /// <summary>
        /// Array slots: 0-2 X, Y, Z; 3 a Guid per point; 4 an integer key; 10 texture ids; 11
        /// colours; 12 distance along the section; 13 item names; 14 cross names. A null or empty
        /// result returns without touching the existing list.
        /// </summary>
        private void UpdateCompileList()
        {
            View3D view = View3D.GetByGuid(ViewerId);
            view.RenderingContext.MakeCurrent();
            IGeometry geomInt = (m_refObject as IGeometry);
            if (geomInt == null)
                throw new Exception("IGeometry interface is required");
            object[] arrays = geomInt.GetObject(m_pointsKey);


            if (arrays == null || arrays.Length == 0)
                return;

            double[] allXs = (double[])arrays[0];
            double[] allYs = (double[])arrays[1];
            double[] allZs = (double[])arrays[2];
            Guid[] idGuids = (Guid[])arrays[3];
            int[] intKeys = (int[])arrays[4];

            string[] colorStrings = (string[])arrays[11];
            string[] textureIds = (string[])arrays[10];
            double[] campDist = (double[])arrays[12];
            var attr = (string[])arrays[13];
            var cross = (string[])arrays[14];
            var intType = (m_refObject as IZalnevexInterpretation).CurrentInterpretationType;
            // Every per-point array is filtered with the same flags so they stay index-aligned.
            List<bool> actives = GetActiveItems(attr, cross, intType);
            allXs= getActiveValues(allXs, actives);
            allYs = getActiveValues(allYs, actives);
            allZs = getActiveValues(allZs, actives);
            idGuids = getActiveValues(idGuids, actives);
            intKeys = getActiveValues(intKeys, actives);
            colorStrings = getActiveValues(colorStrings, actives);
            campDist= getActiveValues(campDist, actives);
            textureIds = getActiveValues(textureIds, actives);


            

            // Splits the points into groups of consecutive equal Guids, each holding the lengths
            // of consecutive runs with equal integer keys. Example: Guids A,A,A,A,B,B,B with keys
            // 1,1,2,2,1,1,1 give groups [[2,2],[3]].
            List<List<int>> groups = new List<List<int>>();
            Guid oldId = Guid.Empty;
            int oldInt = -1;
            bool sk = true;
            int count = 0;
            List<int> currentGroup = new List<int>();
            for (int i = 0; i < allXs.Length; i++)
            {
                Guid id = idGuids[i];
                int iv = intKeys[i];
                if (iv != oldInt || id != oldId)
                {
                    // sk is true only before the first point of a new Guid, so no empty run length
                    // or empty group is stored.
                    if (!sk)
                        currentGroup.Add(count);
                    oldInt = iv;//preparing for next KList
                    count = 0;
                }
                if (id != oldId)
                {
                    if (!sk)
                    {
                        groups.Add(currentGroup);
                        sk = true;
                    }
                    currentGroup = new List<int>();
                    oldId = id;
                }

                sk = false;
                count++;
            }
            // Closes the final run and group, which the loop only closes when the next Guid
            // starts.
            if (count > 0)
                currentGroup.Add(count);
            if (currentGroup.Count > 0)
                groups.Add(currentGroup);

            // Index of the next point to read; it walks the filtered arrays in the same order as
            // the grouping loop.
            int counter = 0;

            List<Triangle> alltriangles = new List<Triangle>();
            List<int> allGroups = new List<int>();
            List<string> allColorStrings = new List<string>();
            List<string> alltextures = new List<string>();
            List<double> alldist = new List<double>();
            for (int probablyKEY = 0; probablyKEY < groups.Count; probablyKEY++)
            {
                // Texture and colour of a whole group come from its first point.
                string aTexture = textureIds[counter];
                string aColor = colorStrings[counter];
                List<int> g = groups[probablyKEY];
                Vertex[][] int1Vert = new Vertex[g.Count][];
                // Maps (distance along section, Z) back to world (X, Y) for this group, so
                // triangles built in the flat section plane can be placed in 3D.
                Dictionary<Tuple<double, double>, Tuple<double, double>> keys = new Dictionary<Tuple<double, double>, Tuple<double, double>>();
                for (int j = 0; j < g.Count; j++)
                {
                    int subCount = g[j] - 1;
                    bool repeatLast = true;
                    // A run whose last point repeats its first in X, Y and Z is closed: the repeat
                    // is left out of the vertices but still skipped in counter. Example: a closed
                    // run of 5 points yields 4 vertices and advances counter by 5.
                    if (!(allXs[counter] == allXs[counter + subCount] &&
                   allYs[counter] == allYs[counter + subCount]) ||
                   allZs[counter] != allZs[counter + subCount])
                    {
                        subCount++;
                        repeatLast = false;
                    }
                    int1Vert[j] = new Vertex[subCount];
                    for (int i = 0; i < subCount; i++)
                    {
                         // Vertices are built in the unfolded plane, with Y holding distance along
                         // the section and X fixed at 0.
                         Vertex v = new Vertex(0, campDist[counter], allZs[counter]);
                        int1Vert[j][i] = v;
                        var key = new System.Tuple<double, double>(campDist[counter], allZs[counter]);
                        // When two points share the same distance and Z, the first point's X, Y
                        // stays in the map.
                        if(!keys.Keys.Contains(key))
                            keys.Add(new System.Tuple<double, double>(campDist[counter], allZs[counter]),
                                new System.Tuple<double, double>(allXs[counter], allYs[counter]));
                        else
                        {
                            System.Console.WriteLine("gogo");
                        }
                        counter++;
                    }
                    if (repeatLast)
                        counter++;
                }
                List<Triangle> int1Triangle;
                // The comparison is with the total number of filtered points, so only when every
                // run in the data has exactly three points does each run become one triangle from
                // its first three vertices.
                if (g.Count * 3 == allXs.Length)//it is triangles
                {
                    int1Triangle = new List<Triangle>();
                    for (int r = 0; r < g.Count; r++)
                    {
                        Triangle newTri = new Triangle(new Vertex[] { int1Vert[r][0], int1Vert[r][1], int1Vert[r][2] });
                        int1Triangle.Add(newTri);
                    }
                }
                else
                {
                    int1Triangle = Triangle.MakeTrianglesArray(int1Vert, -1, g.Count);
                }

                // Each triangle corner is looked up by its plane (Y, Z) in keys and rebuilt at
                // world X, Y with the same Z; a triangle with any corner not found exactly is
                // dropped, and only kept triangles add their three distances to alldist.
                var int11Triangle = new List<Triangle>();
                foreach (Triangle tr in int1Triangle)
                {
                    var trVerts = new Vertex[3];
                    bool safe = true;
                    for (int ss = 0; ss < 3; ss++)
                    {
                        Tuple<double, double> fff = new Tuple<double, double>(tr.GetPoint(ss).Y, tr.GetPoint(ss).Z);
                        if (keys.Keys.Contains(fff))
                        {
                            Tuple<double, double> potent = keys[new System.Tuple<double, double>(tr.GetPoint(ss).Y, tr.GetPoint(ss).Z)];
                            trVerts[ss] = new Vertex(potent.Item1, potent.Item2, tr.GetPoint(ss).Z);
                        }
                        else
                        {
                            safe = false;
                        }
                    }
                    if (safe)
                    {
                        Triangle newTriang = new Triangle(new Vertex[] {trVerts[0],
                        trVerts[1],trVerts[2]});
                        int11Triangle.Add(newTriang);
                        alldist.Add(tr.GetPoint(0).Y);
                        alldist.Add(tr.GetPoint(1).Y);
                        alldist.Add(tr.GetPoint(2).Y);
                    }
                }
                // These lists are filled for every kept triangle, so they stay index-aligned with
                // alltriangles.
                alltriangles.AddRange(int11Triangle);
                // These lists are filled for every kept triangle, so they stay index-aligned with
                // alltriangles.
                foreach (Triangle tr in int11Triangle)
                {
                    allGroups.Add(probablyKEY);
                    // allColorStrings collects texture ids and alltextures collects colours, which
                    // matches the order of MakeCompileList's textureIds and colors parameters.
                    allColorStrings.Add(aTexture);
                    alltextures.Add(aColor);
                }
            }
            MakeCompileList(alltriangles, allGroups, alldist, allColorStrings, alltextures);
        }

        /// <summary>
        /// Builds a white default bitmap and one 64×64 solid bitmap per distinct colour string,
        /// replacing any earlier dictionary.
        /// </summary>
        private void MakeTexturesForColors(List<string> colors)
        {
            m_defaultTexture = GenerateBitmapFromColor(System.Drawing.Color.White);
            m_colorTextures = new Dictionary<string, System.Drawing.Bitmap>();
            foreach (string colour in colors)
            {
                if (!m_colorTextures.Keys.Contains(colour))
                    m_colorTextures.Add(colour,
                        GenerateColorBitmap(colour));
            }
        }
        /// <summary>
        /// The string is parsed as a signed 32-bit ARGB value and its alpha forced to 255. Example:
        /// "255" becomes opaque pure blue. A non-numeric string makes Convert.ToInt32 throw.
        /// </summary>
        private System.Drawing.Bitmap GenerateColorBitmap(string colour)
        {

            System.Drawing.Color clr = System.Drawing.Color.FromArgb(Convert.ToInt32(colour));
            clr = System.Drawing.Color.FromArgb(255, clr.R, clr.G, clr.B);
            System.Drawing.Bitmap myBitmap = new System.Drawing.Bitmap(64, 64);
            for (int x = 0; x < 64; x++)
            {
                for (int y = 0; y < 64; y++)
                {
                    myBitmap.SetPixel(x, y, clr);
                }
            }
            return myBitmap;
        }
        /// <summary>
        /// Fills a 64×64 bitmap pixel by pixel with the given colour, keeping its alpha.
        /// </summary>
        private System.Drawing.Bitmap GenerateBitmapFromColor(System.Drawing.Color clr)
        {
            System.Drawing.Bitmap myBitmap = new System.Drawing.Bitmap(64, 64);
            for (int x = 0; x < 64; x++)
            {
                for (int y = 0; y < 64; y++)
                {
                    myBitmap.SetPixel(x, y, clr);
                }
            }
            return myBitmap;
        }
        #endregion
    }
}
