/*
 * Turns a list of 3D points from a geometry source into an OpenGL display list, draws it each
 * frame, and adds optional labels and picking. Update reads the x, y and z arrays under the points
 * key, then UpdateSettings reads style, color, size and label settings for the current viewer and
 * ends by calling MakeCallList, which compiles the list that Draw replays. Colors and sizes can
 * follow one numeric attribute, either by normalizing it into a color template or by scaling
 * between a minimum and maximum pixel size. While picking is active, a PickupPoints helper handles
 * selection and may replace the compiled list; DeactivatePick rebuilds the normal list.
 */
using OpenGL;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
using GALMETRA.V3D.Backbone.Utility;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Schemas.Geometry;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Services.SettingsServices;
using System.Globalization;
using GALMETRA.V3D.Backbone.Services;

namespace GALMETRA.V3D.Graphics3D
{
	/// <summary>
	/// Represents a Point as a Graphical Object and implements the IPlugin interface.
	/// It manages its own resources.
	/// </summary>
	internal class Points : Generic3D, IListener, IPlugin, IIdentifiable
	{
		/// <summary>
		/// Set by Register and cleared by Unregister; it is only used to subscribe to and
		/// unsubscribe from Update events.
		/// </summary>
		IMessageBus m_message_bus;

		#region fields
		/// <summary>
		/// The collection of the points.
		/// </summary>
		private List<Point3D> points = new List<Point3D>();

		/// <summary>
		/// Key of the attribute that drives color and size, and its values with one entry per
		/// point, indexed by the same position as the points list. UpdateAttribute fills them, and
		/// MakeCallList skips NaN entries when it finds the value range.
		/// </summary>
		string m_currentAttributeKey = null;
		double[] m_currentAttributeValues = null;
		/// <summary>
		/// The default size of the point.
		/// </summary>
		float size = 0.05f;

		/// <summary>
		/// The settings Path.
		/// </summary>
		string m_SettingsPath = string.Empty;

		/// <summary>
		/// The identifier of the OpenGL quadratic shape needed to create a sphere.
		/// </summary>
		IntPtr quad;

		/// <summary>
		/// The geometry element, the key of the points and the display list for this object.
		/// </summary>
		private TElement m_Element;
		/// <summary>
		/// Key passed to IGeometry.GetObject; the result is read as x, y and z arrays at indexes 0,
		/// 1 and 2.
		/// </summary>
		private string m_PointsKey;
		/// <summary>
		/// Display list id. Zero means no list has been generated yet, so MakeCallList creates one
		/// on demand. ActivatePick can swap in the list returned by PickupPoints, and Dispose
		/// deletes whichever id is held here.
		/// </summary>
		private uint m_compileList;

		/// <summary>
		/// The minimum point.
		/// </summary>
		private Point3D minPoint = new Point3D();

		/// <summary>
		/// The maximum point.
		/// </summary>
		private Point3D maxPoint = new Point3D();

		/// <summary>
		/// Width of the points.
		/// </summary>
		private float m_Width = 3.0f;

		/// <summary>
		/// Color of the points.
		/// </summary>
		private ColorGL m_Color = new ColorGL(1.0, 1.0, 0.0, 0.0);
		/// <summary>
		/// Assigned near the end of UpdateSettings. With SetByAttribute and a color template,
		/// MakeCallList emits one palette color per point instead of the single color set in Draw.
		/// </summary>
		private ColorOption m_colorOption;
		private bool m_useDefaultColorPalette = false;

		private Guid m_id;

		/// <summary>
		/// Style of the points.
		/// </summary>
		private PointSymbol m_Style = 0;
		/// <summary>
		/// 128-byte, 32×32 one-bit mask from MakeBytes. Standard style draws it with glBitmap, and
		/// ActivatePick passes it to PickupPoints.
		/// </summary>
		private byte[] m_bitmapGL = null;

		private PickupPoints m_pickup = null;
		ColorTemplate m_colorTemplate = null;
		private DirectTexts3D m_Labels = null;
		private FontFamily m_labelsFontFamily;
		private FontStyle m_labelsFontStyle;
		private bool m_ShowLabels = false;
		string m_currentLabelAttribute = string.Empty;
		/// <summary>
		/// Simplified draws GL points; Standard draws the bitmap mask at each raster position. The
		/// "Styles/PointStyle/Default" value of the default service overrides this in
		/// UpdateSettings.
		/// </summary>
		OpenGLPointStyle m_OpenGLStyle = OpenGLPointStyle.Simplified;
		/// <summary>
		/// Per-point sizing applies only when both this flag is set and the color option is
		/// SetByAttribute. Sizes run linearly from m_minSize to m_maxSize, and m_pointSize keeps
		/// the sizes computed during the last MakeCallList so that labels can be shifted by them.
		/// </summary>
		private bool m_sizeByAttribute;
		private bool m_sizeByAbsoluteValue;
		private int m_minSize;
		private int m_maxSize;
		private float[] m_pointSize;

		/// <summary>
		/// Guards Register and Unregister so the bus subscription is added and removed at most
		/// once.
		/// </summary>
		bool m_registered = false;
		#endregion

		#region constructor

		/// <summary>
		/// The object must implement IIdentifiable; otherwise the as-cast gives null and reading Id
		/// throws a NullReferenceException.
		/// </summary>
		public Points(object obj)
		{
			m_id = (obj as IIdentifiable).Id;
			m_refObject = obj;
			quad = glu.NewQuadric();
			Color.SetColor(0.9, 0.3, 0.0);
			Update();
		}

		/// <summary>
		/// Reads the points key from the "Sub" element's Key attribute and the settings path from
		/// "SettingsPath". Without a "Sub" element it returns before Update, leaving the key unset.
		/// </summary>
		public Points(object obj, XmlElement elem)
		{
			m_id = (obj as IIdentifiable).Id;
			m_refObject = obj;
			m_XmlElement = elem;

			quad = glu.NewQuadric();

			Color.SetColor(0.9, 0.3, 0.0);

			XmlElement sub = (XmlElement)m_XmlElement.SelectSingleNode("Sub");
			if (sub == null) return;

			m_PointsKey = sub.GetAttribute("Key");
			sub = (XmlElement)m_XmlElement.SelectSingleNode("SettingsPath");
			if (sub == null)
				m_SettingsPath = "";
			else
				m_SettingsPath = sub.InnerText;
			Update();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Points"/> class for the specified plugin.
		/// </summary>
		/// <param name="plugin">The plugin who owns this object.</param>
		/// <param name="elem">The element from the XML Description.</param>
		/// <param name="viewerId">The identifier of the viewer, where this geometry is placed in</param>
		/// Example of an element:
		/// <code>
		///  	<Geometry Type="Points">
		///			<Sub Key = "pump-stations"/>
		///			<Settings Page="/General/Style" Value="line style"/>
		///			<Settings Page="/Vertices/General" Value="Size"/>
		///			<Settings Page="/Vertices/Highlighted" Value="Highlighted"/>
		///		</Geometry>
		/// </code>
		public Points(Object plugin, GALMETRA.V3D.Schemas.Geometry.TElement elem, Guid viewerId)
		{
			// The first sub element supplies the points key, and the first settings entry supplies
			// the settings path.
			m_refObject = plugin;
			ViewerId = viewerId;

			// Inverted extreme bounds, so that the first real coordinate replaces each of them.
			minPoint.SetPosition(1.0e35, 1.0e35, 1.0e35);
			maxPoint.SetPosition(-1.0e35, -1.0e35, -1.0e35);

			m_Element = elem;
			m_PointsKey = elem.SubCollection[0].Key;
			GALMETRA.V3D.Schemas.Geometry.TSubElement sub = elem.SubCollection[0];

			IGeometry iGeo = plugin as IGeometry;

			m_currentAttributeKey = string.Empty;
			m_currentAttributeValues = null;

			if ((elem.SettingsCollection).Count > 0)
				m_SettingsPath = elem.SettingsCollection[0].Value;
			// For elements that are not of type point or points, the loop overwrites the settings
			// path with each point-type sub element that has one, so the last such sub element
			// wins.
			if ((string.Compare(elem.Type, "points", true) != 0)
			&& (string.Compare(elem.Type, "point", true) != 0))
			{
				for (int i = 0; i < (elem.SubCollection).Count; i++)
				{
					GALMETRA.V3D.Schemas.Geometry.TSubElement item = elem.SubCollection[i];
					if ((string.Compare(item.Type, "points", true) == 0) || (string.Compare(item.Type, "point", true) == 0))
					{
						if ((item.SettingsPathCollection).Count > 0)
							m_SettingsPath = item.SettingsPathCollection[0];
					}
				}
			}

			// Update returns at once unless Updated is set, so this flag makes the first
			// coordinate load and settings pass happen here.
			Updated = true;
			Update();
		}
		#endregion

		/// <summary>
		/// This method should be run by the owner of object in case the context of the OpenGL driver is lost for some reasons.
		/// </summary>
		public override void ViewRenderingContextReset()
		{
			if (m_Labels != null) m_Labels.ViewRenderingContextReset();
		}


		/// <summary>
		/// Draws the points.
		/// </summary>
		public override void Draw()
		{
			// Saves all attribute state so that the point size, smoothing, lighting and color
			// changes below are undone by PopAttrib, whether or not the object is visible.
			gl.PushAttrib(gl.GL_ALL_ATTRIB_BITS);
			if (Visible)
			{
				if (m_OpenGLStyle == OpenGLPointStyle.Simplified)
				{
					// A width of 3 gives 6-pixel points; smoothing makes them render round for the
					// circle symbol.
					gl.PointSize(2.0f * m_Width);
					if (m_Style == PointSymbol.Circle)
						gl.Enable(OpenGL.gl.GL_POINT_SMOOTH);
				}

				if (m_OpenGLStyle == OpenGLPointStyle.Standard)
				{
					gl.Enable(gl.GL_BITMAP);
				}

				// With lighting off, the color passed to Color3dv is used as is; per-vertex colors
				// compiled into the list replace it when coloring by attribute.
				gl.Disable(gl.GL_LIGHTING);
				gl.Color3dv(m_Color.Colors);
				gl.CallList(m_compileList);

				if (m_ShowLabels && m_Labels != null)
				{
					m_Labels.SetWorldMinPoint(WorldMinPoint);
					// When sizes vary per point, each label already carries its own shift from
					// UpdateLabels, so the shared shift is zero. Otherwise every label moves by
					// width + 2, for example 5 pixels for width 3.
					if ((m_sizeByAttribute) && (m_colorOption == ColorOption.SetByAttribute))
					{
						m_Labels.ShiftX = 0;
						m_Labels.ShiftY = 0;
					}
					else
					{
						m_Labels.ShiftX = (int)(m_Width + 2);
						m_Labels.ShiftY = (int)(m_Width + 2);
					}
					m_Labels.Draw();
				}

				gl.Enable(gl.GL_LIGHTING);
				gl.Disable(OpenGL.gl.GL_POINT_SMOOTH);
				gl.PointSize(1.0f);

				gl.Disable(gl.GL_BITMAP);

			}
			// The pickup overlay is drawn outside the visibility test, so a selection stays on
			// screen while the points are hidden.
			if (m_pickup != null) m_pickup.Draw();
			gl.PopAttrib();
		}

		/// <summary>
		/// This method should be run by the owner of the object to release all its resources.
		/// </summary>
		public override void Dispose()
		{
			// The Finished flag lets repeated calls return without effect. The points list is set
			// to null, so Update and MakeCallList must not run after this.
			if (Finished) return;

			Unregister();

			if (m_pickup != null) m_pickup.Dispose();
			points.Clear();
			points = null;

			if (m_Labels != null) m_Labels.Dispose();

			View3D v3d = View3D.GetByGuid(ViewerId);

			// Display lists belong to a rendering context, so the viewer's context is made current
			// before the list is deleted and released afterwards.
			v3d.RenderingContext.MakeCurrent();
			gl.DeleteLists(m_compileList, 1);
			wgl.MakeCurrent(0, 0);

			Finished = true;
		}

		/// <summary>
		/// Maps val to a fraction of the range before looking it up in the template. For example,
		/// val 15 with min 10 and max 20 gives 0.5. An empty or single-valued range (max &lt;=
		/// min), including the inverted bounds left when every value is NaN, gives 0.
		/// </summary>
		private ColorGL GetColorFromPalette(double val, double max, double min)
		{
			if (max > min)
				val = (val - min) / (max - min);
			else
				val = 0.0;
			Color c = m_colorTemplate.GetColor(val);
			return new ColorGL(c);
		}

		/// <summary>
		/// Linear interpolation from m_minSize to m_maxSize. For example, with sizes 2..10 and
		/// attribute range 0..10, the value 5 gives 2 + 8 × 0.5 = 6. In absolute mode |value| is
		/// placed within the range of absolute values instead. A degenerate range returns
		/// m_minSize.
		/// </summary>
		private float GetSizeOfPoint(double value, double minAttrValue, double maxAttrValue, double minAbsAttrValue, double maxAbsAttrValue)
		{
			float size = m_minSize;

			if (m_sizeByAbsoluteValue)
			{
				if (maxAbsAttrValue > minAbsAttrValue)
					size = m_minSize + (float)((m_maxSize - m_minSize) * (Math.Abs(value) - minAbsAttrValue) / (maxAbsAttrValue - minAbsAttrValue));
			}
			else
			{
				if (maxAttrValue > minAttrValue)
					size = m_minSize + (float)((m_maxSize - m_minSize) * (value - minAttrValue) / (maxAttrValue - minAttrValue));
			}

			return size;
		}

		/// <summary>
		/// Makes the call list for the points.
		/// </summary>
		private void MakeCallList()
		{
			// Range bounds start at the opposite extremes so that the first non-NaN value sets
			// both; the absolute minimum starts at 0 because absolute values are never negative.
			double max = double.MinValue;
			double min = double.MaxValue;
			double maxAbsValues = 0.0;
			double minAbsValues = double.MaxValue;
			View3D v3d = View3D.GetByGuid(ViewerId);

			// GenLists and NewList act on the current rendering context, so the viewer's context
			// is made current first.
			if (v3d != null)
				v3d.SetCurrentRC();

			if ((m_currentAttributeValues != null) && (m_currentAttributeValues.Length > 0))
			{
				for (int i = 0; i < m_currentAttributeValues.Length; i++)
				{
					// Do not handle NaN values
					if (double.IsNaN(m_currentAttributeValues[i])) continue;

					if (m_currentAttributeValues[i] > max) max = m_currentAttributeValues[i];
					if (m_currentAttributeValues[i] < min) min = m_currentAttributeValues[i];
					if (Math.Abs(m_currentAttributeValues[i]) > maxAbsValues) maxAbsValues = Math.Abs(m_currentAttributeValues[i]);
					if (Math.Abs(m_currentAttributeValues[i]) < minAbsValues) minAbsValues = Math.Abs(m_currentAttributeValues[i]);
				}
			}

			// a point size array is needed to draw labels correctly
			if (m_sizeByAttribute && (m_currentAttributeValues != null) && (m_pointSize == null || m_currentAttributeValues.Length != m_pointSize.Length))
			{
				m_pointSize = new float[m_currentAttributeValues.Length];
			}
			// An existing id is reused; compiling with GL_COMPILE replaces its previous contents.
			if (m_compileList == 0) m_compileList = gl.GenLists(1);
			gl.NewList(m_compileList, gl.GL_COMPILE);

			Func<double> fnc = null;
			ColorFunction cf = null;
			bool isZone = m_currentAttributeKey != null && m_currentAttributeKey.ToUpper(CultureInfo.InvariantCulture).Contains("ZONE");

			// Without per-point sizing, all vertices go into one Begin/End pair. With it, each
			// point gets its own pair, because glPointSize may not be changed between Begin and
			// End.
			if (m_OpenGLStyle == OpenGLPointStyle.Simplified)
			{
				if (!m_sizeByAttribute)
				{
					gl.Begin(gl.GL_POINTS);
					gl.PointSize(2.0f * m_Width);
					if (m_Style == PointSymbol.Circle)
						gl.Enable(OpenGL.gl.GL_POINT_SMOOTH);
					for (int i = 0; i < points.Count; i++)
					{
						bool invisible = false;
						// Per-vertex colors are written only when coloring by attribute with a
						// template and values present. The attribute array is read at each point
						// index, so it must be at least as long as the points list.
						if (m_colorOption == ColorOption.SetByAttribute && m_colorTemplate != null && m_currentAttributeValues != null)
						{
							if (fnc != null)
							{
								var value = fnc();
								if (Double.IsNaN(value))
								{
									if (Double.IsNaN(m_currentAttributeValues[i]))
										invisible = true;
								}
								else if (m_currentAttributeValues[i] == value)
									invisible = true;
							}

							ColorGL col = null;
							if (!invisible)
							{
								if (m_useDefaultColorPalette && cf != null)
								{
									var c = cf.GetColor(m_currentAttributeValues[i],null);

									col = new ColorGL(c);
								}
								else
								{
									col = GetColorFromPalette(m_currentAttributeValues[i], max, min);
								}
								gl.Color3dv(col.Colors);
							}
						}

						// Vertices are shifted by WorldMinPoint to keep coordinates small. If
						// WorldMinPoint is null, simplified style emits no vertices at all, while
						// standard style below falls back to raw coordinates.
						if (WorldMinPoint != null && !invisible)
							gl.Vertex3d(points[i].X - WorldMinPoint.X, points[i].Y - WorldMinPoint.Y, points[i].Z - WorldMinPoint.Z);
					}
					gl.End();

					gl.Disable(OpenGL.gl.GL_POINT_SMOOTH);
					gl.PointSize(1.0f);
				}
				else
				{
					gl.PointSize(2.0f * m_Width);
					if (m_Style == PointSymbol.Circle)
						gl.Enable(OpenGL.gl.GL_POINT_SMOOTH);

					for (int i = 0; i < points.Count; i++)
					{
						bool invisible = false;
						if (m_colorOption == ColorOption.SetByAttribute && m_colorTemplate != null && m_currentAttributeValues != null)
						{
							if (fnc != null)
							{
								var value = fnc();
								if (Double.IsNaN(value))
								{
									if (Double.IsNaN(m_currentAttributeValues[i]))
										invisible = true;
								}
								else if (m_currentAttributeValues[i] == value)
									invisible = true;
							}

							ColorGL col = null;
							if (!invisible)
							{
								if (m_useDefaultColorPalette && cf != null)
								{
									var c = cf.GetColor(m_currentAttributeValues[i],null);

									col = new ColorGL(c);
								}
								else
								{
									col = GetColorFromPalette(m_currentAttributeValues[i], max, min);
								}
								gl.Color3dv(col.Colors);
							}

							// This sits inside the color-by-attribute block, so sizes vary only
							// when the color option is SetByAttribute as well, matching the tests
							// in Draw and UpdateLabels.
							if (m_sizeByAttribute && m_currentAttributeValues != null)
							{
								float pointsize = GetSizeOfPoint(m_currentAttributeValues[i], min, max, minAbsValues, maxAbsValues);
								m_pointSize[i] = pointsize;
								// Doubled like the uniform width, so that m_pointSize holds the
								// half size used for label shifts.
								gl.PointSize(2.0f * pointsize);
							}
						}
						gl.Begin(gl.GL_POINTS);
						if (WorldMinPoint != null && !invisible)
							gl.Vertex3d(points[i].X - WorldMinPoint.X, points[i].Y - WorldMinPoint.Y, points[i].Z - WorldMinPoint.Z);
						gl.End();
					}

					gl.Disable(OpenGL.gl.GL_POINT_SMOOTH);
					gl.PointSize(1.0f);
				}
			}
			else if (m_OpenGLStyle == OpenGLPointStyle.Standard)
			{
				// Each point draws the 32×32 mask with its origin at 16,16 so the symbol is
				// centered on the raster position. The raster color is taken from the current
				// color when RasterPos is called, which is why Color3dv comes first.
				for (int i = 0; i < points.Count; i++)
				{

					ColorGL col = null;
					if (m_colorOption == ColorOption.SetByAttribute && m_colorTemplate != null && m_currentAttributeValues != null)
					{
						if (m_useDefaultColorPalette && cf != null)
						{
							var c = cf.Template.GetColor(m_currentAttributeValues[i]);

							col = new ColorGL(c);
						}
						else
						{
							col = GetColorFromPalette(m_currentAttributeValues[i], max, min);
						}
						gl.Color3dv(col.Colors);
					}
					if (WorldMinPoint == null)
						gl.RasterPos3dv(points[i].Coords);
					else
						gl.RasterPos3d(points[i].X - WorldMinPoint.X, points[i].Y - WorldMinPoint.Y, points[i].Z - WorldMinPoint.Z);
					// Zero advance, because every point sets its own raster position.
					gl.Bitmap(32, 32, 16.0f, 16.0f, 0.0f, 0.0f, m_bitmapGL);
				}
			}
			gl.EndList();
		}

		/// <summary>
		/// If something about points are changed these changes will be applied.
		/// </summary>
		public override void Update()
		{
			// Reloads coordinates only when Updated is set. UpdateSettings sets Updated back to
			// true at its end, so a later Update reloads again. Any exception from UpdateSettings
			// is only written to debug output, and the previous display list stays in use.
			if (!Updated) return;

			IGeometry iGeo = m_refObject as IGeometry;
			if (iGeo == null) throw new ApplicationException("IGeometry interface is required");
			object[] pts_array = iGeo.GetObject(m_PointsKey);
			if (pts_array == null) return;

			// The y and z arrays must have at least as many entries as x, since all three are
			// indexed by the x count.
			double[] x_array = (double[])pts_array[0];
			double[] y_array = (double[])pts_array[1];
			double[] z_array = (double[])pts_array[2];

			points.Clear();
			points.Capacity = x_array.Length;
			for (int i = 0; i < x_array.Length; i++)
			{
				Point3D p = new Point3D();
				p.SetPosition(x_array[i], y_array[i], z_array[i]);
				points.Add(p);
			}

			Updated = false;

			// apply settings 
			try
			{
				UpdateSettings();
			}
			catch (Exception ex)
			{
				Debug.WriteLine(ex);
			}

		}

		/// <summary>
		/// Modifies the selected list by adding/deleting the points that are part of the geometry to/from the list.
		/// </summary>
		/// <param name="selectedIds">The selected ids containing the selected points.</param>
		public override void ModifySelectedList(List<ShapeIdentifier> selectedIds)
		{
			if (m_pickup != null) m_pickup.ModifySelectedList(selectedIds);
		}

		public override void SelectFeatures(int[] keys)
		{
			if (m_pickup != null) m_pickup.SelectFeatures(keys);
		}
		/// <summary>
		/// Builds one text per attribute value, choosing the attribute by index into the element's
		/// CF values; an index out of range leaves the labels unchanged. Texts sit at the raw point
		/// coordinates, and Draw passes WorldMinPoint to the label set. The font size is 1.5 times
		/// the settings font size, so 10 becomes 15. Float values use formatString, so "{0:F2}"
		/// turns 3.14159 into "3.14". The size-based shifts read m_pointSize from the most recent
		/// MakeCallList.
		/// </summary>
		private void UpdateLabels(int attrNo, View3D view, PropertyTable tab, string formatString)
		{
			if ((m_Element.CFValueCollection).Count == 0) return;
			if (!(attrNo < (m_Element.CFValueCollection).Count)) return;
			IGeometry iGeo = m_refObject as IGeometry;
			view.SetCurrentRC();
			m_currentLabelAttribute = m_Element.CFValueCollection[attrNo].Key;
			object[] attr = iGeo.GetObject(m_currentLabelAttribute);
			if (attr != null)
			{
				int index = 0;
				// Attribute arrays hold the key at index 0 and the values at index 1 when both are
				// present, otherwise just the values.
				if (attr.Length > 1) index = 1;	// 0: key, 1: value
				object[] array = (object[])attr[index];
				object[] pts_array = iGeo.GetObject(m_PointsKey);

				double[] x_array = (double[])pts_array[0];
				double[] y_array = (double[])pts_array[1];
				double[] z_array = (double[])pts_array[2];

				if (m_Labels == null) m_Labels = new DirectTexts3D();
				float fontsize = (float)tab[StringKey.FontSize];
				int fsize = (int)(1.5 * fontsize);
				DirectFont3D df = view.FontManager.GetDirectFont(m_labelsFontFamily.Name,
																 fsize,
																 m_labelsFontStyle);
				m_Labels.Clear();
				m_Labels.ViewerId = view.Id;
				var attributeType = m_Element.CFValueCollection[attrNo].AttributeType;
				m_Labels.TextColor = new ColorGL((Color)tab[StringKey.FontColor]);
				for (int i = 0; i < array.Length; i++)
				{
					DirectText3D text = new DirectText3D(df, ViewerId);
					switch (attributeType)
					{
						case AttributeType.Enumerated:
							text.Text = array[i].ToString();
							break;
						case AttributeType.Float:
							text.Text = string.Format(formatString, array[i]);
							break;
						default:
							text.Text = array[i].ToString();
							break;
					}

					text.Position = new Point3D(x_array[i], y_array[i], z_array[i]);

					// if points are resized by attribute the labels are shifted with the current size of the points
					if (m_sizeByAttribute && m_colorOption == ColorOption.SetByAttribute && m_pointSize != null)
					{
						text.ShiftX = (int)m_pointSize[i] + 2;
						text.ShiftY = (int)m_pointSize[i] + 2;
					}

					m_Labels.Add(text);
				}
			}
		}

		private void UpdateAttribute(int attrNo)
		{
			if (string.IsNullOrEmpty(m_currentAttributeKey) && m_Element.CFValueCollection.Count == 0) return;
			IGeometry iGeo = m_refObject as IGeometry;
			if (string.IsNullOrEmpty(m_currentAttributeKey) && m_currentAttributeValues != null && m_Element.CFValueCollection.Count == 0)
				return;
			if (m_Element.CFValueCollection.Count == 0)
			{
				// if no attribute is set use z-values to colorize
				object[] pts_array = iGeo.GetObject(m_PointsKey);
				double[] z_array = (double[])pts_array[2];

				m_currentAttributeValues = new double[z_array.Length];

				for (int i = 0; i < z_array.Length; i++)
					m_currentAttributeValues[i] = z_array[i];
				m_currentAttributeKey = string.Empty;
			}
			else
			{
				// An out-of-range index keeps the previous key and values. A non-numeric attribute
				// type updates the key but returns with the previous values unchanged.
				if (!(attrNo < (m_Element.CFValueCollection).Count)) return;
				m_currentAttributeKey = m_Element.CFValueCollection[attrNo].Key;

				var attributeType = m_Element.CFValueCollection[attrNo].AttributeType;
				if (attributeType != AttributeType.Float && attributeType != AttributeType.Integer)
				{
					return;
				}

				var isZone = m_currentAttributeKey != null && m_currentAttributeKey.ToUpper(CultureInfo.InvariantCulture).Contains("ZONE");

				// Zone attributes always use the default palette, and UpdateSettings writes that
				// choice back to the settings.
				if (isZone)
				{
					m_useDefaultColorPalette = true;
				}

				try
				{
					object[] attr = iGeo.GetObject(m_currentAttributeKey);
					if (attr != null)
					{
						int index = 0;
						if (attr.Length > 1) index = 1;	// 0: key, 1: value
						if (attr[index] is double[])
						{
							double[] array = (double[])attr[index];
							m_currentAttributeValues = new double[array.Length];
							for (int i = 0; i < array.Length; i++) m_currentAttributeValues[i] = (double)array[i];
						}
						else if (attr[index] is int[])
						{
							int[] array = (int[])attr[index];
							m_currentAttributeValues = new double[array.Length];
							for (int i = 0; i < array.Length; i++) m_currentAttributeValues[i] = (double)array[i];
						}
						else if (attr[index] is object[])
						{
							object[] array = (object[])attr[index];
							m_currentAttributeValues = new double[array.Length];
							for (int i = 0; i < array.Length; i++) m_currentAttributeValues[i] = Convert.ToDouble(array[i]);
						}
						else
							throw new NotSupportedException(String.Format("Type {0} not implemented", attr[index].GetType()));
					}
					else
						m_currentAttributeValues = null;
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Derives a sibling settings path by replacing the trailing "/General"; for example,
		/// "/Vertices/General" becomes "/Vertices/Labels/General". Returns null when the path does
		/// not end in "/General". The three helpers below follow the same rule with other suffixes.
		/// </summary>
		private PropertyTable GetPropertyLabelsFromGeneral(PropertyTable props, string path)
		{
			string genTag = "/General";
			if (path.EndsWith(genTag))
			{
				string labTag = path.Substring(0, path.Length - genTag.Length) + "/Labels" + genTag;
				return (PropertyTable)props[labTag];
			}
			return null;
		}

		private PropertyTable GetPropertyLabelsPlacementFromGeneral(PropertyTable props, string path)
		{
			string genTag = "/General";
			if (path.EndsWith(genTag))
			{
				string labTag = path.Substring(0, path.Length - genTag.Length) + "/Labels/Placement";
				return (PropertyTable)props[labTag];
			}
			return null;
		}
		private PropertyTable GetPropertyColorsFromGeneral(PropertyTable props, string path)
		{
			string genTag = "/General";
			if (path.EndsWith(genTag))
			{
				string labTag = path.Substring(0, path.Length - genTag.Length) + "/Colors";
				return (PropertyTable)props[labTag];
			}
			return null;
		}
		private PropertyTable GetPropertyLabelsFormatFromGeneral(PropertyTable props, string path)
		{
			string genTag = "/General";
			if (path.EndsWith(genTag))
			{
				string labTag = path.Substring(0, path.Length - genTag.Length) + "/Labels/Format";
				return (PropertyTable)props[labTag];
			}
			return null;
		}

		/// <summary>
		/// Update the settings for the points.
		/// </summary>
		public override void UpdateSettings()
		{
			// Without a viewer, only the default color is refreshed from "/General/Info", and the
			// display list is not rebuilt.
			View3D view = View3D.GetByGuid(ViewerId);
			if (view == null)
			{
				// this happens if we are already disposed or the program runs into a debug point
				ObjectSettings settings = ServiceManager.Services.SettingsService.Store.GetObject((m_refObject as IIdentifiable).Id);
				PropertyTable generalProps = (PropertyTable)settings.Value["/General"];
				PropertyTable pt = (PropertyTable)generalProps["/General/Info"];
				if (m_colorOption == ColorOption.Default)
					m_Color = new ColorGL((Color)pt[StringKey.Color]);
				return;
			}

			view.RenderingContext.MakeCurrent();

			// Enum.Parse throws on an unknown style name; the exception reaches Update, which only
			// logs it.
			IDefaultService ds = ServiceManager.Services.DefaultService;
			string[] val = ds["Styles", "PointStyle", "Default"];
			if (val != null && val.Length > 0)
				m_OpenGLStyle = (OpenGLPointStyle)Enum.Parse(typeof(OpenGLPointStyle), val[0].Trim());

			ObjectSettings setting;

			try
			{
				// A missing settings object shows up as a NullReferenceException here; the points
				// are then compiled in aqua using the current state.
				setting = ServiceManager.Services.SettingsService.Store.GetObject((m_refObject as IIdentifiable).Id);
			}
			catch (NullReferenceException)
			{
				// this happens if the settings refer to a non existing object
				m_Color = new ColorGL(System.Drawing.Color.Aqua);
				MakeCallList();
				return;
			}

			ExternalSettings ext = setting.GetExternalSettings(ViewerId);
			// With no settings for this viewer, the points get a square symbol and aqua color, the
			// list is compiled, and the object is hidden.
			if (ext == null)
			{
				m_Style = PointSymbol.Square;
				m_bitmapGL = MakeBytes(m_Style, (int)m_Width);
				m_Color = new ColorGL(System.Drawing.Color.Aqua);
				MakeCallList();
				Visible = false;
				return;
			}

			PropertyTable props = (ext.Value.GetByPath(StringKey.Path_Style));
			if (m_SettingsPath.Equals(string.Empty))
			{
				m_Style = PointSymbol.Square;
				m_bitmapGL = MakeBytes(m_Style, (int)m_Width);
				MakeCallList();
				Visible = false;
				return;
			}
			PropertyTable ptGeneral = null;
			PropertyTable ptLabels = null;
			PropertyTable ptPlacement = null;
			PropertyTable ptFormat = null;
			PropertyTable ptSizeAttribute = null;
			string strPath = "";
			// The first "/Vertices/General" entry gives the general table. Its path up to the last
			// "General" becomes the prefix for the sibling tables; for example, "Points/General"
			// gives "Points/SizeByAttribute", "Points/Color", "Points/Labels/General" and
			// "Points/Labels/Format".
			foreach (TSettings item in m_Element.SettingsCollection)
			{
				if (item.Page == "/Vertices/General")
				{
					ptGeneral = (PropertyTable)props[item.Value];
					var ptr = item.Value.LastIndexOf("General");
					if (ptr >= 0)
						strPath = item.Value.Remove(ptr);
					break;
				}
			}

			if (strPath != "")
			{
				ptSizeAttribute = (PropertyTable)props[strPath + "SizeByAttribute"];
				ptLabels = (PropertyTable)props[strPath + "Color"];
				ptPlacement = (PropertyTable)props[strPath + "Labels/General"];
				ptFormat = (PropertyTable)props[strPath + "Labels/Format"];
			}

			// Without a general table nothing further is applied, and the list is not rebuilt.
			if (ptGeneral == null) return;

			// ptLabels actually holds the color table. A stretched table gives a Plateau template
			// and a non-stretched one a RainBow template, and the selected attribute index loads
			// the values used for coloring.
			if (ptLabels != null)
			{
				Color[] colorTable = (Color[])ptLabels[StringKey.ColorTable];
				bool stretched = (bool)ptLabels[StringKey.Stretched];
				ColorTemplate.ColorTemplateType ctType = ColorTemplate.ColorTemplateType.Plateau;
				if (!stretched) ctType = ColorTemplate.ColorTemplateType.RainBow;
				ColorTemplate ct = new ColorTemplate("default", ctType, colorTable);
				m_colorTemplate = ct;
				int attrNo = (int)ptLabels[StringKey.Attribute];
				m_useDefaultColorPalette = (bool)ptLabels[StringKey.GlobalTemplate];
				UpdateAttribute(attrNo);

				if (m_useDefaultColorPalette) ptLabels[StringKey.GlobalTemplate] = true;
			}
			// For example, Float with 2 decimals gives "{0:F2}" and any other format gives
			// "{0:E2}". Without format settings the default is "{0:F}".
			string formatString = string.Empty;
			if (ptFormat != null)
			{
				NumberFormat format = (NumberFormat)ptFormat[StringKey.NumberFormat];
				int nd = (int)ptFormat[StringKey.NumOfDecimal];

				if (format == NumberFormat.Float)
					formatString = "{0:F" + nd.ToString() + "}";
				else
					formatString = "{0:E" + nd.ToString() + "}";
			}
			else
				formatString = "{0:F}";

			// Labels are built first, and then the attribute is reloaded with the label field
			// index, so when both tables exist the label attribute also replaces the values chosen
			// for coloring.
			if (ptPlacement != null)
			{
				int attrNo = (int)ptPlacement[StringKey.LabelField];
				m_ShowLabels = (bool)ptPlacement[StringKey.ShowLabelOption];
				m_labelsFontFamily = (FontFamily)ptPlacement[StringKey.Font];
				m_labelsFontStyle = (FontStyle)ptPlacement[StringKey.FontStyle];
				UpdateLabels(attrNo, view, ptPlacement, formatString);
				UpdateAttribute(attrNo);
			}

			// Size defaults to 1 and the symbol to circle. The bitmap mask is rebuilt with the
			// width as its half size.
			m_Width = ptGeneral[StringKey.Size] == null ? 1 : (int)ptGeneral[StringKey.Size];
			m_Style = ptGeneral[StringKey.SymbolOption] == null ? PointSymbol.Circle : (PointSymbol)ptGeneral[StringKey.SymbolOption];
			m_bitmapGL = MakeBytes(m_Style, (int)m_Width);

			// A missing ShowInCutaway entry is written back as false so that the cast below
			// succeeds.
			if (ptGeneral[StringKey.ShowInCutaway] == null) ptGeneral[StringKey.ShowInCutaway] = false;
			ShowInCutaway = (bool)ptGeneral[StringKey.ShowInCutaway];

			ColorOption col = (ColorOption)ptGeneral[StringKey.ColorOption];
			// Only UserDefinedColor replaces m_Color; any other option keeps the current color as
			// the base color.
			if (col == ColorOption.UserDefinedColor)
				m_Color = new ColorGL((Color)ptGeneral[StringKey.Color]);

			// A "points" element follows ShowAll; any other element type, such as a vertex layer,
			// follows ShowVertice.
			if (m_Element.Type.Equals("points", StringComparison.OrdinalIgnoreCase))
				Visible = (ptGeneral[StringKey.ShowAllOption] != null) && (bool)ptGeneral[StringKey.ShowAllOption];
			else
				Visible = (ptGeneral[StringKey.ShowVerticeOption] != null) && (bool)ptGeneral[StringKey.ShowVerticeOption];

			m_colorOption = col;

			// Any change to the size settings marks the object as updated, and the unconditional
			// assignment below does so in every case, so the next Update reloads the coordinates.
			if (ptSizeAttribute != null)
			{
				bool bb = m_sizeByAttribute;
				m_sizeByAttribute = (ptSizeAttribute[StringKey.PointSizeByAttribute] != null) && (bool)ptSizeAttribute[StringKey.PointSizeByAttribute];
				if (m_sizeByAttribute != bb) Updated = true;
				bb = m_sizeByAbsoluteValue;
				m_sizeByAbsoluteValue = ((bool)ptSizeAttribute[StringKey.PointSizeByAbsoluteAttributeValue]);
				if (m_sizeByAbsoluteValue != bb) Updated = true;

				int bbb = m_minSize;

				m_minSize = (int)ptSizeAttribute[StringKey.MinPointSize];

				if (m_minSize != bbb) Updated = true;
				bbb = m_maxSize;
				m_maxSize = (int)ptSizeAttribute[StringKey.MaxPointSize];
				if (m_maxSize != bbb) Updated = true;
			}

			Updated = true;

			// Compiled last, after style, color, size, visibility and attribute values are all
			// set.
			MakeCallList();
		}

		/// <summary>
		/// Only widens the box passed in, without resetting it, so callers can gather bounds across
		/// objects. Raw coordinates are used, without the WorldMinPoint offset.
		/// </summary>
		public override void GetMinMax(ref Point3D pmin, ref Point3D pmax)
		{
			foreach (Point3D point in points)
			{
				if (point.X > pmax.X) pmax.X = point.X;
				if (point.Y > pmax.Y) pmax.Y = point.Y;
				if (point.Z > pmax.Z) pmax.Z = point.Z;

				if (point.X < pmin.X) pmin.X = point.X;
				if (point.Y < pmin.Y) pmin.Y = point.Y;
				if (point.Z < pmin.Z) pmin.Z = point.Z;
			}
		}

		/// <summary>
		/// Apply the changes to the point.
		/// </summary>
		public override void Apply()
		{
			// The point size follows the graph radius; for example, a radius of 50 gives 1.0.
			if (Graph != null)
			{
				Graph3D g = (Graph3D)Graph;
				PointSize = 0.02 * g.Radius;
			}
		}

		/// <summary>
		/// Used for the selection of the object.
		/// </summary>
		/// <param name="id">The id of the object.</param>
		/// <param name="radius">The radius of the projected sphere depending on the distance.</param>
		public override void PickDraw(int id, double radius)
		{
			// Draws raw, unshifted coordinates at a pixel size equal to the given radius. Lighting
			// and smoothing are set directly here and restored to enabled and disabled afterwards,
			// not saved with PushAttrib.
			if (!Visible) return;
			gl.Enable(OpenGL.gl.GL_POINT_SMOOTH);
			gl.Disable(OpenGL.gl.GL_LIGHTING);
			gl.PointSize((float)radius);
			// The pick id is encoded in green and blue, 256 ids per green step; id 300 gives green
			// 1, blue 44. Each channel is given as a fraction of 255 so it reads back as the same
			// byte value.
			gl.Color3dv(new double[] { 0.0, (id / 256) / 255.0, (id % 256) / 255.0 });

			gl.Begin(gl.GL_POINTS);
			foreach (Point3D p in points)
			{
				gl.Vertex3d(p.X, p.Y, p.Z);
			}
			gl.End();

			gl.Enable(OpenGL.gl.GL_LIGHTING);
			gl.Disable(OpenGL.gl.GL_POINT_SMOOTH);
		}

		/// <summary>
		/// The pickup helper is created once and reused. If a bitmap mask exists, the display list
		/// is replaced by the one PickupPoints returns, and the object is marked for reload.
		/// </summary>
		public override void ActivatePick(int activeKey)
		{
			View3D v3d = View3D.GetByGuid(ViewerId);
			v3d.RenderingContext.MakeCurrent();

			IGeometry iGeo = m_refObject as IGeometry;
			if (iGeo == null) throw new Exception("IGeometry interface is required");
			if (m_pickup == null)
			{
				m_pickup = new PickupPoints(this);
			}

			m_pickup.Update(iGeo, activeKey, m_PointsKey);
			m_pickup.SetWorldMinPoint(WorldMinPoint);
			if (m_bitmapGL != null) m_compileList = m_pickup.MakeCompileList(m_compileList, m_bitmapGL);
			Updated = true;
		}

		/// <summary>
		/// Reloads and recompiles the normal list before the pickup helper is dropped, undoing the
		/// list swap made in ActivatePick.
		/// </summary>
		public override void DeactivatePick()
		{
			Update();
			MakeCallList();

			if (m_pickup == null) return;
			m_pickup.DeactivatePick();
			m_pickup = null;
			Updated = true;
		}

		#region picking

		public override bool Inside(RectangleF rectangle, SelectManipulator.PickupMode mode)
		{
			if (m_pickup != null) return m_pickup.Inside(rectangle, mode);
			return false;
		}

		public override bool Inside(PointF[] polygon, SelectManipulator.PickupMode mode)
		{
			if (m_pickup != null) return m_pickup.Inside(polygon, mode);
			return false;
		}

		/// <summary>
		/// A Clear pick first reloads the points. Without an active pickup, nothing is hit and
		/// zPosition is 0.
		/// </summary>
		public override bool Touch(double x, double y, double radius, out double zPosition, SelectManipulator.PickupMode mode)
		{
			if (mode == SelectManipulator.PickupMode.Clear)
				Update();
			if (m_pickup != null) return m_pickup.Touch(x, y, radius, out zPosition, mode);
			zPosition = 0;
			return false;
		}

		#endregion picking


		/// <summary>
		/// Gets or sets the size of the point.
		/// </summary>
		/// <value>The size of the point.</value>
		public double PointSize { get { return size; } set { size = (float)value; } }

		/// <summary>
		/// Compares RGB only, so the alpha channel does not matter.
		/// </summary>
		private bool EqualColors(Color a, Color b)
		{
			return a.R == b.R && a.G == b.G && a.B == b.B;
		}

		/// <summary>
		/// Makes the bytes for the bitmap.
		/// </summary>
		/// <param name="bmp">The BMP.</param>
		/// <returns>the bytes need for OpenGL</returns>
		private byte[] GetBytes(Bitmap bmp)
		{
			// Packs 32×32 pixels into 128 bytes, four bytes per row with the most significant bit
			// first. For example, pixel x=10, y=1 sets bit 5 of byte 5. Black pixels set bits and
			// all others clear them; rows are stored top row first, in image order.
			byte[] bytes = new byte[128];
			for (int y = 0; y < 32; y++)
			{
				for (int x = 0; x < 32; x++)
				{
					int bit = 4 * y + x / 8;
					int bit_order = 7 - x % 8;

					Color col = bmp.GetPixel(x, y);

					byte val = 0;

					if (EqualColors(col, System.Drawing.Color.Black)) val = 1;
					bytes[bit] |= (byte)(val << bit_order);
				}
			}
			return bytes;
		}


		/// <summary>
		/// Draws the cross for the bitmap.
		/// </summary>
		/// <param name="bmp">The BMP.</param>
		/// <param name="size">The size.</param>
		private void DrawCross(Bitmap bmp, int size)
		{
			// Clears to white, then draws two black diagonals reaching size pixels from the center
			// 16,16 in each direction.
			Graphics graph = Graphics.FromImage(bmp);
			graph.FillRectangle(new SolidBrush(System.Drawing.Color.White), 0, 0, bmp.Width, bmp.Height);

			int cx = bmp.Width / 2;
			int cy = bmp.Height / 2;

			graph.DrawLine(Pens.Black, cx - size, cy - size, cx + size, cy + size);
			graph.DrawLine(Pens.Black, cx - size, cy + size, cx + size, cy - size);

			graph.Dispose();
		}

		/// <summary>
		/// Draws the circle for the bitmap.
		/// </summary>
		/// <param name="bmp">The BMP.</param>
		/// <param name="size">The size.</param>
		private void DrawCircle(Bitmap bmp, int size)
		{
			Graphics graph = Graphics.FromImage(bmp);
			graph.FillRectangle(new SolidBrush(System.Drawing.Color.White), 0, 0, bmp.Width, bmp.Height);

			int cx = bmp.Width / 2;
			int cy = bmp.Height / 2;

			// A size of 3 gives a 6-pixel disc centered at 16,16. Sizes above 16 extend past the
			// 32×32 bitmap and are clipped.
			graph.FillEllipse(new SolidBrush(System.Drawing.Color.Black), cx - size, cy - size, 2 * size, 2 * size);
			graph.Dispose();
		}

		/// <summary>
		/// Draws the square for the bitmap.
		/// </summary>
		/// <param name="bmp">The BMP.</param>
		/// <param name="size">The size.</param>
		private void DrawSquare(Bitmap bmp, int size)
		{
			Graphics graph = Graphics.FromImage(bmp);
			graph.FillRectangle(new SolidBrush(System.Drawing.Color.White), 0, 0, bmp.Width, bmp.Height);

			int cx = bmp.Width / 2;
			int cy = bmp.Height / 2;

			graph.FillRectangle(new SolidBrush(System.Drawing.Color.Black), cx - size, cy - size, 2 * size, 2 * size);
			graph.Dispose();
		}

		/// <summary>
		/// Draws the diamond for the bitmap.
		/// </summary>
		/// <param name="bmp">The BMP.</param>
		/// <param name="size">The size.</param>
		private void DrawDiamond(Bitmap bmp, int size)
		{
			Graphics graph = Graphics.FromImage(bmp);
			graph.FillRectangle(new SolidBrush(System.Drawing.Color.White), 0, 0, bmp.Width, bmp.Height);

			int cx = bmp.Width / 2;
			int cy = bmp.Height / 2;

			Point[] pts = new Point[4];

			pts[0] = new Point(cx - size, cy);
			pts[1] = new Point(cx, cy + size);
			pts[2] = new Point(cx + size, cy);
			pts[3] = new Point(cx, cy - size);

			graph.FillPolygon(new SolidBrush(System.Drawing.Color.Black), pts);
			graph.Dispose();
		}

		/// <summary>
		/// Makes the bytes.
		/// </summary>
		/// <param name="style">The style.</param>
		/// <param name="size">The size.</param>
		/// <returns></returns>
		private byte[] MakeBytes(PointSymbol style, int size)
		{
			// The mask is always 32×32 to match the glBitmap call in MakeCallList. VerticalMarker
			// and TriangleMarker are drawn as squares.
			Bitmap bmp = new Bitmap(32, 32);

			switch (style)
			{
				case PointSymbol.Circle:
					DrawCircle(bmp, size);
					break;
				case PointSymbol.Square:
					DrawSquare(bmp, size);
					break;
				case PointSymbol.Cross:
					DrawCross(bmp, size);
					break;
				case PointSymbol.Diamond:
					DrawDiamond(bmp, size);
					break;
				case PointSymbol.VerticalMarker:
					DrawSquare(bmp, size);
					break;
				case PointSymbol.TriangleMarker:
					DrawSquare(bmp, size);
					break;
			}

			return GetBytes(bmp);
		}

		#region IPlugin Members

		public PluginType Type
		{
			get { return PluginType.Renderer; }
		}

		/// <summary>
		/// Subscribes to Update events only once; later calls are ignored until Unregister runs.
		/// </summary>
		public void Register(IMessageBus message_bus)
		{
			if (!m_registered)
			{
				m_message_bus = message_bus;
				m_message_bus.Subscribe(this, Event_Type.Update);
				m_registered = true;
			}
		}

		/// <summary>
		/// Also called by Dispose; it has no effect when never registered or already unregistered.
		/// </summary>
		public void Unregister()
		{
			if (m_message_bus != null && m_registered)
			{
				m_message_bus.Unsubscribe(this, Event_Type.Update);
				m_message_bus = null;
				m_registered = false;
			}
		}

		public IModel Model
		{
			get
			{
				throw new Exception("The method or operation is not implemented.");
			}
		}

		public void Command(IEvent event_arg)
		{
		}

		public Guid Id
		{
			get { return m_id; }
			set { }
		}

		public string Caption
		{
			get { return null; }
			set { }
		}

		public string Description
		{
			get { return null; }
			set { }
		}

		#endregion

	}

}
