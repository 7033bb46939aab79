/*
 * Keeps a flattened copy of one polyline figure's vertices and lets the user pick its segments on
 * screen. Update reads coordinate, primary-id, part and optional key columns from the geometry
 * into parallel per-vertex lists. A segment joins vertex i to the next vertex, wrapping to the
 * first, when both share the same primary id and part. Touch and the two Inside overloads project
 * segments through the current OpenGL matrices and change m_selected, which is a list of keys.
 * Draw highlights segments whose key is selected, MakeCompileList builds a colored display list,
 * and ModifySelectedList turns selected keys into shape identifiers; all of them read what Update
 * stored.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using GALMETRA.V3D.Interface;

namespace GALMETRA.V3D.Graphics3D
{
    class PickupPolylines : Generic3D
    {
        /// <summary>
        /// Source figure; Update reads its element type and Draw reads its line width.
        /// </summary>
        Polylines3D m_polylines = null;

        /// <summary>
        /// Vertex positions in geometry order; m_keys, m_primaryKey and m_parts are indexed in step
        /// with this list.
        /// </summary>
        List<Point3D> m_primitives = new List<Point3D>();
        /// <summary>
        /// Key value per vertex, or empty when the geometry has no usable one-dimensional key
        /// column; every key-based step checks Count first.
        /// </summary>
        List<int> m_keys = new List<int>();
        List<Guid> m_primaryKey = new List<Guid>();
        /// <summary>
        /// Part number per vertex, taken straight from the PARTS column; two neighbouring vertices
        /// with different parts are never joined into a segment.
        /// </summary>
        int[] m_parts = null;

        int m_selectedKey, m_usedKey;
        /// <summary>
        /// Keys currently selected in this figure, not vertex indexes.
        /// </summary>
        List<int> m_selected = new List<int>();
        private string[] key_names = null;
        private KeyPalette palette = new KeyPalette();

        /// <summary>
        /// One identifier per run of consecutive vertices that share primary id, part and key;
        /// filled only when keys exist.
        /// </summary>
        private List<GALMETRA.V3D.Backbone.ShapeIdentifier> m_primitivesIds = new List<GALMETRA.V3D.Backbone.ShapeIdentifier>();

        public PickupPolylines( Polylines3D poly )
        {
            m_polylines = poly;
        }

        public void Update( IGeometry geo, int keyNo, string subKey )
        {
            bool isPolygon = false;
            if( m_polylines.m_Element.Type=="Polygon" || m_polylines.m_Element.Type =="Polygons" || m_polylines.m_Element.Type =="PolygonWithTextures" ||
                m_polylines.m_Element.Type =="PolygonsWithTextures" )
                isPolygon = true;

            // Everything from a previous call is dropped, including the selection, so old keys
            // never survive a reload.
            m_primitives.Clear();
            m_keys.Clear();
            m_primaryKey.Clear();
            m_selected.Clear();
            m_primitivesIds.Clear();

            // The key column is chosen by keyNo among the schema's KEY entries, and it is used
            // only when its sub-name matches subKey or is blank.
            Selector selector = new Selector( geo, subKey );
            string descr = selector.GetDescr( keyNo );
            bool okey = selector.GetSubName( keyNo ) == subKey || selector.GetSubName( keyNo ) == "";

            Selector coordinates = new Selector( geo, subKey );

            // Column positions are looked up by name, case-insensitively. If any of X, Y or Z is
            // missing, all three fall back to columns 0, 1 and 2; likewise PRIMARY and PARTS fall
            // back to 3 and 4.
            int p_pos = coordinates.getNoByName( "X" );
            int q_pos = coordinates.getNoByName( "Y" );
            int r_pos = coordinates.getNoByName( "Z" );
            int prim_pos = coordinates.getNoByName( "PRIMARY" );
            int last_pos = coordinates.getNoByName( "PARTS" );
            if( p_pos < 0 || q_pos < 0 || r_pos < 0 )
            {
                p_pos = 0;
                q_pos = 1;
                r_pos = 2;
            }
            if( prim_pos < 0 || last_pos < 0 )
            {
                prim_pos = 3;
                last_pos = 4;
            }

            int src = -1;
            if( okey )
            {
                // GetPosByDescr returns the schema index of the KEY entry with this description,
                // which is also its column index in the data; only one-dimensional modes supply
                // keys.
                src = coordinates.GetPosByDescr( descr );
                okey = src >= 0 && selector.GetDimension( keyNo ) == 1;
            }

            // Columns are cast directly to double[], Guid[] and int[], so the data must use those
            // types; every column is indexed by the X column's length.
            object[] vertices = geo.GetObject( subKey );
            double[] pvec = (double[])vertices[p_pos];
            double[] qvec = (double[])vertices[q_pos];
            double[] tvec = (double[])vertices[r_pos];
            Guid[] prim = (Guid[])vertices[prim_pos];
            int[] part = (int[])vertices[last_pos];
            m_parts = (int[])vertices[last_pos];
            int[] keys = null;
            if( okey )
                keys = (int[])vertices[src];

            Guid currentId = Guid.Empty;
            int currentPart = -1;
            int currentKey = -1;

            for( int i = 0; i < pvec.Length; i++ )
            {
                m_primaryKey.Add( prim[i] );

                Point3D res = new Point3D( pvec[i], qvec[i], tvec[i] );
                m_primitives.Add( res );
                if( okey )
                {
                    m_keys.Add( keys[i] );

					// A new identifier starts whenever primary id, part or key differs from the
					// previous vertex. Example: keys 5, 5, 7 on one primary id and part give two
					// identifiers, (id, part, 5) and (id, part, 7).
					if( ( currentId != prim[i] || currentPart != part[i] ) || currentKey != keys[i] )
                    { 
                        GALMETRA.V3D.Backbone.ShapeIdentifier key = new GALMETRA.V3D.Backbone.ShapeIdentifier(prim[i], part[i], keys[i]);
                        m_primitivesIds.Add(key);
                    }
                    currentId = prim[i];
                    currentPart = part[i];
                    currentKey = keys[i];
                }
            }
        }

        public override void ModifySelectedList( List<GALMETRA.V3D.Backbone.ShapeIdentifier> selectedIds )
        {
            // A key can map to several identifiers when it occurs under different primary ids or
            // parts; all of them are added, skipping any already in the list.
            foreach( int selId in m_selected )
            {
                for( int i = 0; i < m_primitivesIds.Count; i++ )
                {
                    GALMETRA.V3D.Backbone.ShapeIdentifier id = m_primitivesIds[ i ];
                    if (id.Key == selId && !selectedIds.Contains(id))
                        selectedIds.Add(id);
                }
            }
        }

        /// <summary>
        /// Replaces the selection with the given keys that exist in this figure. A key is added
        /// once, however many identifiers match it.
        /// </summary>
        public override void SelectFeatures( int[] keys )
        {
            try
            {
                m_selected.Clear();
                for( int j = 0; j < keys.Length; j++ )
                {
                    int key = keys[ j ];
                    for( int i = 0; i < m_primitivesIds.Count; i++ )
                    {
                        GALMETRA.V3D.Backbone.ShapeIdentifier id = m_primitivesIds[ i ];
                        if( key == id.Key )
                        {
                            m_selected.Add( key );
                            break;
                        }
                    }
                }
            }
            catch( NullReferenceException )
            {
                throw;
            }
        }

        /// <summary>
        /// Hit-tests the window point (x, y) against every segment, with y measured from the top to
        /// match the flip below; radius is the pick distance in pixels.
        /// </summary>
        public override bool Touch( double x, double y, double radius,
                                    out double zPosition,
                                    SelectManipulator.PickupMode mode )
        {
            // Clear empties the selection and reports a hit at depth 1.0 without testing any
            // segment.
            if(mode == SelectManipulator.PickupMode.Clear)
            {
                m_selected.Clear();
                zPosition = 1.0;
                return true;
            }
            double[] mmodel = new double[ 16 ];
            double[] projection = new double[ 16 ];
            int[] rectangle = new int[ 4 ];

            // Reads the current matrices and viewport, so the caller must already have the view's
            // transforms in place.
            OpenGL.gl.GetDoublev( OpenGL.gl.MODELVIEW_MATRIX, mmodel );
            OpenGL.gl.GetDoublev( OpenGL.gl.PROJECTION_MATRIX, projection );
            OpenGL.gl.GetIntegerv( OpenGL.gl.VIEWPORT, rectangle );

            double ax, ay, az;
            double bx, by, bz;
            zPosition = 0.0;

            double zPos = 0.0;
            bool found = false;
            int foundKey = -1;

            for( int i = 0; i < m_primitives.Count; i++ )
            {
                // The last vertex pairs with the first, so a figure made of a single primary id
                // and part also gets a closing segment.
                int e = i + 1;
                if( e>=m_primitives.Count )
                    e = 0;

                if( m_primaryKey[ i ] != m_primaryKey[ e ] )
					continue;

				if (m_parts[i] != m_parts[e])
					continue;

                // Vertices are shifted by WorldMinPoint, the same offset used when drawing, so
                // picks line up with what is on screen.
                OpenGL.glu.Project( m_primitives[ i ].X - WorldMinPoint.X,
                                    m_primitives[ i ].Y - WorldMinPoint.Y,
                                    m_primitives[ i ].Z - WorldMinPoint.Z,
                                    mmodel, projection, rectangle, out ax, out ay, out az );

                OpenGL.glu.Project( m_primitives[ e ].X - WorldMinPoint.X,
                                    m_primitives[ e ].Y - WorldMinPoint.Y,
                                    m_primitives[ e ].Z - WorldMinPoint.Z,
                                    mmodel, projection, rectangle, out bx, out by, out bz );

                // glu.Project measures y from the bottom of the viewport; subtracting it from the
                // viewport height (element 3) converts it to top-down window coordinates.
                ay = rectangle[ 3 ] - ay;
                by = rectangle[ 3 ] - by;

                // c is the segment length in pixels; zero-length segments are skipped so the
                // division by c below never sees zero.
                double c = Math.Sqrt( ( ax - bx ) * ( ax - bx ) + ( ay - by ) * ( ay - by ) );
                if( c == 0 ) continue;

                double a = Math.Sqrt( ( ax - x ) * ( ax - x ) + ( ay - y ) * ( ay - y ) );
                double b = Math.Sqrt( ( bx - x ) * ( bx - x ) + ( by - y ) * ( by - y ) );

                // Heron's formula gives the area of the triangle formed by the two endpoints and
                // the cursor, and h = 2·area/c is the cursor's distance to the segment's line.
                // Example: endpoints (0,0) and (10,0) with the cursor at (5,3) give a = b ≈ 5.83,
                // c = 10, area 15 and h = 3.
                double p = ( a + b + c ) / 2;
                double s = Math.Sqrt( p * ( p - a ) * ( p - b ) * ( p - c ) );

                double h = 2 * s / c;

                // Requiring c to exceed both a and b keeps the cursor near the span of the segment
                // rather than anywhere along its infinite line.
                if( c > a && c > b && h < radius )
                {
                    // Window depth is interpolated between the two endpoints using the cursor
                    // distances as weights; the largest value over all hits is kept.
                    double nzPos = b / c*bz + a / c*az;
                    if( nzPos > zPos )
                        zPos = nzPos;

                    found = true;
                    // Later hits overwrite foundKey, so the key of the last hit segment in vertex
                    // order wins; without keys it stays -1.
                    if( m_keys.Count > 0 )
                        foundKey = m_keys[ i ];
                }
            }
            if( found )
            {
                // None reports the hit without changing the selection; Normal replaces it,
                // Additive adds the key, and Exclusive toggles it.
                switch( mode )
                {
                    case SelectManipulator.PickupMode.None:
                        break;
                    case SelectManipulator.PickupMode.Normal:
                        m_selected.Clear();
                        m_selected.Add( foundKey );
                        break;
                    case SelectManipulator.PickupMode.Additive:
                        if( !m_selected.Contains( foundKey ) )
                            m_selected.Add( foundKey );
                        break;
                    case SelectManipulator.PickupMode.Exclusive:
                        if( m_selected.Contains( foundKey ) )
                            m_selected.Remove( foundKey );
                        else
                            m_selected.Add( foundKey );
                        break;
                }
                m_selectedKey = foundKey;
                zPosition = zPos;
            }
            return found;
        }

        /// <summary>
        /// Collects the keys of every segment whose projected span intersects the rectangle in
        /// window coordinates, then merges them by mode.
        /// </summary>
        public override bool Inside( System.Drawing.RectangleF rectangle, SelectManipulator.PickupMode mode )
        {
            if( mode == SelectManipulator.PickupMode.Clear )
            {
                m_selected.Clear();
                return true;
            }

            // SetList keeps each key once, even when many of its segments intersect.
            SetList<int> list = new SetList<int>();

            double[] mmodel = new double[ 16 ];
            double[] projection = new double[ 16 ];
            int[] viewport = new int[ 4 ];

            OpenGL.gl.GetDoublev( OpenGL.gl.MODELVIEW_MATRIX, mmodel );
            OpenGL.gl.GetDoublev( OpenGL.gl.PROJECTION_MATRIX, projection );
            OpenGL.gl.GetIntegerv( OpenGL.gl.VIEWPORT, viewport );

            double ax, ay, az;
            double bx, by, bz;

            bool found = false;

            for( int i = 0; i < m_primitives.Count; i++ )
            {
                int e = i + 1;
                if( e >= m_primitives.Count )
                    e = 0;

                // Unlike Touch, this skips the wrap-around segment from the last vertex back to
                // the first.
                if( i == m_primitives.Count - 1 || m_primaryKey[ i ] != m_primaryKey[ e ] )
                    continue;

				if (m_parts[i] != m_parts[e])
					continue;

                OpenGL.glu.Project(
                    m_primitives[ i ].X - WorldMinPoint.X,
                    m_primitives[ i ].Y - WorldMinPoint.Y,
                    m_primitives[ i ].Z - WorldMinPoint.Z,
                    mmodel, projection, viewport, out ax, out ay, out az );

                OpenGL.glu.Project(
                    m_primitives[ e ].X - WorldMinPoint.X,
                    m_primitives[ e ].Y - WorldMinPoint.Y,
                    m_primitives[ e ].Z - WorldMinPoint.Z,
                    mmodel, projection, viewport, out bx, out by, out bz );

                ay = viewport[ 3 ] - ay;
                by = viewport[ 3 ] - by;


                if( Utilities.IntersectRectWithLine( rectangle,
                    new System.Drawing.PointF( (float)ax, (float)ay ),
                    new System.Drawing.PointF( (float)bx, (float)by ) ) )
                {
                    found = true;
                    if( m_keys.Count > 0 )
                        list.Add( m_keys[ i ] );
                }

            }
            if( found )
            {
                // When segments hit but the figure has no keys, list is empty; Normal and
                // Exclusive then clear the selection, while Additive leaves it unchanged.
                SelectManipulator.Merge( m_selected, list, mode );
            }
            return found;
        }

        /// <summary>
        /// Same as the rectangle overload, but each projected segment is tested against a polygon
        /// given in window points.
        /// </summary>
        public override bool Inside( System.Drawing.PointF[] polygon, SelectManipulator.PickupMode mode )
        {
            if( mode == SelectManipulator.PickupMode.Clear )
            {
                m_selected.Clear();
                return true;
            }
            SetList<int> list = new SetList<int>();

            double[] mmodel = new double[ 16 ];
            double[] projection = new double[ 16 ];
            int[] viewport = new int[ 4 ];
            OpenGL.gl.GetDoublev( OpenGL.gl.MODELVIEW_MATRIX, mmodel );
            OpenGL.gl.GetDoublev( OpenGL.gl.PROJECTION_MATRIX, projection );
            OpenGL.gl.GetIntegerv( OpenGL.gl.VIEWPORT, viewport );

            double ax, ay, az;
            double bx, by, bz;

            bool found = false;

            for( int i = 0; i < m_primitives.Count; i++ )
            {
                int e = i + 1;
                if( e >= m_primitives.Count )
                    e = 0;

                // The closing segment is skipped here as well.
                if( i == m_primitives.Count - 1 || m_primaryKey[ i ] != m_primaryKey[ e ] )
                    continue;

				if (m_parts[i] != m_parts[e])
					continue;

                OpenGL.glu.Project( m_primitives[ i ].X - WorldMinPoint.X, m_primitives[ i ].Y - WorldMinPoint.Y, m_primitives[ i ].Z - WorldMinPoint.Z,
                                    mmodel, projection, viewport, out ax, out ay, out az );

                OpenGL.glu.Project( m_primitives[ e ].X - WorldMinPoint.X, m_primitives[ e ].Y - WorldMinPoint.Y, m_primitives[ e ].Z - WorldMinPoint.Z,
                                    mmodel, projection, viewport, out bx, out by, out bz );
                ay = viewport[ 3 ] - ay;
                by = viewport[ 3 ] - by;


                if( Utilities.IntersectPolygonWithLine( polygon,
                    new System.Drawing.PointF( (float)ax, (float)ay ),
                    new System.Drawing.PointF( (float)bx, (float)by ) ) )
                {
                    found = true;
                    if( m_keys.Count > 0 )
                        list.Add( m_keys[ i ] );
                }

            }
            if( found )
            {
                SelectManipulator.Merge( m_selected, list, mode );
            }
            return found;
        }

        /// <summary>
        /// Rebuilds display list clist as GL lines, one vertex pair per segment including the
        /// closing one; deleting the id first replaces its old contents.
        /// </summary>
        public void MakeCompileList( uint clist )
        {
            OpenGL.gl.DeleteLists( clist, 1 );
            OpenGL.gl.NewList( clist, OpenGL.gl.COMPILE );
            OpenGL.gl.Begin( OpenGL.gl.LINES );

            for( int i = 0; i < m_primitives.Count; i++ )
            {
                int e = i + 1;
                if( e >= m_primitives.Count )
                    e = 0;

                if( m_primaryKey[ i ] != m_primaryKey[ e ] )
                    continue;

				if (m_parts[i] != m_parts[e])
					continue;

                // Each segment is coloured by the key of its start vertex through the palette;
                // without keys the current GL colour is left unchanged.
                if( m_keys.Count > 0 )
                {
                    System.Drawing.Color col = palette.GetColor( m_keys[ i ] );
                    ColorGL c = Utilities.MakeColor( col );
                    OpenGL.gl.Color3d( c.Colors[ 0 ], c.Colors[ 1 ], c.Colors[ 2 ] );
                }
                OpenGL.gl.Vertex3d( m_primitives[ i ].X - WorldMinPoint.X, m_primitives[ i ].Y - WorldMinPoint.Y, m_primitives[ i ].Z - WorldMinPoint.Z );
                OpenGL.gl.Vertex3d( m_primitives[ e ].X - WorldMinPoint.X, m_primitives[ e ].Y - WorldMinPoint.Y, m_primitives[ e ].Z - WorldMinPoint.Z );
            }


            OpenGL.gl.End();
            OpenGL.gl.EndList();
        }

        public override void Draw()
        {
            if( !Visible )
                return;

            // Saves attribute state so that PopAttrib at the end rolls back the changes made
            // below.
            OpenGL.gl.PushAttrib( 0xFFFFF );

            OpenGL.gl.PolygonOffset( -1.0f, -2.0f );
            OpenGL.gl.Color4d( 0.0, 0.0, 0.9, 0.6 );
            OpenGL.gl.Enable( OpenGL.gl.BLEND );

            OpenGL.gl.PolygonMode( OpenGL.gl.FRONT_AND_BACK, OpenGL.gl.LINE );

            float[] widthVect = new float[ 1 ];
            // The current width is saved and restored explicitly; the highlight is drawn two
            // pixels wider than the polyline's own line width.
            OpenGL.gl.GetFloatv( OpenGL.gl.LINE_WIDTH, widthVect );
            float lineWidth = m_polylines.m_lineWidth;

            OpenGL.gl.LineWidth( lineWidth + 2 );

            OpenGL.gl.BlendFunc( OpenGL.gl.SRC_ALPHA, OpenGL.gl.ONE_MINUS_SRC_ALPHA );

            OpenGL.gl.Disable( OpenGL.gl.LIGHTING );
            // Lighting and depth testing are off so the translucent blue highlight shows over
            // anything in front of it.
            OpenGL.gl.Disable( OpenGL.gl.DEPTH_TEST );

            // Each selected segment is sent as a triangle i, e, i; with polygon mode set to LINE,
            // its edges lie along the segment.
            OpenGL.gl.Begin( OpenGL.gl.TRIANGLES );
            for( int i = 0; i < m_primitives.Count; i++ )
            {
                int e = i + 1;
                if( e >= m_primitives.Count )
                    e = 0;

                if( m_primaryKey[ i ] != m_primaryKey[ e ] )
                    continue;

				if (m_parts[i] != m_parts[e])
					continue;

                // A segment is highlighted when the key of its start vertex is selected.
                if( m_keys.Count == 0 || !m_selected.Contains( m_keys[ i ] ) )
                    continue;
                OpenGL.gl.Vertex3d( m_primitives[ i ].X - WorldMinPoint.X, m_primitives[ i ].Y - WorldMinPoint.Y, m_primitives[ i ].Z - WorldMinPoint.Z );
                OpenGL.gl.Vertex3d( m_primitives[ e ].X - WorldMinPoint.X, m_primitives[ e ].Y - WorldMinPoint.Y, m_primitives[ e ].Z - WorldMinPoint.Z );
                OpenGL.gl.Vertex3d( m_primitives[ i ].X - WorldMinPoint.X, m_primitives[ i ].Y - WorldMinPoint.Y, m_primitives[ i ].Z - WorldMinPoint.Z );
            }


            OpenGL.gl.End();

            OpenGL.gl.Disable( OpenGL.gl.BLEND );

            OpenGL.gl.LineWidth( widthVect[ 0 ] );

            OpenGL.gl.Enable( OpenGL.gl.LIGHTING );

            OpenGL.gl.PolygonMode( OpenGL.gl.FRONT_AND_BACK, OpenGL.gl.FILL );
            OpenGL.gl.Enable( OpenGL.gl.DEPTH_TEST );

            OpenGL.gl.PopAttrib();
        }

        public override void Dispose()
        {
            // Releases the vertex, key and part data; m_primaryKey and m_selected are kept.
            m_primitives.Clear();
            m_primitives = null;
            m_keys.Clear();
            m_keys = null;
            m_parts = null;
        }
    }
}
