/*
 * Evaluates a 3D attribute at any point by trilinear interpolation over a cell-centered grid whose
 * layer elevations vary by row and column. The indexer calls FindCell, which rotates the point by
 * the negative grid angle, brackets column and row by binary search on the center coordinates, and
 * brackets the layer from the elevation columns at the four surrounding nodes. When that layer
 * bracket is wider than one, it is narrowed using bilinearly interpolated elevations. Result then
 * gathers the eight corner values, fills inactive or no-data corners (magnitude above 1e28) with
 * their level's valid mean, and calls a trilinear interpolator.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GALMETRA.V3D.GeoCalc;
using GALMETRA.V3D.Interface;

namespace GALMETRA.V3D.Backbone.CFunction {
	[Serializable]
	public class CFValueTrilinear: ICFValue {
		/// <summary>
		/// Only this field is skipped on serialization; after deserializing it is restored from
		/// the generic grid.
		/// </summary>
		[NonSerialized] private ICellCenteredGrid m_ccGrid;
		/// <summary>
		/// Supplies ZArray, the node elevations indexed [layer, row, column], and the layer, row
		/// and column counts.
		/// </summary>
		private IGrid3D<double> m_genericGrid;
		/// <summary>
		/// Indexed [layer, row, column] like ZArray.
		/// </summary>
		private IArray3D<double> m_attribute;
		private bool m_useLogScale;
		/// <summary>
		/// Column and row center coordinates searched by GetInterval; they must be sorted,
		/// ascending or descending.
		/// </summary>
		private double[] m_x, m_y, m_z;
		private bool m_almostDone;
		private double m_zStart, m_zEnd;
		/// <summary>
		/// Upper bounds that SafeIndex clamps layer, row and column indices to.
		/// </summary>
		private int m_layers, m_rows, m_columns;

		/// <summary>
		/// The single object must implement both grid interfaces; a null grid or one with only one
		/// of them throws ArgumentException.
		/// </summary>
		public CFValueTrilinear(object grid, IArray3D<double> attribute, bool useLogScale) {
			m_ccGrid = grid as ICellCenteredGrid;
			m_genericGrid = grid as IGrid3D<double>;
			if (m_ccGrid == null || m_genericGrid == null)
				throw new ArgumentException("Must support both ICellCenteredGrid and IGrid3D interfaces", "grid");
			m_attribute = attribute;
			m_useLogScale = useLogScale;
			Validate();
			m_x = m_ccGrid.X.ArrayCopy();
			m_y = m_ccGrid.Y.ArrayCopy();
			m_z = new double[m_ccGrid.Layers];
			m_layers = m_genericGrid.Layers;
			m_rows = m_genericGrid.Rows;
			m_columns = m_genericGrid.Columns;
		}

		/// <summary>
		/// Takes the two grid roles separately; either being null throws.
		/// </summary>
		public CFValueTrilinear(ICellCenteredGrid ccGrid, IGrid3D<double> genericGrid, IArray3D<double> attribute, bool useLogScale) 
		{
			m_ccGrid = ccGrid;
			m_genericGrid = genericGrid;
			if (m_ccGrid == null || m_genericGrid == null)
				throw new ArgumentException("Must support both ICellCenteredGrid and IGrid3D interfaces", "grid");
			m_attribute = attribute;
			m_useLogScale = useLogScale;
			Validate();
			m_x = m_ccGrid.X.ArrayCopy();
			m_y = m_ccGrid.Y.ArrayCopy();
			m_z = new double[m_ccGrid.Layers];
			m_layers = m_genericGrid.Layers;
			m_rows = m_genericGrid.Rows;
			m_columns = m_genericGrid.Columns;
		}
		
		/// <summary>
		/// The skipped cell-centered grid is restored by casting the generic grid, so it stays null
		/// unless that object also implements ICellCenteredGrid.
		/// </summary>
		[OnDeserialized]
		private void OnDeserialized(StreamingContext context) {
			if (m_ccGrid == null)
				m_ccGrid = m_genericGrid as ICellCenteredGrid;
		}

		private void Validate() {
			if(m_useLogScale){
			}
		}

		/// <summary>
		/// Rotation only changes local copies of x and y, so Result must rotate the original
		/// coordinates again.
		/// </summary>
		private void FindCell(double x, double y, double z, out PairOfInt layers, out PairOfInt rows, out PairOfInt columns) {
			if (m_ccGrid.RotationAngle != 0) {
				var q = Algorithms.Rotate2D(m_ccGrid.RotationOriginX, m_ccGrid.RotationOriginY, x, y, -m_ccGrid.RotationAngle);
				x = q[0];
				y = q[1];
			}
			columns = GetInterval(x, m_x);
			rows = GetInterval(y, m_y);
			layers = FindLayerRange(columns, rows, x, y, z);
		}

		/// <summary>
		/// Takes the union of the layer intervals at the four nodes: intervals (2,3), (2,3), (3,4),
		/// (2,3) give (2,4). A union one layer wide is returned as is; wider ones are refined.
		/// </summary>
		private PairOfInt FindLayerRange(PairOfInt columns, PairOfInt rows, double x, double y, double z) {
			var result = new PairOfInt();
			var z11Array = GetElevationArrayAt(columns.StartIndex, rows.StartIndex);
			var z12Array = GetElevationArrayAt(columns.StartIndex, rows.EndIndex);
			var z21Array = GetElevationArrayAt(columns.EndIndex, rows.StartIndex);
			var z22Array = GetElevationArrayAt(columns.EndIndex, rows.EndIndex);
			var i11 = GetInterval(z, z11Array);
			var i12 = GetInterval(z, z12Array);
			var i21 = GetInterval(z, z21Array);
			var i22 = GetInterval(z, z22Array);
			result = i11;
			result.StartIndex = Math.Min(result.StartIndex, i12.StartIndex);
			result.EndIndex = Math.Max(result.EndIndex, i12.EndIndex);
			result.StartIndex = Math.Min(result.StartIndex, i21.StartIndex);
			result.EndIndex = Math.Max(result.EndIndex, i21.EndIndex);
			result.StartIndex = Math.Min(result.StartIndex, i22.StartIndex);
			result.EndIndex = Math.Max(result.EndIndex, i22.EndIndex);
			if (result.EndIndex - result.StartIndex == 1)
				return result;
			double x1, x2, y1, y2;
			GetNodeValues(columns, rows, out x1, out y1, out x2, out y2);
			return RefineLayerRange(result, x1, y1, x2, y2, x, y, z, z11Array, z12Array, z21Array, z22Array);
		}
		
		/// <summary>
		/// Interpolates each candidate layer's elevation at (x,y) from the four node elevations,
		/// then brackets z among those values. indexers maps positions in this short array back to
		/// absolute layer numbers. Candidate layers outside the grid use the clamped edge layer.
		/// </summary>
		private PairOfInt RefineLayerRange(PairOfInt approximateResult, double x1, double y1, 
				double x2, double y2, double x, double y, double z,
				double[] z11Array, double[] z12Array, double[] z21Array, double[] z22Array)
		{
			var interpolators = new double[approximateResult.EndIndex-approximateResult.StartIndex+1];
			var indexers = new int[approximateResult.EndIndex - approximateResult.StartIndex + 1];
			for (var i = approximateResult.StartIndex; i <= approximateResult.EndIndex; i++) {
				var j = i - approximateResult.StartIndex;
				indexers[j] = i;
				var k = SafeIndex(i, m_layers);
				interpolators[i - approximateResult.StartIndex] = ElementalInterpolators.Bilinear(x1, y1, x2, y2, 
						z11Array[k], z12Array[k], 
						z21Array[k], z22Array[k], 
						x, y);
								};
			var result = GetInterval(z, interpolators);
			var before = result.StartIndex;
			var after =  result.EndIndex;
			m_zStart = SafeGetArrayElement(before, interpolators);
			m_zEnd =   SafeGetArrayElement(after, interpolators);
			// Positions -1 or Length from GetInterval are clamped before mapping, so both ends can
			// land on the same layer.
			result.StartIndex = indexers[SafeIndex(before, interpolators.Length)];
			result.EndIndex =   indexers[SafeIndex(after, interpolators.Length)];
			// A collapsed bracket is reopened to width one: (5,5) becomes (4,5), while (-1,-1)
			// becomes (-1,0).
			if (result.StartIndex == result.EndIndex) {
				if (result.StartIndex == -1)
					result.EndIndex++;
				else
					result.StartIndex--;
			}
			return result;
		}

		/// <summary>
		/// Clamps the index so that -1 reads the first element and Length reads the last; an empty
		/// array still throws.
		/// </summary>
		private double SafeGetArrayElement(int index, double[] array) {
			if (index < 0)
				index = 0;
			else if (index > (array.Length - 1))
				index = array.Length - 1;
			return array[index];
		}

		private int SafeIndex(int index, int length) {
			if (index < 0)
				index = 0;
			else if (index > (length - 1))
				index = length - 1;
			return index;
		}

		/// <summary>
		/// Out-of-range node indices from GetInterval (-1 or the count) are clamped to the edge row
		/// or column.
		/// </summary>
		private double[] GetElevationArrayAt(int column, int row) {
			var result = new double[m_genericGrid.Layers];
			for (var i = 0; i < m_genericGrid.Layers; i++) {
				result[i] = m_genericGrid.ZArray[i, SafeIndex(row, m_rows), SafeIndex(column, m_columns)];
			}
			return result;
		}

		/// <summary>
		/// At the grid edge both ends clamp to the same center; for example, columns (-1,0) give x1
		/// = x2 = m_x[0].
		/// </summary>
		private void GetNodeValues(PairOfInt columns, PairOfInt rows, out double x1, out double y1, 
				out double x2, out double y2)
		{
			x1 = SafeGetArrayElement(columns.StartIndex, m_x);
			y1 = SafeGetArrayElement(rows.StartIndex, m_y);
			x2 = SafeGetArrayElement(columns.EndIndex, m_x);
			y2 = SafeGetArrayElement(rows.EndIndex, m_y);
		}

		/// <summary>
		/// Chooses the single cell holding the point to test for no-data before interpolating from
		/// the eight corners of the bracket.
		/// </summary>
		private double Result(double x, double y, double z, PairOfInt layers, PairOfInt  rows, PairOfInt columns) {
			if(m_useLogScale)
				throw new NotImplementedException("Log scale interpolation is not implemented");
			if(m_almostDone) {
				throw new NotImplementedException("This branch is not implemented yet");
			}
			// The indexer passes unrotated coordinates, so they are rotated here again to match
			// m_x and m_y.
			if (m_ccGrid.RotationAngle != 0) {
				var q = Algorithms.Rotate2D(m_ccGrid.RotationOriginX, m_ccGrid.RotationOriginY, x, y, -m_ccGrid.RotationAngle);
				x = q[0];
				y = q[1];
			}
			double x1 = 0, y1 = 0, x2 = 0, y2 = 0; 
			GetNodeValues(columns, rows, out x1, out y1, out x2, out y2);
			var layerStart = SafeIndex(layers.StartIndex, m_layers);
			var layerEnd = SafeIndex(layers.EndIndex, m_layers);
			var rowStart = SafeIndex(rows.StartIndex, m_rows);
			var rowEnd = SafeIndex(rows.EndIndex, m_rows);
			var colStart = SafeIndex(columns.StartIndex, m_columns);
			var colEnd = SafeIndex(columns.EndIndex, m_columns);
			int colBin; 
			// The bin split lies half a cell width past the start center: with m_x[colStart] = 10
			// and Dx = 4, x = 12.5 picks colEnd and x = 12 picks colStart.
			if (x > m_x[colStart] + m_ccGrid.Dx[colStart]/2.0)
				colBin = colEnd;
			else
				colBin = colStart;
			var y1Node = m_y[rowStart] + m_ccGrid.Dy[rowStart];
			var y2Node = m_y[rowEnd] + m_ccGrid.Dy[rowEnd];
			int rowBin; 
			if (y > m_y[rowStart] + m_ccGrid.Dy[rowStart]/2.0)
				rowBin = rowEnd;
			else
				rowBin = rowStart;
			var zBottom = m_ccGrid.Elevation[layerEnd, rowBin, colBin];
			var zTop = m_ccGrid.Elevation[layerStart, rowBin, colBin];
			int layerBin;
			// A point below the end layer's elevation at that cell falls in layerEnd; otherwise it
			// falls in layerStart.
			if (z < zBottom) 
				layerBin = layerEnd;
			else
				layerBin = layerStart;
			var attRes = m_attribute[layerBin, rowBin, colBin];
			// Magnitudes above 1e28 mark no-data; if the containing cell has one, that value is
			// returned without interpolation.
			if (Math.Abs(attRes) > 1e28) {
				return attRes;
			} else {
				var zBottomA = m_genericGrid.ZArray[layerEnd, rowStart, colStart];
				var zBottomC = m_genericGrid.ZArray[layerEnd, rowEnd, colStart];
				var zBottomB = m_genericGrid.ZArray[layerEnd, rowStart, colEnd];
				var zBottomD = m_genericGrid.ZArray[layerEnd, rowEnd, colEnd];
				// Inactive nodes get 1e30 so the filling step below treats them as missing.
				var bottomA = m_ccGrid.Active[layerEnd, rowStart, colStart] ? m_attribute[layerEnd, rowStart, colStart] : 1e30;
				var bottomC = m_ccGrid.Active[layerEnd, rowEnd, colStart] ? m_attribute[layerEnd, rowEnd, colStart] : 1e30;
				var bottomB = m_ccGrid.Active[layerEnd, rowStart, colEnd] ? m_attribute[layerEnd, rowStart, colEnd] : 1e30;
				var bottomD = m_ccGrid.Active[layerEnd, rowEnd, colEnd] ? m_attribute[layerEnd, rowEnd, colEnd] : 1e30;
				var topA = m_genericGrid.ZArray[layerStart, rowStart, colStart];
				var topC = m_genericGrid.ZArray[layerStart, rowEnd, colStart];
				var topB = m_genericGrid.ZArray[layerStart, rowStart, colEnd];
				var topD = m_genericGrid.ZArray[layerStart, rowEnd, colEnd];
				var aTop = m_ccGrid.Active[layerStart, rowStart, colStart] ? m_attribute[layerStart, rowStart, colStart] : 1e30;
				var cTop = m_ccGrid.Active[layerStart, rowEnd, colStart] ? m_attribute[layerStart, rowEnd, colStart] : 1e30;
				var bTop = m_ccGrid.Active[layerStart, rowStart, colEnd] ? m_attribute[layerStart, rowStart, colEnd] : 1e30;
				var dTop = m_ccGrid.Active[layerStart, rowEnd, colEnd] ? m_attribute[layerStart, rowEnd, colEnd] : 1e30;
				//Fix missing nodes
				int bottomValidCount = 0;
				// Per-level mean of valid corners: bottom corners 2, 4, 1e30, 6 give count 3 and
				// mean 4.
				double bottomValidSum = 0.0;
				if (Math.Abs(bottomA) < 1e28) { bottomValidCount++; bottomValidSum += bottomA; }
				if (Math.Abs(bottomC) < 1e28) { bottomValidCount++; bottomValidSum += bottomC; }
				if (Math.Abs(bottomB) < 1e28) { bottomValidCount++; bottomValidSum += bottomB; }
				if (Math.Abs(bottomD) < 1e28) { bottomValidCount++; bottomValidSum += bottomD; }
				
				int topValidCount = 0;
				double topValidSum = 0.0;
				if (Math.Abs(aTop) < 1e28) { topValidCount++; topValidSum += aTop; }
				if (Math.Abs(cTop) < 1e28) { topValidCount++; topValidSum += cTop; }
				if (Math.Abs(bTop) < 1e28) { topValidCount++; topValidSum += bTop; }
				if (Math.Abs(dTop) < 1e28) { topValidCount++; topValidSum += dTop; }
				// With no valid corner on either level, the no-data value 1e30 is returned.
				if(bottomValidCount + topValidCount == 0) 
					return 1e30;
				if (bottomValidCount > 0)
					bottomValidSum /= bottomValidCount;
				if (topValidCount > 0)
					topValidSum /= topValidCount;
				// A level with no valid corner takes the other level's mean and becomes flat.
				if (bottomValidCount == 0)
					bottomValidSum = topValidSum;
				if (topValidCount == 0)
					topValidSum = bottomValidSum;
				// Each missing corner takes its level's mean, so in the example above the 1e30
				// corner becomes 4.
				if(bottomValidCount < 4) {
					if(Math.Abs(bottomA) > 1e28) bottomA = bottomValidSum;
					if(Math.Abs(bottomC) > 1e28) bottomC = bottomValidSum;
					if(Math.Abs(bottomB) > 1e28) bottomB = bottomValidSum;
					if(Math.Abs(bottomD) > 1e28) bottomD = bottomValidSum;
				}
				if (topValidCount < 4) {
					if (Math.Abs(aTop) > 1e28) aTop = topValidSum;
					if (Math.Abs(cTop) > 1e28) cTop = topValidSum;
					if (Math.Abs(bTop) > 1e28) bTop = topValidSum;
					if (Math.Abs(dTop) > 1e28) dTop = topValidSum;
				}
				// Corner order is A (rowStart, colStart), C (rowEnd, colStart), B (rowStart,
				// colEnd), D (rowEnd, colEnd). The bottom level comes from layerEnd and the top
				// level from layerStart.
				return ElementalInterpolators.Trilinear(x1, y1, x2, y2,
							zBottomA, zBottomC, zBottomB, zBottomD, 
							bottomA, bottomC, bottomB, bottomD, 
							topA, topC, topB, topD, 
							aTop, cTop, bTop, dTop, 
							x, y, z);
			}
		}

		/// <summary>
		/// Sorts doubles in descending order so Array.BinarySearch can search arrays that decrease.
		/// </summary>
		class ReverseComparer: IComparer<double> {
			public int Compare(double x, double y) {
				if (x > y)
					return -1;
				else if (x == y)
					return 0;
				else
					return 1;
			}
		}

		/// <summary>
		/// Returns the consecutive indices that bracket value. In [1,2,3,4], 2.5 gives (1,2), 0.5
		/// gives (-1,0), and both 4 and 5 give (3,4).
		/// </summary>
		private PairOfInt GetInterval(double value, double[] array) {
			PairOfInt result;
			var resultIdx = StartIndex(value, array);
			if (resultIdx < 0) {
				result.StartIndex = -1;
				result.EndIndex = 0;
				return result;
			} else if (resultIdx >= array.Length - 1) {
				result.StartIndex = array.Length - 1;
				result.EndIndex = array.Length;
				return result;
			} else {
				result.StartIndex = resultIdx;
				result.EndIndex = resultIdx + 1;
				return result;
			}
		}

		/// <summary>
		/// Picks the descending comparer when the first element exceeds the last. On a miss it
		/// returns the index just before the insertion point, so -1 means before the first element.
		/// </summary>
		private int StartIndex(double value, double[] array) {
			var result = array[0] > array[array.Length - 1] ?
					Array.BinarySearch(array, value, new ReverseComparer()) :
					Array.BinarySearch(array, value);
			if (result < 0) {
				result = ~result;
				return result - 1;
			} else
				return result;
		}

		/// <summary>
		/// x and y are world coordinates; the grid rotation is undone inside FindCell and Result.
		/// </summary>
		public double this[double x, double y, double z] {
			get {
				m_almostDone = false;
				PairOfInt layers, rows, columns;
				FindCell(x, y, z, out layers, out rows, out columns);
				return Result(x, y, z, layers, rows, columns);
			}
		}
	}
}
