/*
 * Lets an IArray1D be read and written in reverse order through index mapping, while length
 * queries pass straight through. Wrapping another view unwraps it to that view's underlying array,
 * so views never nest and the new flag alone sets the direction.
 */
using System;
using System.Linq;
using GALMETRA.V3D.Interface;

namespace GALMETRA.V3D.Backbone.Arrays {
	public class Array1DView: IArray1D {
		private IArray1D m_array;
		private bool m_reverseRows;

		public Array1DView(IArray1D array, bool reverseRows) {
			m_reverseRows = reverseRows;
			m_array = array is Array1DView ? (array as Array1DView).OriginalArray : array;
		}

		public IArray1D OriginalArray {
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

		public double this[int index] {
			// With reversal, index i maps to Length-i-1; for Length 5, index 1 reads element 3.
			get { return m_reverseRows ? m_array[m_array.Length - index - 1] : m_array[index]; }
			set {
				if (m_reverseRows)
					m_array[m_array.Length - index - 1] = value;
				else
					m_array[index] = value;
			}
		}

		public double[] ArrayCopy() {
			return m_reverseRows ? m_array.ArrayCopy().Reverse().ToArray() : m_array.ArrayCopy().ToArray();
		}
	}
}
