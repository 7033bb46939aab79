/*
 * Adapts a GetDoubleFunction delegate to ICFValue by forwarding each (x,y,z) lookup to it.
 */
using GALMETRA.V3D.Interface;

namespace GALMETRA.V3D.Backbone.CFunctions {
	public class CFValueDelegate: ICFValue {
		private GetDoubleFunction m_retriever;

		public CFValueDelegate(GetDoubleFunction retriever) {
			m_retriever = retriever;
		}

		public double this[double x, double y, double z] {
			get { return m_retriever(x, y, z); }
		}
	}
}
