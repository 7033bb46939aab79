using System;

using GALMETRA.V3D.Interface;

namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
    /// A 2D [row, column] array seen as a 3D [layer, row, column] one: every layer reads the same
    /// values (grid X and Y coordinates, which do not change with the layer). It has one layer.
    /// </summary>
    public class Array3Don2DDouble : IArray3D<double>
    {
        private readonly double[,] m_values;

        public Array3Don2DDouble(double[,] values)
        {
            m_values = values;
            MinValue = Array3DonRange.Min(values);
            MaxValue = Array3DonRange.Max(values);
        }

        public int GetLength(int dimension)
        {
            return dimension == 0 ? 1 : m_values.GetLength(dimension - 1);
        }

        public int Length { get { return m_values.Length; } }
        public bool ReverseRows { get { return false; } }

        public double this[int layer, int row, int column]
        {
            get { return m_values[row, column]; }
            set { m_values[row, column] = value; }
        }

        public double MaxValue { get; set; }
        public double MinValue { get; set; }
    }

    /// <summary>A 3D [layer, row, column] array of doubles behind IArray3D.</summary>
    public class Array3Don3DDouble : IArray3D<double>
    {
        private readonly double[,,] m_values;

        public Array3Don3DDouble(double[,,] values)
        {
            m_values = values;
            MinValue = Array3DonRange.Min(values);
            MaxValue = Array3DonRange.Max(values);
        }

        public int GetLength(int dimension) { return m_values.GetLength(dimension); }
        public int Length { get { return m_values.Length; } }
        public bool ReverseRows { get { return false; } }

        public double this[int layer, int row, int column]
        {
            get { return m_values[layer, row, column]; }
            set { m_values[layer, row, column] = value; }
        }

        public double MaxValue { get; set; }
        public double MinValue { get; set; }
    }

    /// <summary>A 3D [layer, row, column] array of flags (active cells) behind IArray3D.</summary>
    public class Array3Don3DBool : IArray3D<bool>
    {
        private readonly bool[,,] m_values;

        public Array3Don3DBool(bool[,,] values)
        {
            m_values = values;
            MinValue = false;
            MaxValue = true;
        }

        public int GetLength(int dimension) { return m_values.GetLength(dimension); }
        public int Length { get { return m_values.Length; } }
        public bool ReverseRows { get { return false; } }

        public bool this[int layer, int row, int column]
        {
            get { return m_values[layer, row, column]; }
            set { m_values[layer, row, column] = value; }
        }

        public bool MaxValue { get; set; }
        public bool MinValue { get; set; }
    }

    /// <summary>Range of the values with data (absolute value up to 1e15); 0 when there are none.</summary>
    internal static class Array3DonRange
    {
        public static double Min(Array values) { return Range(values, true); }
        public static double Max(Array values) { return Range(values, false); }

        private static double Range(Array values, bool min)
        {
            double result = double.NaN;
            foreach (double v in values)
            {
                if (Math.Abs(v) > 1e15 || double.IsNaN(v)) continue;
                if (double.IsNaN(result) || (min ? v < result : v > result)) result = v;
            }
            return double.IsNaN(result) ? 0 : result;
        }
    }
}
