/*
 * Renders a faceted surface taken from an IGeometry source object through OpenGL display lists. It
 * colours the surface in one of three ways: a solid colour, a 1D palette texture indexed by a
 * per-vertex value, or a 2D image. It also drives isolines, a time label, a legend and picking.
 * After construction, UpdateSettings reads the object and per-viewer settings. It then calls
 * Update2, which rebuilds the boundary-line and facet display lists when Updated is set, and
 * finally refreshes the colour template and legend. Draw only replays those lists with GL state
 * chosen from the fields. The value range that Update2 computes feeds texture coordinates, the
 * colour table and the legend, so that rebuild must run before them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using GALMETRA.V3D.Backbone.Services;
using GALMETRA.V3D.Backbone.Services.SettingsServices;
using Templates = GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Utility;
using GALMETRA.V3D.Business.Model;
using GALMETRA.V3D.Settings;
using System.Drawing;
using GALMETRA.V3D.Schemas.Geometry;
using System.Windows.Forms;

using org.OpenMI.Standard;
using org.OpenMI.Backbone;
using org.OpenMI.DevelopmentSupport;

namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
    /// Acts as its own ICFValue, whose indexer returns z, so by default the field that drives
    /// palette colouring is elevation.
    /// </summary>
    class Surface : Generic3D, GALMETRA.V3D.Interface.IListener, GALMETRA.V3D.Interface.IPlugin, GALMETRA.V3D.Interface.IIdentifiable, GALMETRA.V3D.Interface.ICFValue, GALMETRA.V3D.Interface.ICustomStyleSettings
	{
		/// <summary>
		/// When true, Draw sets a white base colour so the modulated palette texture shows its own
		/// colours. UpdateSettings writes this field directly, while the UsePalette property only
		/// accepts true when a palette exists.
		/// </summary>
		bool usePalette;
		IMessageBus m_message_bus;
		/// <summary>
		/// Display list holding the surface facets. Update2 fills it, Draw replays it, ActivatePick
		/// hands it to the pickup helper and Dispose deletes it; 0 means no list has been generated
		/// yet.
		/// </summary>
		uint compileList = 0;
		/// <summary>
		/// Display list of boundary segments built by MakeLines; it stays 0 until the first
		/// boundary object is found.
		/// </summary>
		uint m_linesCompileList = 0;
        /// <summary>
        /// Bounding box of valid facet coordinates. It starts at ±1e35 so the first real coordinate
        /// replaces each component.
        /// </summary>
        Point3D m_minPoint = new Point3D();
        Point3D m_maxPoint = new Point3D();
		ColorGL m_fillColor = new ColorGL(System.Drawing.Color.Aqua);
		Guid m_id;
		String m_facetsKey;
		String m_normalsKey;
		String m_SettingsPath;
		PaletteGL m_palette;
		bool m_touched=false;
		PickupSurface pickup = null;
		
		TElement m_element;
		/// <summary>
		/// Vertices per facet: 3 for "triangle" elements, 4 otherwise. Every loop uses it as the
		/// stride through the coordinate arrays.
		/// </summary>
		int m_power;
		PolygonStyle m_Style = PolygonStyle.Solid;
		string m_MapName = "map.bmp";
        Templates.ColorOption m_colorOption = Templates.ColorOption.Color;
		/// <summary>
		/// Opacity, not transparency: 1.0 is opaque. It comes from a settings percentage as (100 -
		/// trans) / 100, so 25 gives 0.75, and at 0 Draw skips the facets and draws boundary lines
		/// instead.
		/// </summary>
		double m_transparency = 1.0;

		Isolines m_isolines = null;
		bool m_isolinesVisible = false;
		double m_lineWidth;
		Color m_lineColor;

		/// <summary>
		/// Value source sampled at each vertex for the palette range and texture coordinates.
		/// </summary>
		ICFValue m_currentAttribute = null;
		string m_currentAttributeKey;
		int m_currentAttributeNo;
		/// <summary>
		/// When non-null, its Min and Max replace the sampled value range in Update2 and
		/// UpdateIsolines.
		/// </summary>
		ColorFunction m_colorFunction = null;

		ColorTemplate m_template;
		int m_NumberOfClasses;
		/// <summary>
		/// Range of sampled values, skipping any with magnitude above 1e25. UpdateColorTemplate
		/// writes it into the colour table and the legend displays it.
		/// </summary>
		double m_maxCurrentAttribute;
		double m_minCurrentAttribute;

        DirectLabel3D m_timeLabel;
        double m_currentTime;
        DirectLegend3D m_legend;
        string m_surfaceStyle = null;
        Bitmap m_bitmap = null;
        bool m_registered = false;

        /// <summary>
        /// Requires obj to implement IIdentifiable, since its Id is read through the cast. The
        /// default palette runs red to blue here, the reverse of the other constructor, and Update
        /// finishes by applying settings.
        /// </summary>
        public Surface(object obj)
        {
            m_id = (obj as GALMETRA.V3D.Interface.IIdentifiable).Id;
			m_refObject = obj;
			m_minPoint.SetPosition(1e35,1e35,1e35);
			m_maxPoint.SetPosition(-1e35,-1e35,-1e35);

			UpdateMinMax();
			compileList = OpenGL.gl.GenLists(1);

			Color = new Point3D(0.3,0.7,0.5);

			int opacity = 255;
            Color[] colores = new Color[] { System.Drawing.Color.FromArgb(opacity, 255, 0, 0), System.Drawing.Color.FromArgb(opacity, 255, 255, 0), System.Drawing.Color.FromArgb(opacity, 64, 255, 20), System.Drawing.Color.FromArgb(opacity, 64, 255, 239), System.Drawing.Color.FromArgb(opacity, 8, 8, 255) };
			
            ColorTemplate temp = new ColorTemplate("test", ColorTemplate.ColorTemplateType.Custom, colores);
			PaletteGL pg = new PaletteGL(temp);
			m_palette = pg;
			m_power = 4;
			Update();
		}

		/// <summary>
		/// Builds a surface for one geometry element in one viewer. It chooses the default fill
		/// style by plugin type, picks the facet and normal keys and settings path from the
		/// element, then applies settings.
		/// </summary>
		public Surface(object plugin, TElement elem,Guid viewerId)
		{
            m_refObject = plugin;
            ViewerId = viewerId;
            IDefaultService ds = ServiceManager.Services.DefaultService;
            if (m_refObject is IPlugin)
            {
                PluginType ptctg = (m_refObject as IPlugin).Type;
                string ptctgStr = string.Format("Plugin[@PluginType='{0}']", ptctg.ToString());
                // The style lookup is keyed by plugin type and falls back to the generic default.
                // It is applied only when exactly one string comes back, and that string must name
                // a PolygonStyle member or Enum.Parse throws.
                string[] ptctgStyle = ds["Styles", "PolygoneStyle", ptctgStr];
                if (ptctgStyle == null) ptctgStyle = ds["Styles/PolygoneStyle/Default"];
                if (ptctgStyle != null && ptctgStyle.Length == 1) m_Style = (PolygonStyle)Enum.Parse(typeof(PolygonStyle), ptctgStyle[0]);
            }

			m_minPoint.SetPosition(1e35,1e35,1e35);
            m_maxPoint.SetPosition(-1e35, -1e35, -1e35);
			m_element = elem;
			if (elem.Kind=="triangle") m_power=3;
			else m_power=4;
			// When several sub-elements share a type, the last one wins.
			foreach(TSubElement ts in elem.SubCollection)
			{
				if (ts.Type=="facets") m_facetsKey=ts.Key;
				else if (ts.Type=="normals") m_normalsKey=ts.Key;
			}
			// Elements without a settings path use "/Style".
			if(elem.SettingsPathCollection.Count==0) m_SettingsPath="/Style";
			else m_SettingsPath=elem.SettingsPathCollection[0];


			Color = new Point3D(0.3,0.7,0.5);

			int opacity = 255;
			Color[] colores = new Color[] { System.Drawing.Color.FromArgb(opacity, 8, 8, 255), System.Drawing.Color.FromArgb(opacity, 64, 255, 239), System.Drawing.Color.FromArgb(opacity, 64, 255, 20), System.Drawing.Color.FromArgb(opacity, 255, 255, 0), System.Drawing.Color.FromArgb(opacity, 255, 0, 0) };

            ColorTemplate temp = new ColorTemplate("test", ColorTemplate.ColorTemplateType.Custom, colores);
			PaletteGL pg = new PaletteGL(temp);
			m_palette = pg;

			// The palette was assigned just above, so the UsePalette setter accepts true here.
			if (m_Style==PolygonStyle.TexturedWithField) UsePalette=true;

			m_currentAttribute = this;

			UpdateSettings();
		}

		/// <summary>
		/// Depth-first search that adds each element's matching descendants before the element
		/// itself. A nested match therefore precedes its ancestor in the list.
		/// </summary>
		private void AddElems(string aname, string atype, TElementCollection geocoll, List<TElement> list)
		{
			foreach (TElement head in geocoll)
			{
				if (head.ElementCollection != null && head.ElementCollection.Count > 0) AddElems(aname, atype, head.ElementCollection, list);
				if (head.Name.Equals(aname) && head.Type.Equals(atype)) list.Add(head);
			}
		}

		/// <summary>
		/// Re-reads the source's geometry schema XML and rebinds m_element to the first element
		/// with the same name and type. If nothing matches, the old element is kept.
		/// </summary>
		public void RefreshElem()
		{
			string aname = m_element.Name;
			string atype = m_element.Type;
			List<TElement> list = null;
			

			IGeometry ig = (m_refObject as IGeometry);

			string aXML = ig.GetSchema();
			Schemas.Geometry.Geometry geo = null;

			XmlSerializer serializer = new XmlSerializer(typeof(Schemas.Geometry.Geometry));
			using (StringReader reader = new StringReader(aXML))
		    {
				geo=(Schemas.Geometry.Geometry)serializer.Deserialize(reader);
			}
			list = new List<TElement>();
			AddElems(aname, atype, geo.ElementCollection, list);
			if (list.Count > 0) m_element = list[0];
		}
		
		
		/// <summary>
		/// Every early exit still sets Updated and calls Update2, so the geometry is rebuilt with
		/// whatever settings were read so far. Only the full path reaches UpdateColorTemplate and
		/// UpdateLegend.
		/// </summary>
		public override void UpdateSettings()
		{
            try
            {
                m_surfaceStyle = Defaults.GetDefaultSurfaceMode();
                GALMETRA.V3D.Backbone.Services.SettingsServices.ObjectSettings os = ServiceManager.Services.SettingsService.Store.GetObject((m_refObject as GALMETRA.V3D.Interface.IIdentifiable).Id);
                if (os == null)
                {
                    Updated = true;
                    Update2();
                    return;

                }
                GALMETRA.V3D.Backbone.Services.SettingsServices.ExternalSettings es = os.GetExternalSettings(ViewerId);

                PropertyTable pt = os.Value.GetByPath("/General");
                PropertyTable ptInfo = null;
                // A missing General or Info table, or a missing colour, surfaces as
                // NullReferenceException. The surface then falls back to aqua, and ptInfo may stay
                // null.
                try
                {
                    ptInfo = (PropertyTable)pt["/General/Info"];
                    Color = Utilities.MakeColorPt((Color)ptInfo[StringKey.Color]);
                    m_fillColor = new ColorGL((Color)ptInfo[StringKey.Color]);
                }
                catch (NullReferenceException)
                {
                    Color = Utilities.MakeColorPt(System.Drawing.Color.Aqua);
                    m_fillColor = new ColorGL(System.Drawing.Color.Aqua);
                }

                if (es == null)
                {
                    Updated = true;
                    Update2();
                    return;
                }


                View3D v3d = null;
                object aobj = View3D.GetByGuid(ViewerId);
                // The viewer must resolve to a View3D whose Id matches; otherwise settings stop
                // here. MakeCurrent below makes the later GL rebuild target that viewer's context.
                if (!(aobj is View3D) || (aobj as GALMETRA.V3D.Interface.IIdentifiable).Id != ViewerId)
                {
                    Updated = true;
                    Update2();
                    return;
                }
                v3d = aobj as View3D;
                v3d.RenderingContext.MakeCurrent();

                //更新渲染属性
                PropertyTable colorTable = null;
                PropertyTable linesTable = null;
                PropertyTable generalTable = null;

                PropertyTable settings = es.Value.GetByPath("/Style");
                if (settings == null)
                {
                    Updated = true;
                    Update2();
                    return;
                }

                // Because && binds tighter than ||, each test accepts either an exact page, or an
                // empty page whose value ends with the suffix. The lines test uses different
                // strings for the two forms.
                foreach (GALMETRA.V3D.Schemas.Geometry.TSettings ts in m_element.SettingsCollection)
                {
                    if (ts.Page == "/SimpleArea/General" || ts.Page == "" && ts.Value.EndsWith("/SimpleArea/General"))
                    {
                        generalTable = (PropertyTable)settings[ts.Value];
                    }

                    if (ts.Page == "/Colors" || ts.Page == "" && ts.Value.EndsWith("/Colors"))
                   {
                        colorTable = (PropertyTable)settings[ts.Value];
                    }

                    if (ts.Page == "/Isolines/General" || ts.Page == "" && ts.Value.EndsWith("/Lines/General"))
                    {
                        linesTable = (PropertyTable)settings[ts.Value];
                    }
                }

                // Fall back to the standard style paths when the element declares no matching
                // pages.
                if (colorTable == null)
                    colorTable = (PropertyTable)settings[StringKey.Path_Style + "/Colors"];

                if (linesTable == null)
                    linesTable = (PropertyTable)settings[StringKey.Path_Style + StringKey.Path_LinesGeneral];

                if (generalTable != null)
                {
                    // The Custom colour option uses the table's own colour; any other option
                    // reuses the object's Info colour when that was found.
                    Templates.ColorOption co = (Templates.ColorOption)generalTable[StringKey.ColorOption];
                    if (co == Templates.ColorOption.Custom)
                        m_fillColor = new ColorGL((Color)generalTable[StringKey.Color]);
                    else if (ptInfo != null)
                        m_fillColor = new ColorGL((Color)ptInfo[StringKey.Color]);
                    Visible = true;

                    m_colorOption = co;

                    // Converts percentage transparency to opacity, for example 30 gives 0.7.
                    int trans = (int)generalTable[StringKey.Transparency];
                    m_transparency = (100 - trans) / 100.0;
                    ShowInCutaway = (bool)generalTable[StringKey.ShowInCutaway];
                }

                if (linesTable != null)
                {
                    bool showLine = (bool)linesTable[StringKey.ShowLineOption];
                    m_isolinesVisible = showLine;
                    // The isolines object is created on first show and kept when hidden, so its
                    // visibility flag is toggled rather than the object being dropped.
                    if (showLine && m_isolines == null)
                        m_isolines = new Isolines();

                    if (showLine)
                    {
                        Templates.LineSymbol ls = (Templates.LineSymbol)linesTable[StringKey.LineTypeOption];
                        if (ls == Templates.LineSymbol.Solid) m_isolines.LineStyle = true;
                        else m_isolines.LineStyle = false;
                        int numlines = (int)linesTable[StringKey.NumberOfContour];
                        Double dinterval = (double)linesTable[StringKey.Interval];
                        m_isolines.NumberOfContours = numlines;
                        m_isolines.MaxValue = (Double)linesTable[StringKey.Maximum];
                        m_isolines.MinValue = (Double)linesTable[StringKey.Minimum];
                        m_isolines.Interval = dinterval;
                        m_isolines.ShowLabels = (bool)linesTable[StringKey.ShowLabelOption];
                        m_isolines.LabelSize = (float)linesTable[StringKey.FontSize];
                        m_isolines.LineWidth = (int)linesTable[StringKey.LineWidth];
                        m_isolines.LabelOffset = (Double)linesTable[StringKey.LabelInterval];
                        m_isolines.LabelColor = (Color)linesTable[StringKey.FontColor];
                        m_isolines.LineColor = (Color)linesTable[StringKey.Color];
                        m_isolines.LabelFormat = (string)linesTable[StringKey.NumberFormat];
                        m_isolines.Visible = true;
                    }
                    else if (m_isolines != null)
                        m_isolines.Visible = false;
                }

                PropertyTable figureTable = es.Value.GetByPath(StringKey.Path_Style);
                PropertyTable surfaceTable = (PropertyTable)figureTable["/Style/Surface/General"];
                //figure-fillcolor
                if (surfaceTable != null)
                {
                    // Field gives the palette texture, Color gives a solid custom fill, and Image
                    // gives a 2D texture. A missing image file falls back to the palette texture.
                    Templates.SurfaceFillStyle ss = (Templates.SurfaceFillStyle)surfaceTable[StringKey.SurfaceFillStyle];
                    switch (ss)
                    {
                        case Templates.SurfaceFillStyle.Field:
                            m_Style = PolygonStyle.TexturedWithField;
                            usePalette = true;
                            break;
                        case Templates.SurfaceFillStyle.Color:
                            m_Style = PolygonStyle.Solid;
                            Color scolor = (Color)surfaceTable[StringKey.CustomColor];
                            m_fillColor = new ColorGL(scolor);
                            usePalette = false;
                            break;
                        case Templates.SurfaceFillStyle.Image:
                            m_Style = PolygonStyle.Mapped;
                            m_MapName = (string)surfaceTable[StringKey.ImageFilename];
                            if (File.Exists(m_MapName))
                            {
                                // The loaded bitmap goes through Utilities.ResizeBitmap before
                                // Draw uploads it as a 2D texture.
                                m_bitmap = new Bitmap(m_MapName);
                                m_bitmap = Utilities.ResizeBitmap(m_bitmap, true);
                            }
                            else
                            {
                                m_Style = PolygonStyle.TexturedWithField;
                            }
                            usePalette = true;
                            break;
                    }
                    Visible = (bool)surfaceTable[StringKey.Visible];
                }


                //time settigns
                PropertyTable timeTable = null;
                // A changed current time marks Updated so Update2 resamples values. The label is
                // created once, with Arial at 28, and only restyled afterwards.
                timeTable = (PropertyTable)figureTable["/Style/Time/General"];

                if (timeTable != null)
                {
                    double df = (double)timeTable[StringKey.CurrentTime];
                    
                    if (m_currentTime != df)
                    {
                        m_currentTime = df;
                        Updated = true;
                    }
                    if (m_timeLabel == null)
                        m_timeLabel = new DirectLabel3D(new DirectFont3D("Arial", 28, System.Drawing.FontStyle.Regular), 28, ViewerId);

                    m_timeLabel.Visible = (bool)timeTable[StringKey.ShowTimeLabel];
                    m_timeLabel.Size = (int)timeTable[StringKey.FontSize];
                    m_timeLabel.Color = new ColorGL((System.Drawing.Color)timeTable[StringKey.FontColor]);

                    double startTime = 0;

                    // Passes the time to the source object first, so values sampled in Update2
                    // reflect the selected time.
                    if (m_refObject is ITimeService)
                    {
                        (m_refObject as ITimeService).CurrentTime = new org.OpenMI.Backbone.TimeStamp(df);
                    }
                    // In date mode the value is read as a modified Julian day. Otherwise it is
                    // printed with one decimal, for example 12.34 gives "Time:12.3".
                    if ((bool)timeTable[StringKey.TimeFormatIsDate])
                    {
                        DateTime dt = CalendarConverter.ModifiedJulian2Gregorian(df);
                        m_timeLabel.Text = "Time:" + dt.ToString("d");
                    }
                    else
                    {
                        m_timeLabel.Text = "Time:" + (df - startTime).ToString("f1");
                    }
                }

                // Update2 runs before UpdateColorTemplate so the freshly computed value range is
                // what gets written into the colour table and legend.
                Updated = true;
                Update2();

                PropertyTable legendTable = null;
                legendTable = (PropertyTable)settings["/Style/Legend/General"];

                UpdateColorTemplate(colorTable);
                UpdateLegend(legendTable);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }


         }

		/// <summary>
		/// Builds the palette from the colour table. It first writes the current value range back
		/// into the table, then uses stretched (Custom) or class colours. Palette opacity is
		/// truncated, so 0.75 gives 191.
		/// </summary>
		private void UpdateColorTemplate(PropertyTable colorTable)
		{
			m_transparency = (100 - (int)colorTable[StringKey.Transparency]) / 100.0;

			colorTable[StringKey.Minimum] = m_minCurrentAttribute;		
			colorTable[StringKey.Maximum] = m_maxCurrentAttribute;
			Color[] aTable = (Color[])colorTable[StringKey.ColorTable];


			float[] percTable = (float[])colorTable[StringKey.PositionArray];

			ColorTemplate.ColorTemplateType ctt = ColorTemplate.ColorTemplateType.Class;
			if ((bool)colorTable[StringKey.Stretched])
				ctt = ColorTemplate.ColorTemplateType.Custom;



			m_template = new ColorTemplate("Color", ctt, aTable, percTable);
			m_palette = new PaletteGL(m_template);
			m_palette.Opacity = (int)(m_transparency * 255);
		}

		/// <summary>
		/// Maps the plugin type to the legend's attribute name. Well-type plugins take the
		/// attrNo-th spatial attribute name, and an empty string is returned when there is no such
		/// entry.
		/// </summary>
		private string InitAttributesField(int attrNo)
		{
			IPlugin pl = (m_refObject as IPlugin);
			if (pl == null) return "";
			else if (pl.Type == PluginType.BH_W || pl.Type == PluginType.BH_GW || pl.Type == PluginType.BH_GWL)
			{
				ISpatialAttributes sa = (m_refObject as ISpatialAttributes);
				IEnumerator en = sa.GetNameEnumerator();
				List<string> li = new List<string>();
				while (en.MoveNext())
				{
					li.Add(en.Current.ToString());
				}
				if (li.Count > 0 &&  li.Count > attrNo)
					return li[attrNo];
				else return "";
			}
			else if(pl.Type == PluginType.BH_Surface)
			{
                return "Z";
			}
			else if (pl.Type == PluginType.BH_WTInterpolator || pl.Type == PluginType.BH_HSigmaSigma)
			{
				return "Water Table";
			}
			else return "";
		}

		private void UpdateLegend(PropertyTable legendTable)
		{

			// AllowRepaint is off while the legend is restyled, so only one repaint happens after
			// all properties are set.
			string attName = InitAttributesField(m_currentAttributeNo);

			if (m_legend == null)
			{
				m_legend = new DirectLegend3D(10, 10, ViewerId, m_template, attName,
					m_minCurrentAttribute, m_maxCurrentAttribute,
					System.Drawing.Color.White, System.Drawing.Color.White, 0);
			}

			m_legend.AllowRepaint = false;
			m_legend.ColorTemplate = m_template;
			// Positions are stored as percentages, so 25 becomes 0.25 of the view.
			m_legend.XPosition = Convert.ToDouble(legendTable[StringKey.X])/100;
			m_legend.YPosition = Convert.ToDouble(legendTable[StringKey.Y])/100;
			m_legend.Visible = (bool)legendTable[StringKey.Visible];
			m_legend.HeaderColor = (Color)legendTable[StringKey.Color];
			m_legend.HeaderSize = (int)legendTable[StringKey.Size];
			m_legend.FontColor = (Color)legendTable[StringKey.FontColor];
			m_legend.BackgroundColor = (Color)legendTable[StringKey.BackgroundColor];
			m_legend.FontSize = (int)legendTable[StringKey.FontSize];
			m_legend.Text = (string)legendTable[StringKey.Title];
			m_legend.OutlineThickness = (int)legendTable[StringKey.OutlineThickness];
			m_legend.OutlineColor = (Color)legendTable[StringKey.OutlineColor];
			m_legend.Columns = (int)legendTable[StringKey.Columns];
			m_legend.DecimalPlaces = (int)legendTable[StringKey.NumOfDecimal];

			m_legend.AllowRepaint = true;
			m_legend.Repaint();

			// The repainted legend's measured size is written back into the settings table.
			legendTable[StringKey.Width] = m_legend.Width;
			legendTable[StringKey.Height] = m_legend.Height;
		
		
		}

		/// <summary>
		/// Draws the facets only at positive opacity. Overlays (isolines, time label, legend, pick
		/// highlight) follow regardless of opacity.
		/// </summary>
		public override void Draw()
		{
			if (!Visible) return;
			
			
			if(m_transparency>0)
			{
				// Lighting is enabled before PushAttrib, so it remains enabled after PopAttrib;
				// everything else changed below is restored.
				OpenGL.gl.Enable(OpenGL.GL.GL_LIGHTING);

				OpenGL.gl.PushAttrib(OpenGL.Constants.GL_ALL_ATTRIB_BITS);

				OpenGL.gl.Enable(OpenGL.GL.GL_BLEND);
				OpenGL.gl.BlendFunc(OpenGL.GL.GL_SRC_ALPHA,OpenGL.GL.GL_ONE_MINUS_SRC_ALPHA);
				// In palette mode the base colour is white, so GL_MODULATE leaves the texture
				// colours as they are. Otherwise the fill colour carries the opacity as alpha for
				// blending.
				if (usePalette) OpenGL.gl.Color3d(1.0, 1.0, 1.0);
				else OpenGL.gl.Color4d(m_fillColor.Colors[0], m_fillColor.Colors[1], m_fillColor.Colors[2], m_transparency);

				// Polygon offset pushes filled faces slightly back, so lines drawn on the surface
				// afterwards are not hidden by depth fighting.
				OpenGL.gl.PolygonOffset(2, 2);
				OpenGL.gl.Enable(OpenGL.GL.GL_POLYGON_OFFSET_FILL);
                if (m_surfaceStyle.CompareTo("Wire") == 0)
                    OpenGL.gl.PolygonMode(OpenGL.GL.GL_FRONT_AND_BACK, OpenGL.GL.GL_LINE);

				if(m_Style==PolygonStyle.TexturedWithField)
				{
					// The palette is re-uploaded as a 1D texture on every draw. Clamping keeps
					// coordinates of exactly 0 and 1 on the end colours, and nearest filtering
					// keeps class boundaries sharp.
					OpenGL.gl.TexParameteri(OpenGL.GL.GL_TEXTURE_1D, OpenGL.GL.GL_TEXTURE_WRAP_S, OpenGL.GL.GL_CLAMP);
					OpenGL.gl.TexParameteri(OpenGL.GL.GL_TEXTURE_1D, OpenGL.GL.GL_TEXTURE_MAG_FILTER, OpenGL.GL.GL_NEAREST);
					OpenGL.gl.TexParameteri(OpenGL.GL.GL_TEXTURE_1D, OpenGL.GL.GL_TEXTURE_MIN_FILTER, OpenGL.GL.GL_NEAREST);
					OpenGL.gl.TexEnvi (OpenGL.GL.GL_TEXTURE_ENV, OpenGL.GL.GL_TEXTURE_ENV_MODE, (int)OpenGL.GL.GL_MODULATE);

                    OpenGL.gl.TexImage1D(OpenGL.GL.GL_TEXTURE_1D, 0, 4, m_palette.Size, 0, OpenGL.GL.GL_RGBA, OpenGL.GL.GL_UNSIGNED_BYTE, m_palette.Bytes1D);
					OpenGL.gl.Enable(OpenGL.GL.GL_TEXTURE_1D);
				}
				// The image texture repeats, uses linear filtering, and is applied with GL_DECAL;
				// it is also uploaded on every draw.
				if(m_Style==PolygonStyle.Mapped && m_bitmap!=null)
				{
					OpenGL.gl.TexParameteri(OpenGL.GL.GL_TEXTURE_2D, OpenGL.GL.GL_TEXTURE_WRAP_S, OpenGL.GL.GL_REPEAT);
					OpenGL.gl.TexParameteri(OpenGL.GL.GL_TEXTURE_2D, OpenGL.GL.GL_TEXTURE_WRAP_T, OpenGL.GL.GL_REPEAT);
					OpenGL.gl.TexParameteri(OpenGL.GL.GL_TEXTURE_2D, OpenGL.GL.GL_TEXTURE_MAG_FILTER, OpenGL.GL.GL_LINEAR);
					OpenGL.gl.TexParameteri(OpenGL.GL.GL_TEXTURE_2D, OpenGL.GL.GL_TEXTURE_MIN_FILTER, OpenGL.GL.GL_LINEAR);
					OpenGL.gl.TexEnvi (OpenGL.GL.GL_TEXTURE_ENV, OpenGL.GL.GL_TEXTURE_ENV_MODE, (int)OpenGL.GL.GL_DECAL);
					OpenGL.gl.Enable(OpenGL.GL.GL_TEXTURE_2D);
					OpenGL.gl.TexImage2D (OpenGL.GL.GL_TEXTURE_2D, 0, OpenGL.GL.GL_RGBA8, 0, m_bitmap);
				}
				OpenGL.gl.Enable(OpenGL.GL.GL_COLOR_MATERIAL);
				OpenGL.gl.CallList(compileList);

				if(usePalette) OpenGL.gl.Disable(OpenGL.GL.GL_TEXTURE_1D);				
				OpenGL.gl.Disable(OpenGL.GL.GL_POLYGON_OFFSET_FILL);

				OpenGL.gl.PopAttrib();

                // Each polyline is drawn in dark red, shifted by WorldMinPoint like the facet
                // vertices.
                if (m_cross != null)
                {

                    OpenGL.gl.Color3d(0.5, 0, 0);
                    for (int index = 0; index < m_cross.Count; ++index)
                    {                        
                        OpenGL.gl.Begin(OpenGL.GL.GL_LINE_STRIP);
                        List<Vertex> vexList = m_cross[index];
                        for (int intIndex = 0; intIndex < vexList.Count; ++intIndex)
                        {
                            Vertex vexTmp = vexList[intIndex];
                            OpenGL.gl.Vertex3d(vexTmp.X - WorldMinPoint.X, vexTmp.Y - WorldMinPoint.Y, vexTmp.Z - WorldMinPoint.Z);
                        }
                        OpenGL.gl.End();
                    }
                }
			}
			// At zero opacity, the boundary segments stand in for the surface.
			if (m_transparency == 0)
			{
				DrawLines();
			}
			if (m_isolinesVisible && m_isolines != null) m_isolines.Draw();
			if (m_timeLabel != null && m_timeLabel.Visible) m_timeLabel.Draw();
			// The legend only makes sense for the palette texture, so it is drawn only in field
			// mode.
			if (this.UsePalette && m_legend != null && m_Style == PolygonStyle.TexturedWithField) m_legend.Draw();

			if (pickup != null) pickup.Draw();
		}


		/// <summary>
		/// Rebuilds the pick helper from the current geometry, facet stride, keys, origin and facet
		/// display list, then marks the surface for rebuild.
		/// </summary>
		public override void ActivatePick(int activeKey)
		{
			if (pickup == null) pickup = new PickupSurface();
			pickup.Update(m_refObject as IGeometry,m_power,activeKey,m_facetsKey,m_normalsKey );
			pickup.SetWorldMinPoint(WorldMinPoint);
			pickup.MakeCompileList(compileList);
			Updated=true;
		}

		public override void DeactivatePick()
		{
			base.DeactivatePick ();
			pickup=null;
			m_touched=false;
			Updated=true;
		}

		public override void ModifySelectedList(List<GALMETRA.V3D.Backbone.ShapeIdentifier> selectedIds)
		{
			if (pickup != null) pickup.ModifySelectedList(selectedIds);
		}

		public override void SelectFeatures(int[] keys)
		{
			if(pickup!=null) pickup.SelectFeatures(keys);
		}
		/// <summary>
		/// Clear mode reruns the full settings update before testing. The pick helper is created
		/// lazily if picking was never activated.
		/// </summary>
		public override bool Touch(double x, double y, double radius, out double zPosition, SelectManipulator.PickupMode mode)
		{
			if (mode == SelectManipulator.PickupMode.Clear) Update();
			if (pickup == null) pickup = new PickupSurface();
			m_touched=pickup.Touch(x,y,radius,out zPosition,mode);
			return m_touched;
		}
		public override bool Inside(System.Drawing.RectangleF rectangle, SelectManipulator.PickupMode mode)
		{
			if (pickup == null) pickup = new PickupSurface();
			m_touched=pickup.Inside(rectangle,mode);
			return m_touched;
		}

		public override bool Inside(PointF[] polygon, SelectManipulator.PickupMode mode)
		{
			if (pickup == null) pickup = new PickupSurface();
			m_touched=pickup.Inside(polygon,mode);
			return m_touched;
		}

		/// <summary>
		/// Acts only when the origin actually changes. It stores a copy in the inherited at field
		/// and reruns UpdateSettings with Updated set, so the display lists are rebuilt.
		/// </summary>
		public override void SetWorldMinPoint(Point3D worldMin)
		{
			if (WorldMinPoint == null || worldMin.X != WorldMinPoint.X || worldMin.Y != WorldMinPoint.Y || worldMin.Z != WorldMinPoint.Z)
			{
				at = new Point3D(worldMin);
				Updated = true;
				UpdateSettings();
			}


		}

		/// <summary>
		/// Only the transparency key is handled. It updates opacity and persists the percentage
		/// into the "/SimpleArea/General" settings table, so a later UpdateSettings keeps the
		/// value; no rebuild is triggered here.
		/// </summary>
		public void SetGridIndexes(Dictionary<string,object> pars)
		{
			if (pars.ContainsKey(StringKey.Transparency))
			{
				int trans = (int)pars[StringKey.Transparency];
				m_transparency = (100 - trans) / 100.0;

				GALMETRA.V3D.Backbone.Services.SettingsServices.ObjectSettings os = ServiceManager.Services.SettingsService.Store.GetObject((m_refObject as GALMETRA.V3D.Interface.IIdentifiable).Id);
				if (os != null)
				{
					GALMETRA.V3D.Backbone.Services.SettingsServices.ExternalSettings es = os.GetExternalSettings(ViewerId);
					if (es != null)
					{
						PropertyTable settings = es.Value.GetByPath("/Style");
						if (settings != null)
						{
							PropertyTable generalTable = null;

							generalTable = (PropertyTable)settings["/SimpleArea/General"];
							generalTable[StringKey.Transparency] = trans;

							m_transparency = (100 - trans) / 100.0;
						}
					}
				}
			}
		}
		

		/// <summary>
		/// Only widens the caller's box, never shrinks it, so the caller can accumulate bounds over
		/// many objects.
		/// </summary>
		public override void GetMinMax(ref Point3D pmin, ref Point3D pmax)
		{
			if (m_minPoint.X < pmin.X) pmin.X = m_minPoint.X;
			if (m_minPoint.Y < pmin.Y) pmin.Y = m_minPoint.Y;
			if (m_minPoint.Z < pmin.Z) pmin.Z = m_minPoint.Z;
			if (m_maxPoint.X > pmax.X) pmax.X = m_maxPoint.X;
			if (m_maxPoint.Y > pmax.Y) pmax.Y = m_maxPoint.Y;
			if (m_maxPoint.Z > pmax.Z) pmax.Z = m_maxPoint.Z;
		}

		public override void ViewRenderingContextReset()
		{
			if (m_isolines != null)m_isolines.ViewRenderingContextReset();
		}

		/// <summary>
		/// The "Boundary" object holds x, y and z arrays read in groups of four vertices. Each
		/// group becomes two GL_LINES segments, so eight points give four segments, and the array
		/// lengths must be multiples of four.
		/// </summary>
		private void MakeLines()
		{
			// create isolines
			if (WorldMinPoint == null)
				return;

			IGeometry geom = m_refObject as IGeometry;

			Object[] objLines = geom.GetObject("Boundary");

			if (objLines == null)
				return;

			double[] tmp_x = (double[])objLines[0];
			double[] tmp_y = (double[])objLines[1];
			double[] tmp_z = (double[])objLines[2];


			if (m_linesCompileList == 0) m_linesCompileList = OpenGL.gl.GenLists(1);
			OpenGL.gl.NewList(m_linesCompileList, OpenGL.Constants.GL_COMPILE);
			OpenGL.gl.Begin(OpenGL.Constants.GL_LINES);

			for (int i = 0; i < tmp_x.Length; i+=4)
			{
				OpenGL.gl.Vertex3d(tmp_x[i] - WorldMinPoint.X, tmp_y[i] - WorldMinPoint.Y, tmp_z[i] - WorldMinPoint.Z);
				OpenGL.gl.Vertex3d(tmp_x[i + 1] - WorldMinPoint.X, tmp_y[i + 1] - WorldMinPoint.Y, tmp_z[i + 1] - WorldMinPoint.Z);
				OpenGL.gl.Vertex3d(tmp_x[i+2] - WorldMinPoint.X, tmp_y[i+2] - WorldMinPoint.Y, tmp_z[i+2] - WorldMinPoint.Z);
				OpenGL.gl.Vertex3d(tmp_x[i+3] - WorldMinPoint.X, tmp_y[i+3] - WorldMinPoint.Y, tmp_z[i+3] - WorldMinPoint.Z);

			}
			OpenGL.gl.End();
			OpenGL.gl.EndList();
		}

		/// <summary>
		/// Draws the boundary list unlit in a fixed teal, then restores lighting.
		/// </summary>
		private void DrawLines()
		{
			OpenGL.gl.Disable(OpenGL.GL.GL_LIGHTING);
			OpenGL.gl.Color3d(0, 0.7, 0.7);
			OpenGL.gl.CallList(m_linesCompileList);
			OpenGL.gl.Enable(OpenGL.GL.GL_LIGHTING);
		}

		/// <summary>
		/// Does nothing unless Updated is set, and clears it at the end. A missing GL context is
		/// only logged, not treated as an error.
		/// </summary>
		public void Update2()
		{
			if (!Updated) return;
			if (!OpenGL.Windows.VerifyCurrentContext())
			{
				Console.WriteLine("No current context");
			}
			IGeometry ig = (IGeometry)m_refObject;

			if (ig == null)
				throw new ApplicationException("IGeometry interface is required");

			
			GALMETRA.V3D.Backbone.Services.SettingsServices.ObjectSettings os = ServiceManager.Services.SettingsService.Store.GetObject((m_refObject as GALMETRA.V3D.Interface.IIdentifiable).Id);
			GALMETRA.V3D.Backbone.Services.SettingsServices.ExternalSettings es = null;
			if (os != null)
				es = os.GetExternalSettings(ViewerId);
			if (es != null)
			{

				PropertyTable settings = (PropertyTable)es.Value[m_SettingsPath];
				if (settings != null)
				{
					PropertyTable colorTable = (PropertyTable)settings[StringKey.Path_Style + "/Colors"];
                    if (colorTable != null)
                    {
                        int att = (int)colorTable[StringKey.Attribute];
                        Guid id = (m_refObject as GALMETRA.V3D.Interface.IIdentifiable).Id;
                    }
				}
			}

			// The boundary list is rebuilt before the facets, even when the facet object turns out
			// to be missing.
			MakeLines();

			object[] obj = ig.GetObject(m_facetsKey);
			if (obj == null)
				return;

			double[] tmp_x = (double[])obj[0];
			double[] tmp_y = (double[])obj[1];
			double[] tmp_z = (double[])obj[2];
			double[] nrm_x = null;
			double[] nrm_y = null;
			double[] nrm_z = null;

			obj = ig.GetObject(m_normalsKey);
			if (obj != null)
			{
				nrm_x = (double[])obj[0];
				nrm_y = (double[])obj[1];
				nrm_z = (double[])obj[2];
			}
			// The bounds and value range are reset on every rebuild so that stale extremes from
			// earlier data cannot survive.
			m_minPoint.SetPosition(1e35, 1e35, 1e35);
			m_maxPoint.SetPosition(-1e35, -1e35, -1e35);
			// find min and max for point coords
			m_maxCurrentAttribute = double.MinValue;
			m_minCurrentAttribute = double.MaxValue;
			for (int i = 0; i < tmp_x.Length; i++)
			{
                if (tmp_x[i] > m_maxPoint.X) m_maxPoint.X = tmp_x[i];
				if (tmp_x[i] < m_minPoint.X) m_minPoint.X = tmp_x[i];
				if (tmp_y[i] > m_maxPoint.Y) m_maxPoint.Y = tmp_y[i];
				if (tmp_y[i] < m_minPoint.Y) m_minPoint.Y = tmp_y[i];
                // A z with magnitude of 1e25 or more counts as no data and is kept out of the Z
                // bounds. The continue below skips only the value range, because the coordinates
                // have already been counted.
                if(System.Math.Abs(tmp_z[i]) < 1e25 && tmp_z[i] > m_maxPoint.Z) m_maxPoint.Z = tmp_z[i];
                if (System.Math.Abs(tmp_z[i]) < 1e25 && tmp_z[i] < m_minPoint.Z) m_minPoint.Z = tmp_z[i];
				

				if(m_currentAttribute!=null)
				{
					double attr = m_currentAttribute[tmp_x[i], tmp_y[i], tmp_z[i]];
					if (Math.Abs(attr) > 1e25) continue;
					if (attr > m_maxCurrentAttribute) m_maxCurrentAttribute = attr;
					if (attr < m_minCurrentAttribute) m_minCurrentAttribute = attr;

				}
				
			}

            // After the range scan, no-data z values are replaced by the first vertex's z so
            // emitted vertices stay finite. Values were therefore sampled with the raw z.
            for (int i = 0; i < tmp_z.Length; i++)
            {
                if (Math.Abs(tmp_z[i]) > 1e25)
                    tmp_z[i] = tmp_z[0];
            }




            // These bounds normalise texture coordinates in PointOut; a colour function replaces
            // them with its own range.
            double zmin = m_minCurrentAttribute;
            double zmax = m_maxCurrentAttribute;
			if(m_colorFunction!=null)
			{
				m_minCurrentAttribute = m_colorFunction.Min;
				m_maxCurrentAttribute = m_colorFunction.Max;
				zmin = m_minCurrentAttribute;
				zmax = m_maxCurrentAttribute;
			}

			// The list is generated once and overwritten by each GL_COMPILE rebuild.
			if (compileList == 0) compileList = OpenGL.gl.GenLists(1);
			OpenGL.gl.NewList(compileList, OpenGL.Constants.GL_COMPILE);
			OpenGL.gl.Begin(OpenGL.Constants.GL_TRIANGLES);



			// Triangles emit vertices (i, i+1, i+2). Quads add a second triangle (i, i+2, i+3), so
			// the quad at i=4 becomes (4,5,6) and (4,6,7).
			for (int i = 0; i < tmp_x.Length; i += m_power)
			{
				PointOut(i, tmp_x, tmp_y, tmp_z, nrm_x, nrm_y, nrm_z,  zmin, zmax);
				PointOut(i + 1, tmp_x, tmp_y, tmp_z, nrm_x, nrm_y, nrm_z,  zmin, zmax);
				PointOut(i + 2, tmp_x, tmp_y, tmp_z, nrm_x, nrm_y, nrm_z,  zmin, zmax);
				if (m_power == 4)
				{
					PointOut(i, tmp_x, tmp_y, tmp_z, nrm_x, nrm_y, nrm_z,  zmin, zmax);
					PointOut(i + 2, tmp_x, tmp_y, tmp_z, nrm_x, nrm_y, nrm_z,  zmin, zmax);
					PointOut(i + 3, tmp_x, tmp_y, tmp_z, nrm_x, nrm_y, nrm_z,  zmin, zmax);
				}
			}
			OpenGL.gl.End();
			OpenGL.gl.EndList();

			// Isolines are rebuilt only when shown and already created, since UpdateIsolines feeds
			// the existing object.
			if (m_isolinesVisible && m_isolines != null)
			{
				UpdateIsolines();
			}

			Updated = false;
		}

		/// <summary>
		/// Same bounds and value-range scan as Update2, but without touching GL or altering z.
		/// </summary>
		private void UpdateMinMax()
		{
			IGeometry ig = m_refObject as IGeometry;

			object[] obj = ig.GetObject(m_facetsKey);
			if (obj == null)
				return;

			double[] tmp_x = (double[])obj[0];
			double[] tmp_y = (double[])obj[1];
			double[] tmp_z = (double[])obj[2];
			m_minPoint.SetPosition(1e35, 1e35, 1e35);
			m_maxPoint.SetPosition(-1e35, -1e35, -1e35);
			// find min and max for point coords
			m_maxCurrentAttribute = double.MinValue;
			m_minCurrentAttribute = double.MaxValue;
			for (int i = 0; i < tmp_x.Length; i++)
			{
                if (tmp_x[i] > m_maxPoint.X) m_maxPoint.X = tmp_x[i];
				if (tmp_x[i] < m_minPoint.X) m_minPoint.X = tmp_x[i];
				if (tmp_y[i] > m_maxPoint.Y) m_maxPoint.Y = tmp_y[i];
				if (tmp_y[i] < m_minPoint.Y) m_minPoint.Y = tmp_y[i];
                if (Math.Abs(tmp_z[i]) < 1e25 && tmp_z[i] > m_maxPoint.Z) m_maxPoint.Z = tmp_z[i];
                if (Math.Abs(tmp_z[i]) < 1e25 && tmp_z[i] < m_minPoint.Z) m_minPoint.Z = tmp_z[i];
				if (m_currentAttribute != null)
				{
					double attr = m_currentAttribute[tmp_x[i], tmp_y[i], tmp_z[i]];
					if (Math.Abs(attr) > 1e25) continue;
					if (attr > m_maxCurrentAttribute) m_maxCurrentAttribute = attr;
					if (attr < m_minCurrentAttribute) m_minCurrentAttribute = attr;
				}
			}
		}

		/// <summary>
		/// Builds triangles from the facets, splitting quads as Update2 does, and replaces
		/// m_isolines with a new object. The contour interval is a fifth of the Z span, so Z from
		/// 10 to 60 gives 10.
		/// </summary>
		private void MakeIsolines()
		{
			IGeometry ig = (IGeometry)m_refObject;

			if (ig == null)
				throw new ApplicationException("IGeometry interface is required");

			object[] obj = ig.GetObject(m_facetsKey);
			if (obj == null)
				return;

			double[] tmp_x = (double[])obj[0];
			double[] tmp_y = (double[])obj[1];
			double[] tmp_z = (double[])obj[2];
			double[] nrm_x = null;
			double[] nrm_y = null;
			double[] nrm_z = null;

            // No-data z values are replaced before sampling here, unlike in Update2.
            for (int i = 0; i < tmp_z.Length; i++)
            {
                if (Math.Abs(tmp_z[i]) > 1e25)
                    tmp_z[i] = tmp_z[0];
            }

			obj = ig.GetObject(m_normalsKey);
			if (obj != null)
			{
				nrm_x = (double[])obj[0];
				nrm_y = (double[])obj[1];
				nrm_z = (double[])obj[2];
			}
			m_maxCurrentAttribute = double.MinValue;
			m_minCurrentAttribute = double.MaxValue;
			if (m_currentAttribute != null)
			{
				for (int i = 0; i < tmp_x.Length; i ++)
				{
					double attr = m_currentAttribute[tmp_x[i], tmp_y[i], tmp_z[i]];
					if (Math.Abs(attr) > 1e25) continue;
					if (attr > m_maxCurrentAttribute) m_maxCurrentAttribute = attr;
					if (attr < m_minCurrentAttribute) m_minCurrentAttribute = attr;

				}
			}
			
			List<Triangle> aTriangleList = new List<Triangle>();

			if (m_power == 3)
			{
				for (int i = 0; i < tmp_x.Length; i += 3)
				{
					Vertex aVertex1 = new Vertex(tmp_x[i], tmp_y[i], tmp_z[i]);
					Vertex aVertex2 = new Vertex(tmp_x[i + 1], tmp_y[i + 1], tmp_z[i + 1]);
					Vertex aVertex3 = new Vertex(tmp_x[i + 2], tmp_y[i + 2], tmp_z[i + 2]);
					Triangle aTriangle = new Triangle(new Vertex[] { aVertex1, aVertex2, aVertex3 });
					aTriangleList.Add(aTriangle);
					
				}
			}
			else if (m_power == 4)
			{
				for (int i = 0; i < tmp_x.Length; i += 4)
				{
					Vertex aVertex1 = new Vertex(tmp_x[i], tmp_y[i], tmp_z[i]);
					Vertex aVertex2 = new Vertex(tmp_x[i + 1], tmp_y[i + 1], tmp_z[i + 1]);
					Vertex aVertex3 = new Vertex(tmp_x[i + 2], tmp_y[i + 2], tmp_z[i + 2]);
					Triangle aTriangle = new Triangle(new Vertex[] { aVertex1, aVertex2, aVertex3 });
					aTriangleList.Add(aTriangle);

					Vertex aVertex4 = new Vertex(tmp_x[i + 3], tmp_y[i + 3], tmp_z[i + 3]);
					Triangle aTriangle2 = new Triangle(new Vertex[] { aVertex1, aVertex3, aVertex4 });
					aTriangleList.Add(aTriangle2);
				}
			}

            double ainterval = (m_maxPoint.Z - m_minPoint.Z) / 5;
            Isolines isolines = new Isolines(m_currentAttribute,
                aTriangleList, m_minCurrentAttribute, m_maxCurrentAttribute, ainterval, ViewerId);

			m_isolines = isolines;
		}

        //孔洞的边界点集合
        private List<List<Vertex>> m_cross = null;
		/// <summary>
		/// Resamples the value range, applies any colour-function override, rebuilds the triangle
		/// list and passes it with the current origin to the existing isolines. m_isolines must
		/// already be non-null.
		/// </summary>
		private void UpdateIsolines()
		{
			IGeometry ig = (IGeometry)m_refObject;

			if (ig == null)
				throw new ApplicationException("IGeometry interface is required");

			object[] obj = ig.GetObject(m_facetsKey);
			if (obj == null)
				return;

			double[] tmp_x = (double[])obj[0];
			double[] tmp_y = (double[])obj[1];
			double[] tmp_z = (double[])obj[2];
			double[] nrm_x = null;
			double[] nrm_y = null;
			double[] nrm_z = null;

			obj = ig.GetObject(m_normalsKey);
			if (obj != null)
			{
				nrm_x = (double[])obj[0];
				nrm_y = (double[])obj[1];
				nrm_z = (double[])obj[2];
			}
			m_maxCurrentAttribute = double.MinValue;
			m_minCurrentAttribute = double.MaxValue;
			if (m_currentAttribute != null)
			{
				for (int i = 0; i < tmp_x.Length; i ++)
				{
					double attr = m_currentAttribute[tmp_x[i], tmp_y[i], tmp_z[i]];
					if (Math.Abs(attr) > 1e25) continue;
					if (attr > m_maxCurrentAttribute) m_maxCurrentAttribute = attr;
					if (attr < m_minCurrentAttribute) m_minCurrentAttribute = attr;

				}
			}

			if(m_colorFunction!=null)
			{
				m_minCurrentAttribute = m_colorFunction.Min;
				m_maxCurrentAttribute = m_colorFunction.Max;
			}

			List<Triangle> aTriangleList = new List<Triangle>();


			if (m_power == 3)
			{
				for (int i = 0; i < tmp_x.Length; i += 3)
				{
					Vertex aVertex1 = new Vertex(tmp_x[i], tmp_y[i], tmp_z[i]);
					Vertex aVertex2 = new Vertex(tmp_x[i + 1], tmp_y[i + 1], tmp_z[i + 1]);
					Vertex aVertex3 = new Vertex(tmp_x[i + 2], tmp_y[i + 2], tmp_z[i + 2]);
					Triangle aTriangle = new Triangle(new Vertex[] { aVertex1, aVertex2, aVertex3 });
					aTriangleList.Add(aTriangle);
				}
			}
			else if (m_power == 4)
			{
				for (int i = 0; i < tmp_x.Length; i += 4)
				{
					Vertex aVertex1 = new Vertex(tmp_x[i], tmp_y[i], tmp_z[i]);
					Vertex aVertex2 = new Vertex(tmp_x[i + 1], tmp_y[i + 1], tmp_z[i + 1]);
					Vertex aVertex3 = new Vertex(tmp_x[i + 2], tmp_y[i + 2], tmp_z[i + 2]);
					Triangle aTriangle = new Triangle(new Vertex[] { aVertex1, aVertex2, aVertex3 });
					aTriangleList.Add(aTriangle);

					Vertex aVertex4 = new Vertex(tmp_x[i + 3], tmp_y[i + 3], tmp_z[i + 3]);
					Triangle aTriangle2 = new Triangle(new Vertex[] { aVertex1, aVertex3, aVertex4 });
					aTriangleList.Add(aTriangle2);

				}
			}

			m_isolines.SetWorldMinPoint(WorldMinPoint);
			m_isolines.UpdateFromData(m_currentAttribute, aTriangleList, ViewerId);
		}

		/// <summary>
		/// Emits one vertex with its optional normal and a texture coordinate chosen by fill style,
		/// shifted by WorldMinPoint. Nothing is emitted while WorldMinPoint is null.
		/// </summary>
		private void PointOut(int cnt, double[] tmp_x, double[] tmp_y, double[] tmp_z, double[] nrm_x, double[] nrm_y, double[] nrm_z,  double zmin,double zmax)
		{
			if (WorldMinPoint == null)
				return;

			if (nrm_x != null)
				OpenGL.gl.Normal3d(nrm_x[cnt], nrm_y[cnt], nrm_z[cnt]);

			switch (m_Style)
			{
				case PolygonStyle.TexturedWithField:
					// The coordinate is the value's position in the range: 15 in 10..30 gives
					// 0.25. A no-data value sets no coordinate, so GL reuses the previous vertex's
					// coordinate.
					double val = m_currentAttribute[tmp_x[cnt], tmp_y[cnt], tmp_z[cnt]];
                    if (Math.Abs(val) < 1e25)
                        OpenGL.gl.TexCoord1d((val - zmin) / (zmax - zmin));
                    else
                    {
                        Console.WriteLine(val.ToString());
                    }
					break;
				case PolygonStyle.Mapped:
					// x and y are normalised over the bounding box, and y is flipped, so a point
					// at minimum y gets v = 1 and at maximum y gets 0.
					OpenGL.gl.TexCoord2d((tmp_x[cnt] - m_minPoint.X) / (m_maxPoint.X - m_minPoint.X), 1- (tmp_y[cnt] - m_minPoint.Y) / (m_maxPoint.Y - m_minPoint.Y));
					break;
			}

			if (WorldMinPoint != null)
				OpenGL.gl.Vertex3d(tmp_x[cnt] - WorldMinPoint.X, tmp_y[cnt] - WorldMinPoint.Y, tmp_z[cnt] - WorldMinPoint.Z);
			else
				OpenGL.gl.Vertex3d(tmp_x[cnt], tmp_y[cnt], tmp_z[cnt]);
		}

		/// <summary>
		/// Every refresh goes through the full settings pass.
		/// </summary>
		public override void Update()
		{
			UpdateSettings();
		}

		/// <summary>
		/// Setting true is ignored while no palette exists.
		/// </summary>
		public bool UsePalette
		{
			get
			{
				return usePalette;
			}
			set
			{
				if (value && m_palette != null)
				{
					usePalette = value;
				}
				else usePalette = false;
			}
		}

		public void SetPalette(PaletteGL palette)
		{
			m_palette = palette;
		}


        #region IListener Members

        /// <summary>
        /// Reacts only to settings changes sent by the source object; other senders are ignored.
        /// </summary>
        public void Command(IEvent event_arg)
		{
			if (event_arg.Type == Event_Type.SETTINGS_CHANGED)
			{
				Object sender = event_arg.Sender;

				if (sender == m_refObject)
					Update();
			}
		}

		#endregion
		#region IPlugin Members

		public PluginType Type
		{
			get { return PluginType.BH_Surface; }
		}

		/// <summary>
		/// Repeated calls are ignored, so the surface subscribes at most once.
		/// </summary>
		public void Register(IMessageBus message_bus)
		{
			if (!m_registered)
			{
				m_message_bus = message_bus;

				m_message_bus.Subscribe(this, Event_Type.SETTINGS_CHANGED);

				m_registered = true;
			}
		}

		public void Unregister()
		{
			if ((m_message_bus != null) && m_registered)
			{
				m_message_bus.Unsubscribe(this, Event_Type.SETTINGS_CHANGED);

				m_message_bus = null;

				m_registered = false;
			}
		}

		public IModel Model
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}

		#endregion

		#region IIdentifiable Members

		/// <summary>
		/// The setter ignores assignments; the Id stays the one taken from the source in the first
		/// constructor.
		/// </summary>
		public Guid Id
		{
			get
			{
				return m_id;
			}
			set
			{
			}
		}

		public string Caption
		{
			get
			{return null;}
			set
			{}
		}

		public string Description
		{
			get
			{return null;}
			set
			{}
		}

		#endregion

		#region ICFValue Members

		/// <summary>
		/// Returns z whatever x and y are, which makes the surface colour by elevation when it is
		/// its own value source.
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
		/// The Finished flag makes repeat calls no-ops. The viewer's context is made current to
		/// delete the facet list, then released.
		/// </summary>
		public override void Dispose()
		{

			if (Finished) return;
			Unregister();
			if (pickup != null) pickup.Dispose();

			if (m_isolines != null)
			{
			    m_isolines.Dispose();
			    m_isolines = null;
			}

            View3D v3d = View3D.GetByGuid(ViewerId);
            v3d.RenderingContext.MakeCurrent();
            OpenGL.gl.DeleteLists(compileList, 1);
            OpenGL.wgl.MakeCurrent(0, 0);                        
			Finished = true;
		}

        /// <summary>
        /// Ensures this viewer has external settings. It creates and attaches them under "View3D"
        /// if absent, and registers a fresh Style settings set with an initialised legend table. It
        /// throws when the object is not in the settings store.
        /// </summary>
        public void RegisterExternalSettings(Guid viewId, string viewType)
        {
            GALMETRA.V3D.Backbone.Services.SettingsServices.ObjectSettings os = ServiceManager.Services.SettingsService.Store.GetObject((m_refObject as GALMETRA.V3D.Interface.IIdentifiable).Id);
            if (os == null) throw new ArgumentNullException("StoreUserInputToSettings error");
            GALMETRA.V3D.Backbone.Services.SettingsServices.ExternalSettings es = os.GetExternalSettings(viewId);
            if (es == null)
            {
                es = new GALMETRA.V3D.Backbone.Services.SettingsServices.ExternalSettings();
                os.SetViewer(viewId, "View3D", es);
            }
            Settings4Viewer s4Vdef = (Settings4Viewer)es.Value["/Style"];
            if (s4Vdef == null)
            {
                s4Vdef = new Settings4Viewer();
                os.RegisterSettings(viewId, s4Vdef, "Style", "Viewer dependent settings");
                PropertyTable pt = (PropertyTable)s4Vdef["/Style/Legend/General"];
                pt.InitiateTable();
            }
        }

        public void RegisterExternalSettingsPageControls(Guid viewId, string viewType)
        {
            
        }

        public void Update(Guid viewId)
        {
            
        }

    }
}
