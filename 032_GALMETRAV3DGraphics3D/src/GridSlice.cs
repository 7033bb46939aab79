/*
 * Builds and draws a level slice through a 3D grid as a set of box-shaped cells, using OpenGL
 * vertex arrays. Setting CurrentValue runs SetLevel, which chooses the cells in one of two ways.
 * With a scalar field, it keeps cells whose eight corner values straddle the level; without one,
 * it uses the cells GridSurface returns for the slice option. Each chosen cell becomes six quads
 * with per-face normals and, in attribute mode, per-vertex colours. The float arrays are kept in
 * fields and Draw only hands them to OpenGL, so geometry changes only when the level is set again.
 * Both constructors end by setting CurrentValue, so the arrays exist before the first Draw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OpenGL;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Business.Model;
using GALMETRA.V3D.Backbone;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.V3D.GeoCalc;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
using GALMETRA.V3D.Backbone.Arrays;
using System.Linq.Expressions;
namespace GALMETRA.V3D.Graphics3D 
{
    class GridSlice : Generic3D
    {
        #region Private variables
        /// <summary>
        /// Display-list id from gl.GenLists; zero means no id yet, and SetLevel allocates one only
        /// in that case.
        /// </summary>
        uint m_compileList;
        ICellCenteredGrid m_ccGrid;
        IGrid3D<double> m_genericGrid;
        ICFValue m_Values;
        /// <summary>
        /// Node coordinate arrays indexed [layer, row, column], i.e. [k, j, i]; n nodes along an
        /// axis give n-1 cells along it.
        /// </summary>
        IArray3D<double> m_XValue;
        IArray3D<double> m_YValue;
        IArray3D<double> m_ZValue;
        /// <summary>
        /// Per-node active flags; when null, every node counts as active.
        /// </summary>
        IArray3D<bool> m_ActiveValue;
        int m_nX;
        int m_nY;
        int m_nZ;
        /// <summary>
        /// Attribute range used to normalise colours; either order works because SetLevel sorts the
        /// pair before use.
        /// </summary>
        double m_currMinValue;
        double m_currMaxValue;
        double m_CurrentValue;
        string m_name;
        Point3D m_SurfaceColor = new Point3D(1, 1, 0);
        double m_currentTime;
        string m_attributeKey;
        Color m_currColor;
        public Color SliceColor
        {
            get { return m_currColor; }
            set { m_currColor = value; }
        }
        ICFValue m_attrValue;
        ColorOption m_colorOption;
        ColorTemplate m_colorTemplate;
        string m_colorFunctionName;
        BorderSurface3D m_border;
        bool m_showBorder;
        SliceOption m_sliceOption;
        /// <summary>
        /// Percentage applied as alpha = (100 - value) / 100, so 0 gives alpha 1.0 and 100 gives
        /// alpha 0.0.
        /// </summary>
        double m_transparency;
        /// <summary>
        /// Built by SetLevel and read by Draw: 3 floats per vertex here and in m_normals, 4 per
        /// vertex in m_colors; m_nvertices is the vertex count, 24 per cell.
        /// </summary>
        float[] m_vertices;
        float[] m_normals;
        float[] m_colors;
        int m_nvertices;
        bool m_wireframe;
        bool m_useDefaultPalette;
        /// <summary>
        /// Layer elevations of the cell-centred grid, refreshed on each SetLevel; when present,
        /// MakeQuad takes each box's flat layer heights from here instead of averaging corners.
        /// </summary>
        IArray3D<double> m_ccElevations;
        /// <summary>
        /// When set, its VirtJ/VirtI map rows and columns into the elevation array, and its
        /// cell-centred values take precedence when choosing colours.
        /// </summary>
        VGrid m_vgrid;
        /// <summary>
        /// True for any childNo of zero or above.
        /// </summary>
        bool m_isChild;
        int m_childNo;
        #endregion

        #region Constructors
        /// <summary>
        /// Takes the coordinate arrays straight from the grid and scans the scalar field at every
        /// active node to find its range, then builds geometry at level 0.
        /// </summary>
        public GridSlice(
            object grid,
            ICFValue svalue,
            Point3D worldMin, string attrKey)
        {
            // An object that does not implement IGrid3D<double> gives null here and is rejected
            // with ArgumentException just below.
            m_genericGrid = grid as IGrid3D<double>;
            
            if (m_genericGrid == null)
                throw new ArgumentException("Must support IGrid3D interface", "grid");

            this.WorldMinPoint = worldMin;

            m_XValue = m_genericGrid.XArray;
            m_YValue = m_genericGrid.YArray;
            m_ZValue = m_genericGrid.ZArray;
            m_ActiveValue = m_genericGrid.Active;
            m_Values = svalue;
            m_CurrentValue = 0;


            // The counts come from the last, middle and first dimensions because the arrays are
            // indexed [k, j, i].
            m_nX = m_XValue.GetLength(2);
            m_nY = m_YValue.GetLength(1);
            m_nZ = m_ZValue.GetLength(0);

            // Seeded at opposite extremes so the first in-range value replaces both; if no node
            // qualifies they stay reversed, and SetLevel's Math.Max/Math.Min put them back in
            // order.
            m_currMinValue = double.MaxValue;
            m_currMaxValue = double.MinValue;

            for (int i = 0; i < m_nX; i++)
            {
                for (int j = 0; j < m_nY; j++)
                {
                    for (int k = 0; k < m_nZ; k++)
                    {
                        if (m_ActiveValue != null && m_ActiveValue[k, j, i] == false)
                            continue;

                        double x = m_XValue[k, j, i];
                        double y = m_YValue[k, j, i];
                        double z = m_ZValue[k, j, i];

                        // The field is sampled at the node's world position, not by index.
                        double v = m_Values[x, y, z];

                        // A value above 1E25 in magnitude is left out of the min/max range, and
                        // the remaining layers of that column are still read.
                        if (Math.Abs(v) > 1E25)
                            continue;

                        if (v > m_currMaxValue)
                            m_currMaxValue = v;
                        if (v < m_currMinValue)
                            m_currMinValue = v;
                    }
                }
            }

            // Runs SetLevel(0) through the property setter, so level-0 geometry exists as soon as
            // the object is built.
            CurrentValue = 0;
        }

        /// <summary>
        /// Takes coordinate arrays, level, colour settings and an optional attribute range from the
        /// caller, then builds geometry at surfaceValue.
        /// </summary>
        public GridSlice(
            object grid,
            VGrid virtGrid,
            IArray3D<double> xvalue,
            IArray3D<double> yvalue,
            IArray3D<double> zvalue,
            IArray3D<bool> actives,
            SliceOption sliceOption,
            ICFValue svalue,
            double surfaceValue,
            Point3D worldMin,
            ICFValue attrValue, ColorTemplate colorTemplate,
            Color clr, ColorOption colorOption, uint compileList, string attrName, bool useDefaultPalette,int childNo,
            string colorFN="",double minValue=0,double maxValue=0, double transparency = 0)
        {
            m_refObject = grid;
            this.WorldMinPoint = worldMin;

            m_XValue = xvalue;
            m_YValue = yvalue;
            m_ZValue = zvalue;
            m_Values = svalue;
            m_ActiveValue = actives;
            m_attrValue = attrValue;
            m_currColor = clr;
            m_colorOption = colorOption;
            m_colorTemplate = colorTemplate;
            m_compileList = compileList;
            m_sliceOption = sliceOption;
            m_vgrid = virtGrid;
            m_attributeKey = attrName;
            m_colorFunctionName = colorFN;
            m_transparency = transparency;
            m_childNo = childNo;
            m_isChild = m_childNo >= 0;
            m_CurrentValue = surfaceValue;
            // Sizes come from the Z array alone; X, Y and the active flags are read with the same
            // indices, so they must have the same shape.
            m_nX = m_ZValue.GetLength(2);
            m_nY = m_ZValue.GetLength(1);
            m_nZ = m_ZValue.GetLength(0);

            m_currMinValue = minValue;
            m_currMaxValue = maxValue;
            m_useDefaultPalette = useDefaultPalette;

            // The given range is replaced by one computed for the attribute when both bounds are 0
            // (the defaults), when either is the NotDefined marker, or when max exceeds 1e30. For
            // example, minValue 5 and maxValue 0 are kept as given.
            if ((minValue == 0 && maxValue == 0) || (minValue == GALMETRA.V3D.Settings.SettingsColor.NotDefined || maxValue == GALMETRA.V3D.Settings.SettingsColor.NotDefined) || maxValue > 1e30)
                Utilities.GetMinMaxAttribute(m_refObject, m_attributeKey, 
                    out m_currMinValue, out m_currMaxValue);

            // Setting the property, not the field, is what triggers SetLevel.
            CurrentValue = surfaceValue;
        }

        #endregion

        #region Public Properties
        public bool Wireframe
        {
            get { return m_wireframe; }
            set { m_wireframe = value; }
        }

        public bool UseDefaultPalette
        {
            get { return m_useDefaultPalette; }
            set { m_useDefaultPalette = value; }
        }

        /// <summary>
        /// The setter stores the level and rebuilds all geometry from the grid at that level.
        /// </summary>
        public double CurrentValue
        {
            get { return m_CurrentValue; }
            set
            {
                m_CurrentValue = value;
                SetLevel(value);
            }
        }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public double MinAttributeValue
        { 
            get { return m_currMinValue; }
        }

        public double MaxAttributeValue
        {
            get { return m_currMaxValue; }
        }

        public double CurrentTime
        {
            get { return m_currentTime; }
            set
            {
                // An unchanged time returns early, so UpdateSettings runs only on a real change.
                if (m_currentTime == value)
                    return;
                m_currentTime = value;
                UpdateSettings();
            }
        }
        #endregion


        #region Public Methods and functions
        /// <summary>
        /// Hands the arrays built by the last SetLevel to OpenGL and builds nothing itself.
        /// </summary>
        public override void Draw()
        {
            if (!this.Visible)
                return;
            ColorGL sliceColor = new ColorGL(m_currColor);

            // Pushing all attribute bits lets PopAttrib at the end restore the polygon mode,
            // offset and current colour changed here.
            gl.PushAttrib(gl.GL_ALL_ATTRIB_BITS);
            // Example: m_transparency 30 gives alpha 0.7. This single colour applies to every quad
            // unless the colour array is enabled below.
            double transparency = (100.0 - m_transparency) / 100.0;
            gl.Color4d(sliceColor.Colors[0], sliceColor.Colors[1], sliceColor.Colors[2], transparency);
            gl.Enable(gl.GL_POLYGON_OFFSET_FILL);

            if (m_wireframe)
                gl.PolygonMode(gl.GL_FRONT_AND_BACK, gl.GL_LINE);
            else
                gl.PolygonMode(gl.GL_FRONT_AND_BACK, gl.GL_FILL);

            // Pushes filled polygons slightly back in depth, so lines or other geometry at the
            // same depth draw over them.
            gl.PolygonOffset(1, 1);
            gl.EnableClientState(gl.GL_VERTEX_ARRAY);
            gl.EnableClientState(gl.GL_NORMAL_ARRAY);
            // Enabled only under the same test MakeQuad uses to fill m_colors, so the colour array
            // is never read when it was left empty.
            if(m_colorOption == ColorOption.USEATTRIBUTE && m_attrValue != null)
             gl.EnableClientState(gl.GL_COLOR_ARRAY);
            gl.VertexPointer(3, gl.GL_FLOAT, 0, m_vertices);
            gl.NormalPointer(gl.GL_FLOAT, 0, m_normals);
            if(m_colorOption == ColorOption.USEATTRIBUTE && m_attrValue != null)
             gl.ColorPointer(4, gl.GL_FLOAT, 0, m_colors);
            // Each cell contributes 24 vertices, i.e. six quads.
            gl.DrawArrays(gl.GL_QUADS, 0, m_nvertices);
            
            gl.DisableClientState(gl.GL_VERTEX_ARRAY);
            gl.DisableClientState(gl.GL_NORMAL_ARRAY);
            if (m_colorOption == ColorOption.USEATTRIBUTE && m_attrValue != null)
                gl.DisableClientState(gl.GL_COLOR_ARRAY);
            gl.Disable(gl.GL_POLYGON_OFFSET_FILL);
            gl.PopAttrib();
        }

        public void Update(
            IArray3D<double> xvalue, 
            IArray3D<double> yvalue,
            IArray3D<double> zvalue, 
            IArray3D<bool> actives,
            ICFValue svalue, 
            double surfaceValue, 
            Point3D worldMin, string attrKey)
        {
        }

        public void SetPlaneParams(double ax, double ay, double az, double ad)
        {
           
        }
        #endregion


        #region Private Functions
        /// <summary>
        /// Cells with a child grid cell are sampled from m_attrValue at a point. That point's X and
        /// Y are the grid's column and row coordinates, rotated by the negative of the grid's
        /// rotation angle about its rotation origin, and its Z comes from GetZ. Other cells are
        /// read from attrs by index.
        /// </summary>
        private double GetAttributeFromRealAttr(
            ICellCenteredGrid grid,
            IArray3D<double> attrs, 
            int layer, int row, int col)
        {
            Guid id;
            if (grid.HasChildGridCell(layer, row, col, out id))
            {
                double[] oldPoint = Algorithms.Rotate2D(
                    grid.RotationOriginX, grid.RotationOriginY, 
                    grid.X[col], grid.Y[row],
                    -grid.RotationAngle);

                double xVal = oldPoint[0];
                double yVal = oldPoint[1];
                double zVal = grid.GetZ(layer, row, col);

                return m_attrValue[xVal, yVal, zVal];
            }
            else
                return attrs[layer, row, col];
        }

        //Set level for the 2dslice
        private void SetLevel(double d)
        {
            // The cell-centred grid is looked up on every call, so the elevations used by MakeQuad
            // follow the referenced object's current state.
            ICellCenteredGrid ccGrid = null;
            ccGrid = Utilities.GetCellCenteredGrid(m_refObject);

            if (ccGrid != null)
                m_ccElevations = ccGrid.Elevation;
            else
                m_ccElevations = null;

            double maxV = Math.Max(m_currMaxValue, m_currMinValue);
            double minV = Math.Min(m_currMaxValue, m_currMinValue);
            List<TriIndexes> indexes = new List<TriIndexes>();

            // With a scalar field, every cell, (nX-1)·(nY-1)·(nZ-1) of them, is tested by AddCell;
            // without one, GridSurface picks the cells for the slice option and level.
            if (m_Values != null)
            {
                for (int i = 0; i < m_nX - 1; i++)
                    for (int j = 0; j < m_nY - 1; j++)
                        for (int k = 0; k < m_nZ - 1; k++)
                        {
                            AddCell(d, i, j, k, indexes);
                        }
            }
            else
            {
                GridSurface surface = new GridSurface(m_refObject,
                    m_XValue, m_YValue, m_ZValue,
                    m_ActiveValue);
                indexes = surface.GetIndexes(m_sliceOption, d);
            }

            ColorFunction colorFunction = null;

            if (m_colorOption == ColorOption.USEATTRIBUTE && m_attrValue != null && m_useDefaultPalette)
            {
                if (colorFunction != null)
                {
                    m_currMinValue = colorFunction.Min;
                    m_currMaxValue = colorFunction.Max;
                }
            }

            List<float> verticesL = new List<float>();
            List<float> normalsL = new List<float>();
            List<float> colorsL = new List<float>();

            IArray3D<double> attrs = null;
            // The attribute array is created only in attribute mode; in any other mode no per-cell
            // value is looked up.
            if (m_colorOption == ColorOption.USEATTRIBUTE && m_attrValue != null)
                attrs = new CFValueArray3D(m_refObject, ccGrid, m_attrValue, m_attributeKey);

            // Allocated only when no id was passed in or allocated earlier, so repeated SetLevel
            // calls reuse one id.
            if (m_compileList == 0)
                m_compileList = gl.GenLists(1);

            for (int indexNumber = 0; indexNumber < indexes.Count; indexNumber++)
            {
                TriIndexes index = indexes[indexNumber];
                double v = 0;

                // The attribute value is chosen in priority order: the virtual grid's cell-centred
                // values, then attrs, then ccGrid through Utilities, then sampling at the cell's
                // averaged position.
                if (m_colorOption == ColorOption.USEATTRIBUTE && m_attrValue != null)
                {
                    if (m_vgrid != null && m_vgrid.CellCenteredValue != null)
                        v = m_vgrid.CellCenteredValue[index.k, index.j, index.i];
                    else if (attrs != null)
                    {
                        // With ReverseRows, row j is read from its mirror row; for example, with
                        // 10 rows, j = 2 reads row 7.
                        if (attrs.ReverseRows)
                            v = GetAttributeFromRealAttr(ccGrid, attrs, index.k,
                                attrs.GetLength(1) - index.j - 1, index.i);
                        else
                            v = GetAttributeFromRealAttr(ccGrid, attrs, index.k,
                                index.j, index.i);
                    }
                    else if (ccGrid != null)
                        v = Utilities.GetAttributeValue(
                            index.k, index.j, index.i,
                            ccGrid, m_attrValue);
                    else
                    {
                        // The cell position is approximated per axis from two neighbouring nodes;
                        // for example, x values 100 and 110 give 105.
                        double xcell = 0.5 * (m_XValue[index.k, index.j, index.i] + m_XValue[index.k, index.j, index.i + 1]);
                        double ycell = 0.5 * (m_YValue[index.k, index.j, index.i] + m_YValue[index.k, index.j + 1, index.i]);
                        double zcell = 0.5 * (m_ZValue[index.k, index.j, index.i] + m_ZValue[index.k + 1, index.j, index.i]);
                        v = m_attrValue[xcell, ycell, zcell];
                    }
                }
                // Outside attribute mode v stays 0 and MakeQuad adds no colour.
                MakeQuad(index.i, index.j, index.k, v, minV, maxV, verticesL, normalsL, colorsL, colorFunction);
            }

            m_vertices = verticesL.ToArray();
            m_normals = normalsL.ToArray();
            m_colors = colorsL.ToArray();
            // Example: one cell gives 72 floats, so 24 vertices.
            m_nvertices = verticesL.Count / 3;
        }

        //Create quad for the color projetced on the slice
        private void MakeQuad(int i, int j, int k, double v, 
            double minV, double maxV, 
            List<float> vs,
            List<float> ns,
            List<float> cs,
            ColorFunction colorFunction)
        {
            // Values above 1e15 drop the cell; large negative values pass and get the fallback
            // colour below.
            if (v > 1e15)
                return;
            if (m_ActiveValue != null && !m_ActiveValue[k, j, i])
                return;
            // Corners 1 to 4 lie on layer k and corners 5 to 8 on layer k+1, each ordered (j,i),
            // (j,i+1), (j+1,i), (j+1,i+1).
            double x1 = m_XValue[k, j, i];
            double x2 = m_XValue[k, j, i + 1];
            double x3 = m_XValue[k, j + 1, i];
            double x4 = m_XValue[k, j + 1, i + 1];

            double x5 = m_XValue[k + 1, j, i];
            double x6 = m_XValue[k + 1, j, i + 1];
            double x7 = m_XValue[k + 1, j + 1, i];
            double x8 = m_XValue[k + 1, j + 1, i + 1];

            double y1 = m_YValue[k, j, i];
            double y2 = m_YValue[k, j, i + 1];
            double y3 = m_YValue[k, j + 1, i];
            double y4 = m_YValue[k, j + 1, i + 1];

            double y5 = m_YValue[k + 1, j, i];
            double y6 = m_YValue[k + 1, j, i + 1];
            double y7 = m_YValue[k + 1, j + 1, i];
            double y8 = m_YValue[k + 1, j + 1, i + 1];

            double z1 = m_ZValue[k, j, i];
            double z2 = m_ZValue[k, j, i + 1];
            double z3 = m_ZValue[k, j + 1, i];
            double z4 = m_ZValue[k, j + 1, i + 1];

            double z5 = m_ZValue[k + 1, j, i];
            double z6 = m_ZValue[k + 1, j, i + 1];
            double z7 = m_ZValue[k + 1, j + 1, i];
            double z8 = m_ZValue[k + 1, j + 1, i + 1];

            // Sign of the Y step from row j to row j+1. When it is not positive, the normals of
            // the two layer faces and the two column-side faces are negated; the two row-side
            // faces keep fixed normals.
            double normal = y3 - y1;
            
            // Vertices are stored relative to WorldMinPoint, which keeps the numbers small before
            // AddVertex casts them to float.
            x1 -= WorldMinPoint.X;
            x2 -= WorldMinPoint.X;
            x3 -= WorldMinPoint.X;
            x4 -= WorldMinPoint.X;

            x5 -= WorldMinPoint.X;
            x6 -= WorldMinPoint.X;
            x7 -= WorldMinPoint.X;
            x8 -= WorldMinPoint.X;

            y1 -= WorldMinPoint.Y;
            y2 -= WorldMinPoint.Y;
            y3 -= WorldMinPoint.Y;
            y4 -= WorldMinPoint.Y;

            y5 -= WorldMinPoint.Y;
            y6 -= WorldMinPoint.Y;
            y7 -= WorldMinPoint.Y;
            y8 -= WorldMinPoint.Y;

            z1 -= WorldMinPoint.Z;
            z2 -= WorldMinPoint.Z;
            z3 -= WorldMinPoint.Z;
            z4 -= WorldMinPoint.Z;

            z5 -= WorldMinPoint.Z;
            z6 -= WorldMinPoint.Z;
            z7 -= WorldMinPoint.Z;
            z8 -= WorldMinPoint.Z;

            double za;
            double zb;

            // With elevations, each box's two layer faces are flat at this cell's elevation for
            // layers k and k+1; for a virtual grid, j and i are first mapped through VirtJ and
            // VirtI.
            if (m_ccElevations != null)
            {
                if (m_vgrid != null)
                {
                    za = m_ccElevations[k, m_vgrid.VirtJ[j], m_vgrid.VirtI[i]];
                    zb = m_ccElevations[k + 1, m_vgrid.VirtJ[j], m_vgrid.VirtI[i]];
                }
                else
                {
                    za = m_ccElevations[k, j, i];
                    zb = m_ccElevations[k + 1, j, i];
                }
                za -= WorldMinPoint.Z;
                zb -= WorldMinPoint.Z;
            }
            else
            {
                // Without elevations, each layer face is flat at the mean of its four corner
                // heights; for example, 10, 12, 14 and 16 give 13.
                za = 0.25 * (z1 + z2 + z3 + z4);
                zb = 0.25 * (z5 + z6 + z7 + z8);
            }


            // A colour is pushed only in attribute mode, matching Draw, which turns on the colour
            // array only under the same test; SetLevel passes the range in ascending order, so a
            // colour is added for every quad.
            if (m_colorOption == ColorOption.USEATTRIBUTE && m_attrValue != null && maxV >= minV)
            {
                double useTransparency = (100.0 - m_transparency) / 100.0;
                if (Math.Abs(v) < 1e18)
                {
                    Color c;
                    if (m_useDefaultPalette && colorFunction != null)
                        c = colorFunction.GetColor(v, null);
                    else
                    {
                        // Normalises v to the 0..1 span of the range; for example, range 0 to 200
                        // and v = 50 give 0.25. A zero-width range maps every value to 0.
                        double value = (maxV == minV) ? 0 : (v - minV) / (maxV - minV);
                        c = m_colorTemplate.GetColor(value);
                    }

                    ColorGL clr = new ColorGL(c);
                    clr.Colors[3] = useTransparency;
                    // One RGBA entry per vertex for the 24 vertices of the six quads.
                    AddVertex(cs, 4 * 6, clr.Colors[0], clr.Colors[1], clr.Colors[2], clr.Colors[3]);
                }
                else
                {
                    // Values of magnitude 1e18 or more get a fixed olive colour.
                    ColorGL clr = new ColorGL(System.Drawing.Color.Olive);
                    clr.Colors[3] = useTransparency;
                    AddVertex(cs, 4 * 6, clr.Colors[0], clr.Colors[1], clr.Colors[2], clr.Colors[3]);
                }
            }

            // Each face repeats one normal four times, keeping one normal per vertex in step with
            // the vertex array.
            if (normal > 0)
            {
                AddVertex(ns, 4, 0, 0, 1);
            }
            else
                AddVertex(ns, 4, 0, 0, -1);

            // Face on layer k through corners 1, 2, 4, 3.
            AddVertex(vs, 1, x1, y1, za);
            AddVertex(vs, 1, x2, y2, za);
            AddVertex(vs, 1, x4, y4, za);
            AddVertex(vs, 1, x3, y3, za);

            // Side at row j through corners 1, 5, 6, 2, with a fixed -Y normal.
            AddVertex(ns, 4, 0, -1, 0);
            AddVertex(vs, 1, x1, y1, za);
            AddVertex(vs, 1, x5, y5, zb);
            AddVertex(vs, 1, x6, y6, zb);
            AddVertex(vs, 1, x2, y2, za);

            if (normal > 0)
            {
                AddVertex(ns, 4, 1, 0, 0);
            }
            else
                AddVertex(ns, 4, -1, 0, 0);

            // Side at column i+1 through corners 2, 6, 8, 4.
            AddVertex(vs, 1, x2, y2, za);
            AddVertex(vs, 1, x6, y6, zb);
            AddVertex(vs, 1, x8, y8, zb);
            AddVertex(vs, 1, x4, y4, za);

            // Side at row j+1 through corners 4, 8, 7, 3, with a fixed +Y normal.
            AddVertex(ns, 4, 0, 1, 0);
            AddVertex(vs, 1, x4, y4, za);
            AddVertex(vs, 1, x8, y8, zb);
            AddVertex(vs, 1, x7, y7, zb);
            AddVertex(vs, 1, x3, y3, za);

            if (normal > 0)
            {
                AddVertex(ns, 4, -1, 0, 0);
            }
            else
                AddVertex(ns, 4, 1, 0, 0);
            // Side at column i through corners 3, 7, 5, 1.
            AddVertex(vs, 1, x3, y3, za);
            AddVertex(vs, 1, x7, y7, zb);
            AddVertex(vs, 1, x5, y5, zb);
            AddVertex(vs, 1, x1, y1, za);

            if (normal > 0)
            {
                AddVertex(ns, 4, 0, 0, -1);
            }
            else
                AddVertex(ns, 4, 0, 0, 1);

            // Face on layer k+1 through corners 5, 7, 8, 6.
            AddVertex(vs, 1, x5, y5, zb);
            AddVertex(vs, 1, x7, y7, zb);
            AddVertex(vs, 1, x8, y8, zb);
            AddVertex(vs, 1, x6, y6, zb);

        }

        /// <summary>
        /// Appends the values cnt times as floats; for example, cnt 4 with three values adds 12
        /// floats.
        /// </summary>
        void AddVertex(List<float> lst, int cnt, params double[] vals)
        {
            for (int i = 0; i < cnt; i++)
            {
                for (int j = 0; j < vals.Length; j++)
                {
                    lst.Add((float)vals[j]);
                }
            }
        }

        /// <summary>
        /// Keeps a cell only when all eight corners are active, their field values are within 1e15
        /// in magnitude, and the level lies between those values.
        /// </summary>
        private void AddCell(double rvalue,
            int i, int j, int k, 
            List<TriIndexes> indexes)
        {

            bool a = true, b = true, c = true, d = true,
                e = true, g = true, m = true, r = true;

            if (m_ActiveValue != null)
            {
                a = m_ActiveValue[k, j, i];
                b = m_ActiveValue[k, j, i + 1];
                c = m_ActiveValue[k, j + 1, i];
                d = m_ActiveValue[k + 1, j, i];
                e = m_ActiveValue[k, j + 1, i + 1];
                g = m_ActiveValue[k + 1, j, i + 1];
                m = m_ActiveValue[k + 1, j + 1, i];
                r = m_ActiveValue[k + 1, j + 1, i + 1];
            }

            // v1 to v4 lie in column i and v5 to v8 in column i+1; within each, they run (k,j),
            // (k+1,j), (k+1,j+1), (k,j+1).
            Vertex v1 = new Vertex(m_XValue[k, j, i], m_YValue[k, j, i], m_ZValue[k, j, i]),
                v2 = new Vertex(m_XValue[k + 1, j, i], m_YValue[k + 1, j, i], m_ZValue[k + 1, j, i]),
                v3 = new Vertex(m_XValue[k + 1, j + 1, i], m_YValue[k + 1, j + 1, i], m_ZValue[k + 1, j + 1, i]),
                v4 = new Vertex(m_XValue[k, j + 1, i], m_YValue[k, j + 1, i], m_ZValue[k, j + 1, i]),
                v5 = new Vertex(m_XValue[k, j, i + 1], m_YValue[k, j, i + 1], m_ZValue[k, j, i + 1]),
                v6 = new Vertex(m_XValue[k + 1, j, i + 1], m_YValue[k + 1, j, i + 1], m_ZValue[k + 1, j, i + 1]),
                v7 = new Vertex(m_XValue[k + 1, j + 1, i + 1], m_YValue[k + 1, j + 1, i + 1], m_ZValue[k + 1, j + 1, i + 1]),
                v8 = new Vertex(m_XValue[k, j + 1, i + 1], m_YValue[k, j + 1, i + 1], m_ZValue[k, j + 1, i + 1]);

            // Each value is taken at the same node as one of the active flags (f1 with a, f2 with
            // b, f3 with c, f4 with d, f5 with e, f6 with g, f7 with m, f8 with r), so the checks
            // below clear the matching flag.
            double f1 = m_Values[v1.X, v1.Y, v1.Z],
                f2 = m_Values[v5.X, v5.Y, v5.Z],
                f3 = m_Values[v4.X, v4.Y, v4.Z],
                f4 = m_Values[v2.X, v2.Y, v2.Z],
                f5 = m_Values[v8.X, v8.Y, v8.Z],
                f6 = m_Values[v6.X, v6.Y, v6.Z],
                f7 = m_Values[v3.X, v3.Y, v3.Z],
                f8 = m_Values[v7.X, v7.Y, v7.Z];

            // A field value above 1e15 in magnitude is treated like an inactive node.
            if (Math.Abs(f1) > 1e15)
                a = false;
            if (Math.Abs(f2) > 1e15)
                b = false;
            if (Math.Abs(f3) > 1e15)
                c = false;
            if (Math.Abs(f5) > 1e15)
                e = false;
            if (Math.Abs(f4) > 1e15)
                d = false;
            if (Math.Abs(f6) > 1e15)
                g = false;
            if (Math.Abs(f7) > 1e15)
                m = false;
            if (Math.Abs(f8) > 1e15)
                r = false;

            if (!(a && b && c && e && d && g && m && r))
                return;

            // Counts corners strictly below the level; a corner equal to the level counts as not
            // below.
            int cnt = 0;
            if (f3 < rvalue) cnt++;
            if (f7 < rvalue) cnt++;
            if (f4 < rvalue) cnt++;
            if (f1 < rvalue) cnt++;
            if (f5 < rvalue) cnt++;
            if (f8 < rvalue) cnt++;
            if (f6 < rvalue) cnt++;
            if (f2 < rvalue) cnt++;

            // 1 to 7 corners below means the level passes through the cell; for example, 3 below
            // and 5 at or above keeps it, while 0 or 8 drops it.
            if (cnt < 1 || cnt > 7)
                return;


            // Only the cell indices are used later; the value is set to 0.
            TriIndexes index = new TriIndexes();
            index.i = i;
            index.j = j;
            index.k = k;
            index.value = 0.0;
            indexes.Add(index);
        }
        #endregion


    }
}
