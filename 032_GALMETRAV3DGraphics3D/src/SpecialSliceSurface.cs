/*
 * Builds one planar section through a 3D node grid and draws it with OpenGL. The section is a YZ,
 * XZ or XY slice chosen by a SliceOption and an integer slice index. It is colored either by
 * attribute values through a 1D palette texture or by a single solid color. The constructor stores
 * the coordinate, active-flag and attribute arrays, takes the grid sizes from the Z array,
 * optionally builds a VGrid whose coordinates replace the original nodes, and then calls Update.
 * Update turns the chosen slice into Quad3D cells, samples the attribute at each corner and
 * flattens everything into float vertex, normal and texture-coordinate arrays. Draw only reads the
 * arrays filled by the last Update, so Update must run before Draw and again whenever the inputs
 * change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Interface;
using OpenGL;
using GALMETRA.V3D.Backbone.Arrays;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
using System.Drawing;
using GALMETRA.V3D.Backbone.Services;
using GALMETRA.V3D.Backbone.Services.SettingsServices;

namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
    /// All 3D arrays used here are indexed [k, j, i], that is [z-layer, y-row, x-column]. The slice
    /// is a fixed index along one of those axes.
    /// </summary>
    class SpecialSliceSurface : Generic3D
    {
        Point3D m_SurfaceColor = new Point3D( 1, 1, 0 );
        double m_Transparency = 1;
        /// <summary>
        /// Display list id. A value of 0 means none has been allocated yet, and Update then
        /// allocates one.
        /// </summary>
        uint m_compileList;
        ICellCenteredGrid m_ccGrid;
        IGrid3D<double> m_genericGrid;
        /// <summary>
        /// Stays null unless the constructor's virtgridsize is positive and smaller than both nX
        /// and nY. When set, every Make*Quads method reads node coordinates and sizes from it
        /// instead of the original arrays.
        /// </summary>
        VGrid m_vgrid = null;
        SliceOption m_sliceOption;
        IArray3D<double> m_XValue;
        IArray3D<double> m_YValue;
        IArray3D<double> m_ZValue;
        IArray3D<bool> m_ActiveValue;
        IArray3D<double> m_attribValue;
        /// <summary>
        /// Slice position as a node or layer index. It is truncated to int and clamped separately
        /// by each slice direction.
        /// </summary>
        double m_sliceValue;
        /// <summary>
        /// Grid sizes taken from the Z array's dimensions: nX from dimension 2, nY from dimension 1
        /// and nZ from dimension 0.
        /// </summary>
        int m_nX;
        int m_nY;
        int m_nZ;
        string m_attrName;
        string m_colorFunctionName;
        /// <summary>
        /// Attribute range used to map values to texture coordinates in Update. Values outside it
        /// are clamped to the palette ends by the GL_CLAMP wrap mode.
        /// </summary>
        double m_maxValue;
        double m_minValue;
        double m_currentTime;
        Color m_currColor;
        ColorOption m_colorOption;
        ICFValue m_attrValue;
        ColorTemplate m_colorTemplate;
        /// <summary>
        /// Subtracted from every vertex in Update, so the stored vertex arrays are relative to this
        /// point rather than absolute.
        /// </summary>
        Point3D m_worldMin;
        bool m_wireframe;
        /// <summary>
        /// True only when coloring by attribute and an attribute source exists. It selects the
        /// palette-texture path in Draw instead of the solid color.
        /// </summary>
        bool m_definedAttribute;
        double m_transparency;

        /// <summary>
        /// Flat arrays filled by Update: three floats per vertex in m_vertices and m_normals, one
        /// in m_texcoords, and four vertices per quad.
        /// </summary>
        float[] m_vertices;
        float[] m_normals;
        float[] m_texcoords;
        /// <summary>
        /// Equals the texture-coordinate count, which is exactly one per emitted vertex, and is
        /// passed to DrawArrays.
        /// </summary>
        int m_nvertices;

        /// <summary>
        /// Child mode is on when childNo is 0 or more. Update then looks up the cell-centered grid
        /// by that child index instead of the top-level grid.
        /// </summary>
        bool m_isChild;
        int m_childNo;

        bool m_useDefaultPalette;

        /// <summary>
        /// Read only by Draw, so a change takes effect on the next frame without calling Update.
        /// </summary>
        public bool Wireframe { get { return m_wireframe; } set { m_wireframe = value; } }

        /// <summary>
        /// Used by Draw only when m_definedAttribute is false. Otherwise the white-modulated
        /// palette texture supplies the color.
        /// </summary>
        public Color SurfaceColor { get { return m_currColor; } set { m_currColor = value; } }
        public double MaxAttributeValue { get { return m_maxValue; } }
        public double MinAttributeValue { get { return m_minValue; } }

        public SpecialSliceSurface( object grid, IArray3D<double> xvalues, IArray3D<double> yvalues, IArray3D<double> zvalues, IArray3D<bool> actives,
            IArray3D<double> attribs, SliceOption type, double val, ICFValue attrValue, ColorTemplate template, uint compileList, Point3D worldMin, int virtgridsize, string attrName,
            bool useDefaultPalette, Color color, ColorOption coption, int childNo, string colorFName= "", double minValue =0, double maxValue =0, double transparency =0 )
        {
            m_refObject = grid;
            m_sliceOption = type;
            m_XValue = xvalues;
            m_YValue = yvalues;
            m_ZValue = zvalues;
            m_ActiveValue = actives;
            m_attribValue = attribs;
            m_sliceValue = val;
            m_colorTemplate = template;
            m_attrValue = attrValue;
            m_compileList = compileList;
            m_worldMin = worldMin;
            m_attrName = attrName;
            m_useDefaultPalette = useDefaultPalette;
            m_currColor = color;
            m_colorOption = coption;
            m_childNo = childNo;
            m_isChild = ( childNo >= 0 );
            m_colorFunctionName = colorFName;
            m_transparency = transparency;

            // Example: a Z array sized [5, 20, 30] gives nZ = 5 layers, nY = 20 rows and nX = 30
            // columns.
            m_nX = m_ZValue.GetLength( 2 );
            m_nY = m_ZValue.GetLength( 1 );
            m_nZ = m_ZValue.GetLength( 0 );

            m_definedAttribute = ( m_colorOption == ColorOption.Attribute ) && ( m_attrValue != null );

            m_minValue = minValue;
            m_maxValue = maxValue;

            // Both bounds at 0 means no range was supplied, so the range is looked up from the
            // reference object. A real range of exactly 0..0 is looked up the same way.
            if ( m_minValue == 0 && m_maxValue == 0 )
                Utilities.GetMinMaxAttribute( m_refObject, m_attrName, out m_minValue, out m_maxValue );

            // Example: virtgridsize 8 with nX = 30 and nY = 20 builds a VGrid. A value of 0, or
            // 40, keeps the original nodes.
            if ( virtgridsize > 0 && virtgridsize < m_nX && virtgridsize < m_nY )
                m_vgrid = new VGrid( m_refObject, m_XValue, m_YValue, m_ZValue, m_ActiveValue, m_attrValue, virtgridsize, "", false );
            // Fills the vertex arrays immediately, so the object can be drawn right after
            // construction.
            Update();
        }

        /// <summary>
        /// Builds a fresh quad list with the same slice switch as Update. The points stay in
        /// absolute coordinates, without the m_worldMin offset and without attribute sampling. An
        /// unlisted SliceOption yields an empty list.
        /// </summary>
        public List<Quad3D> GetQuads()
        {
            List<Quad3D> quads = new List<Quad3D>();
            switch ( m_sliceOption )
            {
                case SliceOption.YZ:
                    MakeYZQuads( quads );
                    break;
                case SliceOption.XZ:
                    MakeXZQuads( quads );
                    break;
                case SliceOption.XY:
                    MakeXYQuads( quads );
                    break;
            }

            return quads;
        }

        private double GetAttributeValueForLevel()
        {
            return 0;
        }

        /// <summary>
        /// Replaces out-of-range corner values (absolute value above 1e15) in place with the mean
        /// of the in-range ones. It returns false when no value is in range. Example: {2, 4, 1e30,
        /// 6} averages 2, 4 and 6 to 4 and becomes {2, 4, 4, 6}, returning true.
        /// </summary>
        bool VerifyValues( double[] vals )
        {
            int count = 0;
            double sum = 0;
            for ( int i = 0; i < vals.Length; i++ )
            {
                if ( Math.Abs( vals[i] ) < 1e+15 )
                {
                    sum += vals[i];
                    count++;
                }
            }

            if ( count > 0 )
            {
                sum /= count;

                for ( int i = 0; i < vals.Length; i++ )
                {
                    if ( Math.Abs( vals[i] ) > 1e+15 )
                    {
                        vals[i] = sum;
                    }
                }
            }

            // A false result tells Update to drop the quad, since there is no usable value to fill
            // with.
            return count != 0;
        }

        /// <summary>
        /// Regenerates the slice geometry and per-vertex palette coordinates. It also records the
        /// palette texture state into the display list. The quads come first, because attribute
        /// sampling needs their corner positions.
        /// </summary>
        public override void Update()
        {
            List<Quad3D> quads = new List<Quad3D>();
            switch ( m_sliceOption )
            {
                case SliceOption.YZ:
                    MakeYZQuads( quads );
                    break;
                case SliceOption.XZ:
                    MakeXZQuads( quads );
                    break;
                case SliceOption.XY:
                    MakeXYQuads( quads );
                    break;
            }

            IArray3D<double> compArray = null;
            // For geometry objects with a non-empty attribute name, tries to take the first
            // "CellCenteredGrid" object. Any exception in this block is caught and the method
            // continues.
            if ( m_refObject is IGeometry )
            {
                if ( m_attrName != "" )
                {
                    try
                    {
                        object[] value = ( m_refObject as IGeometry ).GetObject( "CellCenteredGrid" );
                        if ( value != null && value.Length > 0 )
                            m_ccGrid = (ICellCenteredGrid)value[0];

                        // A null name passes the outer non-empty check and ends Update here. The
                        // vertex arrays from the previous Update then stay in place.
                        if ( m_attrName == null || m_attrName == "" )
                            return;

                        compArray = new CFValueArray3D( m_refObject, m_ccGrid, m_attrValue, m_attrName );
                        m_attribValue = compArray;
                    }
                    catch ( Exception )
                    { }
                }
            }

            // The cell-centered grid is looked up again in every case, by child index or at top
            // level. This value replaces the one fetched above.
            if ( m_isChild )
            {
                m_ccGrid = Utilities.GetCellCenteredGridChild( m_refObject, m_childNo ) as ICellCenteredGrid;
            }
            else
            {
                m_ccGrid = Utilities.GetCellCenteredGrid( m_refObject );
            }
                

            // Rebuilt from the current grid and attribute, so compArray is non-null for the XY
            // sampling below.
            compArray = new CFValueArray3D( m_refObject, m_ccGrid, m_attrValue, m_attrName );
            m_attribValue = compArray;

            if ( m_compileList == 0 )
                m_compileList = gl.GenLists( 1 );

            // Records only the palette texture setup and polygon offset. The geometry goes into
            // the client arrays below, not into this list.
            gl.NewList( m_compileList, gl.GL_COMPILE );

            string colorFunctionName = ( m_colorFunctionName == null || m_colorFunctionName == "" ) ? m_attrName : m_colorFunctionName;
            ColorFunction currcf = null;
            PaletteGL palette = new PaletteGL( m_colorTemplate );
            gl.Color3d( 1, 1, 1 );
            gl.TexParameteri( gl.GL_TEXTURE_1D, gl.GL_TEXTURE_WRAP_S, gl.GL_CLAMP );
            gl.TexParameteri( gl.GL_TEXTURE_1D, gl.GL_TEXTURE_MAG_FILTER, gl.GL_NEAREST );
            gl.TexParameteri( gl.GL_TEXTURE_1D, gl.GL_TEXTURE_MIN_FILTER, gl.GL_NEAREST );
            gl.TexEnvi( gl.GL_TEXTURE_ENV, gl.GL_TEXTURE_ENV_MODE, gl.GL_MODULATE );
            // Uploads the palette as a 1D texture. Each vertex then picks a palette entry by its
            // single texture coordinate, which ranges from 0 to 1.
            gl.TexImage1D( gl.GL_TEXTURE_1D, 0, 3, palette.Size, 0, gl.GL_RGBA, gl.GL_UNSIGNED_BYTE, palette.Bytes1D );
            gl.Enable( gl.GL_TEXTURE_1D );

            // Polygon offset pushes the filled slice slightly back in depth, so lines drawn at the
            // same depth stay visible over it.
            gl.Enable( gl.GL_POLYGON_OFFSET_FILL );
            gl.PolygonOffset( 1, 1 );
            gl.EndList();

            // Reused for every quad and holds the attribute value at each of the four corners.
            double[] values = new double[4];
            ColorGL svColor = new ColorGL( System.Drawing.Color.Olive );

            // Same clamp as MakeXYQuads, so the level used for sampling matches the geometry.
            // Example: with nZ = 5, a slice value of 7.9 becomes 7 and is clamped to 3, so level +
            // 1 = 4 is still a valid layer.
            int level = (int)m_sliceValue;
            if ( level < 0 )
                level = 0;
            if ( level > m_nZ - 2 )
                level = m_nZ - 2;

            List<float> lverts = new List<float>();
            List<float> lnorms = new List<float>();
            List<float> ltexcoords = new List<float>();
            foreach ( Quad3D q in quads )
            {
                bool hasOpen = false;
                bool hasClosed = false;
                // Without an attribute source every corner is 0. Its texture coordinate then
                // follows from where 0 falls in the min..max range.
                if ( m_attrValue == null )
                {
                    for ( int i = 0; i < 4; i++ )
                        values[i] = 0;
                }
                else
                {
                    for ( int i = 0; i < 4; i++ )
                    {
                        // XY slices read the attribute by layer and corner x, y through the
                        // cell-centered grid. A failed lookup becomes 1e30 and is handled as an
                        // open value.
                        if ( m_sliceOption == SliceOption.XY && ( compArray != null && m_ccGrid != null ) )
                        {
                            try
                            {
                                values[i] = Utilities.GetAttributeValueByLevel( level, q.Points[i].X, q.Points[i].Y, m_ccGrid, compArray, m_attrValue );
                            }
                            catch
                            { values[i] = 1e+30; }
                        }
                        else
                            values[i] = m_attrValue[q.Points[i].X, q.Points[i].Y, q.Points[i].Z];

                        // Values above 1e15 mark an open corner that can be filled. Values below
                        // -1e15 mark a closed corner, and sampling stops there because a closed
                        // quad gets one fixed color.
                        if ( values[i] > 1e+15 )
                        {
                            hasOpen = true;
                        }
                        if ( values[i] < -1e+15 )
                        {
                            hasClosed = true;
                            break;
                        }
                    }
                    if ( hasOpen )
                    {
                        // If no corner has a usable value, the quad is dropped from the output
                        // entirely.
                        bool ok = VerifyValues( values );
                        if ( !ok )
                        {
                            continue;
                        }
                    }
                }

                // Closed quads use texture coordinate 0.67 on all four vertices, so the whole quad
                // shows the palette entry two-thirds along.
                if ( hasClosed )
                {
                    for ( int i = 0; i < 4; i++ )
                    {
                        double x = q.Points[i].X - m_worldMin.X;
                        double y = q.Points[i].Y - m_worldMin.Y;
                        double z = q.Points[i].Z - m_worldMin.Z;
                        ltexcoords.Add( 0.67f );
                        lverts.Add( (float)x );
                        lverts.Add( (float)y );
                        lverts.Add( (float)z );
                        lnorms.Add( (float)q.Normals[i].Coords[0] );
                        lnorms.Add( (float)q.Normals[i].Coords[1] );
                        lnorms.Add( (float)q.Normals[i].Coords[2] );
                        
                    }
                }
                else
                {
                    // Each corner's value is mapped linearly into 0..1 across the palette.
                    for ( int i = 0; i < 4; i++ )
                    {
                        double attr = values[i];
                        double x = q.Points[i].X - m_worldMin.X;
                        double y = q.Points[i].Y - m_worldMin.Y;
                        double z = q.Points[i].Z - m_worldMin.Z;
                        float tcoords;
                        if ( m_useDefaultPalette && currcf != null )
                            tcoords = ( currcf.Max == currcf.Min ) ? 0 : (float)( ( attr - currcf.Min ) / ( currcf.Max - currcf.Min ) );
                        else
                            tcoords = ( m_maxValue == m_minValue ) ? 0 : (float)( ( attr - m_minValue ) / ( m_maxValue - m_minValue ) );
                        
                        ltexcoords.Add( tcoords );
                        lverts.Add( (float)x );
                        lverts.Add( (float)y );
                        lverts.Add( (float)z );
                        lnorms.Add( (float)q.Normals[i].Coords[0] );
                        lnorms.Add( (float)q.Normals[i].Coords[1] );
                        lnorms.Add( (float)q.Normals[i].Coords[2] );
                    }
                }
            }

            // Replaces the arrays wholesale, so Draw never sees a mix of old and new data.
            m_vertices = lverts.ToArray();
            m_normals = lnorms.ToArray();
            m_texcoords = ltexcoords.ToArray();
            m_nvertices = ltexcoords.Count;
        }


        /// <summary>
        /// Renders the stored arrays as quads. All GL attributes are pushed first and popped at the
        /// end, so the caller's state is restored.
        /// </summary>
        public override void Draw()
        {
            if ( !Visible )
                return;

            gl.PushAttrib( gl.GL_ALL_ATTRIB_BITS );
            gl.PolygonOffset( 2.0f, 2.0f );

            // Wireframe draws only the quad edges. It uses the same vertex arrays as the filled
            // mode.
            if ( m_wireframe )
                gl.PolygonMode( gl.GL_FRONT_AND_BACK, gl.GL_LINE );
            else
                gl.PolygonMode( gl.GL_FRONT_AND_BACK, gl.GL_FILL );

            PaletteGL palette = new PaletteGL( m_colorTemplate );

            // Transparency is a percentage. Example: 25 gives alpha 0.75, and 0 gives fully
            // opaque.
            double alpha = ( 100 - m_transparency ) / 100;

            // The attribute path uses white modulated by the palette texture, so the texel color
            // comes through unchanged apart from alpha.
            if ( m_definedAttribute )
            {
                gl.Color4d( 1, 1, 1, alpha );
                gl.TexParameteri( gl.GL_TEXTURE_1D, gl.GL_TEXTURE_WRAP_S, gl.GL_CLAMP );
                gl.TexParameteri( gl.GL_TEXTURE_1D, gl.GL_TEXTURE_MAG_FILTER, gl.GL_NEAREST );
                gl.TexParameteri( gl.GL_TEXTURE_1D, gl.GL_TEXTURE_MIN_FILTER, gl.GL_NEAREST );
                gl.TexEnvi( gl.GL_TEXTURE_ENV, gl.GL_TEXTURE_ENV_MODE, gl.GL_MODULATE );
                gl.TexImage1D( gl.GL_TEXTURE_1D, 0, 3, palette.Size, 0, gl.GL_RGBA, gl.GL_UNSIGNED_BYTE, palette.Bytes1D );
                gl.Enable( gl.GL_TEXTURE_1D );
            }
            else
            {
                // The solid path uses one color for the whole slice, and no texture coordinates
                // are enabled.
                ColorGL ssColor = new ColorGL( m_currColor );
                gl.Color4dv( ssColor.Colors );
            }

            gl.Enable( gl.GL_POLYGON_OFFSET_FILL );
            gl.PolygonOffset( 1f, 1 );

            gl.EnableClientState( gl.GL_VERTEX_ARRAY );
            gl.EnableClientState( gl.GL_NORMAL_ARRAY );
            // Texture coordinates are enabled only when there is a palette texture to index. This
            // matches the enable and disable calls around DrawArrays.
            if ( m_definedAttribute )
            {
                gl.EnableClientState( gl.GL_TEXTURE_COORD_ARRAY );
            }

            gl.VertexPointer( 3, gl.GL_FLOAT, 0, m_vertices );
            gl.NormalPointer( gl.GL_FLOAT, 0, m_normals );
            if ( m_definedAttribute )
            {
                gl.TexCoordPointer( 1, gl.GL_FLOAT, 0, m_texcoords );
            }

            // Draws m_nvertices vertices, four per quad, in the order Update emitted them.
            gl.DrawArrays( gl.GL_QUADS, 0, m_nvertices );

            gl.DisableClientState( gl.GL_VERTEX_ARRAY );
            gl.DisableClientState( gl.GL_NORMAL_ARRAY );
            if ( m_definedAttribute )
            {
                gl.DisableClientState( gl.GL_TEXTURE_COORD_ARRAY );
            }

            gl.Disable( gl.GL_POLYGON_OFFSET_FILL );
            gl.PopAttrib();
        }

        private void GetMinMaxAttribute()
        {
            if ( m_attrValue == null )
            {
                m_minValue = 0;
                m_maxValue = 1;
            }
            else
            {
                IArray3D<double> refArray = m_refObject as IArray3D<double>;
                if ( refArray != null && refArray.MinValue < refArray.MaxValue)
                {
                    if( Math.Abs(refArray.MaxValue)+ Math.Abs( refArray.MinValue ) < 1e+25 )
                    {
                        m_maxValue = refArray.MaxValue;
                        m_minValue = refArray.MinValue;
                        return;
                    }
                }

                double minValue = double.MaxValue;
                double maxValue = double.MinValue;
                for ( int i = 0; i < m_nX; i++ )
                {
                    for ( int j = 0; j < m_nY; j++ )
                    {
                        for ( int k = 0; k < m_nZ; k++ )
                        {
                            double attr;
                            if ( m_attribValue != null )
                                attr = m_attribValue[k, j, i];
                            else
                            {
                                double x = m_XValue[0, 0, i];
                                double y = m_YValue[0, j, 0];
                                double z = m_ZValue[k, j, i];
                                attr = m_attrValue[x, y, z];
                            }

                            if ( Math.Abs( attr ) > 1e+15 )
                                continue;

                            if ( attr > maxValue )
                                maxValue = attr;
                            if ( attr < minValue )
                                minValue = attr;
                        }
                    }
                }
                m_minValue = minValue;
                m_maxValue = maxValue;
            }
        }

        /// <summary>
        /// Builds the slice at x-column index nx. For each (row, layer) cell it emits two quads at
        /// the midpoint between columns nx - 1 and nx. Column nx - 1 is read, so nx is clamped to
        /// 1..nX - 1.
        /// </summary>
        private void MakeYZQuads( List<Quad3D> quads )
        {
            int nx = (int)m_sliceValue;
            // A weight of 0.5 averages the two columns equally, placing the slice halfway between
            // them.
            double ratio = 0.5;
            if ( m_vgrid == null )
            {
                if ( nx < 1 )
                    nx = 1;
                // Example: with nX = 10, a slice value of 0 becomes 1 and 15 becomes 9.
                if ( nx > m_nX - 1 )
                    nx = m_nX - 1;

                Point3D norm = new Point3D( 1, 0, 0 );
                for ( int j = 0; j < m_nY - 1; j++ )
                {
                    for ( int k = 0; k < m_nZ - 1; k++ )
                    {
                        // Inactive cells produce no quads.
                        if ( !m_ActiveValue[k, j, nx] )
                            continue;

                        // z1 and z2 come from layer k at rows j and j + 1. z3 and z4 come from
                        // layer k + 1 at the same rows.
                        double z1 = ( 1 - ratio ) * m_ZValue[k, j, nx - 1] + ratio * m_ZValue[k, j, nx];
                        double z2 = ( 1 - ratio ) * m_ZValue[k, j + 1, nx - 1] + ratio * m_ZValue[k, j + 1, nx];
                        double z3 = ( 1 - ratio ) * m_ZValue[k + 1, j, nx - 1] + ratio * m_ZValue[k + 1, j, nx];
                        double z4 = ( 1 - ratio ) * m_ZValue[k + 1, j + 1, nx - 1] + ratio * m_ZValue[k + 1, j + 1, nx];

                        // Vertical midpoints of each cell edge. Example: z1 = 100 and z3 = 110
                        // give zu = 105.
                        double zu = 0.5 * ( z1 + z3 );
                        double zd = 0.5 * ( z2 + z4 );

                        // x and y are taken from layer k only, so both quads of a cell share the
                        // same horizontal positions.
                        double x = ( m_XValue[k, j, nx - 1] + m_XValue[k, j, nx] ) / 2;
                        double x1 = ( m_XValue[k, j + 1, nx - 1] + m_XValue[k, j + 1, nx] ) / 2;

                        double y = ( m_YValue[k, j, nx - 1] + m_YValue[k, j, nx] ) / 2;
                        double y1 = ( m_YValue[k, j + 1, nx - 1] + m_YValue[k, j + 1, nx] ) / 2;

                        // The lower half of the cell, from z1 and z2 up to the midpoints.
                        Quad3D q1 = new Quad3D();
                        q1.Points[0] = new Point3D( x, y, z1 );
                        q1.Points[1] = new Point3D( x, y, zu );
                        q1.Points[2] = new Point3D( x1, y1, zd );
                        q1.Points[3] = new Point3D( x1, y1, z2 );

                        q1.Normals[0] = norm;
                        q1.Normals[1] = norm;
                        q1.Normals[2] = norm;
                        q1.Normals[3] = norm;
                        quads.Add( q1 );

                        // The upper half of the cell, from the midpoints up to z3 and z4.
                        Quad3D q2 = new Quad3D();
                        q2.Points[0] = new Point3D( x, y, zu );
                        q2.Points[1] = new Point3D( x, y, z3 );
                        q2.Points[2] = new Point3D( x1, y1, z4 );
                        q2.Points[3] = new Point3D( x1, y1, zd );

                        q2.Normals[0] = norm;
                        q2.Normals[1] = norm;
                        q2.Normals[2] = norm;
                        q2.Normals[3] = norm;
                        quads.Add( q2 );
                    }
                }
            }
            else
            {
                if ( nx < 1 )
                    nx = 1;
                if ( nx > m_vgrid.NX - 1 )
                    nx = m_vgrid.NX - 1;

                Point3D norm = new Point3D( 1, 0, 0 );
                for ( int j = 0; j < m_vgrid.NY - 1; j++ )
                {
                    for ( int k = 0; k < m_vgrid.NZ - 1; k++ )
                    {
                        if ( !m_ActiveValue[k, j, nx] )
                            continue;

                        double z1 = ( 1 - ratio ) * m_vgrid.ZValues[k, j, nx - 1] + ratio * m_vgrid.ZValues[k, j, nx];
                        double z2 = ( 1 - ratio ) * m_vgrid.ZValues[k, j + 1, nx - 1] + ratio * m_vgrid.ZValues[k, j + 1, nx];
                        double z3 = ( 1 - ratio ) * m_vgrid.ZValues[k + 1, j, nx - 1] + ratio * m_vgrid.ZValues[k + 1, j, nx];
                        double z4 = ( 1 - ratio ) * m_vgrid.ZValues[k + 1, j + 1, nx - 1] + ratio * m_vgrid.ZValues[k + 1, j + 1, nx];

                        double zu = 0.5 * ( z1 + z3 );
                        double zd = 0.5 * ( z2 + z4 );

                        double x = ( m_vgrid.XValues[k, j, nx - 1] + m_vgrid.XValues[k, j, nx] ) / 2;
                        double x1 = ( m_vgrid.XValues[k, j + 1, nx - 1] + m_vgrid.XValues[k, j + 1, nx] ) / 2;

                        double y = ( m_vgrid.YValues[k, j, nx - 1] + m_vgrid.YValues[k, j, nx] ) / 2;
                        double y1 = ( m_vgrid.YValues[k, j + 1, nx - 1] + m_vgrid.YValues[k, j + 1, nx] ) / 2;

                        Quad3D q1 = new Quad3D();
                        q1.Points[0] = new Point3D( x, y, z1 );
                        q1.Points[1] = new Point3D( x, y, zu );
                        q1.Points[2] = new Point3D( x1, y1, zd );
                        q1.Points[3] = new Point3D( x1, y1, z2 );

                        q1.Normals[0] = norm;
                        q1.Normals[1] = norm;
                        q1.Normals[2] = norm;
                        q1.Normals[3] = norm;
                        quads.Add( q1 );

                        Quad3D q2 = new Quad3D();
                        q2.Points[0] = new Point3D( x, y, zu );
                        q2.Points[1] = new Point3D( x, y, z3 );
                        q2.Points[2] = new Point3D( x1, y1, z4 );
                        q2.Points[3] = new Point3D( x1, y1, zd );

                        q2.Normals[0] = norm;
                        q2.Normals[1] = norm;
                        q2.Normals[2] = norm;
                        q2.Normals[3] = norm;
                        quads.Add( q2 );
                    }
                }
            }
        }

        /// <summary>
        /// Builds the slice at y-row index nx, between rows nx - 1 and nx, with the loop variable j
        /// running over x-columns. nx is clamped to 1..nY - 1 because row nx - 1 is read.
        /// </summary>
        private void MakeXZQuads( List<Quad3D> quads )
        {
            int nx = (int)m_sliceValue;
            double ratio = 0.5;
            if ( m_vgrid == null )
            {
                if ( nx < 1 )
                    nx = 1;
                if ( nx > m_nY - 1 )
                    nx = m_nY - 1;

                // Fixed normal along -Y for every quad of this slice.
                Point3D norm = new Point3D( 0, -1, 0 );
                for ( int j = 0; j < m_nX - 1; j++ )
                {
                    for ( int k = 0; k < m_nZ - 1; k++ )
                    {
                        if ( !m_ActiveValue[k, nx, j] )
                            continue;

                        // Same scheme as the YZ slice, with the row index fixed: each cell is
                        // split into two quads at the vertical midpoints.
                        double z1 = ( 1 - ratio ) * m_ZValue[k, nx - 1, j] + ratio * m_ZValue[k, nx, j];
                        double z2 = ( 1 - ratio ) * m_ZValue[k, nx - 1, j + 1] + ratio * m_ZValue[k, nx, j + 1];
                        double z3 = ( 1 - ratio ) * m_ZValue[k + 1, nx - 1, j] + ratio * m_ZValue[k + 1, nx, j];
                        double z4 = ( 1 - ratio ) * m_ZValue[k + 1, nx - 1, j + 1] + ratio * m_ZValue[k + 1, nx, j + 1];

                        double zu = 0.5 * ( z1 + z3 );
                        double zd = 0.5 * ( z2 + z4 );

                        double y = ( m_YValue[k, nx - 1, j] + m_YValue[k, nx, j] ) / 2;
                        double y1 = ( m_YValue[k, nx - 1, j + 1] + m_YValue[k, nx, j + 1] ) / 2;

                        double x = ( m_XValue[k, nx - 1, j] + m_XValue[k, nx, j] ) / 2;
                        double x1 = ( m_XValue[k, nx - 1, j + 1] + m_XValue[k, nx, j + 1] ) / 2;

                        Quad3D q1 = new Quad3D();
                        q1.Points[0] = new Point3D( x, y, z1 );
                        q1.Points[1] = new Point3D( x, y, zu );
                        q1.Points[2] = new Point3D( x1, y1, zd );
                        q1.Points[3] = new Point3D( x1, y1, z2 );

                        q1.Normals[0] = norm;
                        q1.Normals[1] = norm;
                        q1.Normals[2] = norm;
                        q1.Normals[3] = norm;
                        quads.Add( q1 );

                        Quad3D q2 = new Quad3D();
                        q2.Points[0] = new Point3D( x, y, zu );
                        q2.Points[1] = new Point3D( x, y, z3 );
                        q2.Points[2] = new Point3D( x1, y1, z4 );
                        q2.Points[3] = new Point3D( x1, y1, zd );

                        q2.Normals[0] = norm;
                        q2.Normals[1] = norm;
                        q2.Normals[2] = norm;
                        q2.Normals[3] = norm;
                        quads.Add( q2 );
                    }
                }
            }
            else
            {
                // Same construction using VGrid sizes and coordinates. nx is clamped against the
                // VGrid's NY.
                if ( nx < 1 )
                    nx = 1;
                if ( nx > m_vgrid.NY - 1 )
                    nx = m_vgrid.NY - 1;

                Point3D norm = new Point3D( 0, -1, 0 );
                for ( int j = 0; j < m_vgrid.NX - 1; j++ )
                {
                    for ( int k = 0; k < m_vgrid.NZ - 1; k++ )
                    {
                        if ( !m_ActiveValue[k, nx, j] )
                            continue;

                        double z1 = ( 1 - ratio ) * m_vgrid.ZValues[k, nx - 1, j] + ratio * m_vgrid.ZValues[k, nx, j];
                        double z2 = ( 1 - ratio ) * m_vgrid.ZValues[k, nx - 1, j + 1] + ratio * m_vgrid.ZValues[k, nx, j + 1];
                        double z3 = ( 1 - ratio ) * m_vgrid.ZValues[k + 1, nx - 1, j] + ratio * m_vgrid.ZValues[k + 1, nx, j];
                        double z4 = ( 1 - ratio ) * m_vgrid.ZValues[k + 1, nx - 1, j + 1] + ratio * m_vgrid.ZValues[k + 1, nx, j + 1];

                        double zu = 0.5 * ( z1 + z3 );
                        double zd = 0.5 * ( z2 + z4 );

                        double y = ( m_vgrid.YValues[k, nx - 1, j] + m_vgrid.YValues[k, nx, j] ) / 2;
                        double y1 = ( m_vgrid.YValues[k, nx - 1, j + 1] + m_vgrid.YValues[k, nx, j + 1] ) / 2;

                        double x = ( m_vgrid.XValues[k, nx - 1, j] + m_vgrid.XValues[k, nx, j] ) / 2;
                        double x1 = ( m_vgrid.XValues[k, nx - 1, j + 1] + m_vgrid.XValues[k, nx, j + 1] ) / 2;

                        Quad3D q1 = new Quad3D();
                        q1.Points[0] = new Point3D( x, y, z1 );
                        q1.Points[1] = new Point3D( x, y, zu );
                        q1.Points[2] = new Point3D( x1, y1, zd );
                        q1.Points[3] = new Point3D( x1, y1, z2 );

                        q1.Normals[0] = norm;
                        q1.Normals[1] = norm;
                        q1.Normals[2] = norm;
                        q1.Normals[3] = norm;
                        quads.Add( q1 );

                        Quad3D q2 = new Quad3D();
                        q2.Points[0] = new Point3D( x, y, zu );
                        q2.Points[1] = new Point3D( x, y, z3 );
                        q2.Points[2] = new Point3D( x1, y1, z4 );
                        q2.Points[3] = new Point3D( x1, y1, zd );

                        q2.Normals[0] = norm;
                        q2.Normals[1] = norm;
                        q2.Normals[2] = norm;
                        q2.Normals[3] = norm;
                        quads.Add( q2 );
                    }
                }
            }
        }

        /// <summary>
        /// Builds one quad per active column cell of layer slevel. Each quad is placed at the
        /// mid-depth of that layer and carries its own computed normal.
        /// </summary>
        private void MakeXYQuads( List<Quad3D> quads )
        {
            // slevel + 1 is read, so slevel is clamped to 0..nZ - 2. Example: with nZ = 4, a value
            // of 5 becomes 2.
            int slevel = (int)m_sliceValue;
            if ( slevel < 0 )
                slevel = 0;
            if ( slevel > m_nZ - 2 )
                slevel = m_nZ - 2;

            if ( m_vgrid == null )
            {
                Point3D norm = new Point3D( 0, 0, -1 );

                for ( int j = 0; j < m_nX - 1; j++ )
                {
                    for ( int k = 0; k < m_nY - 1; k++ )
                    {
                        if ( !m_ActiveValue[slevel, k, j] )
                            continue;

                        // Each corner's z is the mean of the layer's top and bottom nodes.
                        // Example: 200 and 210 give 205.
                        double z1 = 0.5 * ( m_ZValue[slevel, k, j] + m_ZValue[slevel + 1, k, j] );
                        double z2 = 0.5 * ( m_ZValue[slevel, k, j + 1] + m_ZValue[slevel + 1, k, j + 1] );
                        double z3 = 0.5 * ( m_ZValue[slevel, k + 1, j] + m_ZValue[slevel + 1, k + 1, j] );
                        double z4 = 0.5 * ( m_ZValue[slevel, k + 1, j + 1] + m_ZValue[slevel + 1, k + 1, j + 1] );

                        Quad3D q = new Quad3D();
                        // Corners run in the order (k, j), (k + 1, j), (k + 1, j + 1), (k, j + 1).
                        // The x and y come from layer 0 of the coordinate arrays.
                        q.Points[0] = new Point3D( m_XValue[0, k, j], m_YValue[0, k, j], z1 );
                        q.Points[1] = new Point3D( m_XValue[0, k + 1, j], m_YValue[0, k + 1, j], z3 );
                        q.Points[2] = new Point3D( m_XValue[0, k + 1, j + 1], m_YValue[0, k + 1, j + 1], z4 );
                        q.Points[3] = new Point3D( m_XValue[0, k, j + 1], m_YValue[0, k, j + 1], z2 );

                        // Stores the cell's column and row indices with the quad.
                        q.Indexes[0] = j;
                        q.Indexes[1] = k;

                        // The normal is computed from the first three corners and then negated.
                        // All four vertices share it.
                        norm = Point3D.Normal( q.Points[0], q.Points[1], q.Points[2] );
                        norm = norm.Negate();

                        q.Normals[0] = norm;
                        q.Normals[1] = norm;
                        q.Normals[2] = norm;
                        q.Normals[3] = norm;
                        quads.Add( q );
                    }
                }
            }
            else
            {
                // Same construction using VGrid coordinates. Here x and y are read from layer
                // slevel instead of layer 0.
                Point3D norm = new Point3D( 0, 0, -1 );

                for ( int j = 0; j < m_vgrid.NX - 1; j++ )
                {
                    for ( int k = 0; k < m_vgrid.NY - 1; k++ )
                    {
                        if ( !m_ActiveValue[slevel, k, j] )
                            continue;

                        double z1 = 0.5 * ( m_vgrid.ZValues[slevel, k, j] + m_vgrid.ZValues[slevel + 1, k, j] );
                        double z2 = 0.5 * ( m_vgrid.ZValues[slevel, k, j + 1] + m_vgrid.ZValues[slevel + 1, k, j + 1] );
                        double z3 = 0.5 * ( m_vgrid.ZValues[slevel, k + 1, j] + m_vgrid.ZValues[slevel + 1, k + 1, j] );
                        double z4 = 0.5 * ( m_vgrid.ZValues[slevel, k + 1, j + 1] + m_vgrid.ZValues[slevel + 1, k + 1, j + 1] );

                        Quad3D q = new Quad3D();
                        q.Points[0] = new Point3D( m_vgrid.XValues[slevel, k, j], m_vgrid.YValues[slevel, k, j], z1 );
                        q.Points[1] = new Point3D( m_vgrid.XValues[slevel, k + 1, j], m_vgrid.YValues[slevel, k + 1, j], z3 );
                        q.Points[2] = new Point3D( m_vgrid.XValues[slevel, k + 1, j + 1], m_vgrid.YValues[slevel, k + 1, j + 1], z4 );
                        q.Points[3] = new Point3D( m_vgrid.XValues[slevel, k, j + 1], m_vgrid.YValues[slevel, k, j + 1], z2 );

                        q.Indexes[0] = j;
                        q.Indexes[1] = k;

                        norm = Point3D.Normal( q.Points[0], q.Points[1], q.Points[2] );
                        norm = norm.Negate();

                        q.Normals[0] = norm;
                        q.Normals[1] = norm;
                        q.Normals[2] = norm;
                        q.Normals[3] = norm;
                        quads.Add( q );
                    }
                }
            }
        }
    }
}
