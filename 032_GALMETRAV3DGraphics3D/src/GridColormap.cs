/*
 * Sets up a colormap object over a grid given as three coordinate arrays. The constructor stores
 * the grid reference, coordinates, active flags, value and attribute sources, colour settings and
 * a display list id. It then visits every node, looks up the value at that node's x, y and z in
 * m_Values, and records the range in m_currMinValue and m_currMaxValue.
 */
using System;
using System.Drawing;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
using OpenGL;

namespace GALMETRA.V3D.Graphics3D
{
	internal class GridColormap : Generic3D
	{
		// Fields

		private uint m_compileList;
		private ICellCenteredGrid m_ccGrid;
		private IGrid3D<double> m_genericGrid;
		private ICFValue m_Values;
		private IArray3D<double> m_XValue;
		private IArray3D<double> m_YValue;
		private IArray3D<double> m_ZValue;
		private IArray3D<bool> m_ActiveValue;
		private int m_nX;
		private int m_nY;
		private int m_nZ;
		private double m_currMinValue;
		private double m_currMaxValue;
		private double m_CurrentValue;
		private string m_name;
		private double m_currentTime;
		private Color m_currColor;
		private ICFValue m_attrValue;
		private Point3D m_SurfaceColor = new Point3D(1, 1, 0);
		private double m_Transparency = 1;
		private ColorOption m_colorOption;
		private ColorTemplate m_colorTemplate;
		private bool m_useDefaultPalette;
		private int m_transparency;
		// Methods

		public GridColormap(object grid,
			IArray3D<double> xvalue, IArray3D<double> yvalue, IArray3D<double> zvalue, IArray3D<bool> actives,
			ICFValue svalue, double surfaceValue, Point3D worldMin, ICFValue attrValue, ColorTemplate colorTemplate,
			Color clr, ColorOption colorOption, uint compileList)
		{
			// m_refObject and at come from Generic3D, and at takes worldMin.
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
			m_CurrentValue = surfaceValue;
			// Each count comes from a different array, X from dimension 2, Y from dimension 1 and
			// Z from dimension 0. This matches the [k, j, i] indexing below and expects all three
			// arrays to share one shape.
			m_nX = m_XValue.GetLength(2);
			m_nY = m_YValue.GetLength(1);
			m_nZ = m_ZValue.GetLength(0);
			// The range starts at the opposite extremes, so the first value read sets both ends.
			// If no value is read, the range stays inverted.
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
						double val = m_Values[x, y, z];
						// A magnitude above 1e25 stops only the k loop for the current (i, j)
						// column. The rest of that column is skipped and never enters the range.
						if (Math.Abs(val) > 1e25) break;
						if (val > m_currMaxValue) m_currMaxValue = val;
						if (val < m_currMinValue) m_currMinValue = val;
					}
				}
			}
		}
	}
}
