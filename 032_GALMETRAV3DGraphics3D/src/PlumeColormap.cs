/*
 * Renders a flat slice through a 3D box of scalar data as colored triangles, with optional contour
 * lines on top. Update reads the settings table, builds a flat triangle list across the box
 * (horizontal at a chosen height, or vertical between two perimeter points), trims it to the
 * region above a cut level, and compiles it into an OpenGL display list textured by a 1D palette.
 * The same vertex list feeds the isoline object when contours are enabled. Draw only replays the
 * compiled list and the isolines, so any settings change needs a new Update call first.
 */
namespace GALMETRA.V3D.Graphics3D
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;

	using GALMETRA.V3D.Backbone;
	using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
	using GALMETRA.V3D.Backbone.Utility;
	using GALMETRA.V3D.Business.Model;

	internal class PlumeColormap : Generic3D
	{
		/// <summary>
		/// Sets the grid resolution per slice axis, and also the scale of the transparency setting
		/// in MakeTexture.
		/// </summary>
		private const int NumOfSegments = 100;
		private Point3D m_minPoint;
		private Point3D m_maxPoint;
		private TriLinearInterpolation m_interp;
		private PropertyTable m_settings;
		/// <summary>
		/// Display list id; 0 means no list has been generated yet, so the id is created once and
		/// then reused.
		/// </summary>
		private uint m_compileList;
		/// <summary>
		/// m_vmin and m_vmax give the value range that maps linearly onto texture coordinates 0..1.
		/// </summary>
		private double m_vmin;
		private double m_vmax;
		/// <summary>
		/// Triangle soup: every three consecutive entries form one triangle, and all producers keep
		/// the count a multiple of three.
		/// </summary>
		private List<Vertex> m_verts;
		private Point3D m_normal;
		private Isolines m_isolines;
		private List<Triangle> m_triangles;
		private PaletteGL m_paletteGl;
		private string m_name;
		private ColorTemplate m_colorTemplate;

		/// <summary>
		/// These getters unbox the settings values directly, so each stored value must have exactly
		/// the cast type.
		/// </summary>
		public double VerticalPosition1{get { return (double)m_settings[StringKey.ZalnevexSliceV1Position]; }}
		public double VerticalPosition2 { get { return (double)m_settings[StringKey.ZalnevexSliceV2Position]; } }
		public double HorizontalPosition { get { return (double)m_settings [StringKey.ZalnevexSliceHPosition]; } }

		public TriLinearInterpolation Interpolation
		{
			get { return m_interp; }
		}

		public ZalnevexSliceOption SliceOption
		{
			get { return (ZalnevexSliceOption) m_settings[StringKey.ZalnevexSliceOption]; }
		}

		public string Name { get { return m_name; } set { m_name = value; } }

		public ColorTemplate ColorTemplate
		{
			get { return m_colorTemplate; }
			set { m_colorTemplate = value; }
		}

		/// <summary>
		/// Update runs here, so the table must already hold every key it reads; if WorldMinPoint is
		/// still null at this point, no display list is compiled until a later Update.
		/// </summary>
		public PlumeColormap(PropertyTable table, Point3D pmin, Point3D pmax, TriLinearInterpolation interp, double vmin, double vmax, Guid viewerId, ColorTemplate template)
		{
			m_settings = table;
			m_minPoint = pmin;
			m_maxPoint = pmax;
			m_interp = interp;
			m_vmax = vmax;
			m_vmin = vmin;
			m_colorTemplate = template;

			this.ViewerId = viewerId;

			Update();
		}

		public override void Update()
		{
			Visible = (bool) m_settings[StringKey.Visible];

			if (!Visible)
				return;

			MakeVertices();
			MakeCompileList(m_verts);

			var showIsolines = (bool) m_settings[StringKey.ShowIsolines];
			if (showIsolines)
			{
				MakeTriangles();

				m_isolines = new Isolines();
				m_isolines.LineStyle = true;
				m_isolines.LineColor = (Color) m_settings[StringKey.LineColor];
				m_isolines.LabelColor = (Color) m_settings[StringKey.FontColor];
				m_isolines.LineWidth = Convert.ToInt32(m_settings[StringKey.LineWidth]);
				m_isolines.ShowLabels = (bool) m_settings[StringKey.ShowLabelOption];
				m_isolines.NumberOfContours = 1;
				m_isolines.MinValue = (double) m_settings[StringKey.Minimum];
				m_isolines.MaxValue = (double) m_settings[StringKey.Maximum];
				m_isolines.Interval = (double) m_settings[StringKey.Interval];
				m_isolines.LabelOffset = (double) m_settings[StringKey.LabelInterval];
				m_isolines.LabelSize = (float) m_settings[StringKey.FontSize];
				m_isolines.LabelFormat = m_settings[StringKey.NumberFormat].ToString();
				m_isolines.ClipValue = (double)m_settings[StringKey.CutLevel];
				var lineType = (LineSymbol) m_settings[StringKey.LineTypeOption];
				if (lineType == LineSymbol.Solid)
					m_isolines.LineStyle = true;
				else
					m_isolines.LineStyle = false;
			}

			// An isolines object left from an earlier Update is still refreshed here, so turning
			// contours off hides it instead of dropping it.
			if (m_isolines != null)
			{
				m_isolines.Visible = showIsolines;
				m_isolines.SetWorldMinPoint(WorldMinPoint);
				m_isolines.UpdateFromData(m_interp, m_triangles, ViewerId);
			}
		}

		public override void Draw()
		{
			if (!Visible)
				return;

			// Attribute state is pushed and popped around the list, so state the list sets does
			// not carry over into later drawing.
			OpenGL.gl.PushAttrib( 0x000FFFFF );
			OpenGL.gl.CallList( m_compileList );
			OpenGL.gl.PopAttrib();

			if (m_isolines != null)
				m_isolines.Draw();
		}

		private void MakeVertices()
		{
			m_verts = new List<Vertex>();

			// Any option value other than the two handled cases leaves the vertex list empty.
			var sliceOption = (ZalnevexSliceOption) m_settings[StringKey.ZalnevexSliceOption];
			switch (sliceOption)
			{
					case ZalnevexSliceOption.Horizontal:
					{
						var zvalue = (double) m_settings[StringKey.ZalnevexSliceHPosition];
						GetHorizontalTriangles(m_verts, zvalue);
					}
					break;
					case ZalnevexSliceOption.Vertical:
					{
						GetVerticalTriangles(m_verts);
					}
					break;
			}
			CutByCutoff();
		}

		private void MakeTriangles()
		{
			m_triangles = new List<Triangle>();
			for (var i = 0; i < m_verts.Count; i += 3)
			{
				var t = new Triangle(new[] {m_verts[i], m_verts[i + 1], m_verts[i + 2]});
				m_triangles.Add(t);
			}
		}

		private void CutByCutoff()
		{
			var level = (double) m_settings[StringKey.CutLevel];
			// A cut level of exactly 0 turns clipping off and keeps every triangle.
			if (level == 0)
				return;
			var verts = new List<Vertex>();

			for (var i = 0; i < m_verts.Count; i += 3)
				AddByCutoff(verts, level, i);

			m_verts = verts;
		}

		/// <summary>
		/// Bit i of num is set when vertex i's interpolated value is above the level. Cases 1, 2
		/// and 4 keep one corner triangle, 3, 5 and 6 keep a quad split into two triangles, 0 drops
		/// the triangle and 7 keeps it whole. Example: values {8, 3, 9} at level 5 give num 1+4 =
		/// 5, so the new points lie on edges 1-0 and 1-2 with proportions (3-5)/(3-8) = 0.4 and
		/// (3-5)/(3-9) ≈ 0.33.
		/// </summary>
		private void AddByCutoff(List<Vertex> verts, double level, int index)
		{
			var va = new double[3];
			var num = 0;
			for (var i = 0; i < 3; i++)
			{
				va[i] = m_interp[m_verts[index + i].X, m_verts[index + i].Y, m_verts[index + i].Z];
				if (va[i] > level)
					num += 1 << i;
			}
			Vertex a, b, c;
			a = null;
			b = null;
			c = null;
			switch (num)
			{
					case 0: break;
					case 1:
					{
						a = Vertex.GetFromProportion(m_verts[index], m_verts[index + 1],
						                             (va[0] - level)/(va[0] - va[1]));
						c = Vertex.GetFromProportion(m_verts[index], m_verts[index + 2],
						                             (va[0] - level)/(va[0] - va[2]));
						verts.Add(m_verts[index]);
						verts.Add(a);
						verts.Add(c);
					}
					break;
					case 2:
					{
						a = Vertex.GetFromProportion(m_verts[index + 1], m_verts[index],
						                             (va[1] - level)/(va[1] - va[0]));
						b = Vertex.GetFromProportion(m_verts[index + 1], m_verts[index + 2],
						                             (va[1] - level)/(va[1] - va[2]));
						verts.Add(a);
						verts.Add(m_verts[index + 1]);
						verts.Add(b);
					}
					break;
					case 3:
					{
						c = Vertex.GetFromProportion(m_verts[index + 2], m_verts[index],
						                             (va[2] - level)/(va[2] - va[0]));
						b = Vertex.GetFromProportion(m_verts[index + 2], m_verts[index + 1],
						                             (va[2] - level)/(va[2] - va[1]));
						verts.Add(m_verts[index]);
						verts.Add(m_verts[index + 1]);
						verts.Add(b);
						verts.Add(m_verts[index]);
						verts.Add(b);
						verts.Add(c);
					}
					break;
					case 4:
					{
						c = Vertex.GetFromProportion(m_verts[index + 2], m_verts[index],
						                             (va[2] - level)/(va[2] - va[0]));
						b = Vertex.GetFromProportion(m_verts[index + 2], m_verts[index + 1],
						                             (va[2] - level)/(va[2] - va[1]));
						verts.Add(c);
						verts.Add(b);
						verts.Add(m_verts[index + 2]);
					}
					break;
					case 5:
					{
						a = Vertex.GetFromProportion(m_verts[index + 1], m_verts[index],
						                             (va[1] - level)/(va[1] - va[0]));
						b = Vertex.GetFromProportion(m_verts[index + 1], m_verts[index + 2],
						                             (va[1] - level)/(va[1] - va[2]));
						verts.Add(m_verts[index]);
						verts.Add(a);
						verts.Add(b);
						verts.Add(m_verts[index]);
						verts.Add(b);
						verts.Add(m_verts[index + 2]);
					}
					break;
					case 6:
					{
						a = Vertex.GetFromProportion(m_verts[index], m_verts[index + 1],
						                             (va[0] - level)/(va[0] - va[1]));
						c = Vertex.GetFromProportion(m_verts[index], m_verts[index + 2],
						                             (va[0] - level)/(va[0] - va[2]));
						verts.Add(c);
						verts.Add(a);
						verts.Add(m_verts[index + 1]);
						verts.Add(c);
						verts.Add(m_verts[index + 1]);
						verts.Add(m_verts[index + 2]);
					}
					break;
					case 7:
					{
						verts.Add(m_verts[index]);
						verts.Add(m_verts[index + 1]);
						verts.Add(m_verts[index + 2]);
					}
					break;
			}
		}

		private void MakeCompileList(List<Vertex> verts)
		{
			// Without a world origin the vertices cannot be shifted, so nothing is compiled.
			if (WorldMinPoint == null)
				return;
			if (m_compileList == 0)
				m_compileList = OpenGL.gl.GenLists(1);
			MakeTexture();
			// The texture width is the driver maximum, capped at 4096 texels.
			var max = OpenGL.gl.GetIntegerv( OpenGL.gl.MAX_TEXTURE_SIZE );
			if (max > 4096)
				max = 4096;
			OpenGL.gl.NewList( m_compileList, OpenGL.gl.COMPILE );
			// A white base color under MODULATE lets the texture colors through unchanged;
			// clamping keeps out-of-range coordinates on the edge colors, and nearest filtering
			// gives sharp color bands.
			OpenGL.gl.Color3d(1,1,1);
			OpenGL.gl.TexParameteri( OpenGL.gl.TEXTURE_1D, OpenGL.gl.TEXTURE_WRAP_S, OpenGL.gl.CLAMP);
			OpenGL.gl.TexParameteri( OpenGL.gl.TEXTURE_1D, OpenGL.gl.TEXTURE_MAG_FILTER, OpenGL.gl.NEAREST );
			OpenGL.gl.TexParameteri( OpenGL.gl.TEXTURE_1D, OpenGL.gl.TEXTURE_MIN_FILTER, OpenGL.gl.NEAREST );
			OpenGL.gl.TexEnvi( OpenGL.gl.TEXTURE_ENV, OpenGL.gl.TEXTURE_ENV_MODE, OpenGL.gl.MODULATE );
			OpenGL.gl.TexImage1D( OpenGL.gl.TEXTURE_1D, 0, OpenGL.gl.RGBA, max, 0, OpenGL.gl.RGBA, OpenGL.gl.UNSIGNED_BYTE, m_paletteGl.GetTexture1DBytes( OpenGL.gl.RGBA, max, m_paletteGl.Stretched ) );
			OpenGL.gl.Enable( OpenGL.gl.TEXTURE_1D );
			// Polygon offset pushes the filled slice slightly back in depth, so isolines drawn in
			// the same plane stay visible.
			OpenGL.gl.Enable( OpenGL.gl.POLYGON_OFFSET_FILL );
			OpenGL.gl.PolygonOffset(1, 1);
			OpenGL.gl.Begin( OpenGL.gl.TRIANGLES );
			for (var i = 0; i < verts.Count; i++)
			{
				var v = m_interp[verts[i].X, verts[i].Y, verts[i].Z];
				// Example: with vmin 0 and vmax 200, a value of 50 maps to 0.25; an empty range
				// maps every vertex to 1.
				var tex = m_vmax == m_vmin ? 1f : (float) ((v - m_vmin)/(m_vmax - m_vmin));
				OpenGL.gl.TexCoord1f(tex);
				if (tex > 0.5)
				{
					Console.WriteLine("aa");
				}
				OpenGL.gl.Normal3d( m_normal.X, m_normal.Y, m_normal.Z );
				// Coordinates are made relative to WorldMinPoint before they are sent to OpenGL.
				OpenGL.gl.Vertex3d( verts[i].X - WorldMinPoint.X, verts[i].Y - WorldMinPoint.Y, verts[i].Z - WorldMinPoint.Z );
			}
			OpenGL.gl.End();
			OpenGL.gl.Disable( OpenGL.gl.TEXTURE_1D );
			OpenGL.gl.Disable( OpenGL.gl.POLYGON_OFFSET_FILL );
			OpenGL.gl.EndList();
		}

		private void MakeTexture()
		{
			var cutoff = (double) m_settings[StringKey.CutLevel];
			// The cut level is normalized to the same 0..1 scale as the texture coordinates before
			// it is passed to the palette.
			var v = (cutoff - m_vmin) / (m_vmax - m_vmin);
			m_paletteGl = new PaletteGL(m_colorTemplate, v);
			var transparency = Convert.ToInt32(m_settings[StringKey.Transparency]);
			// Transparency is read on a 0..100 scale; for example 30 gives 70*255/100 = 178 in
			// integer arithmetic.
			var opacity = (NumOfSegments - transparency)*255/NumOfSegments;
			m_paletteGl.Opacity = opacity;
		}

		/// <summary>
		/// The integer part modulo 4 picks a side of the box's XY rectangle, and the fractional
		/// part gives the position along that side, going round from the min corner: 0 along min Y
		/// with X rising, 1 along max X with Y rising, 2 along max Y with X falling, 3 along min X
		/// with Y falling. Example: 1.25 gives X = max X and Y a quarter of the way up.
		/// </summary>
		Point3D GetVerticalPoint(double value)
		{
			int iVal = (int)value;

			int rem = iVal % 4;
			double coeff = value - iVal;
			Point3D res = new Point3D();
			switch (rem)
			{
				case 0:
					{
						res.Y = m_minPoint.Y;
						res.X = m_minPoint.X + coeff * (m_maxPoint.X - m_minPoint.X);
					}
					break;
				case 1:
					{
						res.X = m_maxPoint.X;
						res.Y = m_minPoint.Y + coeff * (m_maxPoint.Y - m_minPoint.Y);
					}
					break;
				case 2:
					{
						res.Y = m_maxPoint.Y;
						res.X = m_maxPoint.X - coeff * (m_maxPoint.X - m_minPoint.X);
					}
					break;
				case 3:
					{
						res.X = m_minPoint.X;
						res.Y = m_maxPoint.Y - coeff * (m_maxPoint.Y - m_minPoint.Y);
					}
					break;
			}

			return res;

		}

		/// <summary>
		/// Truncates rather than rounds to two decimals: 1.239 gives 123, then "1.23".
		/// </summary>
		private string GetStringIdFromDouble(double value)
		{
			var pow = (int) (100*value);
			return (pow/100.0).ToString("F2");
		}

		/// <summary>
		/// Builds a vertical wall from the V1 point to the V2 point over the full Z range, as a 100
		/// by 100 grid of cells with two triangles each (60000 vertices).
		/// </summary>
		private void GetVerticalTriangles(List<Vertex> triangles)
		{
			double sliceV1Position = (double)m_settings[StringKey.ZalnevexSliceV1Position];
			double sliceV2Position = (double)m_settings[StringKey.ZalnevexSliceV2Position];

			var v1 = GetVerticalPoint(sliceV1Position);
			var v2 = GetVerticalPoint(sliceV2Position);

			var vPlane = v2 - v1;
			// Rotating the in-plane direction by 90 degrees in XY gives a horizontal normal to the
			// wall.
			var vNormal = new Point3D(-vPlane.Y, vPlane.X, 0);
			m_normal = vNormal.Normalize();

			var dx = v1.X;
			var difX = (v2.X - dx) / NumOfSegments;
			var dy = v1.Y;
			var difY = (v2.Y - dy) / NumOfSegments;
			var dz = m_minPoint.Z;
			var difz = (m_maxPoint.Z - dz) / NumOfSegments;

			for (var i = 0; i < NumOfSegments; i++)
			{
				for (var j = 0; j < NumOfSegments; j++)
				{
					// i steps along the wall's base line, and j steps upward in Z.
					var x = (dx + i * difX);
					var y = (dy + i * difY);
					var z = dz + j * difz;

					var p1 = new Vertex(x, y, z);
					var p2 = new Vertex(x, y, z + difz);
					var p3 = new Vertex(x + difX, y + difY, z + difz);
					var p4 = new Vertex(x + difX, y + difY, z);

					triangles.Add(p1);
					triangles.Add(p2);
					triangles.Add(p3);
					triangles.Add(p1);
					triangles.Add(p3);
					triangles.Add(p4);
				}
			}
		}

		private void GetHorizontalTriangles(List<Vertex> triangles, double zvalue)
		{
			m_normal = new Point3D(0, 0, -1);
			var value = zvalue;
			var dx = m_minPoint.X;
			var dif = (m_maxPoint.X - dx) / NumOfSegments;
			var dy = m_minPoint.Y;
			var dify = (m_maxPoint.Y - dy) / NumOfSegments;
			// zvalue is a fraction of the box height; 0.5 puts the slice halfway between min Z and
			// max Z.
			var dz = m_minPoint.Z + value * (m_maxPoint.Z - m_minPoint.Z);

			for (var i = 0; i < NumOfSegments; i++)
			{
				for (var j = 0; j < NumOfSegments; j++)
				{
					var x = (dx + i * dif);
					var y = (dy + j * dify);

					var p1 = new Vertex(x, y, dz);
					var p2 = new Vertex(x, y + dify, dz);
					var p3 = new Vertex(x + dif, y + dify, dz);
					var p4 = new Vertex(x + dif, y, dz);

					// Each cell is split along its p1-p3 diagonal into two triangles.
					triangles.Add(p1);
					triangles.Add(p2);
					triangles.Add(p3);
					triangles.Add(p1);
					triangles.Add(p3);
					triangles.Add(p4);
				}
			}
		}
	}
}
