/*
 * Bit values of the polyline code 70; parse_pline tests Line3D and Closed through them.
 */
using System;

namespace Tools
{
	public partial class DxfReader
	{
		[Flags]
		public enum PolylineFlags
		{
			Default = 0,
			Closed = 1,
			CurveFit = 2,
			SplineFit = 4,
			Line3D = 8,
			PolygonMesh3D = 16,
			ClosedPolygonMesh3D = 32,
			PolyfaceMesh = 64,
			PatternedVertices = 128
		}
	}
}
