/*
 * Chooses an ICFValue implementation by argument types: a delegate wrapper, a plane from
 * coefficients, or a layer-midpoint distance from coordinate arrays.
 */
using GALMETRA.V3D.Interface;

namespace GALMETRA.V3D.Backbone.CFunctions {
	public class CFFactory {
		public static ICFValue Create(GetDoubleFunction retriever) {
			return new CFValueDelegate(retriever);
		}

		public static ICFValue Create(object grid, double[] pars) {
			return new CFValuePlane(grid, pars);
		}

		public static ICFValue Create(IArray3D<double> Xs, IArray3D<double> Ys, IArray3D<double> Zs, int layerNo) {
			return new CFValueLayer(Xs, Ys, Zs, layerNo);
		}
	}
}
