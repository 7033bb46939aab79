/*
 * Builds and draws a coloured surface over the outer faces of the active cells of a structured
 * grid, trimmed to where an attribute reaches a chosen iso level. The constructor reads node
 * coordinates from the owner geometry, splits the isosurface key into an attribute key and a
 * level, and calls Update. Update pulls settings, takes coordinates and the attribute from the
 * shared VGrid, and collects boundary quads as triangle pairs with one value per vertex. It then
 * clips each triangle against the level and packs the rest into flat float arrays with one texture
 * coordinate per vertex, which Draw feeds to OpenGL with the colour template as a 1D texture. A
 * rebuild needs the Updated flag set, an attribute resolved by UpdateSettings and a world minimum
 * point in at, which SetWorldMinPoint provides.
 */
using System;
using System.Collections.Generic;

using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Schemas.Geometry;
using GALMETRA.V3D.Settings;
using OpenGL;
using System.Xml.Serialization;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Services;
using GALMETRA.V3D.Backbone.Services.SettingsServices;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
using GALMETRA.V3D.Backbone.Utility;
using GALMETRA.V3D.Business.Model;
using System.Drawing;
using System.Collections;


namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
    /// Renderable object for the clipped border surface; it is both a Generic3D drawn by the viewer
    /// and an IGeometry answering queries through a small schema of its own.
    /// </summary>
    public class BorderSurface3D : Generic3D, IPlugin, IIdentifiable, IGeometry
    {
        /// <summary>
        /// Identity of this object, also the key under which UpdateSettings looks up its own
        /// settings in the settings store.
        /// </summary>
        private Guid m_id;
        /// <summary>
        /// Owner passed to the constructor; it is used as IGeometry there and later read as
        /// IPlugin, IIdentifiable and ISpatialAttributes.
        /// </summary>
        private object m_owner;
        /// <summary>
        /// Key handed to the owner's GetObject to fetch the coordinate arrays.
        /// </summary>
        private string m_borderKey;
        /// <summary>
        /// Text of the form "&lt;attribute key&gt; = &lt;level&gt;", split by ScanIsoName and also
        /// used whole as a key into the isosurface settings table.
        /// </summary>
        private string m_isosurfaceKey;
        /// <summary>
        /// Attribute sampled by position as m_CFValue[x, y, z]; it stays null until UpdateSettings
        /// finds a matching key, and the build steps test it before use.
        /// </summary>
        private ICFValue m_CFValue;
        /// <summary>
        /// Node coordinate arrays indexed [k, j, i] (z layer, y row, x column); first taken from
        /// the owner, then replaced by the VGrid arrays on each Update.
        /// </summary>
        private IArray3D<double> m_xs;
        private IArray3D<double> m_ys;
        private IArray3D<double> m_zs;
        /// <summary>
        /// Active flags; in the side builders a null mask together with a null attribute selects
        /// the plain path that tiles the whole outer grid face.
        /// </summary>
        private IArray3D<bool> m_as;
        private int m_nX;
        private int m_nY;
        private int m_nZ;
        /// <summary>
        /// Attribute sampled at each node by MakeArray, in the same [k, j, i] layout as the
        /// coordinates.
        /// </summary>
        double[, ,] m_value = null;
        /// <summary>
        /// Attribute key part of m_isosurfaceKey, the text before " = ".
        /// </summary>
        private string m_isoCFValueKey;
        /// <summary>
        /// Colour template whose palette Draw uploads as the 1D texture.
        /// </summary>
        private ColorTemplate m_colorTemplate;
        /// <summary>
        /// Sides of the grid; the values 0 to 5 also index m_triangles.
        /// </summary>
        private enum BorderType
        {
            Left = 0,
            Right = 1,
            Front = 2,
            Back = 3,
            Top = 4,
            Bottom = 5
        }
        /// <summary>
        /// One vertex list per BorderType, three vertices per triangle; GetObject flattens them one
        /// after another in enum order.
        /// </summary>
        private List<Vertex>[] m_triangles = new List<Vertex>[6];
        private Dictionary<string, Surface> m_surfaces = new Dictionary<string, Surface>();
        /// <summary>
        /// Attribute range from Utilities.GetMinMaxAttribute, used to map values onto texture
        /// coordinates from 0 to 1.
        /// </summary>
        private double m_minAttrValue, m_maxAttrValue;
        /// <summary>
        /// Schema element for this surface, kind triangle, with facets and normals sub-elements;
        /// UpdateSettings adds the matching CF value to it.
        /// </summary>
        private Schemas.Geometry.TElement m_elem = null;
        private Schemas.Geometry.Geometry m_geo = null;
        /// <summary>
        /// Iso level, -1 until ScanIsoName parses the key; AddFromTriangle drops every part of a
        /// triangle whose values are below it.
        /// </summary>
        private double m_isoLevel = -1;
        /// <summary>
        /// Flat x, y, z floats, three per vertex, relative to the world minimum point.
        /// </summary>
        private float[] m_vertices;
        /// <summary>
        /// Parallel to m_vertices: each triangle's flat normal repeated for its three vertices.
        /// </summary>
        private float[] m_normals;
        /// <summary>
        /// One texture coordinate per vertex, either from the attribute range or 0.67 for cut-off
        /// triangles.
        /// </summary>
        private float[] m_textures;
        /// <summary>
        /// Number of vertices passed to DrawArrays, equal to the length of m_textures.
        /// </summary>
        private int m_verticesCount;
        /// <summary>
        /// Triangles from MakeBorder before clipping; the value list built alongside it runs
        /// parallel.
        /// </summary>
        private List<Vertex> m_boundary = null;
        /// <summary>
        /// Shared grid that supplies coordinates, active flags and per-node attribute values
        /// (AttrValues) once SetAttribute has been called.
        /// </summary>
        private VGrid m_virtGrid;
        /// <summary>
        /// Transparency read from the isosurface settings and copied into this object's colour
        /// settings.
        /// </summary>
        private int m_transparency = 0;
        /// <summary>
        /// Creates the six per-side lists so GetObject can iterate them; it sets no owner, grid or
        /// key.
        /// </summary>
        public BorderSurface3D()
        {
            for (int i = 0; i < m_triangles.Length; i++)
            {
                m_triangles[i] = new List<Vertex>();
            }
        }
        /// <summary>
        /// Needs an owner implementing IGeometry whose GetObject(borderKey) returns at least three
        /// IArray3D&lt;double&gt; coordinate arrays, and an isosurface key containing " = ";
        /// otherwise a cast, null or parse exception is thrown here.
        /// </summary>
        public BorderSurface3D(object parent, string borderKey, Guid viewerId, string isosurfaceKey, ColorTemplate template, VGrid vgrid)
        {
            m_id = Guid.NewGuid();
            m_owner = parent;
            // m_refObject is the base member through which later attribute, settings and plugin
            // lookups go.
            m_refObject = m_owner;
            m_borderKey = borderKey;
            m_isosurfaceKey = isosurfaceKey;
            m_colorTemplate = template;
            m_virtGrid = vgrid;
            IGeometry geometry = m_owner as IGeometry;
            // Elements 0 to 2 are the x, y and z coordinate arrays; an optional fourth element is
            // the active mask.
            object[] geos = geometry.GetObject(m_borderKey);
            m_xs = (IArray3D<double>)geos[0];
            m_ys = (IArray3D<double>)geos[1];
            m_zs = (IArray3D<double>)geos[2];
            if (geos.Length > 3)
                m_as = (IArray3D<bool>)geos[3];
            ViewerId = viewerId;
            // Each size comes from the array dimension that runs along that axis: dimension 2 for
            // x, 1 for y and 0 for z, which matches the [k, j, i] indexing used everywhere.
            m_nX = m_xs.GetLength(2);
            m_nY = m_ys.GetLength(1);
            m_nZ = m_zs.GetLength(0);
            // Schema with facet and normal sub-elements keyed BorderPoints and BorderNormals, the
            // two keys GetObject answers from its own data.
            m_elem = new TElement();
            TSubElement t = new TSubElement();
            t.Type = "facets";
            t.Key = "BorderPoints";
            m_elem.SubCollection.Add(t);
            TSubElement ts = new TSubElement();
            ts.Type = "normals";
            ts.Key = "BorderNormals";
            m_elem.SubCollection.Add(ts);
            m_elem.Type = "Surface";
            m_elem.Name = "Border";
            m_elem.Kind = "triangle";
            Schemas.Geometry.Geometry geo = new Schemas.Geometry.Geometry();
            geo.ElementCollection.Add(m_elem);
            m_geo = geo;
            // Must precede Update, since UpdateSettings and the clipping read the key and level
            // set here.
            ScanIsoName();
            // Builds only if the Updated flag is set and both an attribute and a world minimum
            // point are available; otherwise the mesh appears on a later Update.
            Update();

        }
        /// <summary>
        /// Samples the attribute at every node's coordinates into m_value in [k, j, i] order and
        /// does nothing without an attribute; a grid of 3 by 2 by 4 nodes takes 24 lookups.
        /// </summary>
        private void MakeArray()
        {
            if (m_CFValue == null)
                return;
            m_value = new double[m_nZ, m_nY, m_nX];
            for (int i = 0; i < m_nX; i++)
            {
                for (int j = 0; j < m_nY; j++)
                {
                    for (int k = 0; k < m_nZ; k++)
                        m_value[k, j, i] = m_CFValue[m_xs[k, j, i], m_ys[k, j, i], m_zs[k, j, i]];
                }
            }
        }

        /// <summary>
        /// Tells whether node (i, j, k) has a usable value: with neither attribute nor mask every
        /// node passes; with an attribute, nodes whose VGrid value has magnitude below 1e25 pass;
        /// any other case, including a mask without an attribute, fails. The arguments come as i,
        /// j, k, while the array is read [k, j, i].
        /// </summary>
        private bool GoodPoint(int i, int j, int k)
        {
            if (m_CFValue == null && m_as == null)
                return true;
            if (m_CFValue != null)
            {
                double val = m_virtGrid.AttrValues[k, j, i];
                if (Math.Abs(val) < 1e25)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the VGrid active flag at [k, j, i]; the type argument takes no part in the
        /// result. Indices above n - 2, the last cell index for n nodes along an axis, are clamped
        /// to n - 2, so with nZ = 5 a k of 4 reads layer 3.
        /// </summary>
        private bool VerifyIndex(BorderType type, int k, int j, int i)
        {
            if (k > m_nZ - 2)
                k = m_nZ - 2;
            if (j > m_nY - 2)
                j = m_nY - 2;
            if (i > m_nX - 2)
                i = m_nX - 2;
            return m_virtGrid.ActiveValues[k, j, i];
        }

        // Faces forms in tow pair of triangles!
        private List<Vertex> MakeBorderLeft(List<double> vals)
        {
            // Returns triangles for the low-x side. With neither attribute nor mask it tiles the
            // whole i = 0 node plane, two triangles per quad. Otherwise it walks x layers from nX
            // - 2 down and emits a quad on node plane i wherever i is 0, or the VerifyIndex test
            // passes on layer i and fails on layer i - 1, appending each vertex's VGrid value to
            // vals so vals stays parallel to the result.
            List<Vertex> result = new List<Vertex>();
            if (m_CFValue == null && m_as == null)
            {
                for (int j = 0; j < m_nY - 1; j++)
                {
                    for (int k = 0; k < m_nZ - 1; k++)
                    {
                        double x0 = m_xs[k, j, 0];
                        double y0 = m_ys[k, j, 0];
                        double z0 = m_zs[k, j, 0];
                        double x1 = m_xs[k, j + 1, 0];
                        double y1 = m_ys[k, j + 1, 0];
                        double z1 = m_zs[k, j + 1, 0];
                        double x2 = m_xs[k + 1, j + 1, 0];
                        double y2 = m_ys[k + 1, j + 1, 0];
                        double z2 = m_zs[k + 1, j + 1, 0];
                        double x3 = m_xs[k + 1, j, 0];
                        double y3 = m_ys[k + 1, j, 0];
                        double z3 = m_zs[k + 1, j, 0];
                        Vertex v0 = new Vertex(x0, y0, z0);
                        Vertex v1 = new Vertex(x1, y1, z1);
                        Vertex v2 = new Vertex(x2, y2, z2);
                        Vertex v3 = new Vertex(x3, y3, z3);
                        // Each quad is split along its v0 to v2 diagonal into (v0, v1, v2) and
                        // (v0, v2, v3); both keep the corner order of the quad, so they face the
                        // same way.
                        result.Add(v0);
                        result.Add(v1);
                        result.Add(v2);
                        result.Add(v0);
                        result.Add(v2);
                        result.Add(v3);
                    }
                }
                return result;
            }
            else
            {
                for (int i = m_nX - 2; i >= 0; i--)
                {
                    bool found = false;
                    for (int j = 0; j < m_nY - 1; j++)
                    {
                        for (int k = 0; k < m_nZ - 1; k++)
                        {
                            // The i == 0 test short-circuits, so VerifyIndex is never asked about
                            // layer -1.
                            if (i == 0 ||
                                (VerifyIndex(BorderType.Left, i, j, k) && !VerifyIndex(BorderType.Left, i - 1, j, k)))
                            {
                                double x0 = m_xs[k, j, i];
                                double y0 = m_ys[k, j, i];
                                double z0 = m_zs[k, j, i];
                                double x1 = m_xs[k, j + 1, i];
                                double y1 = m_ys[k, j + 1, i];
                                double z1 = m_zs[k, j + 1, i];
                                double x2 = m_xs[k + 1, j + 1, i];
                                double y2 = m_ys[k + 1, j + 1, i];
                                double z2 = m_zs[k + 1, j + 1, i];
                                double x3 = m_xs[k + 1, j, i];
                                double y3 = m_ys[k + 1, j, i];
                                double z3 = m_zs[k + 1, j, i];
                                Vertex v0 = new Vertex(x0, y0, z0);
                                Vertex v1 = new Vertex(x1, y1, z1);
                                Vertex v2 = new Vertex(x2, y2, z2);
                                Vertex v3 = new Vertex(x3, y3, z3);
                                result.Add(v0);
                                result.Add(v1);
                                result.Add(v2);
                                // One value per emitted vertex, in the same order as the vertices,
                                // taken from the VGrid nodes at the quad corners.
                                vals.Add(m_virtGrid.AttrValues[k, j, i]);
                                vals.Add(m_virtGrid.AttrValues[k, j + 1, i]);
                                vals.Add(m_virtGrid.AttrValues[k + 1, j + 1, i]);
                                result.Add(v0);
                                result.Add(v2);
                                result.Add(v3);
                                vals.Add(m_virtGrid.AttrValues[k, j, i]);
                                vals.Add(m_virtGrid.AttrValues[k + 1, j + 1, i]);
                                vals.Add(m_virtGrid.AttrValues[k + 1, j, i]);
                            }
                        }
                    }
                    if (found)
                        break;
                }
                return result;
            }
        }
        // Faces forms in tow pair of triangles!
        private List<Vertex> MakeBorderRight(List<double> vals)
        {
            // Builds the high-x side the same way as the low-x side: the plain path tiles the i =
            // nX - 1 node plane; the masked path walks x layers upward and emits on node plane i
            // when i is nX - 2, or the test passes on i and fails on i + 1, recording per-vertex
            // values in vals.
            List<Vertex> result = new List<Vertex>();
            if (m_CFValue == null && m_as == null)
            {
                int i = m_nX - 1;
                for (int j = 0; j < m_nY - 1; j++)
                {
                    for (int k = 0; k < m_nZ - 1; k++)
                    {
                        double x0 = m_xs[k, j, i];
                        double y0 = m_ys[k, j, i];
                        double z0 = m_zs[k, j, i];
                        double x1 = m_xs[k, j + 1, i];
                        double y1 = m_ys[k, j + 1, i];
                        double z1 = m_zs[k, j + 1, i];
                        double x2 = m_xs[k + 1, j + 1, i];
                        double y2 = m_ys[k + 1, j + 1, i];
                        double z2 = m_zs[k + 1, j + 1, i];
                        double x3 = m_xs[k + 1, j, i];
                        double y3 = m_ys[k + 1, j, i];
                        double z3 = m_zs[k + 1, j, i];
                        Vertex v0 = new Vertex(x0, y0, z0);
                        Vertex v1 = new Vertex(x1, y1, z1);
                        Vertex v2 = new Vertex(x2, y2, z2);
                        Vertex v3 = new Vertex(x3, y3, z3);
                        result.Add(v0);
                        result.Add(v1);
                        result.Add(v2);
                        result.Add(v0);
                        result.Add(v2);
                        result.Add(v3);
                    }
                }
                return result;
            }
            else
            {
                for (int i = 0; i < m_nX - 1; i++)
                {
                    bool found = false;
                    for (int j = 0; j < m_nY - 1; j++)
                    {
                        for (int k = 0; k < m_nZ - 1; k++)
                        {
                            // The i == nX - 2 test short-circuits before layer i + 1 is examined.
                            if (i == m_nX - 2 ||
                                (VerifyIndex(BorderType.Right, i, j, k) && !VerifyIndex(BorderType.Right, i + 1, j, k)))
                            {
                                double x0 = m_xs[k, j, i];
                                double y0 = m_ys[k, j, i];
                                double z0 = m_zs[k, j, i];
                                double x1 = m_xs[k, j + 1, i];
                                double y1 = m_ys[k, j + 1, i];
                                double z1 = m_zs[k, j + 1, i];
                                double x2 = m_xs[k + 1, j + 1, i];
                                double y2 = m_ys[k + 1, j + 1, i];
                                double z2 = m_zs[k + 1, j + 1, i];
                                double x3 = m_xs[k + 1, j, i];
                                double y3 = m_ys[k + 1, j, i];
                                double z3 = m_zs[k + 1, j, i];
                                Vertex v0 = new Vertex(x0, y0, z0);
                                Vertex v1 = new Vertex(x1, y1, z1);
                                Vertex v2 = new Vertex(x2, y2, z2);
                                Vertex v3 = new Vertex(x3, y3, z3);
                                result.Add(v0);
                                result.Add(v1);
                                result.Add(v2);
                                vals.Add(m_virtGrid.AttrValues[k, j, i]);
                                vals.Add(m_virtGrid.AttrValues[k, j + 1, i]);
                                vals.Add(m_virtGrid.AttrValues[k + 1, j + 1, i]);
                                result.Add(v0);
                                result.Add(v2);
                                result.Add(v3);
                                vals.Add(m_virtGrid.AttrValues[k, j, i]);
                                vals.Add(m_virtGrid.AttrValues[k + 1, j + 1, i]);
                                vals.Add(m_virtGrid.AttrValues[k + 1, j, i]);
                            }
                        }
                    }
                    if (found)
                        break;
                }
                return result;
            }
        }
        // Faces forms in tow pair of triangles!
        private List<Vertex> MakeBorderFront(List<double> vals)
        {
            // Builds the high-y side: the plain path tiles the j = nY - 1 node plane with quads
            // spanning i and k; the masked path walks y layers upward and emits on plane j when j
            // is nY - 2, or the test passes on j and fails on j + 1.
            List<Vertex> result = new List<Vertex>();
            if (m_CFValue == null && m_as == null)
            {
                int j = m_nY - 1;
                for (int i = 0; i < m_nX - 1; i++)
                {
                    for (int k = 0; k < m_nZ - 1; k++)
                    {
                        double x0 = m_xs[k, j, i];
                        double y0 = m_ys[k, j, i];
                        double z0 = m_zs[k, j, i];
                        double x1 = m_xs[k, j, i + 1];
                        double y1 = m_ys[k, j, i + 1];
                        double z1 = m_zs[k, j, i + 1];
                        double x2 = m_xs[k + 1, j, i + 1];
                        double y2 = m_ys[k + 1, j, i + 1];
                        double z2 = m_zs[k + 1, j, i + 1];
                        double x3 = m_xs[k + 1, j, i];
                        double y3 = m_ys[k + 1, j, i];
                        double z3 = m_zs[k + 1, j, i];
                        Vertex v0 = new Vertex(x0, y0, z0);
                        Vertex v1 = new Vertex(x1, y1, z1);
                        Vertex v2 = new Vertex(x2, y2, z2);
                        Vertex v3 = new Vertex(x3, y3, z3);
                        result.Add(v0);
                        result.Add(v1);
                        result.Add(v2);
                        result.Add(v0);
                        result.Add(v2);
                        result.Add(v3);
                    }
                }
                return result;
            }
            else
            {
                for (int j = 0; j < m_nY - 1; j++)
                {
                    bool found = false;
                    for (int i = 0; i < m_nX - 1; i++)
                    {
                        for (int k = 0; k < m_nZ - 1; k++)
                        {
                            // The j == nY - 2 test short-circuits before j + 1 is examined.
                            if (j == m_nY - 2 ||
                                (VerifyIndex(BorderType.Front, i, j, k) && !VerifyIndex(BorderType.Front, i, j + 1, k)))
                            {
                                double x0 = m_xs[k, j, i];
                                double y0 = m_ys[k, j, i];
                                double z0 = m_zs[k, j, i];
                                double x1 = m_xs[k, j, i + 1];
                                double y1 = m_ys[k, j, i + 1];
                                double z1 = m_zs[k, j, i + 1];
                                double x2 = m_xs[k + 1, j, i + 1];
                                double y2 = m_ys[k + 1, j, i + 1];
                                double z2 = m_zs[k + 1, j, i + 1];
                                double x3 = m_xs[k + 1, j, i];
                                double y3 = m_ys[k + 1, j, i];
                                double z3 = m_zs[k + 1, j, i];
                                Vertex v0 = new Vertex(x0, y0, z0);
                                Vertex v1 = new Vertex(x1, y1, z1);
                                Vertex v2 = new Vertex(x2, y2, z2);
                                Vertex v3 = new Vertex(x3, y3, z3);
                                result.Add(v0);
                                result.Add(v1);
                                result.Add(v2);
                                vals.Add(m_virtGrid.AttrValues[k, j, i]);
                                vals.Add(m_virtGrid.AttrValues[k, j, i + 1]);
                                vals.Add(m_virtGrid.AttrValues[k + 1, j, i + 1]);
                                result.Add(v0);
                                result.Add(v2);
                                result.Add(v3);
                                vals.Add(m_virtGrid.AttrValues[k, j, i]);
                                vals.Add(m_virtGrid.AttrValues[k + 1, j, i + 1]);
                                vals.Add(m_virtGrid.AttrValues[k + 1, j, i]);
                            }
                        }
                    }
                    if (found)
                        break;
                }
                return result;
            }
        }

        /// <summary>
        /// Scans every node, samples the attribute at its coordinates and keeps the smallest and
        /// largest values whose magnitude is below 1e25, so huge marker values do not stretch the
        /// range. Without an attribute both are 0; if no value qualifies, min stays double.MaxValue
        /// and max double.MinValue, and UpdateSettings then leaves the cut level alone because max
        /// &gt; min fails.
        /// </summary>
        private void GetMinMax(out double min, out double max)
        {
            if (m_CFValue == null)
            {
                min = 0;
                max = 0;
            }
            else
            {
                min = double.MaxValue;
                max = double.MinValue;
                for (int i = 0; i < m_nX; i++)
                {
                    for (int j = 0; j < m_nY; j++)
                    {
                        for (int k = 0; k < m_nZ; k++)
                        {
                            double x = m_xs[k, j, i];
                            double y = m_ys[k, j, i];
                            double z = m_zs[k, j, i];
                            double cfValue = m_CFValue[x, y, z];
                            if (Math.Abs(cfValue) < 1e25)
                            {
                                if (cfValue > max)
                                    max = cfValue;
                                if (cfValue < min)
                                    min = cfValue;
                            }
                        }
                    }
                }
            }
        }


        // Faces forms in tow pair of triangles!
        private List<Vertex> MakeBorderBack(List<double> vals)
        {
            // Builds the low-y side: the plain path tiles the j = 0 node plane; the masked path
            // walks y layers down from nY - 2 and emits on plane j when j is 0, or the test passes
            // on j and fails on j - 1.
            List<Vertex> result = new List<Vertex>();
            if (m_CFValue == null && m_as == null)
            {
                int j = 0;
                for (int i = 0; i < m_nX - 1; i++)
                {
                    for (int k = 0; k < m_nZ - 1; k++)
                    {
                        double x0 = m_xs[k, j, i];
                        double y0 = m_ys[k, j, i];
                        double z0 = m_zs[k, j, i];
                        double x1 = m_xs[k, j, i + 1];
                        double y1 = m_ys[k, j, i + 1];
                        double z1 = m_zs[k, j, i + 1];
                        double x2 = m_xs[k + 1, j, i + 1];
                        double y2 = m_ys[k + 1, j, i + 1];
                        double z2 = m_zs[k + 1, j, i + 1];
                        double x3 = m_xs[k + 1, j, i];
                        double y3 = m_ys[k + 1, j, i];
                        double z3 = m_zs[k + 1, j, i];
                        Vertex v0 = new Vertex(x0, y0, z0);
                        Vertex v1 = new Vertex(x1, y1, z1);
                        Vertex v2 = new Vertex(x2, y2, z2);
                        Vertex v3 = new Vertex(x3, y3, z3);
                        result.Add(v0);
                        result.Add(v1);
                        result.Add(v2);
                        result.Add(v0);
                        result.Add(v2);
                        result.Add(v3);
                    }
                }
                return result;
            }
            else
            {
                for (int j = m_nY - 2; j >= 0; j--)
                {
                    bool found = false;
                    for (int i = 0; i < m_nX - 1; i++)
                    {
                        for (int k = 0; k < m_nZ - 1; k++)
                        {
                            // The j == 0 test short-circuits, so j - 1 is never examined at the
                            // first layer.
                            if (j == 0 ||
                                (VerifyIndex(BorderType.Back, i, j, k) && !VerifyIndex(BorderType.Back, i, j - 1, k)))
                            {
                                double x0 = m_xs[k, j, i];
                                double y0 = m_ys[k, j, i];
                                double z0 = m_zs[k, j, i];
                                double x1 = m_xs[k, j, i + 1];
                                double y1 = m_ys[k, j, i + 1];
                                double z1 = m_zs[k, j, i + 1];
                                double x2 = m_xs[k + 1, j, i + 1];
                                double y2 = m_ys[k + 1, j, i + 1];
                                double z2 = m_zs[k + 1, j, i + 1];
                                double x3 = m_xs[k + 1, j, i];
                                double y3 = m_ys[k + 1, j, i];
                                double z3 = m_zs[k + 1, j, i];
                                Vertex v0 = new Vertex(x0, y0, z0);
                                Vertex v1 = new Vertex(x1, y1, z1);
                                Vertex v2 = new Vertex(x2, y2, z2);
                                Vertex v3 = new Vertex(x3, y3, z3);
                                result.Add(v0);
                                result.Add(v1);
                                result.Add(v2);
                                vals.Add(m_virtGrid.AttrValues[k, j, i]);
                                vals.Add(m_virtGrid.AttrValues[k, j, i + 1]);
                                vals.Add(m_virtGrid.AttrValues[k + 1, j, i + 1]);
                                result.Add(v0);
                                result.Add(v2);
                                result.Add(v3);
                                vals.Add(m_virtGrid.AttrValues[k, j, i]);
                                vals.Add(m_virtGrid.AttrValues[k + 1, j, i + 1]);
                                vals.Add(m_virtGrid.AttrValues[k + 1, j, i]);
                            }
                        }
                    }
                    if (found)
                        break;
                }
                return result;
            }
        }

        // Faces forms in tow pair of triangles!
        private List<Vertex> MakeBorderTop(List<double> vals)
        {
            // Builds the high-z side: the plain path tiles the k = nZ - 1 node plane with quads
            // spanning i and j. The masked path, for each (i, j) column, walks every node layer k
            // from 0 to nZ - 1 and emits wherever k is the last layer, or the test passes on k and
            // fails on k + 1; VerifyIndex clamps the indices it receives, so the extra layer stays
            // in range there.
            List<Vertex> result = new List<Vertex>();
            if (m_CFValue == null && m_as == null)
            {
                int k = m_nZ - 1;
                for (int i = 0; i < m_nX - 1; i++)
                {
                    for (int j = 0; j < m_nY - 1; j++)
                    {
                        double x0 = m_xs[k, j, i];
                        double y0 = m_ys[k, j, i];
                        double z0 = m_zs[k, j, i];
                        double x1 = m_xs[k, j, i + 1];
                        double y1 = m_ys[k, j, i + 1];
                        double z1 = m_zs[k, j, i + 1];
                        double x2 = m_xs[k, j + 1, i + 1];
                        double y2 = m_ys[k, j + 1, i + 1];
                        double z2 = m_zs[k, j + 1, i + 1];
                        double x3 = m_xs[k, j + 1, i];
                        double y3 = m_ys[k, j + 1, i];
                        double z3 = m_zs[k, j + 1, i];
                        Vertex v0 = new Vertex(x0, y0, z0);
                        Vertex v1 = new Vertex(x1, y1, z1);
                        Vertex v2 = new Vertex(x2, y2, z2);
                        Vertex v3 = new Vertex(x3, y3, z3);
                        result.Add(v0);
                        result.Add(v1);
                        result.Add(v2);
                        result.Add(v0);
                        result.Add(v2);
                        result.Add(v3);
                    }
                }
                return result;
            }
            else
            {
                bool found = false;
                for (int i = 0; i < m_nX - 1; i++)
                {
                    for (int j = 0; j < m_nY - 1; j++)
                    {
                        for (int k = 0; k < m_nZ; k++)
                        {
                            if (k == m_nZ - 1 ||
                                (VerifyIndex(BorderType.Top, i, j, k) && !VerifyIndex(BorderType.Top, i, j, k + 1)))
                            {
                                // With an attribute, reaching the last layer while the test fails
                                // there ends this column without a quad.
                                if (m_CFValue != null && k == m_nZ - 1 && !VerifyIndex(BorderType.Top, i, j, k))
                                    break;
                                // Quad corners here are (j, i), (j, i + 1), (j + 1, i + 1) and (j
                                // + 1, i) on a single k plane.
                                double x0 = m_xs[k, j, i];
                                double y0 = m_ys[k, j, i];
                                double z0 = m_zs[k, j, i];
                                double x1 = m_xs[k, j, i + 1];
                                double y1 = m_ys[k, j, i + 1];
                                double z1 = m_zs[k, j, i + 1];
                                double x2 = m_xs[k, j + 1, i + 1];
                                double y2 = m_ys[k, j + 1, i + 1];
                                double z2 = m_zs[k, j + 1, i + 1];
                                double x3 = m_xs[k, j + 1, i];
                                double y3 = m_ys[k, j + 1, i];
                                double z3 = m_zs[k, j + 1, i];
                                Vertex v0 = new Vertex(x0, y0, z0);
                                Vertex v1 = new Vertex(x1, y1, z1);
                                Vertex v2 = new Vertex(x2, y2, z2);
                                Vertex v3 = new Vertex(x3, y3, z3);
                                result.Add(v0);
                                result.Add(v1);
                                result.Add(v2);
                                vals.Add(m_virtGrid.AttrValues[k, j, i]);
                                vals.Add(m_virtGrid.AttrValues[k, j, i + 1]);
                                vals.Add(m_virtGrid.AttrValues[k, j + 1, i + 1]);
                                result.Add(v0);
                                result.Add(v2);
                                result.Add(v3);
                                vals.Add(m_virtGrid.AttrValues[k, j, i]);
                                vals.Add(m_virtGrid.AttrValues[k, j + 1, i + 1]);
                                vals.Add(m_virtGrid.AttrValues[k, j + 1, i]);
                            }
                        }
                    }
                }
                return result;
            }
        }

        // Faces forms in tow pair of triangles!
        private List<Vertex> MakeBorderBottom(List<double> vals)
        {
            // Builds the low-z side: the plain path tiles the k = 0 node plane; the masked path
            // walks each column from k = nZ - 1 down to 0 and emits where k is 0, or the test
            // passes on k and fails on k - 1.
            List<Vertex> result = new List<Vertex>();
            if (m_CFValue == null && m_as == null)
            {
                int k = 0;
                for (int i = 0; i < m_nX - 1; i++)
                {
                    for (int j = 0; j < m_nY - 1; j++)
                    {
                        double x0 = m_xs[k, j, i];
                        double y0 = m_ys[k, j, i];
                        double z0 = m_zs[k, j, i];
                        double x1 = m_xs[k, j, i + 1];
                        double y1 = m_ys[k, j, i + 1];
                        double z1 = m_zs[k, j, i + 1];
                        double x2 = m_xs[k, j + 1, i + 1];
                        double y2 = m_ys[k, j + 1, i + 1];
                        double z2 = m_zs[k, j + 1, i + 1];
                        double x3 = m_xs[k, j + 1, i];
                        double y3 = m_ys[k, j + 1, i];
                        double z3 = m_zs[k, j + 1, i];
                        Vertex v0 = new Vertex(x0, y0, z0);
                        Vertex v1 = new Vertex(x1, y1, z1);
                        Vertex v2 = new Vertex(x2, y2, z2);
                        Vertex v3 = new Vertex(x3, y3, z3);
                        result.Add(v0);
                        result.Add(v1);
                        result.Add(v2);
                        result.Add(v0);
                        result.Add(v2);
                        result.Add(v3);
                    }
                }
                return result;
            }
            else
            {
                bool found = false;
                for (int i = 0; i < m_nX - 1; i++)
                {
                    for (int j = 0; j < m_nY - 1; j++)
                    {
                        for (int k = m_nZ - 1; k >= 0; k--)
                        {
                            if (k == 0 ||
                                (VerifyIndex(BorderType.Bottom, i, j, k) && !VerifyIndex(BorderType.Bottom, i, j, k - 1)))
                            {
                                // With an attribute, reaching k = 0 while the test fails there
                                // ends this column without a quad.
                                if (m_CFValue != null && k == 0 && !VerifyIndex(BorderType.Bottom, i, j, k))
                                    break;
                                double x0 = m_xs[k, j, i];
                                double y0 = m_ys[k, j, i];
                                double z0 = m_zs[k, j, i];
                                double x1 = m_xs[k, j, i + 1];
                                double y1 = m_ys[k, j, i + 1];
                                double z1 = m_zs[k, j, i + 1];
                                double x2 = m_xs[k, j + 1, i + 1];
                                double y2 = m_ys[k, j + 1, i + 1];
                                double z2 = m_zs[k, j + 1, i + 1];
                                double x3 = m_xs[k, j + 1, i];
                                double y3 = m_ys[k, j + 1, i];
                                double z3 = m_zs[k, j + 1, i];
                                Vertex v0 = new Vertex(x0, y0, z0);
                                Vertex v1 = new Vertex(x1, y1, z1);
                                Vertex v2 = new Vertex(x2, y2, z2);
                                Vertex v3 = new Vertex(x3, y3, z3);
                                result.Add(v0);
                                result.Add(v1);
                                result.Add(v2);
                                vals.Add(m_virtGrid.AttrValues[k, j, i]);
                                vals.Add(m_virtGrid.AttrValues[k, j, i + 1]);
                                vals.Add(m_virtGrid.AttrValues[k, j + 1, i + 1]);
                                result.Add(v0);
                                result.Add(v2);
                                result.Add(v3);
                                vals.Add(m_virtGrid.AttrValues[k, j, i]);
                                vals.Add(m_virtGrid.AttrValues[k, j + 1, i + 1]);
                                vals.Add(m_virtGrid.AttrValues[k, j + 1, i]);
                            }
                        }
                    }
                }
                return result;
            }
        }

        // Faces forms in tow pair of triangles!
        private List<Vertex> MakeBorderSurface(BorderType type, List<double> vals)
        {
            // Dispatches to the builder for one side and passes vals through; an enum value
            // outside the six sides returns null rather than an empty list.
            switch (type)
            {
                case BorderType.Left:
                    return MakeBorderLeft(vals);
                case BorderType.Right:
                    return MakeBorderRight(vals);
                case BorderType.Front:
                    return MakeBorderFront(vals);
                case BorderType.Back:
                    return MakeBorderBack(vals);
                case BorderType.Top:
                    return MakeBorderTop(vals);
                case BorderType.Bottom:
                    return MakeBorderBottom(vals);
                default:
                    return null;
            }
        }
        /// <summary>
        /// Collects every face of an active cell that borders an inactive cell or the grid edge,
        /// visiting cells in k, j, i order and testing six neighbours per cell. Cell (k, j, i)
        /// spans nodes k..k+1, j..j+1 and i..i+1, so a face toward a lower index lies on the cell's
        /// own node plane and a face toward a higher index on plane index + 1. Each quad becomes
        /// two triangles, and vals gets the VGrid value of every emitted vertex, so result[n] and
        /// vals[n] always belong together, which Update relies on. Example: nX = 3 gives cells i =
        /// 0 and 1; an active cell at i = 1 gets a high-x face on node plane 2.
        /// </summary>
        private List<Vertex> MakeBorder(List<double> vals)
        {

            List<Vertex> result = new List<Vertex>();
            for (int k = 0; k < m_nZ - 1; k++)
            {
                for (int j = 0; j < m_nY - 1; j++)
                {
                    for (int i = 0; i < m_nX - 1; i++)
                    {
                        #region Left
                        // At the grid edge only the cell's own flag counts; inside the grid the
                        // neighbour at i - 1 must also be inactive, and the i > 0 test guards that
                        // read.
                        if ((i == 0 && VerifyIndex(BorderType.Left, k, j, i)) ||
                            (i > 0 && !VerifyIndex(BorderType.Left, k, j, i - 1) && VerifyIndex(BorderType.Left, k, j, i)))
                        {
                            double x0 = m_xs[k, j, i];
                            double y0 = m_ys[k, j, i];
                            double z0 = m_zs[k, j, i];
                            double x1 = m_xs[k, j + 1, i];
                            double y1 = m_ys[k, j + 1, i];
                            double z1 = m_zs[k, j + 1, i];
                            double x2 = m_xs[k + 1, j + 1, i];
                            double y2 = m_ys[k + 1, j + 1, i];
                            double z2 = m_zs[k + 1, j + 1, i];
                            double x3 = m_xs[k + 1, j, i];
                            double y3 = m_ys[k + 1, j, i];
                            double z3 = m_zs[k + 1, j, i];
                            Vertex v0 = new Vertex(x0, y0, z0);
                            Vertex v1 = new Vertex(x1, y1, z1);
                            Vertex v2 = new Vertex(x2, y2, z2);
                            Vertex v3 = new Vertex(x3, y3, z3);
                            result.Add(v0);
                            result.Add(v1);
                            result.Add(v2);
                            vals.Add(m_virtGrid.AttrValues[k, j, i]);
                            vals.Add(m_virtGrid.AttrValues[k, j + 1, i]);
                            vals.Add(m_virtGrid.AttrValues[k + 1, j + 1, i]);
                            result.Add(v0);
                            result.Add(v2);
                            result.Add(v3);
                            vals.Add(m_virtGrid.AttrValues[k, j, i]);
                            vals.Add(m_virtGrid.AttrValues[k + 1, j + 1, i]);
                            vals.Add(m_virtGrid.AttrValues[k + 1, j, i]);
                        }
                        #endregion

                        #region Right
                        // High-x face on node plane i + 1, emitted when this is the last cell
                        // along x or the cell at i + 1 is inactive.
                        if ((i == m_nX - 2 && VerifyIndex(BorderType.Right, k, j, i)) ||
                            (i < m_nX - 2 && !VerifyIndex(BorderType.Right, k, j, i + 1) && VerifyIndex(BorderType.Right, k, j, i)))
                        {
                            double x0 = m_xs[k, j, i + 1];
                            double y0 = m_ys[k, j, i + 1];
                            double z0 = m_zs[k, j, i + 1];
                            double x1 = m_xs[k, j + 1, i + 1];
                            double y1 = m_ys[k, j + 1, i + 1];
                            double z1 = m_zs[k, j + 1, i + 1];
                            double x2 = m_xs[k + 1, j + 1, i + 1];
                            double y2 = m_ys[k + 1, j + 1, i + 1];
                            double z2 = m_zs[k + 1, j + 1, i + 1];
                            double x3 = m_xs[k + 1, j, i + 1];
                            double y3 = m_ys[k + 1, j, i + 1];
                            double z3 = m_zs[k + 1, j, i + 1];
                            Vertex v0 = new Vertex(x0, y0, z0);
                            Vertex v1 = new Vertex(x1, y1, z1);
                            Vertex v2 = new Vertex(x2, y2, z2);
                            Vertex v3 = new Vertex(x3, y3, z3);
                            result.Add(v0);
                            result.Add(v1);
                            result.Add(v2);
                            vals.Add(m_virtGrid.AttrValues[k, j, i + 1]);
                            vals.Add(m_virtGrid.AttrValues[k, j + 1, i + 1]);
                            vals.Add(m_virtGrid.AttrValues[k + 1, j + 1, i + 1]);
                            result.Add(v0);
                            result.Add(v2);
                            result.Add(v3);
                            vals.Add(m_virtGrid.AttrValues[k, j, i + 1]);
                            vals.Add(m_virtGrid.AttrValues[k + 1, j + 1, i + 1]);
                            vals.Add(m_virtGrid.AttrValues[k + 1, j, i + 1]);
                        }
                        #endregion

                        #region Front
                        // Low-y face on node plane j, using the neighbour at j - 1.
                        if ((j == 0 && VerifyIndex(BorderType.Front, k, j, i))
                            || (j > 0 && !VerifyIndex(BorderType.Front, k, j - 1, i) && VerifyIndex(BorderType.Front, k, j, i)))
                        {
                            double x0 = m_xs[k, j, i];
                            double y0 = m_ys[k, j, i];
                            double z0 = m_zs[k, j, i];
                            double x1 = m_xs[k, j, i + 1];
                            double y1 = m_ys[k, j, i + 1];
                            double z1 = m_zs[k, j, i + 1];
                            double x2 = m_xs[k + 1, j, i + 1];
                            double y2 = m_ys[k + 1, j, i + 1];
                            double z2 = m_zs[k + 1, j, i + 1];
                            double x3 = m_xs[k + 1, j, i];
                            double y3 = m_ys[k + 1, j, i];
                            double z3 = m_zs[k + 1, j, i];

                            Vertex v0 = new Vertex(x0, y0, z0);
                            Vertex v1 = new Vertex(x1, y1, z1);
                            Vertex v2 = new Vertex(x2, y2, z2);
                            Vertex v3 = new Vertex(x3, y3, z3);

                            result.Add(v0);
                            result.Add(v1);
                            result.Add(v2);
                            vals.Add(m_virtGrid.AttrValues[k, j, i]);
                            vals.Add(m_virtGrid.AttrValues[k, j, i + 1]);
                            vals.Add(m_virtGrid.AttrValues[k + 1, j, i + 1]);
                            result.Add(v0);
                            result.Add(v2);
                            result.Add(v3);
                            vals.Add(m_virtGrid.AttrValues[k, j, i]);
                            vals.Add(m_virtGrid.AttrValues[k + 1, j, i + 1]);
                            vals.Add(m_virtGrid.AttrValues[k + 1, j, i]);
                        }
                        #endregion
                        #region Back
                        // High-y face on node plane j + 1, using the neighbour at j + 1.
                        if ((j == m_nY - 2 && VerifyIndex(BorderType.Back, k, j, i))
                            || (j < m_nY - 2 && !VerifyIndex(BorderType.Back, k, j + 1, i) && VerifyIndex(BorderType.Back, k, j, i)))
                        {
                            double x0 = m_xs[k, j + 1, i];
                            double y0 = m_ys[k, j + 1, i];
                            double z0 = m_zs[k, j + 1, i];
                            double x1 = m_xs[k, j + 1, i + 1];
                            double y1 = m_ys[k, j + 1, i + 1];
                            double z1 = m_zs[k, j + 1, i + 1];
                            double x2 = m_xs[k + 1, j + 1, i + 1];
                            double y2 = m_ys[k + 1, j + 1, i + 1];
                            double z2 = m_zs[k + 1, j + 1, i + 1];
                            double x3 = m_xs[k + 1, j + 1, i];
                            double y3 = m_ys[k + 1, j + 1, i];
                            double z3 = m_zs[k + 1, j + 1, i];

                            Vertex v0 = new Vertex(x0, y0, z0);
                            Vertex v1 = new Vertex(x1, y1, z1);
                            Vertex v2 = new Vertex(x2, y2, z2);
                            Vertex v3 = new Vertex(x3, y3, z3);

                            result.Add(v0);
                            result.Add(v1);
                            result.Add(v2);
                            vals.Add(m_virtGrid.AttrValues[k, j + 1, i]);
                            vals.Add(m_virtGrid.AttrValues[k, j + 1, i + 1]);
                            vals.Add(m_virtGrid.AttrValues[k + 1, j + 1, i + 1]);
                            result.Add(v0);
                            result.Add(v2);
                            result.Add(v3);
                            vals.Add(m_virtGrid.AttrValues[k, j + 1, i]);
                            vals.Add(m_virtGrid.AttrValues[k + 1, j + 1, i + 1]);
                            vals.Add(m_virtGrid.AttrValues[k + 1, j + 1, i]);
                        }
                        #endregion

                        #region Top?
                        // Low-z face on node plane k, using the neighbour at k - 1; since
                        // VerifyIndex ignores its type, the side tag passed does not change the
                        // test.
                        if ((k == 0 && VerifyIndex(BorderType.Top, k, j, i))
                            || (k > 0 && !VerifyIndex(BorderType.Front, k - 1, j, i) && VerifyIndex(BorderType.Front, k, j, i)))
                        {
                            double x0 = m_xs[k, j, i];
                            double y0 = m_ys[k, j, i];
                            double z0 = m_zs[k, j, i];
                            double x1 = m_xs[k, j, i + 1];
                            double y1 = m_ys[k, j, i + 1];
                            double z1 = m_zs[k, j, i + 1];
                            double x2 = m_xs[k, j + 1, i + 1];
                            double y2 = m_ys[k, j + 1, i + 1];
                            double z2 = m_zs[k, j + 1, i + 1];
                            double x3 = m_xs[k, j + 1, i];
                            double y3 = m_ys[k, j + 1, i];
                            double z3 = m_zs[k, j + 1, i];

                            Vertex v0 = new Vertex(x0, y0, z0);
                            Vertex v1 = new Vertex(x1, y1, z1);
                            Vertex v2 = new Vertex(x2, y2, z2);
                            Vertex v3 = new Vertex(x3, y3, z3);

                            result.Add(v0);
                            result.Add(v1);
                            result.Add(v2);
                            vals.Add(m_virtGrid.AttrValues[k, j, i]);
                            vals.Add(m_virtGrid.AttrValues[k, j, i + 1]);
                            vals.Add(m_virtGrid.AttrValues[k, j + 1, i + 1]);
                            result.Add(v0);
                            result.Add(v2);
                            result.Add(v3);
                            vals.Add(m_virtGrid.AttrValues[k, j, i]);
                            vals.Add(m_virtGrid.AttrValues[k, j + 1, i + 1]);
                            vals.Add(m_virtGrid.AttrValues[k, j + 1, i]);
                        }
                        #endregion
                        #region Bottom
                        // High-z face on node plane k + 1, using the neighbour at k + 1.
                        if ((k == m_nZ - 2 && VerifyIndex(BorderType.Bottom, k, j, i))
                            || (k < m_nZ - 2 && !VerifyIndex(BorderType.Bottom, k + 1, j, i) && VerifyIndex(BorderType.Bottom, k, j, i)))
                        {
                            double x0 = m_xs[k + 1, j, i];
                            double y0 = m_ys[k + 1, j, i];
                            double z0 = m_zs[k + 1, j, i];
                            double x1 = m_xs[k + 1, j, i + 1];
                            double y1 = m_ys[k + 1, j, i + 1];
                            double z1 = m_zs[k + 1, j, i + 1];
                            double x2 = m_xs[k + 1, j + 1, i + 1];
                            double y2 = m_ys[k + 1, j + 1, i + 1];
                            double z2 = m_zs[k + 1, j + 1, i + 1];
                            double x3 = m_xs[k + 1, j + 1, i];
                            double y3 = m_ys[k + 1, j + 1, i];
                            double z3 = m_zs[k + 1, j + 1, i];

                            Vertex v0 = new Vertex(x0, y0, z0);
                            Vertex v1 = new Vertex(x1, y1, z1);
                            Vertex v2 = new Vertex(x2, y2, z2);
                            Vertex v3 = new Vertex(x3, y3, z3);

                            result.Add(v0);
                            result.Add(v1);
                            result.Add(v2);
                            vals.Add(m_virtGrid.AttrValues[k + 1, j, i]);
                            vals.Add(m_virtGrid.AttrValues[k + 1, j, i + 1]);
                            vals.Add(m_virtGrid.AttrValues[k + 1, j + 1, i + 1]);
                            result.Add(v0);
                            result.Add(v2);
                            result.Add(v3);
                            vals.Add(m_virtGrid.AttrValues[k + 1, j, i]);
                            vals.Add(m_virtGrid.AttrValues[k + 1, j + 1, i + 1]);
                            vals.Add(m_virtGrid.AttrValues[k + 1, j + 1, i]);
                        }
                        #endregion
                    }
                }
            }


            return result;
        }

        /// <summary>
        /// Stores a copy of the new world minimum in at, the origin subtracted from every vertex,
        /// and sets Updated so the next Update rebuilds; a null point, or one equal to
        /// WorldMinPoint in X, Y and Z, changes nothing.
        /// </summary>
        public override void SetWorldMinPoint(Point3D worldMin)
        {
            if (worldMin == null)
                return;
            if (WorldMinPoint == null || WorldMinPoint.X != worldMin.X ||
                WorldMinPoint.Y != worldMin.Y || WorldMinPoint.Z != worldMin.Z)
            {
                at = new Point3D(worldMin);
                Updated = true;
            }
        }

        /// <summary>
        /// Treats entries of magnitude 1e15 or more as missing: it averages the others and writes
        /// that mean over the entries above 1e15, in place. Example: {2, 4, 3e20} becomes {2, 4,
        /// 3}. Returns false when no entry is usable, leaving the array unchanged; an entry of
        /// exactly 1e15 in magnitude is neither averaged nor replaced.
        /// </summary>
        private bool VerifyValues(double[] vals)
        {
            int n = 0;
            double sum = 0;
            for (int v = 0; v < vals.Length; v++)
            {
                if (Math.Abs(vals[v]) < 1e15)
                {
                    sum += vals[v];
                    n++;
                }
            }
            if (n > 0)
            {
                sum /= n;
                for (int v = 0; v < vals.Length; v++)
                {
                    if (Math.Abs(vals[v]) > 1e15)
                        vals[v] = sum;
                }
            }
            return n != 0;
        }

        /// <summary>
        /// Rebuilds the render arrays. The Updated flag gates the work and is cleared only at the
        /// end, so any early return leaves it set and the next call tries again.
        /// </summary>
        public override void Update()
        {
            if (!Updated)
                return;
            // Runs first because it is what resolves m_CFValue along with the visibility and
            // colour settings.
            UpdateSettings();

            if (m_CFValue == null)
                return;

            if (at == null)
                return;

            // Geometry and active flags come from the shared VGrid here, replacing what the
            // constructor read from the owner.
            m_xs = m_virtGrid.XValues;
            m_ys = m_virtGrid.YValues;
            m_zs = m_virtGrid.ZValues;
            m_as = m_virtGrid.ActiveValues;
            // Hands the attribute and its key to the VGrid before MakeBorder reads AttrValues from
            // it.
            m_virtGrid.SetAttribute(m_CFValue, m_isoCFValueKey);

            m_nX = m_virtGrid.NX;
            m_nY = m_virtGrid.NY;
            m_nZ = m_virtGrid.NZ;

            // valsB is filled parallel to m_boundary, one value per vertex.
            List<double> valsB = new List<double>();
            m_boundary = MakeBorder(valsB);
            List<Vertex> cutted = new List<Vertex>();
            // Each triangle and its three values go to the clipper; cutted receives only the parts
            // at or above the iso level.
            for (int i = 0; i < m_boundary.Count; i += 3)
            {
                AddFromTriangle(m_boundary[i], m_boundary[i + 1], m_boundary[i + 2], valsB[i], valsB[i + 1], valsB[i + 2], cutted);
            }
            double[] vs = new double[3];
            ColorGL colorUnit = new ColorGL(System.Drawing.Color.Olive);
            // The range is taken from the owner's attribute through Utilities.GetMinMaxAttribute
            // rather than from the border vertices alone.
            Utilities.GetMinMaxAttribute(m_refObject, m_isoCFValueKey, out m_minAttrValue, out m_maxAttrValue);
            List<float> vert = new List<float>();
            List<float> norm = new List<float>();
            List<float> texture = new List<float>();
            for (int i = 0; i < cutted.Count; i += 3)
            {
                // found marks values above 1e15 that need patching; cut_off marks any value below
                // -1e15 and stops sampling this triangle.
                bool found = false;
                bool cut_off = false;
                for (int j = 0; j < 3; j++)
                {
                    // Re-samples the attribute at the clipped vertex positions, since points
                    // placed on an edge by clipping have no grid value of their own.
                    vs[j] = m_CFValue[cutted[i + j].X, cutted[i + j].Y, cutted[i + j].Z];
                    if (vs[j] > 1e+15)
                        found = true;
                    if (vs[j] < -1e+15)
                    {
                        cut_off = true;
                        break;
                    }
                }
                // A value that is too large is replaced by the mean of the others; a triangle with
                // no usable value is dropped.
                if (found)
                {
                    if (!VerifyValues(vs))
                        continue;
                }
                // One flat normal per triangle, repeated for its three vertices.
                Vertex normal = Vertex.MakeNormal(cutted[i], cutted[i + 1], cutted[i + 2]);
                // Cut-off triangles get the fixed texture coordinate 0.67 on every vertex instead
                // of one based on their values.
                if (cut_off)
                {
                    for (int j = 0; j < 3; j++)
                    {
                        // Positions are made relative to at before they are narrowed to float,
                        // which keeps more precision for large coordinates.
                        double x = cutted[i + j].X - at.X;
                        double y = cutted[i + j].Y - at.Y;
                        double z = cutted[i + j].Z - at.Z;
                        texture.Add(0.67f);
                        vert.Add((float)x);
                        vert.Add((float)y);
                        vert.Add((float)z);
                        norm.Add((float)normal.X);
                        norm.Add((float)normal.Y);
                        norm.Add((float)normal.Z);
                    }
                }
                else
                {
                    for (int j = 0; j < 3; j++)
                    {
                        // Maps the value linearly into 0..1: with min 10 and max 30, a value of 25
                        // gives 0.75; an equal min and max give 0.
                        float val = m_maxAttrValue == m_minAttrValue ? 0 : (float)((vs[j] - m_minAttrValue) / (m_maxAttrValue - m_minAttrValue));
                        texture.Add(val);
                        double x = cutted[i + j].X - at.X;
                        double y = cutted[i + j].Y - at.Y;
                        double z = cutted[i + j].Z - at.Z;
                        vert.Add((float)x);
                        vert.Add((float)y);
                        vert.Add((float)z);
                        norm.Add((float)normal.X);
                        norm.Add((float)normal.Y);
                        norm.Add((float)normal.Z);
                    }
                }
                // The arrays are rebuilt after every kept triangle, so when the loop ends they
                // hold all of them; if no triangle is kept they keep what they held before.
                m_vertices = vert.ToArray();
                m_normals = norm.ToArray();
                m_textures = texture.ToArray();
                // There is one texture coordinate per vertex, so this is the vertex count: two
                // triangles give 6.
                m_verticesCount = texture.Count;
            }
            Updated = false;
        }

        /// <summary>
        /// Clips one triangle against m_isoLevel using its three vertex values and appends, as
        /// whole triangles, the part whose values are not below the level. Bits 1, 2 and 4 of mask
        /// mark v1, v2 and v3 as below; mask 7 means nothing survives. A vertex exactly at the
        /// level counts as not below.
        /// </summary>
        private void AddFromTriangle(Vertex v1, Vertex v2, Vertex v3,
            double val1, double val2, double val3,
            List<Vertex> resultList)
        {
            double cell_f0 = val1;
            double cell_f1 = val2;
            double cell_f2 = val3;
            int mask = 0;
            if (cell_f0 < m_isoLevel) mask += 1;
            if (cell_f1 < m_isoLevel) mask += 2;
            if (cell_f2 < m_isoLevel) mask += 4;
            if (mask == 7)
                return;
            // Edge points e0 on v1 to v2, e1 on v2 to v3 and e2 on v3 to v1 start as copies of the
            // edge's first vertex and move only when the two values lie strictly on opposite sides
            // of the level.
            Vertex e0 = new Vertex(v1.X, v1.Y, v1.Z);
            Vertex e1 = new Vertex(v2.X, v2.Y, v2.Z);
            Vertex e2 = new Vertex(v3.X, v3.Y, v3.Z);
            if (Math.Abs(cell_f0 - cell_f1) > 0 && (cell_f0 - m_isoLevel) * (cell_f1 - m_isoLevel) < 0)
            {
                // Fraction along v1 to v2 where the value meets the level: f0 = 0, f1 = 10 and
                // level 4 give (0 - 4) / (0 - 10) = 0.4. The opposite-sign test already rules out
                // a zero denominator.
                double p01 = (cell_f0 - m_isoLevel) / (cell_f0 - cell_f1);
                e0 = Vertex.GetFromProportion(v1, v2, p01);
            }
            if (Math.Abs(cell_f1 - cell_f2) > 0 && (cell_f1 - m_isoLevel) * (cell_f2 - m_isoLevel) < 0)
            {
                double p12 = (cell_f1 - m_isoLevel) / (cell_f1 - cell_f2);
                e1 = Vertex.GetFromProportion(v2, v3, p12);
            }
            if (Math.Abs(cell_f2 - cell_f0) > 0 && (cell_f2 - m_isoLevel) * (cell_f0 - m_isoLevel) < 0)
            {
                double p20 = (cell_f2 - m_isoLevel) / (cell_f2 - cell_f0);
                e2 = Vertex.GetFromProportion(v3, v1, p20);
            }
            // Each case keeps the vertices not below the level plus the crossing points on the
            // edges joining them to the vertices below.
            switch (mask)
            {
                case 0:
                    resultList.Add(v1);
                    resultList.Add(v2);
                    resultList.Add(v3);
                    break;
                // Only v1 is below: the kept region is the quadrilateral v2, v3, e2, e0, split
                // into two triangles.
                case 1:
                    resultList.Add(v2);
                    resultList.Add(e2);
                    resultList.Add(e0);
                    resultList.Add(v2);
                    resultList.Add(v3);
                    resultList.Add(e2);
                    break;
                // Only v2 is below: the quadrilateral v1, e0, e1, v3, as two triangles.
                case 2:
                    resultList.Add(v1);
                    resultList.Add(e0);
                    resultList.Add(v3);
                    resultList.Add(v3);
                    resultList.Add(e0);
                    resultList.Add(e1);
                    break;
                // v1 and v2 are below: only the corner at v3 remains, bounded by e2 and e1.
                case 3:
                    resultList.Add(v3);
                    resultList.Add(e2);
                    resultList.Add(e1);
                    break;
                // Only v3 is below: the quadrilateral v1, v2, e1, e2, as two triangles.
                case 4:
                    resultList.Add(v1);
                    resultList.Add(v2);
                    resultList.Add(e2);
                    resultList.Add(v2);
                    resultList.Add(e1);
                    resultList.Add(e2);
                    break;
                // v1 and v3 are below: the triangle at v2 with e1 and e0 remains.
                case 5:
                    resultList.Add(v2);
                    resultList.Add(e1);
                    resultList.Add(e0);
                    break;
                // v2 and v3 are below: the triangle at v1 with e0 and e2 remains.
                case 6:
                    resultList.Add(v1);
                    resultList.Add(e0);
                    resultList.Add(e2);
                    break;
            }
        }
        /// <summary>
        /// Reads the owner's schema string and turns it into a Geometry object with XmlSerializer;
        /// text that does not match the type makes Deserialize throw InvalidOperationException.
        /// </summary>
        private Schemas.Geometry.Geometry GetGeometrySchema(IGeometry geometry)
        {
            Schemas.Geometry.Geometry geo = null;
            string schema = geometry.GetSchema();
            XmlSerializer serializer = new XmlSerializer(typeof(Schemas.Geometry.Geometry));
            using (System.IO.StringReader stringReader = new System.IO.StringReader(schema))
            {
                geo = ((Schemas.Geometry.Geometry)(serializer.Deserialize(stringReader)));
            }
            return geo;
        }
        /// <summary>
        /// Lists the CF values declared on the first element of the owner's schema; for the three
        /// unstructured plugin types tested below it also appends each sub-element's values after
        /// the element's own.
        /// </summary>
        private List<CFValue> GetCFValues()
        {
            Schemas.Geometry.Geometry geo = GetGeometrySchema(m_refObject as IGeometry);
            TElement element = geo.ElementCollection[0];
            int geoIndex = 0;
            CFValueCollection cFValues = element.CFValueCollection;
            List<CFValue> cfList = new List<CFValue>();
            foreach (CFValue c in cFValues)
                cfList.Add(c);

            if ((m_refObject as IPlugin).Type == PluginType.UnstructuredGridSurfaces ||
                (m_refObject as IPlugin).Type == PluginType.UnstructuredGridSurface ||
                (m_refObject as IPlugin).Type == PluginType.IrregularTriangularPrism3D)
            {
                foreach (TSubElement sub in element.SubCollection)
                {
                    foreach (CFValue c in sub.CFValueCollection)
                        cfList.Add(c);
                }
            }
            return cfList;
        }
        /// <summary>
        /// Creates viewer settings for this object: a new ExternalSettings is passed to SetViewer
        /// for ViewerId, a style table is created and registered if absent, and a colour surface
        /// style is added with default flags and a colour table interpolated from the Elevation
        /// template. A missing template for that category makes the SortedList indexer throw
        /// KeyNotFoundException.
        /// </summary>
        private ExternalSettings MakeExternalSettings(ObjectSettings objectSettings)
        {
            ExternalSettings external = new ExternalSettings();
            objectSettings.SetViewer(ViewerId, ViewType.All3D.ToString(), external);
            PropertyTable p = external.Value[PathManager.PATH_STYLE] as PropertyTable;
            if (p == null)
            {
                p = new Settings4Viewer();
                objectSettings.RegisterSettings(ViewerId, p, "Style", "Viewer dependent settings");
            }
            string section = PathManager.PATH_STYLE;
            SettingsColorSurface style = new SettingsColorSurface();
            // The style path is prefixed with the style section so the entry sits under that
            // table.
            style.Path = section + style.Path;
            p.Properties.Add(new PropertySpec(style.Path, style.GetType(), "Style", "Color"));
            style[StringKey.Attribute] = -1;
            style[StringKey.Category] = "Elevation";
            style[StringKey.Stretched] = true;
            style[StringKey.ShowColorFill] = true;
            style[StringKey.Interval] = 0.0;
            style[StringKey.Transparency] = 0;

            SortedList<string, ColorTemplate> templates = ServiceManager.Services.RenderService.ColorTemplates;
            // The template's class count sets the size of both arrays that InterpolateColors
            // fills.
            int numOfClass = templates[style[StringKey.Category].ToString()].NumberOfClass;
            style[StringKey.NumOfClass] = numOfClass;
            Color[] color_table = new Color[numOfClass];
            float[] portions = new float[numOfClass];
            templates[style[StringKey.Category].ToString()].InterpolateColors(
                ref portions,
                ref color_table,
                (int)style[StringKey.NumOfClass]);
            style[StringKey.ColorTable] = color_table;
            // Starting cut level, replaced by UpdateSettings once the attribute range is known.
            style[StringKey.CutLevel] = -1;
            p[style.Path] = style;
            return external;
        }
        /// <summary>
        /// Splits m_isosurfaceKey at the first " = ": the left part becomes the attribute key and
        /// the right part is read as the iso level with double.Parse, which uses the current
        /// culture. "name = 2.5" gives the key "name" and the level 2.5; without " = ", IndexOf
        /// returns -1 and Substring throws ArgumentOutOfRangeException.
        /// </summary>
        void ScanIsoName()
        {
            int eq = m_isosurfaceKey.IndexOf(" = ");
            m_isoCFValueKey = m_isosurfaceKey.Substring(0, eq);
            string sLev = m_isosurfaceKey.Substring(eq + 3);
            m_isoLevel = double.Parse(sLev);
        }
        /// <summary>
        /// Pulls display settings for this surface from the settings store and, when the iso
        /// attribute is found on the owner, sets m_CFValue and the colour cut level. It needs
        /// settings for both this object and the owner; each failed lookup ends the call at a
        /// different point, as noted below.
        /// </summary>
        public override void UpdateSettings()
        {
            // This object's own settings under m_id; the viewer-specific part is created the first
            // time it is missing.
            ObjectSettings objectSettings = ServiceManager.Services.SettingsService.Store.GetObject(m_id);
            ExternalSettings external = objectSettings.GetExternalSettings(ViewerId);
            if (external == null)
            {
                external = MakeExternalSettings(objectSettings);
            }
            View3D viewer = View3D.GetByGuid(ViewerId);
            // Makes the viewer's rendering context current for the rest of this call.
            viewer.RenderingContext.MakeCurrent();
            ObjectSettings settings;
            try
            {
                // A NullReferenceException here, as when the owner is not IIdentifiable, sets a
                // fallback Color and ends the call with m_CFValue unchanged.
                settings = ServiceManager.Services.SettingsService.Store.GetObject((m_refObject as IIdentifiable).Id);
            }
            catch (NullReferenceException)
            {
                Color = new Point3D(0, 1, 1);
                return;
            }
            ExternalSettings external_canvas = settings.GetExternalSettings(ViewerId);
            // Without viewer settings on the owner nothing further is read.
            if (external_canvas == null)
            {
                return;
            }
            PropertyTable p = external_canvas.Value.GetByPath(StringKey.Path_Style);
            PropertyTable general = (PropertyTable)settings.Value["/General"];
            PropertyTable info = (PropertyTable)general["/General/Info"];
            PropertyTable p2 = (PropertyTable)p["/Style/Surfaces/General"];
            // Visibility follows the owner's ShowIsosurfaces switch; the per-isosurface Visible
            // flag only drives ShowColorFill below.
            Visible = (bool)p2[StringKey.ShowIsosurfaces];
            PropertyTable p3 = (PropertyTable)p2["IsosurfacesInfo"];
            PropertyTable isoInfo;
            // Per-isosurface settings are keyed by the full isosurface key.
            isoInfo = (PropertyTable)p3[m_isosurfaceKey];
            string attrName;
            double value;
            try
            {
                attrName = (string)isoInfo[StringKey.AttributeName];
                value = (double)isoInfo[StringKey.Value];
            }
            catch
            {
                string iso = m_isosurfaceKey;
                iso = iso.Replace(' ', '=');
                attrName = iso.Substring(0, iso.IndexOf('=')).Trim();
                iso = m_isosurfaceKey;
                iso = iso.Replace('=', ' ');
                iso = iso.Substring(iso.IndexOf(' ')).Trim();
                value = Convert.ToDouble(iso);
            }
            bool visible = (bool)isoInfo[StringKey.Visible];
            m_transparency = (int)isoInfo[StringKey.Transparency];
            List<CFValue> cFVals = GetCFValues();
            int ind = -1;
            // Index of the schema CF value whose key equals the attribute key; with duplicate keys
            // the last match wins, and it stays -1 if none matches.
            for (int i = 0; i < cFVals.Count; i++)
            {
                if (cFVals[i].Key == m_isoCFValueKey)
                    ind = i;
            }
            PropertyTable p1 = external.Value.GetByPath(StringKey.Path_Style);
            PropertyTable colors = (PropertyTable)p1["/Style/Colors"];
            // This object's colour settings mirror the isosurface's visibility and transparency.
            colors[StringKey.Attribute] = 0;
            colors[StringKey.ShowColorFill] = visible;
            colors[StringKey.Transparency] = m_transparency;
            // With no matching CF value the method returns before m_CFValue is set, so the Update
            // that called it stops right after.
            if (cFVals == null || cFVals.Count == 0 || ind < 0)
                return;
            // The chosen CF value is appended to this object's schema element on every call that
            // reaches this line.
            m_elem.CFValueCollection.Add(cFVals[ind]);
            // Attribute taken by key from the owner's spatial attributes; Update needs it before
            // it builds anything.
            m_CFValue = (m_refObject as ISpatialAttributes)[m_isoCFValueKey];
            double minP;
            double maxP;
            GetMinMax(out minP, out maxP);
            // The cut level is the iso level's position within the data range: min 0, max 10 and
            // level 4 give 0.4. Without a usable range it keeps its previous value.
            if (maxP > minP)
            {
                colors[StringKey.CutLevel] = (m_isoLevel - minP) / (maxP - minP);
            }
        }

        /// <summary>
        /// Renders the arrays built by Update as lit, textured triangles. The palette goes into a
        /// 1D texture read through each vertex's coordinate, clamped and with nearest filtering so
        /// colour bands stay sharp. PushAttrib and PopAttrib restore the server state, and the
        /// client arrays are disabled by hand because PushAttrib does not save client state.
        /// </summary>
        public override void Draw()
        {
            if (!Visible)
                return;
            gl.PushAttrib(OpenGL.AttribMask.All);
            gl.PolygonOffset(2, 2);
            gl.PolygonMode(OpenGL.FaceMode.FrontAndBack, OpenGL.PolygonMode.FILL);
            PaletteGL palette = new PaletteGL(m_colorTemplate);
            // White base colour, so MODULATE leaves the texture colour as it is apart from
            // lighting.
            gl.Color3d(1, 1, 1);
            gl.TexParameteri(OpenGL.TextureTarget.Texture1d, OpenGL.TextureParameter.TEXTURE_WRAP_S, (int)gl.CLAMP);
            gl.TexParameteri(OpenGL.TextureTarget.Texture1d, OpenGL.TextureParameter.TEXTURE_MAG_FILTER, (int)gl.NEAREST);
            gl.TexParameteri(OpenGL.TextureTarget.Texture1d, OpenGL.TextureParameter.TEXTURE_MIN_FILTER, (int)gl.NEAREST);
            gl.TexEnvi(OpenGL.TextureUnit.TEXTURE_ENV, OpenGL.TextureEnvParameter.TEXTURE_ENV_MODE, (int)OpenGL.TextureEnvMode.MODULATE);
            // Internal format 3 stores RGB; the palette bytes are read as RGBA, palette.Size
            // texels wide.
            gl.TexImage1D(OpenGL.TextureTarget.Texture1d, 0, 3, palette.Size, 0, OpenGL.PixelFormat.RGBA, OpenGL.BufferDataType.UNSIGNED_BYTE, palette.Bytes1D);
            gl.Enable(OpenGL.TextureTarget.Texture1d);
            // Polygon offset pushes these faces slightly back in depth, so lines or surfaces at
            // the same depth draw over them.
            gl.Enable(OpenGL.EnableCap.PolygonOffsetFill);
            gl.PolygonOffset(1, 1);
            gl.EnableClientState(OpenGL.ArrayCap.VertexArray);
            gl.EnableClientState(OpenGL.ArrayCap.NormalArray);
            gl.EnableClientState(OpenGL.ArrayCap.TextureCoordArray);

            // Tightly packed arrays (stride 0): three floats per position, three per normal and
            // one texture coordinate per vertex.
            gl.VertexPointer(3, OpenGL.BufferDataType.FLOAT, 0, m_vertices);
            gl.NormalPointer(OpenGL.BufferDataType.FLOAT, 0, m_normals);
            gl.TexCoordPointer(1, OpenGL.BufferDataType.FLOAT, 0, m_textures);

            // direct draw
            gl.DrawArrays(OpenGL.BeginMode.Triangles, 0, m_verticesCount);
            gl.DisableClientState(OpenGL.ArrayCap.VertexArray);
            gl.DisableClientState(OpenGL.ArrayCap.NormalArray);
            gl.DisableClientState(OpenGL.ArrayCap.TextureCoordArray);
            gl.Disable(OpenGL.EnableCap.PolygonOffsetFill);
            gl.PopAttrib();
        }


        #region IPlugin Members

        /// <summary>
        /// Fixed plugin type for this surface.
        /// </summary>
        public PluginType Type
        {
            get { return PluginType.BorderSurface3D; }
        }

        /// <summary>
        /// Always throws, so this object cannot be registered on a message bus.
        /// </summary>
        public void Register(IMessageBus message_bus)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Always throws as well.
        /// </summary>
        public void Unregister()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Reading Model throws.
        /// </summary>
        public IModel Model
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        #endregion

        #region IIdentifiable Members

        /// <summary>
        /// Identifier generated by the constructor and also used to find this object's settings.
        /// </summary>
        public Guid Id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        /// <summary>
        /// Fixed caption; the setter ignores its value.
        /// </summary>
        public string Caption
        {
            get { return "DataCube Border Surface"; }
            set { }
        }

        /// <summary>
        /// Fixed description; the setter ignores its value.
        /// </summary>
        public string Description
        {
            get { return "DataCube Border Surface"; }
            set { }
        }

        #endregion

        #region IGeometry Members

        /// <summary>
        /// Returns the text of the schema object built in the constructor.
        /// </summary>
        public string GetSchema()
        {
            return m_geo.ToString();
        }

        /// <summary>
        /// This surface has no 2D schema; the call throws NotSupportedException.
        /// </summary>
        public string GetSchemaFor2DView()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Throws for any key, as do the integer and string getters below.
        /// </summary>
        public double[] GetDouble(string key)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public int[] GetInteger(string key)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public string[] GetString(string key)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Answers the two keys declared in the schema from m_triangles and forwards any other key
        /// to the owner's spatial attributes, wrapped in a one-element array. Keys are compared
        /// ignoring case under the invariant culture.
        /// </summary>
        public object[] GetObject(string key)
        {
            // Total vertex count across the six side lists, which is the length of each output
            // array.
            int n = 0;
            foreach (List<Vertex> t in m_triangles)
                n += t.Count;

            if (!(key.Equals("BorderPoints", StringComparison.InvariantCultureIgnoreCase)) &&
                !key.Equals("BorderNormals", StringComparison.InvariantCultureIgnoreCase))
            {
                return new object[] { (m_refObject as ISpatialAttributes)[key] };
            }
            // Positions flattened one side after another in BorderType order.
            if (key.Equals("BorderPoints", StringComparison.InvariantCultureIgnoreCase))
            {
                double[] x = new double[n];
                double[] y = new double[n];
                double[] z = new double[n];

                int j = 0;
                for (int i = 0; i < m_triangles.Length; i++)
                {
                    for (int v = 0; v < m_triangles[i].Count; v++)
                    {
                        x[j] = m_triangles[i][v].X;
                        y[j] = m_triangles[i][v].Y;
                        z[j] = m_triangles[i][v].Z;
                        j++;
                    }
                }
                return new object[] { x, y, z };
            }
            // One normal per triangle, written into all three of its slots so the arrays line up
            // with BorderPoints; each list is read in steps of three.
            if (key.Equals("BorderNormals", StringComparison.InvariantCultureIgnoreCase))
            {
                double[] x = new double[n];
                double[] y = new double[n];
                double[] z = new double[n];

                int j = 0;
                for (int i = 0; i < m_triangles.Length; i++)
                {
                    for (int v = 0; v < m_triangles[i].Count; v += 3)
                    {
                        Vertex v0 = m_triangles[i][v];
                        Vertex v1 = m_triangles[i][v + 1];
                        Vertex v2 = m_triangles[i][v + 2];
                        Vertex normal = Vertex.MakeNormal(v0, v1, v2);
                        x[j] = normal.X;
                        y[j] = normal.Y;
                        z[j] = normal.Z;
                        x[j + 1] = normal.X;
                        y[j + 1] = normal.Y;
                        z[j + 1] = normal.Z;
                        x[j + 2] = normal.X;
                        y[j + 2] = normal.Y;
                        z[j + 2] = normal.Z;
                        j += 3;
                    }
                }
                return new object[] { x, y, z };
            }
            return null;
        }

        /// <summary>
        /// Throws for any key.
        /// </summary>
        public IEnumerable<IGeometry> GetGeometries(string key)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
