/*
 * Reads a Surfer grid into a two-dimensional point array through Interpolator.SurferGridReader and
 * hands out its points one at a time, with the column index advancing fastest.
 */
using System;

namespace GALMETRA.Interpolation
{
    internal class TReaderSurfer : TFileReader
    {
        double dx;
        double dy;

        double isg_minx;
        double isg_miny;
        int isg_nx;
        int isg_ny;
        double value;

        double isgx;
        double isgy;

        int current_column;
        int current_row;

        bool initialized_minmax;
        bool opened_correctly;
        double sample_maxx;
        double sample_maxy;
        double sample_minx;
        double sample_miny;
        double sample_size;
        Interpolator.Point3D[,] m_points;

        /// <summary>
        /// m_points is indexed [column, row], and sample_size holds its total element count. Open
        /// returns true whenever reader.Read returns, and it does not reset the iteration cursor.
        /// </summary>
        public override bool Open()
        {
            Interpolator.SurferGridReader reader = new Interpolator.SurferGridReader();
            m_points = reader.Read(_file_name);
            sample_size = m_points.LongLength;
            isg_nx = reader.Columns;
            isg_ny = reader.Rows;
            return true;
        }

        public override void Close() { }

        /// <summary>
        /// Does not rewind; it continues from the current cursor, which starts at column 0, row 0
        /// on a new instance.
        /// </summary>
        public override bool GetFirst(out double x, out double y, out double value)
        {
            return GetNext(out x, out y, out value);
        }

        /// <summary>
        /// Walks row by row. With nx=3 and ny=2, the cells come as (0,0), (1,0), (2,0), (0,1),
        /// (1,1), (2,1), and the next call returns false with NaN outputs. Before Open, isg_ny is
        /// 0, so the first call already returns false.
        /// </summary>
        public override bool GetNext(out double x, out double y, out double value)
        {
            if (current_row >= isg_ny)
            {
                x = double.NaN;
                y = double.NaN;
                value = double.NaN;
                return false;
            }
            x = m_points[current_column, current_row].X;
            y = m_points[current_column, current_row].Y;
            value = m_points[current_column, current_row].Z;
            current_column++;
            if (current_column >= isg_nx)
            {
                current_column = 0;
                current_row++;
            }
            return true;
        }

        public override double GetMinx() { return sample_minx;  }
        public override double GetMiny() { return sample_miny; }
        public override double GetMaxx() { return sample_maxx; }
        public override double GetMaxy() { return sample_maxy; }

        /// <summary>
        /// Convert.ToInt32 rounds the stored count and throws OverflowException above
        /// Int32.MaxValue.
        /// </summary>
        public override Int32 GetNumSamples() { return Convert.ToInt32(sample_size); }

        public override int GetNx()
        {
            return isg_nx;
        }

        public override int GetNy()
        {
            return isg_ny;
        }
    }
}
