/*
 * Lets an IArray3D have its rows flipped by index mapping, forwarding sizes and MaxValue/MinValue
 * to the wrapped array. Wrapping a view collapses to that view's inner array. A flip happens only
 * when this view's flag differs from the wrapped array's own ReverseRows, so two reversals cancel.
 */
using System;
using GALMETRA.V3D.Interface;

namespace GALMETRA.V3D.Backbone.Arrays {
	public class Array3DView<T>: IArray3D<T> {
		private IArray3D<T> m_array;
		private bool m_reverseRows;

		public Array3DView(IArray3D<T> array, bool reverseRows) {
			m_array = array is Array3DView<T> ? (array as Array3DView<T>).m_array : array;
			m_reverseRows = reverseRows;
		}

		public IArray3D<T> Array {
			get { return m_array; }
		}

		public IArray3D<T> OriginalArray {
			get { return m_array; }
		}

		public int GetLength(int dimension) {
			return m_array.GetLength(dimension);
		}

		public int Length {
			get { return m_array.Length; }
		}

		public bool ReverseRows {
			get { return m_reverseRows; }
		}

		public T this[int layer, int row, int column] {
			get {
				// The flip uses the row count from dimension 1: with 10 rows, row 2 maps to row 7.
				return m_reverseRows != m_array.ReverseRows ? m_array[layer, GetLength(1) - row - 1, column] : m_array[layer, row, column];
			}
			set {
				if (m_reverseRows != m_array.ReverseRows)
					m_array[layer, GetLength(1) - row - 1, column] = value;
				else
					m_array[layer, row, column] = value;
			}
		}

		public T MaxValue {
			get { return m_array.MaxValue; }
			set { m_array.MaxValue = value; }
		}

		public T MinValue {
			get { return m_array.MinValue; }
			set { m_array.MinValue = value; }
		}
	}
}
