/*
 * Turns the polygon point arrays of a referenced geometry object into filled triangles and draws
 * them in a 3D view through an OpenGL display list. Update reads the point, ring and attribute
 * arrays and groups them into polygons and rings. It triangulates each polygon, refreshes
 * settings, picks a style and compiles one of the UpdateCallList variants into compileList; Draw
 * then replays that list under the current color, transparency or bitmap texture. UpdateSettings
 * feeds fill color, color template, attribute values, labels and transparency from the settings
 * store into fields that the compile and draw steps read. Picking is handed to a lazily created
 * PickupPolygons that shares compileList. Geometry-updated events from the message bus trigger a
 * rebuild.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Services;
using GALMETRA.V3D.Backbone.Services.SettingsServices;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
using GALMETRA.V3D.Backbone.Utility;
using GALMETRA.V3D.Business.Model;
using GALMETRA.V3D.Exceptions;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Schemas.Geometry;
using GALMETRA.V3D.Schemas.Map;

namespace GALMETRA.V3D.Graphics3D
{
	/// <summary>
	/// Renders polygon geometry as filled triangles in the 3D view.
	/// </summary>
	internal class Polygons3D : Generic3D, IListener, IPlugin, ICFValue   
    {
        /// <summary>
        /// Bus this instance is subscribed on; set by Register and cleared by Unregister so that
        /// Unregister only acts after a successful Register.
        /// </summary>
        private IMessageBus m_message_bus = null;
        protected bool m_registered = false;

	    /// <summary>
	    /// OpenGL display list id, where 0 means no list has been generated yet; each compile
	    /// routine allocates it on first use, Draw replays it, the pickup receives it and Dispose
	    /// deletes it.
	    /// </summary>
	    private uint compileList;
		/// <summary>
		/// Bounding box of all points seen by Update, started at plus and minus 1e+35 so the first
		/// point sets every coordinate; only the constructors reset it, so repeated updates can
		/// only widen it.
		/// </summary>
		private Point3D minPoint = new Point3D();
        private Point3D maxPoint = new Point3D();

		/// <summary>
		/// Key passed to IGeometry.GetObject to fetch the x, y, z, polygon-id and attribute-id
		/// arrays.
		/// </summary>
		private string m_PolyPointsKey;//<Key>
		private string m_SettingsPath;

        private ColorGL m_lineColor = new ColorGL(System.Drawing.Color.Green);
        private ColorGL m_fillColor = new ColorGL(System.Drawing.Color.Aqua);

	    /// <summary>
	    /// Created by ActivatePick and dropped by DeactivatePick; while it is null the selection
	    /// methods report no hits.
	    /// </summary>
	    private PickupPolygons m_pickup = null;
		/// <summary>
		/// Texture image loaded by UpdateCallList, given alpha by MakeBmpTransparent and uploaded
		/// by Draw each time it draws in Mapped style; disposed when replaced and in Dispose.
		/// </summary>
		private Bitmap m_bmp = null;
        private PolygonStyle m_style = PolygonStyle.Solid;

        /// <summary>
        /// Field source whose indexer supplies the scalar per vertex in the field and isoline
        /// styles.
        /// </summary>
        private ICFValue m_CFValue = null;
	    private ColorOption m_colorOption = ColorOption.Color;
		private ColorTemplate m_colorTemplate = null;

        /// <summary>
        /// Schema element whose CFValue and Settings collections are read by UpdateAttribute,
        /// UpdateLabels and UpdateSettings.
        /// </summary>
        private TElement m_Element = null;
        private string m_currentAttributeKey = null;
        private ICFValue m_currentCFValue = null;
        /// <summary>
        /// One value per polygon, indexed by the polygon number that Update stores for each
        /// triangle, with the min and max below used to scale it into the color template.
        /// </summary>
        private double[] m_currentAttributeValues = null;
        private double m_minAttributeValue = 0;
        private double m_maxAttributeValue = 0;

        /// <summary>
        /// Label texts placed at polygon centers; rebuilt by UpdateLabels and drawn by Draw only
        /// when m_ShowLabels is set.
        /// </summary>
        private Texts3D m_Labels = null;
	    private bool m_ShowLabels = false;
        private string m_currentLabelAttribute = String.Empty;

        /// <summary>
        /// Alpha passed to Color4d when drawing without a bitmap, so 1 is fully opaque;
        /// m_bitMapTransparency holds the raw 0 to 100 setting used for the bitmap alpha.
        /// </summary>
        private double m_transparency;
        private int m_bitMapTransparency;
        
		/// <summary>
		/// Builds with no polygon key, so the GetObject lookup in Update uses a null key and Update
		/// returns early if it yields nothing.
		/// </summary>
		public Polygons3D(object plugin)
		{
			m_refObject = plugin;
            minPoint.SetPosition(1e+35, 1e+35, 1e+35);
            maxPoint.SetPosition(-1e+35, -1e+35, -1e+35);
            m_transparency = 1;	// m_transparency (100 - Transparency) / 100;
            m_bitMapTransparency = 0;	// MaskTransparency
            // Pointing the current field at this object makes the indexer below, which returns z,
            // the default value source.
            m_currentCFValue = this;
            Update();
		}

		/// <summary>
		/// Reads the polygon key from the Key attribute of the Sub child and the settings path from
		/// an optional SettingsPath child, which falls back to an empty string.
		/// </summary>
		public Polygons3D(object plugin, XmlElement elem)
		{
			m_refObject = plugin;
            minPoint.SetPosition(1e+35, 1e+35, 1e+35);
            maxPoint.SetPosition(-1e+35, -1e+35, -1e+35);
		    m_transparency = 1;	// m_transparency (100 - Transparency) / 100;
            m_bitMapTransparency = 0;	// MaskTransparency
			m_XmlElement = elem;
			XmlElement xmlSubElement = (XmlElement)m_XmlElement.SelectSingleNode("Sub");
			// Without a Sub element construction stops here, so neither the key nor the settings
			// path is set and Update is not run.
			if( xmlSubElement == null ) return;
            m_PolyPointsKey = xmlSubElement.GetAttribute("Key");
            m_currentCFValue = this;
            xmlSubElement = (XmlElement)m_XmlElement.SelectSingleNode("SettingsPath");
        if (xmlSubElement == null)
            m_SettingsPath = "";
        else
            m_SettingsPath = xmlSubElement.InnerText;
			Update();
			
		}
		
		/// <summary>
		/// Builds from a schema element for a given viewer, using only the first sub element's key;
		/// the settings path falls back to "/Style" when the element lists none.
		/// </summary>
		public Polygons3D(object plugin, TElement elem, Guid viewerId) 
		{
            m_refObject = plugin;
            ViewerId = viewerId;
            minPoint.SetPosition(1e+35, 1e+35, 1e+35);
            maxPoint.SetPosition(-1e+35, -1e+35, -1e+35);
            m_transparency = 1;	// m_transparency (100 - Transparency) / 100;
            m_bitMapTransparency = 0;	// MaskTransparency
            m_Element = elem;
			TSubElement xmlSubElement = elem.SubCollection[0];
            m_PolyPointsKey = xmlSubElement.Key;
            m_currentCFValue = this;
            if (elem.SettingsPathCollection.Count == 0)
                m_SettingsPath = "/Style";
            else
                m_SettingsPath = elem.SettingsPathCollection[0];
            // Marks the object dirty before the first Update, which clears the flag again at its
            // end.
            Updated = true;
			Update();
		}


	    /// <summary>
	    /// Creates the pickup on first use and then points it at the active key, the world offset
	    /// and the current display list, so ActivatePick must run after compileList exists for the
	    /// pickup to get a real list.
	    /// </summary>
	    public override void ActivatePick(int activeKey)
		{
			if( m_pickup == null )
			{
                m_pickup = new PickupPolygons(this);
			}
			Updated = true;
			m_pickup.Update(m_refObject as IGeometry, activeKey, m_PolyPointsKey);
            m_pickup.SetWorldMinPoint(WorldMinPoint);
            m_pickup.MakeCompileList(compileList);
        }

		/// <summary>
		/// Deactivating discards the pickup entirely and re-reads settings, so the next
		/// ActivatePick starts from a fresh PickupPolygons.
		/// </summary>
		public override void DeactivatePick()
		{
			if( m_pickup != null ) 
			{
				m_pickup.DeactivatePick();
				m_pickup = null;
			}
			Updated = true;
            UpdateSettings();
		}

        public override void SelectFeatures(int[] keys)
        {
            if (m_pickup != null)
                m_pickup.SelectFeatures(keys);
        }

        /// <summary>
        /// A Clear request rebuilds the geometry first; without an active pickup nothing is hit and
        /// zPosition is reported as 0.
        /// </summary>
        public override bool Touch(double x, double y, double radius, out double zPosition, SelectManipulator.PickupMode mode)
		{
            if (mode == SelectManipulator.PickupMode.Clear) Update();
            
            if (m_pickup != null)
                return m_pickup.Touch(x, y, radius, out zPosition, mode);
			zPosition = 0;
			return false;
		}

		public override bool Inside(RectangleF rectangle, SelectManipulator.PickupMode mode)
		{
			if( m_pickup != null ) return m_pickup.Inside(rectangle, mode);
			return false;
		}

		public override bool Inside(PointF[] polygon, SelectManipulator.PickupMode mode)
		{
			if( m_pickup != null ) return m_pickup.Inside(polygon, mode);
			return false;
		}

		/// <summary>
		/// Deserializes the geometry schema and keeps the key of the last Bmp-typed CFValue found
		/// on any Polygon or Polygons element; if one exists, the referenced bitmap is the first
		/// entry of the array in slot 1 of that object.
		/// </summary>
		private ReferencedBitmap VerifyReferencedBitmap()
		{
			// before reading the image, verify that the bitmap file exists
			object bitMapObject = null;
			IGeometry iGeom = (m_refObject as IGeometry);
			string schema = iGeom.GetSchema();
            Geometry geometry = null;
            XmlSerializer serializer = new XmlSerializer(typeof(Geometry));
            using (System.IO.StringReader reader = new System.IO.StringReader(schema))
            {
                geometry = (Geometry)serializer.Deserialize(reader);
            }
			string bitMapKey = "";
            foreach (TElement element in geometry.ElementCollection)
            {
                if (element.Type == "Polygon" || element.Type == "Polygons")
                {
                    foreach (CFValue cfValue in element.CFValueCollection)
                    {
                        if (cfValue.AttributeType == AttributeType.Bmp)
                        {
                            bitMapKey = cfValue.Key;
                        }
                    }
                }
            }
            if (bitMapKey != "")
			{
				object[] geomObject = iGeom.GetObject(bitMapKey);
				bitMapObject = (geomObject[1] as object[])[0];
			}

            // Returns null when no Bmp attribute exists or the stored object is not a
            // ReferencedBitmap.
            return bitMapObject as ReferencedBitmap;
		}


		/// <summary>
		/// Rebuilds the display list from the geometry, so it needs the viewer's rendering context
		/// current before any GL call below.
		/// </summary>
		public override void Update()
		{
            View3D v3d = View3D.GetByGuid(ViewerId);
		    v3d.RenderingContext.MakeCurrent();

			IGeometry iGeometry = (m_refObject as IGeometry);
			if( iGeometry == null ) throw new Exception("IGeometry interface is required");
			// Slots 0 to 2 hold coordinates, slot 3 the polygon Guid of each point and slot 4 the
			// ring or attribute id of each point, all of the same length.
			object[] obj = iGeometry.GetObject(m_PolyPointsKey);
			if( obj == null || obj.Length == 0 ) return;

			double[] x = (double[])obj[0];
			double[] y = (double[])obj[1];
			double[] z = (double[])obj[2];
            Guid[] subKeys = (Guid[])obj[3];
            int[] attrKeys = (int[])obj[4];

            // Groups consecutive points: a new ring starts when either id changes and a new
            // polygon when the Guid changes, so pKeys holds per polygon the point count of each
            // ring. Ids A,A,A,A,B,B,B with ring ids 0,0,0,0,1,1,1 give [[4],[3]].
            List<List<int>> pKeys = new List<List<int>>();
            Guid oldPKey = Guid.Empty;
            int oldAttrKey = -1;
            bool firstKeyDone = true;
            int tmpI_ = 0;
            List<int> arr = new List<int>();
		    for (int i = 0; i < x.Length; i++)
		    {
                Guid pKey = subKeys[i];
                int attrKey = attrKeys[i];
                if (attrKey != oldAttrKey || pKey != oldPKey)
                {
                    // firstKeyDone stops the empty count from before the first point being stored
                    // as a ring.
                    if (!firstKeyDone)
                        arr.Add(tmpI_);
                    oldAttrKey = attrKey;
                    tmpI_ = 0;
                }
                if (pKey != oldPKey)
                {
                    if (!firstKeyDone)
                    {
                        pKeys.Add(arr);
                        firstKeyDone = true;
                    }
                    arr = new List<int>();
                    oldPKey = pKey;
                }
                firstKeyDone = false;
                tmpI_++;
		    }
            // Stores the last open ring and polygon, which no further id change would close.
            if (tmpI_ > 0) arr.Add(tmpI_);
            if (arr.Count > 0)
                pKeys.Add(arr);

            // Widens the stored bounding box by every point; GetMinMax and the subdivision
            // distance in the field styles read it.
            for (int i = 0; i < x.Length; i++)
			{
				if( x[i] > maxPoint.X )  maxPoint.X = x[i];
				if( y[i] > maxPoint.Y )  maxPoint.Y = y[i];
				if( z[i] > maxPoint.Z )  maxPoint.Z = z[i];
				if( x[i] < minPoint.X )  minPoint.X = x[i];
				if( y[i] < minPoint.Y )  minPoint.Y = y[i];
				if( z[i] < minPoint.Z )  minPoint.Z = z[i];
			}
			// ptr walks the flat coordinate arrays in the same order the grouping loop counted
			// them, so ring lengths must match the arrays exactly.
			int ptr = 0;
            List<Triangle> trianglesList = new List<Triangle>();
            List<int> triangleAttrKeys = new List<int>();
            for (int i = 0; i < pKeys.Count; i++)
            {
                List<int> sub = pKeys[i];
                Vertex[][] sides = new Vertex[sub.Count][];
                // loop through sides
                for (int j = 0; j < sub.Count; j++)
                {
                    // A ring whose last point repeats its first is treated as closed: the
                    // duplicate is dropped from the vertices but still skipped in ptr. A closed
                    // 5-point ring gives 4 vertices and advances ptr by 5; an open 5-point ring
                    // keeps all 5.
                    int n = sub[j] - 1;
                    bool sideIsClosed = true;
                    if (x[ptr] != x[ptr + n] || y[ptr] != y[ptr + n] || z[ptr] != z[ptr + n])
                    {
                        n = n + 1;
                        sideIsClosed = false;
                    }
                    sides[j] = new Vertex[n];
                    for (int k = 0; k < n; k++)
                    {
                        sides[j][k] = new Vertex(x[ptr], y[ptr], z[ptr]);
                        ptr++;
                    }
                    if (sideIsClosed) ptr++;
                }
				List<Triangle> triangles;
				// This shortcut is taken only when three times this polygon's ring count equals
				// the whole point count; each ring's first three vertices then become one triangle
				// directly.
				if( (3 * sub.Count) == x.Length )
				{
					// The polygons are direct triangles 
					// - then don't use the Horn algorithm
					triangles = new List<Triangle>();
					for( int j = 0; j < sub.Count; j++ )
					{
						Triangle t = new Triangle(
							new Vertex[3] { sides[j][0], sides[j][1], sides[j][2] });
						triangles.Add(t);
					}
				}
				else
				{
					// Horn algorithm for acquiring a set of triangles from 
					// a list of polylines (should consider convexity)
					triangles = Triangle.MakeTrianglesArray(sides, -1, sub.Count);
				}

				trianglesList.AddRange(triangles);
                foreach (Triangle t in triangles)
                {
                    // Each triangle records the index of the polygon it came from, which
                    // UpdateCallList uses to look up that polygon's attribute value.
                    triangleAttrKeys.Add(i);
                }
            }



			// Settings are read before compiling because they set fill color, color option, color
			// template and attribute values that the compile step uses.
			UpdateSettings();
			ReferencedBitmap bitMap = VerifyReferencedBitmap();
			// An existing bitmap file at either its path or its source path switches the style to
			// Mapped.
			if( bitMap != null && (File.Exists(bitMap.Path) || File.Exists(bitMap.SourcePath)))
				m_style = PolygonStyle.Mapped;
			switch( m_style )
			{
				case PolygonStyle.Solid:
				case PolygonStyle.Mapped:
					UpdateCallList(trianglesList, bitMap, triangleAttrKeys);
					break;
				case PolygonStyle.TexturedWithField:
					UpdateCallListWithField(trianglesList, m_CFValue);
					break;
				case PolygonStyle.Isolines:
					UpdateCallListWithIsolines(trianglesList, m_CFValue);
					break;
				case PolygonStyle.ColorMapWithIsolines:
					UpdateCallListWithColormapAndIsolines(trianglesList, m_CFValue);
					break;
			}

            // Sets the alpha of the loaded bitmap after compiling; Draw uploads m_bmp each frame,
            // so the new alpha shows on the next draw.
            MakeBmpTransparent();
			// Refreshes the pickup with key 0 so selection matches the rebuilt geometry.
			if( m_pickup != null ) m_pickup.Update(m_refObject as IGeometry, 0, m_PolyPointsKey);
            Updated = false;
		}

		public override void ModifySelectedList(List<ShapeIdentifier> selectedIds)
		{
            if (m_pickup != null) m_pickup.ModifySelectedList(selectedIds);
		}

		/// <summary>
		/// Maps a point linearly between the bitmap's first two reference points, separately in X
		/// and Y. With reference X values 100 and 200 mapped to 0 and 1, a point at X 150 gets
		/// texture X 0.5; with no bitmap the result is a zero vertex.
		/// </summary>
		private Vertex GetTexCoords(ReferencedBitmap bmp, IPoint pnt)
		{
			Vertex texCoord = new Vertex();
			if( bmp == null ) return texCoord;
			double mapX = bmp.ReferencePoints.PointCollection[0].MapX + (pnt.X - bmp.ReferencePoints.PointCollection[0].X) *
				(bmp.ReferencePoints.PointCollection[1].MapX - bmp.ReferencePoints.PointCollection[0].MapX) /
				(bmp.ReferencePoints.PointCollection[1].X - bmp.ReferencePoints.PointCollection[0].X);
			double mapY = bmp.ReferencePoints.PointCollection[0].MapY + (pnt.Y - bmp.ReferencePoints.PointCollection[0].Y) *
				(bmp.ReferencePoints.PointCollection[1].MapY - bmp.ReferencePoints.PointCollection[0].MapY) /
				(bmp.ReferencePoints.PointCollection[1].Y - bmp.ReferencePoints.PointCollection[0].Y);
			texCoord.X = mapX;
			texCoord.Y = mapY;
			texCoord.Z = 0;
			return texCoord;
		}

		/// <summary>
		/// Rounds each side up to a power of two and caps it at the GL maximum texture size or
		/// 1024, whichever is smaller; 600 by 300 becomes 1024 by 512 and 1500 wide is capped at
		/// 1024.
		/// </summary>
		private Bitmap ResizeBitmap(Bitmap bmp)
		{
			Bitmap newBitMap = bmp;
			int maxTexSize = OpenGL.gl.GetIntegerv(OpenGL.OpenGL.GL_MAX_TEXTURE_SIZE);
			if( maxTexSize > 1024 ) maxTexSize = 1024;
			int bmpWidth = bmp.Width;
			int bmpHeight = bmp.Height;
			int twoPwrWidth = 1;
			while( twoPwrWidth < bmpWidth ) twoPwrWidth *= 2;
			int twoPwrHeight = 1;
			while( twoPwrHeight < bmpHeight ) twoPwrHeight *= 2;
			if( twoPwrHeight > maxTexSize ) twoPwrHeight = maxTexSize;
			if( twoPwrWidth > maxTexSize ) twoPwrWidth = maxTexSize;
			// Only when the size changes is a new 32-bit ARGB bitmap drawn and the input disposed,
			// so a caller must use the returned bitmap and not the one passed in.
			if( bmpWidth != twoPwrWidth || bmpHeight != twoPwrHeight )
			{
                long memBefore = GC.GetTotalMemory(true);
			    newBitMap = new Bitmap(twoPwrWidth, twoPwrHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                using (Graphics g = Graphics.FromImage(newBitMap))
                {
                    g.DrawImage(bmp, 0, 0, twoPwrWidth, twoPwrHeight);
                }
                bmp.Dispose();			    
			}
			return newBitMap;
		}

        /// <summary>
        /// Compiles filled triangles colored by a 1D palette texture from the field value, with the
        /// isoline set compiled into a second list and called first inside the main list.
        /// </summary>
        private void UpdateCallListWithColormapAndIsolines(List<Triangle> triangles, ICFValue field)
		{
            int alpha = 255;
            Color red = System.Drawing.Color.FromArgb(alpha, 255, 0, 0);
            Color yellow = System.Drawing.Color.FromArgb(alpha, 255, 255, 0);
            Color lightgreen = System.Drawing.Color.FromArgb(alpha, 64, 255, 20);
            Color lightblue = System.Drawing.Color.FromArgb(alpha, 64, 255, 239);
            Color violet = System.Drawing.Color.FromArgb(alpha, 8, 8, 255);
            ColorTemplate cTemp = new ColorTemplate("test", ColorTemplate.ColorTemplateType.ColorMap,
                new Color[] { red, yellow, lightgreen, lightblue, violet });
        
			PaletteGL palette = new PaletteGL(cTemp);
            // Unstretched palette from the fixed five-color template, as opposed to the stretched
            // FieldColorMap used by the plain field style.
            palette.Stretched = false;
			// convert triangles to smaller triangles!
			List<Triangle> list = new List<Triangle>();
			// Subdivision size is the sum of the X and Y extents divided by 50; an extent of 1000
			// by 500 gives triangles of about 30 units.
			double distance = ((maxPoint.X - minPoint.X) + (maxPoint.Y - minPoint.Y)) / 50d;
			foreach( Triangle triangle in triangles )
            {
                Triangle.TriangulateWithRadius(triangle, distance, list);
            }

		    double minValue = Double.MaxValue;
		    double maxValue = Double.MinValue;
			// get max and min value of field for all triangle vertices	    
		    foreach (Triangle tri in list)
		    {
		        for (int i = 0; i < 3; i++)
		        {
		            double val = m_CFValue[tri[i].X, tri[i].Y, tri[i].Z];
		            if (val > maxValue) maxValue = val;
		            if (val < minValue) minValue = val;
		        }
		    }

		    // Isolines run from the axis's first tick over NPoints steps of Delta, derived from
		    // the field's min and max over all subdivided vertices.
		    LogicalAxe lAxe = Axis3D.DefineLogicalAxe(minValue, maxValue);
            // call the isolines set and save it in a call list
            uint newCompileList = OpenGL.gl.GenLists(1);
            Isolines.MakeCompileList(field, list, lAxe.First, lAxe.First + lAxe.NPoints * lAxe.Delta, lAxe.Delta, newCompileList);
            // save the data in the class compileList
            if( compileList == 0 ) compileList = OpenGL.gl.GenLists(1);
		    // The isoline list must be compiled before this NewList starts, because display lists
		    // cannot be compiled while another is being compiled.
		    OpenGL.gl.NewList(compileList, OpenGL.OpenGL.GL_COMPILE);
            OpenGL.gl.CallList(newCompileList);

		    OpenGL.gl.Enable(OpenGL.OpenGL.GL_LIGHTING);
			OpenGL.gl.Color3d(1, 1, 1);
            OpenGL.gl.TexParameteri(OpenGL.OpenGL.GL_TEXTURE_1D, OpenGL.OpenGL.GL_TEXTURE_WRAP_S, OpenGL.OpenGL.GL_CLAMP);
            OpenGL.gl.TexParameteri(OpenGL.OpenGL.GL_TEXTURE_1D, OpenGL.OpenGL.GL_TEXTURE_MAG_FILTER, OpenGL.OpenGL.GL_NEAREST);
            OpenGL.gl.TexParameteri(OpenGL.OpenGL.GL_TEXTURE_1D, OpenGL.OpenGL.GL_TEXTURE_MIN_FILTER, OpenGL.OpenGL.GL_NEAREST);
            OpenGL.gl.TexEnvi(OpenGL.OpenGL.GL_TEXTURE_ENV, OpenGL.OpenGL.GL_TEXTURE_ENV_MODE, OpenGL.OpenGL.GL_MODULATE);
            OpenGL.gl.TexImage1D(OpenGL.OpenGL.GL_TEXTURE_1D, 0, 3, palette.Size, 0, OpenGL.OpenGL.GL_RGBA, OpenGL.OpenGL.GL_UNSIGNED_BYTE, palette.Bytes1D);
            OpenGL.gl.Enable(OpenGL.OpenGL.GL_TEXTURE_1D);
            // Polygon offset pushes the fill slightly back so the isolines drawn at the same depth
            // stay visible over it.
            OpenGL.gl.Enable(OpenGL.OpenGL.GL_POLYGON_OFFSET_FILL);
            OpenGL.gl.PolygonOffset(1.0f, 1.0f);
            OpenGL.gl.PolygonMode(OpenGL.OpenGL.GL_FRONT_AND_BACK, OpenGL.OpenGL.GL_FILL);
            
            OpenGL.gl.Enable(OpenGL.OpenGL.GL_POLYGON_SMOOTH);

			// make the polygons
			OpenGL.gl.Begin(OpenGL.OpenGL.GL_TRIANGLES);
			foreach (Triangle triangle in list)
        	{
				Vertex n = triangle.GetNormal();
				OpenGL.gl.Normal3dv(n.Coords);
				for( int i = 0; i < 3; i++ )
				{
		            double val = m_CFValue[triangle[i].X, triangle[i].Y, triangle[i].Z];
					// The field value is scaled from 0 at the minimum to 1 at the maximum into the
					// palette texture; with min 10 and max 30 a value of 20 maps to 0.5.
					OpenGL.gl.TexCoord1d( (val - minValue) / (maxValue - minValue) );
					OpenGL.gl.Vertex3dv(triangle[i].Coords);
				}
			}
			OpenGL.gl.End();

			OpenGL.gl.EndList();
			
			list.Clear();
		}


        /// <summary>
        /// Compiles only isolines over the subdivided triangles, writing them straight into
        /// compileList without a fill.
        /// </summary>
        private void UpdateCallListWithIsolines(List<Triangle> triangles, ICFValue field)
		{
			// First convert triangles to smaller triangles! 
			// (the original polygons must first be originally subdivided with respect to the minimal inner point distance)
			List<Triangle> list = new List<Triangle>();
			double distance = ((maxPoint.X - minPoint.X) + (maxPoint.Y - minPoint.Y)) / 50d;
			foreach( Triangle triangle in triangles )
            {
                Triangle.TriangulateWithRadius(triangle, distance, list);
            }

            // Then find the field's minValue and maxValue inside the polygons region
		    double minValue = Double.MaxValue;
		    double maxValue = Double.MinValue;
		    foreach (Triangle tri in list)
		    {
		        for (int i = 0; i < 3; i++)
		        {
		            double val = m_CFValue[tri[i].X, tri[i].Y, tri[i].Z];
		            if (val > maxValue) maxValue = val;
		            if (val < minValue) minValue = val;
		        }
		    }
            LogicalAxe lAxe = Axis3D.DefineLogicalAxe(minValue, maxValue);

            // call the isolines set and save it in the compileList
            if( compileList == 0 ) compileList = OpenGL.gl.GenLists(1);
		    
            uint newCompileList = compileList;
            Isolines.MakeCompileList(field, list, lAxe.First, lAxe.First + lAxe.NPoints * lAxe.Delta, lAxe.Delta, newCompileList);
			list.Clear();
		}

        /// <summary>
        /// Compiles triangles textured by the stretched five-color palette according to each
        /// vertex's field value, on the same subdivision and min/max scaling as the
        /// colormap-with-isolines style but without isolines.
        /// </summary>
        private void UpdateCallListWithField(List<Triangle> triangles, ICFValue field)
		{
            int alpha = 255;
            Color red = System.Drawing.Color.FromArgb(alpha, 255, 0, 0);
            Color yellow = System.Drawing.Color.FromArgb(alpha, 255, 255, 0);
            Color lightgreen = System.Drawing.Color.FromArgb(alpha, 64, 255, 20);
            Color lightblue = System.Drawing.Color.FromArgb(alpha, 64, 255, 239);
            Color violet = System.Drawing.Color.FromArgb(alpha, 8, 8, 255);
            ColorTemplate cTemp = new ColorTemplate("test", ColorTemplate.ColorTemplateType.FieldColorMap,
                new Color[] { red, yellow, lightgreen, lightblue, violet });

			PaletteGL palette = new PaletteGL(cTemp);
			// First convert triangles to smaller triangles! 
			// (the original polygons must first be originally subdivided with respect to the minimal inner point distance)
			List<Triangle> list = new List<Triangle>();
			double distance = ((maxPoint.X - minPoint.X) + (maxPoint.Y - minPoint.Y)) / 50d;
			foreach( Triangle triangle in triangles )
            {
                Triangle.TriangulateWithRadius(triangle, distance, list);
            }

		    double minValue = Double.MaxValue;
		    double maxValue = Double.MinValue;
			// get max and min value of field for all triangle vertices	    
		    foreach (Triangle tri in list)
		    {
		        for (int i = 0; i < 3; i++)
		        {
		            double val = m_CFValue[tri[i].X, tri[i].Y, tri[i].Z];
		            if (val > maxValue) maxValue = val;
		            if (val < minValue) minValue = val;
		        }
		    }
            
			// make the polygons
            if (compileList == 0) compileList = OpenGL.gl.GenLists(1);		    
            OpenGL.gl.NewList(compileList, OpenGL.OpenGL.GL_COMPILE);
            OpenGL.gl.Color3d(1, 1, 1);
            OpenGL.gl.TexParameteri(OpenGL.OpenGL.GL_TEXTURE_1D, OpenGL.OpenGL.GL_TEXTURE_WRAP_S, OpenGL.OpenGL.GL_CLAMP);
            OpenGL.gl.TexParameteri(OpenGL.OpenGL.GL_TEXTURE_1D, OpenGL.OpenGL.GL_TEXTURE_MAG_FILTER, OpenGL.OpenGL.GL_NEAREST);
            OpenGL.gl.TexParameteri(OpenGL.OpenGL.GL_TEXTURE_1D, OpenGL.OpenGL.GL_TEXTURE_MIN_FILTER, OpenGL.OpenGL.GL_NEAREST);
            OpenGL.gl.TexEnvi(OpenGL.OpenGL.GL_TEXTURE_ENV, OpenGL.OpenGL.GL_TEXTURE_ENV_MODE, OpenGL.OpenGL.GL_MODULATE);
            OpenGL.gl.TexImage1D(OpenGL.OpenGL.GL_TEXTURE_1D, 0, 3, palette.Size, 0, OpenGL.OpenGL.GL_RGBA, OpenGL.OpenGL.GL_UNSIGNED_BYTE, palette.Bytes1D);
            OpenGL.gl.Enable(OpenGL.OpenGL.GL_TEXTURE_1D);
            OpenGL.gl.Enable(OpenGL.OpenGL.GL_POLYGON_OFFSET_FILL);
            OpenGL.gl.PolygonOffset(1.0f, 1.0f);
            OpenGL.gl.PolygonMode(OpenGL.OpenGL.GL_FRONT_AND_BACK, OpenGL.OpenGL.GL_FILL);
            
			OpenGL.gl.Begin(OpenGL.OpenGL.GL_TRIANGLES);
			foreach (Triangle triangle in list)
        	{
				Vertex n = triangle.GetNormal();
				OpenGL.gl.Normal3dv(n.Coords);
				for( int i = 0; i < 3; i++ )
				{
		            double val = m_CFValue[triangle[i].X, triangle[i].Y, triangle[i].Z];
					OpenGL.gl.TexCoord1d( (val - minValue) / (maxValue - minValue) );
					OpenGL.gl.Vertex3dv(triangle[i].Coords);
				}
			}
			OpenGL.gl.End();
			OpenGL.gl.EndList();
			
		}

        /// <summary>
        /// Compiles the plain fill, optionally textured by the referenced bitmap and colored per
        /// polygon by attribute, with every vertex shifted by WorldMinPoint.
        /// </summary>
        private void UpdateCallList(List<Triangle> triangles, ReferencedBitmap bmp, List<int> attrKeys)
		{
		    if( compileList == 0 ) compileList = OpenGL.gl.GenLists(1);
		    // Without a world offset nothing is compiled and the list keeps its previous contents,
		    // though its id is already allocated.
		    if( WorldMinPoint == null ) 
            {
                return;
            }
            OpenGL.gl.NewList(compileList, OpenGL.OpenGL.GL_COMPILE);
			if( bmp != null )
			{
                // A bitmap at its path is reloaded on every compile and replaces m_bmp; the file
                // stream is closed before resizing and the unresized image is disposed after.
                if (File.Exists(bmp.Path))
                {
                    try
                    {
                        Bitmap loaded;
                        using (FileStream infile = new FileStream(bmp.Path, FileMode.Open, FileAccess.Read))
                        {
                            loaded = (Bitmap)(Image.FromStream(infile));
                        }
                        using (loaded)
                        {
                            Bitmap resized = Utilities.ResizeBitmap(loaded, true);
                            if (m_bmp != null) m_bmp.Dispose();
                            m_bmp = resized;
                        }
                    }
                    catch (OutOfMemoryException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        View3DLogger.Log(ex, "");
                    }
                }
                else if (File.Exists(bmp.SourcePath))
                {
					// Read the bitmap from the src bitmap
					// This covers the case that the Element has moved or been copied.
					// The element is still in the original bitmap
					if( m_bmp == null )
					{
                        try
                        {
                            using (FileStream infile = new FileStream(bmp.SourcePath, FileMode.Open, FileAccess.Read))
                            {
                                m_bmp = (Bitmap)(Image.FromStream(infile));
                            }
                            m_bmp = Utilities.ResizeBitmap(m_bmp, true);
                        }
                        catch (OutOfMemoryException)
                        {
                            throw;
                        }
                        catch (Exception e)
                        {
                            View3DLogger.Log(e, "");
                        }
				    }
				}
				else
				{
					// If the file does not exist, neither in the path nor at the src,
					// then write a message to the user
					string fileName = Path.GetFileName(bmp.Path);
					string modelPath = Path.GetDirectoryName(bmp.Path);
					string sourcePath = Path.GetDirectoryName(bmp.SourcePath);
					string mess = "Please make sure you add the file to the above locations, and try again.";
					mess = String.Format(mess, fileName, modelPath, sourcePath);
                    // The open display list is closed before throwing so GL does not stay in
                    // compile mode.
                    OpenGL.gl.EndList();
					InternalException viewException = new InternalException(InternalException.Errors.ObjectDoesNotExist, mess);
					throw viewException;
				}
			}

            OpenGL.gl.Begin(OpenGL.OpenGL.GL_TRIANGLES);

		    int ptr = 0;
			foreach (Triangle triangle in triangles)
			{
				Vertex n = triangle.GetNormal();
				OpenGL.gl.Normal3dv(n.Coords);
				// Attribute coloring needs the Attribute option, loaded values and a nonzero value
				// range; a polygon value of 15 with range 10 to 20 gives template position 0.5.
				if( m_colorOption == ColorOption.Attribute && m_currentAttributeValues != null && m_maxAttributeValue > m_minAttributeValue )
				{
					int key = attrKeys[ptr];
					double val = m_currentAttributeValues[key];
					Color c = m_colorTemplate.GetColor((val - m_minAttributeValue) / (m_maxAttributeValue - m_minAttributeValue));
					ColorGL cgl = new ColorGL(c);
					OpenGL.gl.Color3dv(cgl.Colors);
				}

				if( bmp != null )
				{
					// Texture coordinates come from each vertex's world position through the
					// bitmap's reference points, set before the vertex call they apply to.
					Vertex texCoord = GetTexCoords(bmp, triangle.GetPoint(0));
					OpenGL.gl.TexCoord2d(texCoord.X, texCoord.Y);
				}
				if( WorldMinPoint == null )
                    OpenGL.gl.Vertex3d(triangle.GetPoint(0).X, triangle.GetPoint(0).Y, triangle.GetPoint(0).Z);
				else
					OpenGL.gl.Vertex3d(triangle.GetPoint(0).X - WorldMinPoint.X, triangle.GetPoint(0).Y - WorldMinPoint.Y, triangle.GetPoint(0).Z - WorldMinPoint.Z);
				if( bmp != null )
				{
					Vertex texCoord = GetTexCoords(bmp, triangle.GetPoint(1));
					OpenGL.gl.TexCoord2d(texCoord.X, texCoord.Y);
				}
				if( WorldMinPoint == null )
                    OpenGL.gl.Vertex3d(triangle.GetPoint(1).X, triangle.GetPoint(1).Y, triangle.GetPoint(1).Z);
				else
					OpenGL.gl.Vertex3d(triangle.GetPoint(1).X - WorldMinPoint.X, triangle.GetPoint(1).Y - WorldMinPoint.Y, triangle.GetPoint(1).Z - WorldMinPoint.Z);
				if( bmp != null )
				{
					Vertex texCoord = GetTexCoords(bmp, triangle.GetPoint(2));
					OpenGL.gl.TexCoord2d(texCoord.X, texCoord.Y);
				}
				if( WorldMinPoint == null )
                    OpenGL.gl.Vertex3d(triangle.GetPoint(2).X, triangle.GetPoint(2).Y, triangle.GetPoint(2).Z);
				else
					OpenGL.gl.Vertex3d(triangle.GetPoint(2).X - WorldMinPoint.X, triangle.GetPoint(2).Y - WorldMinPoint.Y, triangle.GetPoint(2).Z - WorldMinPoint.Z);
				ptr++;
			}

            OpenGL.gl.End();            
			// Texturing is switched off inside the list so it does not leak into whatever is drawn
			// after it.
			if( bmp != null )
			{
				OpenGL.gl.Disable(OpenGL.OpenGL.GL_TEXTURE_2D);
			}

            OpenGL.gl.EndList();
		}

        /// <summary>
        /// Loads the values of the chosen attribute into m_currentAttributeValues with their min
        /// and max; only Double attributes are handled and an empty CFValue list leaves everything
        /// as it was.
        /// </summary>
        private void UpdateAttribute(int attrNo)
        {
            IGeometry iGeom = (m_refObject as IGeometry);            
            if (m_Element.CFValueCollection.Count == 0) return;
            m_currentAttributeKey = m_Element.CFValueCollection[attrNo].Key;
            Object attrTypeObj = m_Element.CFValueCollection[attrNo].AttributeType;            
            AttributeType type = (AttributeType)attrTypeObj;
            switch (type)
            {
                case AttributeType.Double:
                    {
                        object[] obj = iGeom.GetObject(m_currentAttributeKey);
                        if (obj != null)
                        {
                            int ptr = 0;
                            // When the object has more than one slot the values are taken from the
                            // second slot, otherwise from the first.
                            if (obj.Length > 1) ptr = 1;
                            m_minAttributeValue = Double.MaxValue;
                            m_maxAttributeValue = Double.MinValue;
                            // Values arrive either as a double array or as an object array of
                            // boxed doubles; an entry that cannot be cast becomes 0 and still
                            // counts toward the min and max.
                            if (obj[ptr] is Double[])
                            {
                                Double[] vals = (Double[])obj[ptr];
                                m_currentAttributeValues = new Double[vals.Length];
                                for (int i = 0; i < vals.Length; i++)
                                {
                                    try
                                    {
                                        m_currentAttributeValues[i] = vals[i];
                                    }
                                    catch
                                    {
                                        m_currentAttributeValues[i] = 0;
                                    }
                                    if (m_currentAttributeValues[i] > m_maxAttributeValue) m_maxAttributeValue = m_currentAttributeValues[i];
                                    if (m_currentAttributeValues[i] < m_minAttributeValue) m_minAttributeValue = m_currentAttributeValues[i];
                                }
                            }
                            else
                            {
                                object[] vals = (object[])obj[ptr];
                                m_currentAttributeValues = new Double[vals.Length];
                                for (int i = 0; i < vals.Length; i++)
                                {
                                    try
                                    {
                                        m_currentAttributeValues[i] = (Double)(vals[i]);
                                    }
                                    catch
                                    {
                                        m_currentAttributeValues[i] = 0;
                                    }
                                    if (m_currentAttributeValues[i] > m_maxAttributeValue) m_maxAttributeValue = m_currentAttributeValues[i];
                                    if (m_currentAttributeValues[i] < m_minAttributeValue) m_minAttributeValue = m_currentAttributeValues[i];
                                }
                            }

                        }
                        else
                            m_currentAttributeValues = null;
                        break;
                    }
            }         
        }

        /// <summary>
        /// Builds one label per attribute value, placed at the average of the points of one polygon
        /// and formatted by the attribute's type.
        /// </summary>
        private void UpdateLabels(int attrNo, View3D view, PropertyTable tab, string formatString)
        {            
            if (m_Element.CFValueCollection.Count == 0) return;
            if (attrNo >= m_Element.CFValueCollection.Count) return;
            
            IGeometry iGeom = (m_refObject as IGeometry);            
            m_currentLabelAttribute = m_Element.CFValueCollection[attrNo].Key;
            object[] obj = iGeom.GetObject(m_currentLabelAttribute);
            if (obj != null)
            {
                int ptr = 0;
                if (obj.Length > 1) ptr = 1;
                object[] vals;
                // A double array is copied element by element into an object array so both input
                // forms share one formatting path.
                if (obj[ptr] is Double[])
                {
                    vals = new object[((Double[])obj[ptr]).Length];
                    Array.Copy((Double[])obj[ptr], vals, vals.Length);
                }
                else
                    vals = (object[])obj[ptr];
                object[] triangleInfo = iGeom.GetObject(m_PolyPointsKey);
                Double[] x = (Double[])triangleInfo[0];
                Double[] y = (Double[])triangleInfo[1];
                Double[] z = (Double[])triangleInfo[2];
                Guid[] pKeys = (Guid[])triangleInfo[3];

                if (m_Labels == null)
                {
                    m_Labels = new Texts3D();
                }
                Font3D font3d = view.FontManager.GetFont("Arial", 0, true, FontStyle.Regular);
                m_Labels.Clear();
                m_Labels.ViewerId = view.Id;
                // Text size scales the font size setting by 0.003, so size 10 gives 0.03.
                m_Labels.TextSize = 0.003 * (float)tab[StringKey.FontSize];
                m_Labels.TextColor = new ColorGL((Color)tab[StringKey.FontColor]);
                m_Labels.SetWorldMinPoint(WorldMinPoint);

                // Make label text
                AttributeType type = m_Element.CFValueCollection[attrNo].AttributeType;
                int attrPtr = 0;
                int tmp = 0;
                if (pKeys.Length == 0) return;
                Guid id = pKeys[0];
                double X = 0, Y = 0, Z = 0;
                // Each value consumes the next run of equal consecutive polygon Guids, so labels
                // pair with polygons in order; a closing duplicate point is counted in the
                // average. Points (0,0), (2,0), (2,2) and (0,0) give a label at (1, 0.5).
                for (int i = 0; i < vals.Length; i++)
                {
                    tmp = 0;
                    id = pKeys[attrPtr];
                    while (attrPtr < pKeys.Length && pKeys[attrPtr] == id)
                    {
                        X += x[attrPtr];
                        Y += y[attrPtr];
                        Z += z[attrPtr];
                        tmp++; attrPtr++;
                    }
                    Text3D text3D = new Text3D(font3d, 0.03f, ViewerId);
                    switch (type)
                    {
                        case AttributeType.String:
                            text3D.Text = vals[i].ToString();
                            break;
                        case AttributeType.Double:
                            // Double labels use the format string passed in, "{0:F}" from
                            // UpdateSettings, which is fixed-point with the culture's default
                            // number of decimals.
                            text3D.Text = String.Format(formatString, vals[i]);
                            break;
                        default:
                            text3D.Text = vals[i].ToString();
                            break;
                    }
                    X /= tmp; Y /= tmp; Z /= tmp;
                    text3D.Position = new Point3D(X, Y, Z);                    
                    m_Labels.Add(text3D);
                    X = 0; Y = 0; Z = 0;
                }
            }
        }

        /// <summary>
        /// Copies settings from the store into the drawing fields; callers such as Update and
        /// DeactivatePick rely on it to refresh colors, visibility, labels and transparency before
        /// compiling or drawing.
        /// </summary>
        public override void UpdateSettings()
        {
            try
            {
                View3D v3d = null;
                object viewObject = View3D.GetByGuid(ViewerId);
                // Without a live view only the general fill color is refreshed, and only while the
                // color option is plain Color.
                if (viewObject as View3D == null)
                {
                    ObjectSettings objset = ServiceManager.Services.SettingsService.Store.GetObject((m_refObject as IIdentifiable).Id);
                    PropertyTable generalTable = (PropertyTable)objset.Value["/General"];
                    PropertyTable infoTable = (PropertyTable)generalTable["/General/Info"];
                    if (m_colorOption == ColorOption.Color)
                        m_fillColor = new ColorGL((Color)infoTable[StringKey.Color]);
                    return;
                }
                else
                    v3d = viewObject as View3D;
                v3d.RenderingContext.MakeCurrent();

                ObjectSettings objectSettings;
                try
                {
                    objectSettings =
                        ServiceManager.Services.SettingsService.Store.GetObject((m_refObject as IIdentifiable).Id);
                }
                catch (System.NullReferenceException)
                {
                    m_fillColor = new ColorGL(System.Drawing.Color.Aqua);
                    return;
                }

                PropertyTable viewTable = (PropertyTable)objectSettings.Value["/General"];
                if (viewTable == null) return;
                PropertyTable infoTable2 = (PropertyTable)viewTable["/General/Info"];
                m_fillColor = new ColorGL((Color)infoTable2[StringKey.Color]);
                    
                // Style options are per viewer, so they come from the external settings for this
                // viewer id.
                ExternalSettings externalSettings = objectSettings.GetExternalSettings(ViewerId);

                if (externalSettings != null)
                {
                    PropertyTable styleOptionsTable = externalSettings.Value.GetByPath("/Style");
                    PropertyTable polygonsTable = null;
                    PropertyTable colorTable = null;
                    PropertyTable labelTable = null;
                    string path = "";
                    // The prefix of the /Polygon/General setting's value before "General" locates
                    // sibling pages: "/Style/Polygon/General" gives "/Style/Polygon/", so colors
                    // come from "/Style/Polygon/Color" and labels from
                    // "/Style/Polygon/Labels/General".
                    foreach (TSettings setting in m_Element.SettingsCollection)
                    {
                        if (setting.Page == "/Polygon/General")
                        {
                            polygonsTable = (PropertyTable)styleOptionsTable[setting.Value];
                            int i = setting.Value.LastIndexOf("General");
                            if (i >= 0) path = setting.Value.Remove(i);
                            break;
                        }
                    }
                    if( path != "" )
                    {
                        colorTable = (PropertyTable)styleOptionsTable[path + "Color"];
                        labelTable = (PropertyTable)styleOptionsTable[path + "Labels/General"];
                    }

                    // Without a polygon page nothing else is applied and Updated is not set.
                    if (polygonsTable == null) return;
                    if (colorTable == null)
                        colorTable = (PropertyTable)styleOptionsTable["/Style/Polygon/Colors"];
                    if (labelTable == null)
                        labelTable = (PropertyTable)styleOptionsTable["/Style/Polygon/Labels/General"];
                    this.ShowInCutaway = (bool)polygonsTable[StringKey.ShowInCutaway];
                    ColorOption colorOption = (ColorOption)polygonsTable[StringKey.ColorOption];
                    if (colorOption == ColorOption.Custom)
                        m_fillColor = new ColorGL((Color)polygonsTable[StringKey.Color]);
                    else
                        m_fillColor = new ColorGL((Color)infoTable2[StringKey.Color]);
                    this.Visible = (bool)polygonsTable[StringKey.ShowAreaFillOption];
                    m_colorOption = (ColorOption)polygonsTable[StringKey.ColorOption];
                    if (colorTable != null)
                    {

                        Color[] colorTableArr = (Color[])colorTable[StringKey.ColorTable];
                        bool stretched = (bool)colorTable[StringKey.Stretched];
                        ColorTemplate.ColorTemplateType colorTemplateType = ColorTemplate.ColorTemplateType.FieldColorMap;
                        // A stretched color table maps to a FieldColorMap template and an
                        // unstretched one to a ColorMap template.
                        if (!stretched) colorTemplateType = ColorTemplate.ColorTemplateType.ColorMap;
                        ColorTemplate ct = new ColorTemplate("default", colorTemplateType, colorTableArr);
                        m_colorTemplate = ct;
                        int attrptr = (int)colorTable[StringKey.Attribute];
                        // The color table page stores the index of the attribute used for
                        // attribute coloring.
                        UpdateAttribute(attrptr);
                    }

                    string fs = "{0:F}";
                    if (labelTable != null)
                    {
                        int lfp = (int)labelTable[StringKey.LabelField];
                        this.m_ShowLabels = (bool)labelTable[StringKey.ShowLabelOption];
                        UpdateLabels(lfp, v3d, labelTable, fs);                        
                    }                    
                    // Transparency 30 gives a fill alpha of 0.7 and is kept as 30 for the bitmap
                    // alpha.
                    int transparency = (int)polygonsTable[StringKey.Transparency];
                    m_transparency = (double)((100 - transparency)) / 100d;
                    m_bitMapTransparency = transparency;
                }
                Updated = true;
            }
            catch (Exception e) { Console.WriteLine(e.Message); throw; }
        }

        /// <summary>
        /// Labels are drawn before the visibility test, so they appear even when the fill is
        /// hidden.
        /// </summary>
        public override void Draw()
		{            
            // Draw labels
            if(m_ShowLabels && m_Labels != null)
            {
                m_Labels.SetWorldMinPoint(WorldMinPoint);
                m_Labels.Draw();
            }
            if (!Visible) return;
            // All GL attributes are pushed so the offset, polygon mode, texture and color changes
            // below are undone by PopAttrib.
            OpenGL.gl.PushAttrib(OpenGL.OpenGL.GL_ALL_ATTRIB_BITS);
            OpenGL.gl.Disable(OpenGL.OpenGL.GL_LINE_SMOOTH);
            OpenGL.gl.Enable(OpenGL.OpenGL.GL_POLYGON_OFFSET_FILL);
            OpenGL.gl.PolygonOffset(1.0f, 1.0f);
            OpenGL.gl.PolygonMode(OpenGL.OpenGL.GL_FRONT_AND_BACK, OpenGL.OpenGL.GL_FILL);          
			// In Mapped style the bitmap is uploaded as a 2D texture on each draw and modulated by
			// white so its own colors show unchanged.
			if( m_style == PolygonStyle.Mapped && m_bmp != null )
			{
			    OpenGL.gl.TexParameteri(OpenGL.OpenGL.GL_TEXTURE_2D, OpenGL.OpenGL.GL_TEXTURE_WRAP_S, OpenGL.OpenGL.GL_REPEAT);
			    OpenGL.gl.TexParameteri(OpenGL.OpenGL.GL_TEXTURE_2D, OpenGL.OpenGL.GL_TEXTURE_WRAP_T, OpenGL.OpenGL.GL_REPEAT);
                OpenGL.gl.TexParameteri(OpenGL.OpenGL.GL_TEXTURE_2D, OpenGL.OpenGL.GL_TEXTURE_MAG_FILTER, OpenGL.OpenGL.GL_LINEAR);
                OpenGL.gl.TexParameteri(OpenGL.OpenGL.GL_TEXTURE_2D, OpenGL.OpenGL.GL_TEXTURE_MIN_FILTER, OpenGL.OpenGL.GL_LINEAR);
			    OpenGL.gl.TexEnvi(OpenGL.OpenGL.GL_TEXTURE_ENV, OpenGL.OpenGL.GL_TEXTURE_ENV_MODE, OpenGL.OpenGL.GL_MODULATE);
                OpenGL.gl.Enable(OpenGL.OpenGL.GL_TEXTURE_2D);
			    OpenGL.gl.TexImage2D(OpenGL.OpenGL.GL_TEXTURE_2D, 0, OpenGL.OpenGL.GL_RGBA8, 0, m_bmp);
				OpenGL.gl.Color3d(1, 1, 1);
			}
			else
				OpenGL.gl.Color4d(m_fillColor.Colors[0], m_fillColor.Colors[1], m_fillColor.Colors[2], m_transparency);
            // The compiled list supplies geometry and, in the attribute case, per-triangle colors
            // that override the color set here.
            OpenGL.gl.CallList(compileList);
            OpenGL.gl.Disable(OpenGL.OpenGL.GL_TEXTURE_2D);
			OpenGL.gl.PopAttrib();
			// The pickup draws its selection after the attributes are restored.
			if( m_pickup != null ) m_pickup.Draw();
        }

        /// <summary>
        /// Expands the caller's box by this object's stored extent and never shrinks it.
        /// </summary>
        public override void GetMinMax(ref Point3D pmin, ref Point3D pmax)
		{
		    if( minPoint.X < pmin.X )  pmin.X = minPoint.X;
            if (minPoint.Y < pmin.Y) pmin.Y = minPoint.Y;
            if (minPoint.Z < pmin.Z) pmin.Z = minPoint.Z;
		    if( maxPoint.X > pmax.X )  pmax.X = maxPoint.X;
            if (maxPoint.Y > pmax.Y) pmax.Y = maxPoint.Y;
            if (maxPoint.Z > pmax.Z) pmax.Z = maxPoint.Z;
        }

        #region Implementation of IListener

        /// <summary>
        /// Rebuilds only on geometry-updated events sent by the same geometry object this instance
        /// draws.
        /// </summary>
        public void Command(IEvent event_arg)
        {
            if (event_arg.Type == Event_Type.EventGeometryUpdated)
            {
                object recipient = event_arg.Sender;
                if (recipient == m_refObject)
                    this.Update();
            }
        }

        #endregion

        #region Implementation of IPlugin

        public PluginType Type
        {
            get { return PluginType.Listener; }
        }

        /// <summary>
        /// Subscribes once; repeated calls while registered are ignored.
        /// </summary>
        public void Register(IMessageBus message_bus)
        {
            if (!m_registered)
            {
                m_message_bus = message_bus;
                m_message_bus.Subscribe(this, Event_Type.EventGeometryUpdated);
                m_registered = true;
            }
        }

        public void Unregister()
        {
            if (m_message_bus != null && m_registered)
            {
                m_message_bus.Unsubscribe(this, Event_Type.EventGeometryUpdated);
                m_message_bus = null;
                m_registered = false;
            }
        }

        #endregion

        #region Implementation of ICFValue

        public IModel Model
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        /// <summary>
        /// Used as the default field source: the value at any point is its height, so field and
        /// isoline styles color by elevation.
        /// </summary>
        public double this[double x, double y, double z]
        {
            get
            {
                return z;
            }
        }
        #endregion

		/// <summary>
		/// Runs once, guarded by Finished; the view's context must be current to delete the display
		/// list, and the current context is released afterward.
		/// </summary>
		public override void Dispose()
        {
            if (Finished) return;
            Unregister();
            if (m_pickup != null)
                m_pickup.Dispose();
            if (m_bmp != null)
                m_bmp.Dispose();
            if(m_Labels != null)
            {
                m_Labels.Dispose();
                m_Labels = null;
            }
            View3D v = View3D.GetByGuid(ViewerId);			
			if (v != null)
			{
			v.RenderingContext.MakeCurrent();
			OpenGL.gl.DeleteLists(compileList,1);
			OpenGL.wgl.MakeCurrent(0, 0);			
			}
            Finished = true;		
		}

        /// <summary>
        /// Sets every fourth byte starting at offset 3, the alpha byte in a 32-bit ARGB layout, to
        /// the inverse of the transparency setting scaled to 0 to 255; a setting of 30 gives 70 *
        /// 255 / 100 = 178.
        /// </summary>
        private void MakeBmpTransparent()
        {
            int transpar = 100 - m_bitMapTransparency;
            if (m_bmp == null) return;
            transpar = transpar * 255 / 100;

            Rectangle rect = new Rectangle(0, 0, m_bmp.Width, m_bmp.Height);
            System.Drawing.Imaging.BitmapData bmpData =
                m_bmp.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, m_bmp.PixelFormat);
            IntPtr bmpStruct = bmpData.Scan0;
            // Copies stride times height bytes, so padding bytes at row ends are copied as well.
            int bytes = Math.Abs(bmpData.Stride) * m_bmp.Height;
            byte[] bmpCopy = new byte[bytes];
            System.Runtime.InteropServices.Marshal.Copy(bmpStruct, bmpCopy, 0, bytes);
            
            for (int i = 3; i < bmpCopy.Length; i += 4)
                    bmpCopy[i] = (byte)transpar;
            System.Runtime.InteropServices.Marshal.Copy(bmpCopy, 0, bmpStruct, bytes);
            m_bmp.UnlockBits(bmpData);
        }

	}
}
