/*
 * Returns a signed vertical distance from z to the middle of one layer. The nearest column and row
 * are found by linear scans of the first X row and first Y column, keeping the first match on
 * ties.
 */
using System;
using GALMETRA.V3D.Interface;

namespace GALMETRA.V3D.Backbone.CFunctions {
	[Serializable]
	internal class CFValueLayer: ICFValue {
		[NonSerialized] private IArray3D<double> m_Xs, m_Ys, m_Zs;
		[NonSerialized] private int m_nX, m_nY, m_nZ;
		[NonSerialized] private int m_LayerNo;

		public CFValueLayer(IArray3D<double> xs, IArray3D<double> ys, IArray3D<double> zs, int layerNo) {
			m_Xs = xs;
			m_Ys = ys;
			m_Zs = zs;
			m_nX = m_Xs.GetLength(2);
			m_nY = m_Ys.GetLength(1);
			m_nZ = m_Zs.GetLength(0);
			m_LayerNo = layerNo;
		}

		private double GetValue(double x, double y, double z) {
			int ix = 0;
			int iy = 0;
			double dx = Math.Abs(m_Xs[0, 0, ix] - x);
			double dy = Math.Abs(m_Ys[0, iy, 0] - y);

			for (int i = 0; i < m_nX; i++)
				if (Math.Abs(m_Xs[0, 0, i] - x) < dx) {
					dx = Math.Abs(m_Xs[0, 0, i] - x);
					ix = i;
				}
			for (int i = 0; i < m_nY; i++)
				if (Math.Abs(m_Ys[0, i, 0] - y) < dy) {
					dy = Math.Abs(m_Ys[0, i, 0] - y);
					iy = i;
				}
			// Reads layers layerNo and layerNo+1, so layerNo must be below the last layer.
			// Elevations 10 and 6 with z = 5 give 3.
			return 0.5 * (m_Zs[m_LayerNo, iy, ix] + m_Zs[m_LayerNo + 1, iy, ix]) - z;
		}

		public double this[double x, double y, double z] {
			get { return GetValue(x, y, z); }
		}
	}
}
