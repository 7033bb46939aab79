/*
 * Builds and draws an OpenGL display list of the grid cells that a level value cuts through, in a
 * scalar field sampled at the grid nodes. A constructor takes node coordinate arrays indexed [k,
 * j, i] and scans the field for its defined minimum and maximum. It then sets CurrentValue, which
 * calls SetLevel. SetLevel asks AddCell to pick each cell whose eight corners are all active and
 * defined and which has two to six corners below the level, then compiles one six-faced box per
 * picked cell through MakeQuad, optionally coloured by a cell attribute mapped through a colour
 * template. Draw later replays that list, with the stored colour as the default.
 */
namespace GALMETRA.V3D.Graphics3D
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using GALMETRA.V3D.Backbone;
	using GALMETRA.V3D.Backbone.Services.SettingsServices;
	using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
	using GALMETRA.V3D.Business.Model;
	using GALMETRA.V3D.Interface;

	/// <summary>
	/// Implementation of Z plane in a 3D grid
	/// </summary>
	internal class GridCrossSection : Generic3D
	{

		private Point3D m_SurfaceColor = new Point3D(1.0, 1.0, 0.0);
		private double m_Transparency = 1.0;

		/// <summary>
		/// OpenGL display list name shared by SetLevel, which fills it, and Draw, which calls it;
		/// zero means no list exists yet, so SetLevel generates one on first use.
		/// </summary>
		private uint m_compileList;
		private ICellCenteredGrid m_ccGrid;
		private IGrid3D<double> m_genericGrid;

		private ICFValue m_Values;
		private IArray3D<double> m_XValue;
		private IArray3D<double> m_YValue;
		private IArray3D<double> m_ZValue;
		private IArray3D<bool> m_ActiveValue;

		/// <summary>
		/// Node counts along i, j and k; cells run one fewer in each direction so that the +1
		/// corner index stays inside the arrays.
		/// </summary>
		private int m_nX, m_nY, m_nZ;
		/// <summary>
		/// Range of defined field values found by the constructor scan and exposed through
		/// MinAttributeValue and MaxAttributeValue; SetLevel works with its own local range and
		/// does not change them.
		/// </summary>
		private double m_currMinValue, m_currMaxValue;
		private double m_CurrentValue;
		private string m_name;
		private double m_currentTime;
		private Color m_currColor;
		private ICFValue m_attrValue;
		private ColorOption m_colorOption;
		private ColorTemplate m_colorTemplate;
		private BorderSurface3D m_border;
		private bool m_showBorder;
		private int m_transparency;

		/// <summary>
		/// Nødvendigt for å tegne grid med cell values
		/// </summary>
		public GridCrossSection(object grid, ICFValue svalue, Point3D worldMin, string attrKey)
		{
			// The grid must implement IGrid3D<double>, whose X, Y and Z arrays supply the node
			// coordinates; any other object is rejected with an ArgumentException before any field
			// depends on it.
			this.m_genericGrid = grid as IGrid3D<double>;
			if (m_genericGrid == null) throw new ArgumentException("Must support IGrid3D interface", "grid");

			at = worldMin;
			m_XValue = m_genericGrid.XArray; m_YValue = m_genericGrid.YArray; m_ZValue = m_genericGrid.ZArray;
			m_ActiveValue = null;
			m_Values = svalue;

			m_CurrentValue = 0.0;
			// Arrays are indexed [k, j, i], so the X array's last dimension gives the i count, the
			// Y array's middle dimension the j count and the Z array's first dimension the k
			// count.
			m_nX = m_XValue.GetLength(2);
			m_nY = m_YValue.GetLength(1);
			m_nZ = m_ZValue.GetLength(0);
			m_currMinValue = double.MaxValue;
			m_currMaxValue = double.MinValue;

			for (int i = 0; i < m_nX; i++)
			{
				for (int j = 0; j < m_nY; j++)
				{
					for (int k = 0; k < m_nZ; k++)
					{
						// The field is looked up by each node's x, y, z coordinates rather than by
						// its index.
						double x = m_XValue[k, j, i];
						double y = m_YValue[k, j, i];
						double z = m_ZValue[k, j, i];
						double v = m_Values[x, y, z];
						// An undefined value is skipped from the min/max scan and the rest of
						// that column is still scanned;
						// if every value is undefined, min stays at double.MaxValue and max at
						// double.MinValue.
						if (Math.Abs(v) > 1.0E+25)
						{
							continue;
						}
						if (v > m_currMaxValue) m_currMaxValue = v;
						if (v < m_currMinValue) m_currMinValue = v;
					}
				}
			}
			// Setting the property rather than the field runs SetLevel, so the display list is
			// compiled for level 0 before the object is used.
			this.CurrentValue = 0.0;
		}

		/// <summary>
		/// Takes the coordinate arrays, active flags and field directly, plus the colouring inputs
		/// and a display list name that SetLevel reuses instead of generating a new one when it is
		/// non-zero.
		/// </summary>
		public GridCrossSection(object grid, IArray3D<double> xvalue, IArray3D<double> yvalue, IArray3D<double> zvalue, IArray3D<bool> actives, ICFValue svalue, double surfaceValue, Point3D worldMin, ICFValue attrValue, ColorTemplate colorTemplate, Color clr, ColorOption colorOption, uint compileList)
		{
			// The grid object is kept because SetLevel reads its X, Y and Z arrays again to find
			// the attribute range.
			m_refObject = grid;
			at = worldMin;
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
			this.m_CurrentValue = surfaceValue;
			m_nX = m_XValue.GetLength(2);
			m_nY = m_YValue.GetLength(1);
			m_nZ = m_ZValue.GetLength(0);
			m_currMinValue = double.MaxValue;
			m_currMaxValue = double.MinValue;

			for (int i = 0; i < m_nX; i++)
			{
				for (int j = 0; j < m_nY; j++)
				{
					for (int k = 0; k < m_nZ; k++)
					{
						double x = m_XValue[k, j, i];
						double y = m_YValue[k, j, i];
						double z = m_ZValue[k, j, i];
						double v = m_Values[x, y, z];
						if (Math.Abs(v) > 1.0E+25)
						{
							continue;
						}
						if (v > m_currMaxValue) m_currMaxValue = v;
						if (v < m_currMinValue) m_currMinValue = v;
					}
				}
			}

			// Assigning the property compiles the display list at surfaceValue; the field was
			// already set above, but only the property setter rebuilds.
			this.CurrentValue = surfaceValue;
		}

		/// <summary>
		/// Henter og setter z-nivå som grid tegnes på
		/// </summary>
		public double CurrentValue
		{
			get { return m_CurrentValue; }
			// Every assignment rebuilds the whole display list, even when the value is unchanged,
			// so each set costs a full pass over all cells.
			set { m_CurrentValue = value; SetLevel(value); }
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
				// UpdateSettings runs only when the time actually changes; assigning the same
				// value again does nothing.
				if (m_currentTime != value)
				{
					m_currentTime = value;
					this.UpdateSettings();
				}
			}
		}

		#region Generic3D Members

		/// <summary>
		/// Tegner grid.
		/// </summary>
		public override void Draw()
		{
			// A hidden object emits no OpenGL calls at all, so the attribute push and pop are
			// skipped as well.
			if (!Visible) return;

			ColorGL colorGL = new ColorGL(m_currColor);

			// Saves the OpenGL attribute state selected by this mask; the matching PopAttrib
			// restores it after the list has been replayed.
			OpenGL.gl.PushAttrib(0x000FFFFF);

			// map transparency to alpha
			double alpha = (100 - m_transparency) / 100.0;

			// This colour is the default for the replayed quads; in cell-attribute mode the list
			// carries its own Color4dv calls, which replace it from the first coloured cell on.
			OpenGL.gl.Color4d(colorGL.Colors[0], colorGL.Colors[1], colorGL.Colors[2], colorGL.Colors[3]);
			// Replays what SetLevel last compiled, so the picture reflects the most recent
			// CurrentValue.
			OpenGL.gl.CallList(m_compileList);

			OpenGL.gl.PopAttrib();
		}


		public void Update(IArray3D<double> xvalue, IArray3D<double> yvalue, IArray3D<double> zvalue, IArray3D<bool> actives, ICFValue svalue, double surfaceValue, Point3D worldMin, string attrKey)
		{
		}

		#endregion

		public void SetPlaneParams(double ax, double ay, double az, double ad)
		{
			// coefficients in plane equation
		}

		/// <summary>
		/// Rebuilds the display list for level d in two passes: first the cells cut by the level
		/// are collected, then each is emitted as a box inside one GL_QUADS block.
		/// </summary>
		private void SetLevel(double d)
		{
			double maxValue = double.MinValue;
			double minValue = double.MaxValue;

			List<TriIndexes> idxs = new List<TriIndexes>();

			// Cell loops stop one short of each node count because AddCell reads corners at i+1,
			// j+1 and k+1.
			for (int i = 0; i < m_nX - 1; i++)
			{
				for (int j = 0; j < m_nY - 1; j++)
				{
					for (int k = 0; k < m_nZ - 1; k++)
					{
						AddCell(d, i, j, k, idxs);
					}
				}
			}

			// Dersom vi bruker cellen farge
			if (m_colorOption == ColorOption.CellAttribute && m_attrValue != null)
			{
				// The attribute range is taken over the nodes of the stored grid object, using its
				// own dimensions, and is computed afresh on every call.
				IArray3D<double> xValues = (m_refObject as IGrid3D<double>).XArray;
				IArray3D<double> yValues = (m_refObject as IGrid3D<double>).YArray;
				IArray3D<double> zValues = (m_refObject as IGrid3D<double>).ZArray;

				int m_nX = xValues.GetLength(2);
				int m_nY = yValues.GetLength(1);
				int m_nZ = zValues.GetLength(0);

				for (int i = 0; i < m_nX; i++)
				{
					for (int j = 0; j < m_nY; j++)
					{
						for (int k = 0; k < m_nZ; k++)
						{
							// x comes from the first layer and row, and y from the first layer and
							// column, while z comes from the node itself.
							double x = xValues[0, 0, i];
							double y = yValues[0, j, 0];
							double z = zValues[k, j, i];

							double v = m_attrValue[x, y, z];
							// Only values below 1.0E+25 count toward the range; this test compares
							// v itself, so large negative values are included.
							if (v < 1.0E+25 && v > maxValue) maxValue = v;
							if (v < 1.0E+25 && v < minValue) minValue = v;
						}
					}
				}
			}

			// A list name passed to the second constructor is reused; otherwise one is generated
			// on the first call and kept, and NewList below replaces its previous contents.
			if (m_compileList == 0u) m_compileList = OpenGL.gl.GenLists(1);

			// GL_COMPILE records the commands without drawing them; they are only rendered when
			// Draw calls the list.
			OpenGL.gl.NewList(m_compileList, OpenGL.Constants.GL_COMPILE);

			// All cells share one GL_QUADS block, which holds because MakeQuad emits exactly four
			// vertices per face and six faces per cell.
			OpenGL.gl.Begin(OpenGL.Constants.GL_QUADS);

			for (int i = 0; i < idxs.Count; i++)
			{
				TriIndexes idx = idxs[i];

				double idxValue = 0;
				if (m_colorOption == ColorOption.CellAttribute && m_attrValue != null)
				{
					// The attribute is sampled at the midpoints of the cell edges leaving its [k,
					// j, i] corner along i, j and k; for x values 10 and 20 along i, x is 15.
					double x = 0.5 * (m_XValue[idx.k, idx.j, idx.i] + m_XValue[idx.k, idx.j, idx.i + 1]);
					double y = 0.5 * (m_YValue[idx.k, idx.j, idx.i] + m_YValue[idx.k, idx.j + 1, idx.i]);
					double z = 0.5 * (m_ZValue[idx.k, idx.j, idx.i] + m_ZValue[idx.k + 1, idx.j, idx.i]);
					idxValue = m_attrValue[x, y, z];
				}
				// When attribute colouring is off, idxValue stays 0 and minValue and maxValue keep
				// their start values, so MakeQuad makes no colour call.
				this.MakeQuad(idx.i, idx.j, idx.k, idxValue, minValue, maxValue);
			}

			OpenGL.gl.End();

			OpenGL.gl.EndList();
		}

		private void MakeQuad(int i, int j, int k, double v, double minV, double maxV)
		{
			double x1, x2, x3, x4;
			double x5, x6, x7, x8;

			double y1, y2, y3, y4;
			double y5, y6, y7, y8;

			double z1, z2, z3, z4;
			double z5, z6, z7, z8;

			// Corners 1 to 4 form layer k and corners 5 to 8 layer k+1, each ordered [j, i], [j,
			// i+1], [j+1, i], [j+1, i+1].
			x1 = m_XValue[k, j, i];
			x2 = m_XValue[k, j, i + 1];
			x3 = m_XValue[k, j + 1, i];
			x4 = m_XValue[k, j + 1, i + 1];
			x5 = m_XValue[k + 1, j, i];
			x6 = m_XValue[k + 1, j, i + 1];
			x7 = m_XValue[k + 1, j + 1, i];
			x8 = m_XValue[k + 1, j + 1, i + 1];

			y1 = m_YValue[k, j, i];
			y2 = m_YValue[k, j, i + 1];
			y3 = m_YValue[k, j + 1, i];
			y4 = m_YValue[k, j + 1, i + 1];
			y5 = m_YValue[k + 1, j, i];
			y6 = m_YValue[k + 1, j, i + 1];
			y7 = m_YValue[k + 1, j + 1, i];
			y8 = m_YValue[k + 1, j + 1, i + 1];

			z1 = m_ZValue[k, j, i];
			z2 = m_ZValue[k, j, i + 1];
			z3 = m_ZValue[k, j + 1, i];
			z4 = m_ZValue[k, j + 1, i + 1];
			z5 = m_ZValue[k + 1, j, i];
			z6 = m_ZValue[k + 1, j, i + 1];
			z7 = m_ZValue[k + 1, j + 1, i];
			z8 = m_ZValue[k + 1, j + 1, i + 1];

			// -----------
			//  WET HERE
			// -----------
			x1 = x1 - WorldMinPoint.X;
			x2 = x2 - WorldMinPoint.X;
			x3 = x3 - WorldMinPoint.X;
			x4 = x4 - WorldMinPoint.X;
			x5 = x5 - WorldMinPoint.X;
			x6 = x6 - WorldMinPoint.X;
			x7 = x7 - WorldMinPoint.X;
			x8 = x8 - WorldMinPoint.X;

			y1 = y1 - WorldMinPoint.Y;
			y2 = y2 - WorldMinPoint.Y;
			y3 = y3 - WorldMinPoint.Y;
			y4 = y4 - WorldMinPoint.Y;
			y5 = y5 - WorldMinPoint.Y;
			y6 = y6 - WorldMinPoint.Y;
			y7 = y7 - WorldMinPoint.Y;
			y8 = y8 - WorldMinPoint.Y;

			z1 = z1 - WorldMinPoint.Z;
			z2 = z2 - WorldMinPoint.Z;
			z3 = z3 - WorldMinPoint.Z;
			z4 = z4 - WorldMinPoint.Z;
			z5 = z5 - WorldMinPoint.Z;
			z6 = z6 - WorldMinPoint.Z;
			z7 = z7 - WorldMinPoint.Z;
			z8 = z8 - WorldMinPoint.Z;
			// -------------
			//  WET END
			// -------------

			double zTop = 0.25 * (z1 + z2 + z3 + z4);
			// After the shift by WorldMinPoint, each layer's four corners are flattened to their
			// mean height, so every cell is drawn with a flat face at layer k and one at layer
			// k+1; corners at z 1, 2, 3 and 6 give a face at z 3.
			double zBot = 0.25 * (z5 + z6 + z7 + z8);

			// The template is consulted only for a non-empty range, otherwise the quads keep the
			// current colour; normValue maps minV to 0 and maxV to 1, so v 15 in the range 10 to
			// 30 gives 0.25, and values outside the range are passed on unclamped.
			if (m_colorOption == ColorOption.CellAttribute && m_attrValue != null && maxV > minV)
			{
				// weighted value
				double normValue = (v - minV) / (maxV - minV);
				// find color from color table
				Color cellColor = m_colorTemplate.GetColor(normValue);
				ColorGL colorGL = new ColorGL(cellColor);
				OpenGL.gl.Color4dv(colorGL.Colors);
			}
			// Six faces follow, each with a fixed axis-aligned normal and four vertices: the layer
			// k face, four sides, then the layer k+1 face; the normals do not follow the actual
			// tilt of the corners.
			OpenGL.gl.Normal3d(0.0, 0.0, 1.0);
			OpenGL.gl.Vertex3d(x1, y1, zTop);
			OpenGL.gl.Vertex3d(x2, y2, zTop);
			OpenGL.gl.Vertex3d(x4, y4, zTop);
			OpenGL.gl.Vertex3d(x3, y3, zTop);

			OpenGL.gl.Normal3d(0.0, -1.0, 0.0);
			OpenGL.gl.Vertex3d(x1, y1, zTop);
			OpenGL.gl.Vertex3d(x5, y5, zBot);
			OpenGL.gl.Vertex3d(x6, y6, zBot);
			OpenGL.gl.Vertex3d(x2, y2, zTop);

			OpenGL.gl.Normal3d(1.0, 0.0, 0.0);
			OpenGL.gl.Vertex3d(x2, y2, zTop);
			OpenGL.gl.Vertex3d(x6, y6, zBot);
			OpenGL.gl.Vertex3d(x8, y8, zBot);
			OpenGL.gl.Vertex3d(x4, y4, zTop);

			OpenGL.gl.Normal3d(0.0, 1.0, 0.0);
			OpenGL.gl.Vertex3d(x4, y4, zTop);
			OpenGL.gl.Vertex3d(x8, y8, zBot);
			OpenGL.gl.Vertex3d(x7, y7, zBot);
			OpenGL.gl.Vertex3d(x3, y3, zTop);

			OpenGL.gl.Normal3d(-1.0, 0.0, 0.0);
			OpenGL.gl.Vertex3d(x3, y3, zTop);
			OpenGL.gl.Vertex3d(x7, y7, zBot);
			OpenGL.gl.Vertex3d(x5, y5, zBot);
			OpenGL.gl.Vertex3d(x1, y1, zTop);

			OpenGL.gl.Normal3d(0.0, 0.0, -1.0);
			OpenGL.gl.Vertex3d(x5, y5, zBot);
			OpenGL.gl.Vertex3d(x7, y7, zBot);
			OpenGL.gl.Vertex3d(x8, y8, zBot);
			OpenGL.gl.Vertex3d(x6, y6, zBot);
		}

		/// <summary>
		/// Huller som finnes i gridet som blir større enn rValue 
		/// </summary>
		private void AddCell(double rvalue, int i, int j, int k, List<TriIndexes> indexes)
		{
			// Corner flags start true, so without an active array only undefined values can reject
			// the cell.
			bool b0 = true;
			bool b1 = true;
			bool b2 = true;
			bool b3 = true;
			bool b4 = true;
			bool b5 = true;
			bool b6 = true;
			bool b7 = true;
			// Each flag bN and value vxN below refer to the same node, even though the Vertex
			// variables are numbered in a different order.
			if (m_ActiveValue != null)
			{
				b0 = m_ActiveValue[k, j, i];
				b1 = m_ActiveValue[k, j, i + 1];
				b2 = m_ActiveValue[k, j + 1, i];
				b3 = m_ActiveValue[k + 1, j, i];
				b4 = m_ActiveValue[k, j + 1, i + 1];
				b5 = m_ActiveValue[k + 1, j, i + 1];
				b6 = m_ActiveValue[k + 1, j + 1, i];
				b7 = m_ActiveValue[k + 1, j + 1, i + 1];
			}

			GALMETRA.V3D.Business.Model.Vertex v0 = new GALMETRA.V3D.Business.Model.Vertex(m_XValue[k, j, i], m_YValue[k, j, i], m_ZValue[k, j, i]);
			GALMETRA.V3D.Business.Model.Vertex v1 = new GALMETRA.V3D.Business.Model.Vertex(m_XValue[k + 1, j, i], m_YValue[k + 1, j, i], m_ZValue[k + 1, j, i]);
			GALMETRA.V3D.Business.Model.Vertex v2 = new GALMETRA.V3D.Business.Model.Vertex(m_XValue[k + 1, j + 1, i], m_YValue[k + 1, j + 1, i], m_ZValue[k + 1, j + 1, i]);
			GALMETRA.V3D.Business.Model.Vertex v3 = new GALMETRA.V3D.Business.Model.Vertex(m_XValue[k, j + 1, i], m_YValue[k, j + 1, i], m_ZValue[k, j + 1, i]);
			GALMETRA.V3D.Business.Model.Vertex v4 = new GALMETRA.V3D.Business.Model.Vertex(m_XValue[k, j, i + 1], m_YValue[k, j, i + 1], m_ZValue[k, j, i + 1]);
			GALMETRA.V3D.Business.Model.Vertex v5 = new GALMETRA.V3D.Business.Model.Vertex(m_XValue[k + 1, j, i + 1], m_YValue[k + 1, j, i + 1], m_ZValue[k + 1, j, i + 1]);
			GALMETRA.V3D.Business.Model.Vertex v6 = new GALMETRA.V3D.Business.Model.Vertex(m_XValue[k + 1, j + 1, i + 1], m_YValue[k + 1, j + 1, i + 1], m_ZValue[k + 1, j + 1, i + 1]);
			GALMETRA.V3D.Business.Model.Vertex v7 = new GALMETRA.V3D.Business.Model.Vertex(m_XValue[k, j + 1, i + 1], m_YValue[k, j + 1, i + 1], m_ZValue[k, j + 1, i + 1]);

			// Field values are read at the corners' world coordinates; a magnitude above 1.0E+25
			// then marks that corner as unusable.
			double vx0 = m_Values[v0.X, v0.Y, v0.Z];
			double vx1 = m_Values[v4.X, v4.Y, v4.Z];
			double vx2 = m_Values[v3.X, v3.Y, v3.Z];

			double vx3 = m_Values[v1.X, v1.Y, v1.Z];
			double vx4 = m_Values[v7.X, v7.Y, v7.Z];

			double vx5 = m_Values[v5.X, v5.Y, v5.Z];
			double vx6 = m_Values[v2.X, v2.Y, v2.Z];
			double vx7 = m_Values[v6.X, v6.Y, v6.Z];

			// større enn 1.0E+25 er udefinert verdi
			if (Math.Abs(vx0) > 1.0E+25) b0 = false;
			if (Math.Abs(vx1) > 1.0E+25) b1 = false;
			if (Math.Abs(vx2) > 1.0E+25) b2 = false;
			if (Math.Abs(vx4) > 1.0E+25) b4 = false;
			if (Math.Abs(vx3) > 1.0E+25) b3 = false;
			if (Math.Abs(vx5) > 1.0E+25) b5 = false;
			if (Math.Abs(vx6) > 1.0E+25) b6 = false;
			if (Math.Abs(vx7) > 1.0E+25) b7 = false;

			// One inactive or undefined corner drops the whole cell.
			if (!((b0 && b1 && b2 && b4 && b3 && b5 && b6) && b7)) return;

			// Counts corners strictly below the level; a corner equal to the level counts as not
			// below.
			int nLess = 0;
			if (vx2 < rvalue) nLess++;
			if (vx5 < rvalue) nLess++;
			if (vx3 < rvalue) nLess++;
			if (vx0 < rvalue) nLess++;
			if (vx4 < rvalue) nLess++;
			if (vx6 < rvalue) nLess++;
			if (vx1 < rvalue) nLess++;
			if (vx7 < rvalue) nLess++;

			// A cell is kept when two to six corners are below the level; for level 5 with corner
			// values 1, 2, 3, 6, 7, 8, 9, 9 the count is 3 and the cell is kept, while one or
			// seven below is rejected just like zero or eight.
			if (nLess >= 2 && nLess <= 6)
			{
				// TriIndexes is a value type, so each added entry holds its own copy of i, j and
				// k.
				TriIndexes idx;
				idx.i = i;
				idx.j = j;
				idx.k = k;
				idx.value = 0;
				indexes.Add(idx);
			}
		}
	}
}
