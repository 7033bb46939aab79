/*
 * Stores a 3D polyline as parts, each a point collection; missing parts are created on demand so
 * any part index can receive points.
 */
using System.Collections.Generic;

namespace GALMETRA.DataManagement.Core.Geometry
{
	public class Polyline3D
	{
		public Polyline3D()
		{
			_vParts = new List<Point3DCollection>();
		}


		private List<Point3DCollection> _vParts;
		public List<Point3DCollection> Parts
		{
			get { return _vParts; }
		}

		public int PartNumber
		{
			get { return _vParts.Count; }
		}

		public Point3DCollection this[int index]
		{
			get { return _vParts[index]; }
		}


		public void AddPoint(int indexPart, double x, double y, double z)
		{
			if (indexPart < 0)
				indexPart = 0;
			// Adds empty parts until this index exists; negative indexes were clamped to 0 above.
			CheckPart(indexPart + 1);
			this[indexPart].AddPoint(x, y, z);
		}

		public void AddPoint(int indexPart, double x, double y)
		{
			AddPoint(indexPart, x, y, 0);
		}

		/// <summary>
		/// Each parts entry is a start offset into the coordinate arrays; for parts {0,3} and
		/// nTotal 5, part 0 takes points 0–2 and part 1 takes points 3–4.
		/// </summary>
		public void SetPoints(int[] parts, double[] xCoord, double[] yCoord, double[] zCoord, int nTotal)
		{
			var numParts = parts.Length;
			_vParts.Clear();
			CheckPart(numParts);

			for (int iPart = 0; iPart < numParts; iPart++)
			{
				int startPos = parts[iPart];

				int endPos;
				if (iPart < numParts - 1)
					endPos = parts[iPart + 1];
				else
					endPos = nTotal;

				var points = this[iPart];
				for (int iPos = startPos; iPos < endPos; iPos++)
					points.AddPoint(xCoord[iPos], yCoord[iPos], zCoord[iPos]);
			}
		}

		private void CheckPart(int num)
		{
			while (this.PartNumber < num)
			{
				this._vParts.Add(new Point3DCollection());
			}
		}
	}
}
