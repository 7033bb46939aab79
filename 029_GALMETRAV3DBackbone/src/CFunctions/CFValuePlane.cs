/*
 * Evaluates the linear function a*x + b*y + c*z + d from the first four coefficients. Arrays
 * shorter than four throw ArgumentException, and extra entries are ignored; for example,
 * (1,0,0,-5) gives x-5.
 */
using System;
using GALMETRA.V3D.Interface;

namespace GALMETRA.V3D.Backbone.CFunctions {
	[Serializable]
	internal class CFValuePlane: ICFValue {
		[NonSerialized] private ICellCenteredGrid m_ccGrid;
		private IGrid3D<double> m_genericGrid;
		private double[] m_params;

		public CFValuePlane(object grid, double[] pars) {
			m_genericGrid = grid as IGrid3D<double>;
			if (pars.Length < 4)
				throw new ArgumentException("Array of four doubles is needed to create plane", "grid");
			m_params = pars;
		}

		public double this[double x, double y, double z] {
			get { return m_params[0]*x + m_params[1]*y + m_params[2]*z + m_params[3]; }
		}
	}
}
