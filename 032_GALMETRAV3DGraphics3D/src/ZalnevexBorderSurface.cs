/*
 * Builds and draws the outer skin of the valid region of a regular 3D value grid, keeping only the
 * parts whose values reach the iso level. Update reads the axis extents, node values and min/max
 * range from the referenced IGeometry. MakeBorder collects every boundary cell face as a
 * four-corner quad with its node values, and AddFromQuad cuts away the part of each quad below
 * m_isoLevel and emits triangles. Those triangles become flat float arrays of positions offset by
 * at, per-triangle normals and 1D texture coordinates scaled over the range. Draw uploads the
 * color template as a 1D texture and renders those arrays, so Update must fill them first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using GALMETRA.V3D.Schemas;
using GALMETRA.V3D.Schemas.Geometry;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
using GALMETRA.V3D.Business.Model;
using GALMETRA.V3D.Interface;
using OpenGL;

namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
    /// 绘制 某一值的大坝外表面
    /// 用等值面的画法处理的
    /// </summary>
    class ZalnevexBorderSurface : Generic3D
    {
        /// <summary>
        /// Evenly spaced node coordinates per axis, built once in the constructor by GetVector.
        /// </summary>
        double[] m_xs;
        double[] m_ys;
        double[] m_zs;
        /// <summary>
        /// Node counts per axis, copied from the coordinate vector lengths at the start of each
        /// Update; n nodes on an axis make n - 1 cells.
        /// </summary>
        int m_nX, m_nY, m_nZ;
        /// <summary>
        /// m_value[k, j, i] is the node at m_zs[k], m_ys[j], m_xs[i].
        /// </summary>
        double[,,] m_value = null;
        string m_isoCFValueKey;
        ColorTemplate m_colorTemplate;
        /// <summary>
        /// Range read from the Species object; it scales values to texture coordinates and caps the
        /// iso level in Update.
        /// </summary>
        double m_minAttrValue;
        double m_maxAttrValue;
        /// <summary>
        /// Starts at -1, and values below the level are cut away, so by default every value of -1
        /// or more is kept.
        /// </summary>
        private double m_isoLevel = -1;
        private int m_transparency = 0;
        /// <summary>
        /// The setter only stores the level; the triangles change at the next Update.
        /// </summary>
        public double IsoLevel
        {
            get
            {
                return m_isoLevel;
            }
            set
            {
                m_isoLevel = value;
            }
        }
        /// <summary>
        /// Draw builds its palette from this template on every call, so a new template shows at the
        /// next Draw without an Update.
        /// </summary>
        public ColorTemplate ColorTemplate
        {
            get
            {
                return m_colorTemplate;
            }
            set
            {
                m_colorTemplate = value;
            }
        }
        //8个顶点， 16个索引
        public int[, ] quadInds = new int[, ]
        {
            {1, 2, 4,  2, 3, 4,  -1,-1,-1,-1,-1,-1,-1},
            {5, 2, 3,  5, 3, 8,  8, 3, 4, -1,-1,-1,-1},
            {1, 5, 4,  5, 6, 4,  6, 3, 4, -1,-1,-1,-1},
            {8, 6, 4,  6, 3, 4,  -1,-1,-1,-1,-1,-1,-1},
            {1, 2, 6,  1, 6, 7,  1, 7, 4, -1,-1,-1,-1},
            {5, 2, 6,  5, 6, 8,  6, 7, 8,  8, 7, 4,-1},
            {1, 5, 4,  5, 7, 4,  -1,-1,-1,-1,-1,-1,-1},
            {8, 7, 4,  -1,-1,-1,-1,-1,-1,-1,-1,-1,-1},
            {1, 2, 8,  2, 7, 8,  2, 3, 7, -1,-1,-1,-1},
            {5, 2, 3,  5, 3, 7,  -1,-1,-1,-1,-1,-1,-1},
            {1, 5, 8,  5, 6, 8,  6, 7, 8,  6, 3, 7,-1},
            {6, 3, 7,  -1,-1,-1,-1,-1,-1,-1,-1,-1,-1},
            {1, 2, 8,  2, 6, 8,  -1,-1,-1,-1,-1,-1,-1},
            {2, 6, 5,  -1,-1,-1,-1,-1,-1,-1,-1,-1,-1},
            {1, 5, 8,  -1,-1,-1,-1,-1,-1,-1,-1,-1,-1},
            {-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1}
        };

        //六个面的外面顶点， 按照顺序: 
        //x = MinX,  x = MaxX 
        //y = MinY,  y = MaxY
        //z = MinZ,  z = MaxZ

        private List<Vertex>[] m_triangles = new List<Vertex>[6];
        //Surface
        private Dictionary<string, Surface> m_surfaces = new Dictionary<string, Surface> ();
        //边界点和值
        private List<Vertex> m_boundary = null;
        private TElement m_elem = null;
        private Geometry m_geo = null;
        /// <summary>
        /// m_refObject is assigned before GetVector, which reads it, and the axis vectors must
        /// exist before Update takes the node counts from their lengths.
        /// </summary>
        public ZalnevexBorderSurface(object refobject, Guid viewerId, ColorTemplate template, double value)
        {
            m_refObject = refobject;
            ViewerId = viewerId;
            m_colorTemplate = template;
            m_xs = GetVector("X");
            m_ys = GetVector("Y");
            m_zs = GetVector("Z");
            Update();
        }
        public override void Draw()
        {
            // An invisible surface skips all GL work, including the texture upload.
            if (!Visible) return;

            // GL_ALL_ATTRIB_BITS saves the enable flags and the texture and polygon settings, so
            // PopAttrib at the end restores them. Client array state is not covered by PushAttrib,
            // so the three client states are disabled by hand further down.
            OpenGL.gl.PushAttrib(OpenGL.gl.GL_ALL_ATTRIB_BITS);

            OpenGL.gl.PolygonOffset(2, 2);
            // Fill mode is set for both faces, so boundary triangles are drawn whichever way they
            // wind.
            OpenGL.gl.PolygonMode(OpenGL.gl.GL_FRONT_AND_BACK, OpenGL.gl.GL_FILL);

            // The palette becomes the 1D texture that the per-vertex coordinates index into.
            PaletteGL paletteGL = new PaletteGL(m_colorTemplate);

            // With GL_MODULATE the texture color is multiplied by this white, so the palette color
            // passes through unscaled.
            OpenGL.gl.Color3d(1.0, 1.0, 1.0);
            // Clamping keeps coordinates beyond 0 and 1 on the end colors, and nearest filtering
            // shows discrete palette bands instead of blended colors.
            OpenGL.gl.TexParameteri(OpenGL.gl.GL_TEXTURE_1D, OpenGL.gl.GL_TEXTURE_WRAP_S, OpenGL.gl.GL_CLAMP);
            OpenGL.gl.TexParameteri(OpenGL.gl.GL_TEXTURE_1D, OpenGL.gl.GL_TEXTURE_MAG_FILTER, OpenGL.gl.GL_NEAREST);
            OpenGL.gl.TexParameteri(OpenGL.gl.GL_TEXTURE_1D, OpenGL.gl.GL_TEXTURE_MIN_FILTER, OpenGL.gl.GL_NEAREST);
            OpenGL.gl.TexEnvi(OpenGL.gl.GL_TEXTURE_ENV, OpenGL.gl.GL_TEXTURE_ENV_MODE, OpenGL.gl.GL_MODULATE);
            // The palette bytes are RGBA but stored as a three-component texture, so their alpha
            // is not kept.
            OpenGL.gl.TexImage1D(OpenGL.gl.GL_TEXTURE_1D, 0, 3, paletteGL.Size,
             0, OpenGL.gl.GL_RGBA, OpenGL.gl.GL_UNSIGNED_BYTE, paletteGL.Bytes1D);
            OpenGL.gl.Enable(OpenGL.gl.GL_TEXTURE_1D);

            // Offsetting filled polygons pushes these triangles back in depth, so coplanar
            // geometry can show over them without z-fighting.
            OpenGL.gl.Enable(OpenGL.gl.GL_POLYGON_OFFSET_FILL);
            OpenGL.gl.PolygonOffset(1, 1);
            OpenGL.gl.EnableClientState(OpenGL.gl.GL_VERTEX_ARRAY);
            OpenGL.gl.EnableClientState(OpenGL.gl.GL_NORMAL_ARRAY);
            OpenGL.gl.EnableClientState(OpenGL.gl.GL_TEXTURE_COORD_ARRAY);
            // The arrays are tightly packed (stride 0), with three floats per position and per
            // normal and one texture coordinate per vertex; each three consecutive vertices out of
            // m_verticesCount form a triangle.
            OpenGL.gl.VertexPointer(3, OpenGL.gl.GL_FLOAT, 0, m_vertices);
            OpenGL.gl.NormalPointer(OpenGL.gl.GL_FLOAT, 0, m_normals);
            OpenGL.gl.TexCoordPointer(1, OpenGL.gl.GL_FLOAT, 0, m_textures);
            OpenGL.gl.DrawArrays(OpenGL.gl.GL_TRIANGLES, 0, m_verticesCount);
            OpenGL.gl.DisableClientState(OpenGL.gl.GL_VERTEX_ARRAY);
            OpenGL.gl.DisableClientState(OpenGL.gl.GL_NORMAL_ARRAY);
            OpenGL.gl.DisableClientState(OpenGL.gl.GL_TEXTURE_COORD_ARRAY);
            OpenGL.gl.Disable(OpenGL.gl.GL_POLYGON_OFFSET_FILL);

            OpenGL.gl.PopAttrib();

        }
        /// <summary>
        /// Copies a[start] through a[start + 3] into b[0] through b[3]. Both lists must be long
        /// enough, and MakeBorder ensures this by appending vertices and values in fours.
        /// </summary>
        private void Copy4<T>(IList<T> a, IList<T> b, int start)
        {
            for (int i = 0; i < 4; i++)
                b[i] = a[i + start];
        }
        /// <summary>
        /// Flat GL arrays filled by Update: m_vertices and m_normals hold three floats per vertex,
        /// m_textures holds one, and m_verticesCount is the number of vertices.
        /// </summary>
        float[] m_vertices;
        float[] m_normals;
        float[] m_textures;
        int m_verticesCount;
        public override void Update()
        {
            // Positions are offset by at, so when at is null nothing is rebuilt and any previous
            // arrays stay as they are.
            UpdateSettings();
            if (at == null)
                return;

            m_nX = m_xs.Length;
            m_nY = m_ys.Length;
            m_nZ = m_zs.Length;

            // m_refObject must implement IGeometry, because the result of the cast is used
            // directly.
            IGeometry geo = m_refObject as IGeometry;
            ///get Value
            object[] v = geo.GetObject("Values");
            // A missing Values or Species entry returns without touching the existing arrays.
            if (v == null)
                return;
            ///值[z][y][x]
            m_value = (double[, , ])v[0];
            v = geo.GetObject("Species");
            if (v == null)
                return;
            // Species element 1 is a two-entry array holding the minimum, then the maximum.
            double[] minmaxval = (double[])v[1];
            m_minAttrValue = minmaxval[0];
            m_maxAttrValue = minmaxval[1];
            // When the iso level is at or above the maximum, no value lies above it, so the
            // geometry is emptied instead of rebuilt.
            if (m_isoLevel >= m_maxAttrValue)
            {
                ClearGeometry();
                return;
            }


            // MakeBorder fills vals in step with the vertices it returns, four entries per
            // boundary face.
            List<double> vals = new List<double>();
            m_boundary = MakeBorder(vals);
            List<Vertex> vertices = new List<Vertex>();
            List<double> values = new List<double>();
            Vertex[] vv = new Vertex[4];
            double[] vals1 = new double[4];
            // Each quad of four boundary corners is clipped against m_isoLevel by AddFromQuad,
            // which appends whole triangles to vertices and values, three entries at a time.
            for (int index = 0; index < m_boundary.Count; index = index + 4)
            {
                Copy4<Vertex>(m_boundary, vv, index);
                Copy4<double>(vals, vals1, index);
                AddFromQuad(vv, vals1, vertices, values);
            }

            double[] vert = new double[3];
            ColorGL colorGL = new ColorGL(System.Drawing.Color.Olive);
            List<float> verts = new List<float>();
            List<float> norms = new List<float>();
            List<float> texts = new List<float>();
            // Walks the clipped triangles. A corner value above 1e15 counts as missing, and one
            // below -1e15 marks the triangle as cut off.
            for (int i = 0; i < vertices.Count; i += 3)
            {
                bool hasMissingValue = false, isCutOff = false;
                for (int j = 0; j < 3; j++)
                {
                    vert[j] = values[i + j];
                    if (vert[j] > 1e+15)
                    {
                        hasMissingValue = true;
                    }
                    if (vert[j] < -1e+15)
                    {
                        isCutOff = true;
                        break;
                    }
                }
                // Missing values are replaced by the mean of the valid ones, and only for
                // coloring; a triangle with no valid value is dropped.
                if (hasMissingValue && !VerifyValues(vert))
                {
                    continue;
                }
                // One flat normal is computed per triangle and repeated for its three vertices.
                Vertex normals = Vertex.MakeNormal(vertices[i], vertices[i + 1], vertices[i + 2]);
                // Cut-off triangles are kept, but all three vertices get the fixed texture
                // coordinate 0.67 instead of one derived from their values.
                if (isCutOff)
                {
                    for (int j = 0; j < 3; j++)
                    {
                        // Positions are stored relative to at by subtracting its coordinates from
                        // each vertex.
                        double x = vertices[i + j].X - at.X;
                        double y = vertices[i + j].Y - at.Y;
                        double z = vertices[i + j].Z - at.Z;
                        texts.Add(0.67f);
                        verts.Add((float)x);
                        verts.Add((float)y);
                        verts.Add((float)z);
                        norms.Add((float)normals.X);
                        norms.Add((float)normals.Y);
                        norms.Add((float)normals.Z);
                    }
                    continue;
                }
                for (int j = 0; j < 3; j++)
                {
                    double vvv = vert[j];
                    double x = vertices[i + j].X - at.X;
                    double y = vertices[i + j].Y - at.Y;
                    double z = vertices[i + j].Z - at.Z;
                    // Maps the value linearly to 0..1 over the species range. For example, min 10,
                    // max 30 and value 25 give (25 - 10) / 20 = 0.75. Equal bounds give 0 and
                    // avoid dividing by zero, and values outside the range land beyond 0..1 and
                    // are clamped by the texture wrap mode.
                    float value = m_maxAttrValue == m_minAttrValue ? 0 : (float)((vvv - m_minAttrValue) / (m_maxAttrValue - m_minAttrValue));
                    texts.Add(value);
                    verts.Add((float)x);
                    verts.Add((float)y);
                    verts.Add((float)z);
                    norms.Add((float)normals.X);
                    norms.Add((float)normals.Y);
                    norms.Add((float)normals.Z);
                }
            }
            m_vertices = verts.ToArray();
            m_normals = norms.ToArray();
            m_textures = texts.ToArray();
            // There is one texture coordinate per vertex, so its count is the vertex count passed
            // to DrawArrays.
            m_verticesCount = texts.Count;
            Updated = false;
        }

        /// <summary>
        /// Zeroes the existing arrays in place and sets the count to 0, so DrawArrays draws
        /// nothing. Update assigns all three arrays together, so checking m_vertices alone covers
        /// the other two.
        /// </summary>
        private void ClearGeometry()
        {
            if (m_vertices != null)
            {
                Array.Clear(m_vertices, 0, m_vertices.Length);
                Array.Clear(m_normals, 0, m_normals.Length);
                Array.Clear(m_textures, 0, m_textures.Length);
            }
            m_verticesCount = 0;
            Updated = false;
        }

        /// <summary>
        /// 在矩形范围内，如果有部分数据为nan，则取平均值补上, 
        /// 如果全部四个都不是数据，返回false
        /// </summary>
        private bool VerifyValues(double[] vals)
        {
            // Averages the entries whose magnitude is below 1e15 and writes that mean over entries
            // whose magnitude is above 1e15, changing vals in place. For example, {2, 4, 1e30}
            // becomes {2, 4, 3} and the result is true; with no valid entry vals is left as it was
            // and the result is false.
            int n = 0;
            double average = 0;
            for (int i = 0; i < vals.Length; i++)
            {
                if (Math.Abs(vals[i]) < 1e+15)
                {
                    average += vals[i];
                    n++;
                }
            }
            if(n>0)
            {
                average /= n;

                for (int i = 0; i < vals.Length; i ++)
                {
                    if (Math.Abs(vals[i]) > 1e+15)
                    {
                        vals[i] = average;
                    }
                }
            }
            return n != 0;
        }
        /// <summary>
        /// Reads the Extent entry for the axis as count, minimum and maximum, and returns that many
        /// evenly spaced coordinates. For example, count 5, min 0 and max 100 give step 25 and 0,
        /// 25, 50, 75, 100. Returns null when the extent is absent.
        /// </summary>
        double[] GetVector(string name)
        {
            IGeometry geo = m_refObject as IGeometry;
            object[] z = geo.GetObject("Extent/" + name);
            if (z == null)
                return null;
            double[] tmp = (double[])z[0];
            int n = (int)tmp[0];
            double min = tmp[1];
            double max = tmp[2];
            double step = (max - min) / (n - 1);
            double[] matrix = new double[n];
            for (int i = 0; i < n; i++)
                matrix[i] = min + i * step;
            return matrix;
        }

        /// <summary>
        /// 计算边界点, 
        /// 可能返回null，表示不需要绘制或者没办法绘制
        /// 每一个4个为一个组合
        /// 约定面的顶点顺序 0131
        /// </summary>
        private List<Vertex> MakeBorder(List<double> vals)
        {
            // Scans every cell (k, j, i), judged valid by VerifyIndex on its lowest node, and
            // emits a face wherever a valid cell lies on the grid edge or has an invalid neighbour
            // across that face. Each face adds four corners going round the face, plus the node
            // values at those corners in the same order to vals. The list is empty when no cell is
            // valid or an axis has fewer than two nodes.
            List<Vertex> vertices = new List<Vertex>();
            for (int k = 0; k < m_nZ - 1; k++)
            {
                for (int j = 0; j < m_nY - 1; j++)
                {
                    for (int i = 0; i < m_nX - 1; i++)
                    {
                        // Face x = m_xs[i], added for the first column or when the cell at i - 1
                        // is invalid. For example, with cell i = 1 invalid and i = 2 valid, the
                        // face at m_xs[2] gets corners (y_j, z_k), (y_j+1, z_k), (y_j+1, z_k+1),
                        // (y_j, z_k+1).
                        if ((i == 0 && VerifyIndex(k, j, i)) || (i > 0 && (!VerifyIndex(k, j, i - 1)) && VerifyIndex(k, j, i)))
                        {
                            double x1 = m_xs[i];
                            double y1 = m_ys[j];
                            double z1 = m_zs[k];

                            double x2 = m_xs[i];
                            double y2 = m_ys[j + 1];
                            double z2 = m_zs[k];

                            double x3 = m_xs[i];
                            double y3 = m_ys[j + 1];
                            double z3 = m_zs[k + 1];

                            double x4 = m_xs[i];
                            double y4 = m_ys[j];
                            double z4 = m_zs[k + 1];

                            Vertex p1 = new Vertex(x1, y1, z1);
                            Vertex p2 = new Vertex(x2, y2, z2);
                            Vertex p3 = new Vertex(x3, y3, z3);
                            Vertex p4 = new Vertex(x4, y4, z4);
                            vertices.Add(p1);
                            vertices.Add(p2);
                            vertices.Add(p3);
                            vertices.Add(p4);

                            vals.Add(m_value[k, j, i]);
                            vals.Add(m_value[k, j + 1, i]);
                            vals.Add(m_value[k + 1, j + 1, i]);
                            vals.Add(m_value[k + 1, j, i]);
                        }
                        // Face x = m_xs[i + 1], added for the last column or when the cell at i +
                        // 1 is invalid.
                        if ((i == m_nX - 2 && VerifyIndex(k, j, i)) || (i < m_nX - 2 && (!VerifyIndex(k, j, i + 1)) && VerifyIndex(k, j, i)))
                        {
                            double x1 = m_xs[i + 1];
                            double y1 = m_ys[j];
                            double z1 = m_zs[k];

                            double x2 = m_xs[i + 1];
                            double y2 = m_ys[j + 1];
                            double z2 = m_zs[k];

                            double x3 = m_xs[i + 1];
                            double y3 = m_ys[j + 1];
                            double z3 = m_zs[k + 1];

                            double x4 = m_xs[i + 1];
                            double y4 = m_ys[j];
                            double z4 = m_zs[k + 1];

                            Vertex p1 = new Vertex(x1, y1, z1);
                            Vertex p2 = new Vertex(x2, y2, z2);
                            Vertex p3 = new Vertex(x3, y3, z3);
                            Vertex p4 = new Vertex(x4, y4, z4);
                            vertices.Add(p1);
                            vertices.Add(p2);
                            vertices.Add(p3);
                            vertices.Add(p4);

                            vals.Add(m_value[k, j, i + 1]);
                            vals.Add(m_value[k, j + 1, i + 1]);
                            vals.Add(m_value[k + 1, j + 1, i + 1]);
                            vals.Add(m_value[k + 1, j, i + 1]);
                        }
                        // Faces y = m_ys[j] and, in the next block, y = m_ys[j + 1] follow the
                        // same rule along the y axis, with corners running in x, then z.
                        if ((j == 0 && VerifyIndex(k, j, i)) || (j > 0 && (!VerifyIndex(k, j - 1, i)) && VerifyIndex(k, j, i)))
                        {
                            double x1 = m_xs[i];
                            double y1 = m_ys[j];
                            double z1 = m_zs[k];

                            double x2 = m_xs[i + 1];
                            double y2 = m_ys[j];
                            double z2 = m_zs[k];

                            double x3 = m_xs[i + 1];
                            double y3 = m_ys[j];
                            double z3 = m_zs[k + 1];

                            double x4 = m_xs[i];
                            double y4 = m_ys[j];
                            double z4 = m_zs[k + 1];

                            Vertex p1 = new Vertex(x1, y1, z1);
                            Vertex p2 = new Vertex(x2, y2, z2);
                            Vertex p3 = new Vertex(x3, y3, z3);
                            Vertex p4 = new Vertex(x4, y4, z4);
                            vertices.Add(p1);
                            vertices.Add(p2);
                            vertices.Add(p3);
                            vertices.Add(p4);

                            vals.Add(m_value[k, j, i]);
                            vals.Add(m_value[k, j, i + 1]);
                            vals.Add(m_value[k + 1, j, i + 1]);
                            vals.Add(m_value[k + 1, j, i]);
                        }
                        if ((j == m_nY - 2 && VerifyIndex(k, j, i)) || (j < m_nY - 2 && (!VerifyIndex(k, j + 1, i)) && VerifyIndex(k, j, i)))
                        {
                            double x1 = m_xs[i];
                            double y1 = m_ys[j + 1];
                            double z1 = m_zs[k];

                            double x2 = m_xs[i + 1];
                            double y2 = m_ys[j + 1];
                            double z2 = m_zs[k];

                            double x3 = m_xs[i + 1];
                            double y3 = m_ys[j + 1];
                            double z3 = m_zs[k + 1];

                            double x4 = m_xs[i];
                            double y4 = m_ys[j + 1];
                            double z4 = m_zs[k + 1];

                            Vertex p1 = new Vertex(x1, y1, z1);
                            Vertex p2 = new Vertex(x2, y2, z2);
                            Vertex p3 = new Vertex(x3, y3, z3);
                            Vertex p4 = new Vertex(x4, y4, z4);
                            vertices.Add(p1);
                            vertices.Add(p2);
                            vertices.Add(p3);
                            vertices.Add(p4);

                            vals.Add(m_value[k, j + 1, i]);
                            vals.Add(m_value[k, j + 1, i + 1]);
                            vals.Add(m_value[k + 1, j + 1, i + 1]);
                            vals.Add(m_value[k + 1, j + 1, i]);
                        }
                        // Faces z = m_zs[k] and z = m_zs[k + 1] follow the same rule along the z
                        // axis, with corners running in x, then y.
                        if ((k == 0 && VerifyIndex(k, j, i)) || (k > 0 && (!VerifyIndex(k - 1, j, i)) && VerifyIndex(k, j, i)))
                        {
                            double x1 = m_xs[i];
                            double y1 = m_ys[j];
                            double z1 = m_zs[k];

                            double x2 = m_xs[i + 1];
                            double y2 = m_ys[j];
                            double z2 = m_zs[k];

                            double x3 = m_xs[i + 1];
                            double y3 = m_ys[j + 1];
                            double z3 = m_zs[k];

                            double x4 = m_xs[i];
                            double y4 = m_ys[j + 1];
                            double z4 = m_zs[k];

                            Vertex p1 = new Vertex(x1, y1, z1);
                            Vertex p2 = new Vertex(x2, y2, z2);
                            Vertex p3 = new Vertex(x3, y3, z3);
                            Vertex p4 = new Vertex(x4, y4, z4);
                            vertices.Add(p1);
                            vertices.Add(p2);
                            vertices.Add(p3);
                            vertices.Add(p4);

                            vals.Add(m_value[k, j, i]);
                            vals.Add(m_value[k, j, i + 1]);
                            vals.Add(m_value[k, j + 1, i + 1]);
                            vals.Add(m_value[k, j + 1, i]);

                        }
                        if ((k == m_nZ - 2 && VerifyIndex(k, j, i)) || (k < m_nZ - 2 && (!VerifyIndex(k + 1, j, i)) && VerifyIndex(k, j, i)))
                        {
                            double x1 = m_xs[i];
                            double y1 = m_ys[j];
                            double z1 = m_zs[k + 1];

                            double x2 = m_xs[i + 1];
                            double y2 = m_ys[j];
                            double z2 = m_zs[k + 1];

                            double x3 = m_xs[i + 1];
                            double y3 = m_ys[j + 1];
                            double z3 = m_zs[k + 1];

                            double x4 = m_xs[i];
                            double y4 = m_ys[j + 1];
                            double z4 = m_zs[k + 1];

                            Vertex p1 = new Vertex(x1, y1, z1);
                            Vertex p2 = new Vertex(x2, y2, z2);
                            Vertex p3 = new Vertex(x3, y3, z3);
                            Vertex p4 = new Vertex(x4, y4, z4);
                            vertices.Add(p1);
                            vertices.Add(p2);
                            vertices.Add(p3);
                            vertices.Add(p4);

                            vals.Add(m_value[k + 1, j, i]);
                            vals.Add(m_value[k + 1, j, i + 1]);
                            vals.Add(m_value[k + 1, j + 1, i + 1]);
                            vals.Add(m_value[k + 1, j + 1, i]);
                        }
                    }
                }
            }
            return vertices;
        }

        /// <summary>
        /// A cell is valid when its node value has magnitude below 1e25; NaN fails this test and
        /// counts as invalid. Indices past the last cell are clamped to it first.
        /// </summary>
        private bool VerifyIndex(int k, int j, int i)
        {
            if (k > m_nZ - 2) k = m_nZ - 2;
            if (j > m_nY - 2) j = m_nY - 2;
            if (i > m_nX - 2) i = m_nX - 2;
            return Math.Abs(m_value[k, j, i]) < 1e+25;
        }

        //其中一个求边界的方法
        private void AddFromTriangle(Vertex v1, Vertex v2, Vertex v3, double val1, double val2, double val3, List<Vertex> resultList, List<double> vals)
        {
            // Bits 1, 2 and 4 of pos mark v1, v2 and v3 as below m_isoLevel; when all three are
            // below (7), nothing is added.
            double v1Val = val1;
            double v2Val = val2;
            double v3Val = val3;
            int pos = 0;
            if (v1Val < m_isoLevel) pos += 1;
            if (v2Val < m_isoLevel) pos += 2;
            if (v3Val < m_isoLevel) pos += 4;
            if (pos == 7) return;

            // up, lp and rp start as copies of v1, v2 and v3, and each moves onto the v1-v2, v2-v3
            // or v3-v1 edge only where the value crosses the level.
            Vertex up = new Vertex(v1.X, v1.Y, v1.Z);
            Vertex lp = new Vertex(v2.X, v2.Y, v2.Z);
            Vertex rp = new Vertex(v3.X, v3.Y, v3.Z);

            //如果线在两个点之间则需要计算线上的点的坐标
            if (Math.Abs(v1Val - v2Val) > 0 && (v1Val - m_isoLevel) * (v2Val - m_isoLevel) < 0)
            {
                // This is the fraction along the edge at which the linear value reaches the level.
                // For example, values 2 and 6 with level 3 give (2 - 3) / (2 - 6) = 0.25. The sign
                // test needs the two ends strictly on opposite sides, which also keeps the divisor
                // non-zero.
                double x = (v1Val - m_isoLevel) / (v1Val - v2Val);
                up = Vertex.GetFromProportion(v1, v2, x);
            }
            if (Math.Abs(v2Val - v3Val) > 0 && (v2Val - m_isoLevel) * (v3Val - m_isoLevel) < 0)
            {
                double x = (v2Val - m_isoLevel) / (v2Val - v3Val);
                lp = Vertex.GetFromProportion(v2, v3, x);
            }
            if (Math.Abs(v3Val - v1Val) > 0 && (v3Val - m_isoLevel) * (v1Val - m_isoLevel) < 0)
            {
                double x = (v3Val - m_isoLevel) / (v3Val - v1Val);
                rp = Vertex.GetFromProportion(v3, v1, x);
            }

            // Emits the part at or above the level: the whole triangle for 0, two triangles when
            // one corner is below (1, 2, 4) and one triangle when two are below (3, 5, 6).
            // Crossing points carry m_isoLevel as their value.
            switch (pos)
            {
                case 0:
                    resultList.Add(v1);
                    vals.Add(val1);
                    resultList.Add(v2);
                    vals.Add(val2);
                    resultList.Add(v3);
                    vals.Add(val3);
                    break;
                case 1:
                    resultList.Add(v2);
                    vals.Add(val2);
                    resultList.Add(rp);
                    vals.Add(m_isoLevel);
                    resultList.Add(up);
                    vals.Add(m_isoLevel);

                    resultList.Add(v2);
                    vals.Add(val2);
                    resultList.Add(v3);
                    vals.Add(val3);
                    resultList.Add(rp);
                    vals.Add(m_isoLevel);
                    break;
                case 2:
                    resultList.Add(v1);
                    vals.Add(val1);
                    resultList.Add(up);
                    vals.Add(m_isoLevel);
                    resultList.Add(v3);
                    vals.Add(val3);

                    resultList.Add(v3);
                    vals.Add(val3);
                    resultList.Add(up);
                    vals.Add(m_isoLevel);
                    resultList.Add(lp);
                    vals.Add(m_isoLevel);
                    break;
                case 3:
                    resultList.Add(v3);
                    vals.Add(val3);
                    resultList.Add(rp);
                    vals.Add(m_isoLevel);
                    resultList.Add(lp);
                    vals.Add(m_isoLevel);
                    break;
                case 4:
                    resultList.Add(v1);
                    vals.Add(val1);
                    resultList.Add(v2);
                    vals.Add(val2);
                    resultList.Add(rp);
                    vals.Add(m_isoLevel);

                    resultList.Add(v2);
                    vals.Add(val2);
                    resultList.Add(lp);
                    vals.Add(m_isoLevel);
                    resultList.Add(rp);
                    vals.Add(m_isoLevel);
                    break;
                case 5:
                    resultList.Add(v2);
                    vals.Add(val2);
                    resultList.Add(lp);
                    vals.Add(m_isoLevel);
                    resultList.Add(up);
                    vals.Add(m_isoLevel);
                    break;
                case 6:
                    resultList.Add(v1);
                    vals.Add(val1);
                    resultList.Add(up);
                    vals.Add(m_isoLevel);
                    resultList.Add(rp);
                    vals.Add(m_isoLevel);
                    break;
            }
            return;
        }
        private void AddFromQuad(Vertex[] vv, double[] values, List<Vertex> resultList, List<double> vals)
        {
            // Uses the same bitmask as AddFromTriangle, extended to four corners with bit 8 for
            // values[3]; 15 means the whole face is below the level and nothing is added.
            int pos = 0;
            if (values[0] < m_isoLevel) pos += 1;
            if (values[1] < m_isoLevel) pos += 2;
            if (values[2] < m_isoLevel) pos += 4;
            if (values[3] < m_isoLevel) pos += 8;
            if (pos == 15) return;

            //存储那些落在等值线上的顶点

            Vertex[] v = new Vertex[8];
            // Slots 0 to 3 hold the corners, and slot 4 + j holds the crossing point on the edge
            // from corner j to corner (j + 1) mod 4; slots with no crossing stay null.
            double[] val = new double[8];
            for (int i = 0; i < 4; i++)
            {
                v[i] = vv[i];
                val[i] = values[i];
            }

            //得到四个点和他们所对应的四个中点
            for (int j = 0; j < 4; j++)
            {
                // Edge 3 wraps back to corner 0, closing the quad.
                int k = j < 3 ? j + 1 : 0;
                //线上的点
                if (Math.Abs(val[j] - val[k]) > 0 && (val[j] - m_isoLevel) * (val[k] - m_isoLevel) < 0)
                {
                    // For example, corner values 1 and 5 with level 3 give 0.5, and the crossing
                    // point's value is set to exactly m_isoLevel.
                    double z = (val[j] - m_isoLevel) / (val[j] - val[k]);
                    v[j + 4] = Vertex.GetFromProportion(v[j], v[k], z);
                    val[j + 4] = m_isoLevel;
                }
            }

            //根据顶点点绘制三角形
            int num = 0;
            // Row pos of quadInds lists 1-based slot numbers, three per triangle, up to the first
            // -1. For example, values {1, 5, 5, 5} at level 3 give pos 1, whose row 5,2,3 5,3,8
            // 8,3,4 covers the pentagon formed by the v0-v1 crossing, corners 1 to 3 and the v3-v0
            // crossing. Each 13-column row holds at most 12 indices, so a -1 always ends the loop.
            while (quadInds[pos, num] > 0)
            {
                resultList.Add(v[quadInds[pos, num] - 1]);
                vals.Add(val[quadInds[pos, num] - 1]);
                num++;
            }
        }

    }
}
