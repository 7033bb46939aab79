/*
 * A polygon built from parts, each an ordered Point3DCollection. Parts are created on demand by
 * CheckPart, and SetPoints rebuilds all parts from flat coordinate arrays and per-part start
 * offsets.
 */
using System.Collections.Generic;

namespace GALMETRA.DataManagement.Core.Geometry
{
    public class Polygon3D
    {
        #region Fields
        List<Point3DCollection> m_parts;

        #endregion

        #region Constructors

        public Polygon3D()
        {
            m_parts = new List<Point3DCollection>();
        }
        #endregion

        #region Properties

        public List<Point3DCollection> Parts => m_parts;

        public int PartNumber => m_parts.Count;

        public Point3DCollection this[int index] => m_parts[index];
        #endregion

        #region Methods
        public void AddPoint(int indexPart, double x, double y, double z)
        {
            // A negative part index is treated as part 0.
            if (indexPart < 0) indexPart = 0;
            // Grows the list so the index exists; for example, AddPoint(2, …) on an empty polygon
            // creates three parts, the first two empty.
            CheckPart(indexPart + 1);
            this[indexPart].AddPoint(x, y, z);
        }
        public void AddPoint(int indexPart, double x, double y)
        {
            AddPoint(indexPart, x, y, 0);
        }
        /// <summary>
        /// parts holds each part's starting index into the coordinate arrays, and the last part
        /// runs to nTotal. Example: parts {0, 3} with nTotal 5 puts points 0–2 in part 0 and points
        /// 3–4 in part 1.
        /// </summary>
        public void SetPoints(int[] parts, double[] xCoord, double[] yCoord, double[] zCoord, int nTotal)
        {
            int part_num = parts.Length;
            m_parts.Clear();
            CheckPart(part_num);
            for (int index = 0; index < part_num; index++)
            {
                int iStart = parts[index];
                int iNextStart = 0;
                if (index < part_num - 1)
                    iNextStart = parts[index + 1];
                else
                    iNextStart = nTotal;
                Point3DCollection aPart = this[index];
                for (int jj = iStart; jj < iNextStart; jj++)
                    aPart.AddPoint(xCoord[jj], yCoord[jj], zCoord[jj]);
            }
        }
        /// <summary>
        /// Only appends empty parts until the count reaches num and never removes any.
        /// </summary>
        void CheckPart(int num)
        {
            while (PartNumber < num)
            {
                m_parts.Add(new Point3DCollection());
            }
        }
        #endregion
    }
}
