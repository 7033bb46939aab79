using System;

using GALMETRA.V3D.Interface;

namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
    /// Trilinear interpolation of a value grid given on the axes X, Y, Z (each ascending).
    /// Values are indexed [z, y, x]. A point outside the grid, or a cell with a no-data corner
    /// (absolute value above 1e15), gives NoData.
    /// </summary>
    public class TriLinearInterpolation : ICFValue
    {
        public const double NoData = 1e30;

        private readonly double[] m_x;
        private readonly double[] m_y;
        private readonly double[] m_z;
        private double[,,] m_values;

        public TriLinearInterpolation(double[] x, double[] y, double[] z, double[,,] values)
        {
            m_x = x;
            m_y = y;
            m_z = z;
            m_values = values;
        }

        public double[,,] Values
        {
            get { return m_values; }
            set { m_values = value; }
        }

        public double this[double x, double y, double z]
        {
            get
            {
                int i, j, k;
                double tx, ty, tz;
                if (!Locate(m_x, x, out i, out tx) || !Locate(m_y, y, out j, out ty) || !Locate(m_z, z, out k, out tz))
                    return NoData;
                int i1 = Math.Min(i + 1, m_x.Length - 1), j1 = Math.Min(j + 1, m_y.Length - 1), k1 = Math.Min(k + 1, m_z.Length - 1);
                double result = 0;
                for (int c = 0; c < 8; c++)
                {
                    double v = m_values[(c & 4) == 0 ? k : k1, (c & 2) == 0 ? j : j1, (c & 1) == 0 ? i : i1];
                    if (Math.Abs(v) > 1e15) return NoData;
                    double w = ((c & 1) == 0 ? 1 - tx : tx) * ((c & 2) == 0 ? 1 - ty : ty) * ((c & 4) == 0 ? 1 - tz : tz);
                    result += w * v;
                }
                return result;
            }
        }

        /// <summary>Cell index below v on the axis and the fraction of v inside that cell; false outside the axis.</summary>
        private static bool Locate(double[] axis, double v, out int index, out double t)
        {
            index = 0;
            t = 0;
            int n = axis.Length;
            if (n == 0 || v < axis[0] || v > axis[n - 1]) return false;
            if (n == 1) return true;
            int lo = 0, hi = n - 1;
            while (hi - lo > 1)
            {
                int mid = (lo + hi) / 2;
                if (axis[mid] <= v) lo = mid; else hi = mid;
            }
            index = lo;
            double span = axis[lo + 1] - axis[lo];
            t = span == 0 ? 0 : (v - axis[lo]) / span;
            return true;
        }
    }
}
