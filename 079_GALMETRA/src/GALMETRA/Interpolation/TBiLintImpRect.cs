/*
 * Implements a rectangular interpolation grid whose nodes lie on two ascending axes. Nodes are set
 * and read one at a time in stored form. ToReal converts every stored value on the way out: it
 * takes the exponential when log interpolation is on and then clamps to the value bounds.
 * GetValueAt locates the cell with FindCell and blends its four corners in BiLinear. MakeGridFile
 * either copies the nodes or resamples them onto an even lattice, and then hands the values to one
 * of four writers that share the F and Node helpers. Reset must size the arrays before any indexed
 * call.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace GALMETRA.Interpolation
{
    /// <summary>
    /// Regular rectangular grid: values by [col, row] on ascending X and Y axes. Values are held
    /// as interpolated (natural logarithms when LogInt is set); GetValueAt and the grid files give
    /// them back in real units, clamped to ValueMin/ValueMax where restricted.
    /// </summary>
    public class TBiLintImpRect : TBiLintImp
    {
        /// <summary>
        /// Surfer's blank value, written for nodes without a value (NaN).
        /// </summary>
        private const double SurferBlank = 1.70141e38;

        /// <summary>
        /// Indexed [column, row]. The first dimension matches _x and the second matches _y; Reset
        /// keeps the three sizes in step.
        /// </summary>
        private double[,] _values = new double[0, 0];
        private double[] _x = new double[0];
        private double[] _y = new double[0];

        /// <summary>
        /// Grid size comes from the axis lengths, so it is 0 by 0 until Reset allocates the arrays.
        /// </summary>
        public int Columns { get { return _x.Length; } }
        public int Rows { get { return _y.Length; } }

        public override void SetValue(int col, int row, double value)
        {
            _values[col, row] = value;
        }

        public override double GetValue(int col, int row)
        {
            return _values[col, row];
        }

        public override double GetX(int ind) { return _x[ind]; }
        public override void SetX(int ind, double new_x) { _x[ind] = new_x; }
        public override double GetY(int ind) { return _y[ind]; }
        public override void SetY(int ind, double new_y) { _y[ind] = new_y; }

        /// <summary>
        /// Every node and axis value becomes 0 and the cached real range becomes 0 to 0. Stored
        /// values and axes must be set again afterwards, and the axes must be ascending for
        /// FindCell to work.
        /// </summary>
        public override void Reset(int cols = 0, int rows = 0)
        {
            _values = new double[cols, rows];
            _x = new double[cols];
            _y = new double[rows];
            _real_zmin = 0;
            _real_zmax = 0;
        }

        /// <summary>
        /// Range of the grid in real units, blanks left out; 0 to 0 when every node is blank.
        /// </summary>
        public override void CalcMinMax()
        {
            // Seeded at the extremes so the first non-blank node sets both bounds. Each node
            // passes through ToReal first, so the range is in clamped real units. Example: with
            // LogInt set, stored 0 and 1 give the range 1 to about 2.718.
            double min = double.MaxValue;
            double max = double.MinValue;
            foreach (double v in _values)
            {
                if (double.IsNaN(v)) continue;
                double r = ToReal(v);
                if (r < min) min = r;
                if (r > max) max = r;
            }
            // Still crossed only when every node was NaN.
            if (min > max)
            {
                min = 0;
                max = 0;
            }
            _real_zmin = min;
            _real_zmax = max;
        }

        /// <summary>
        /// rx = {x0, x1}, ry = {y0, y1}; rv = {v(x0,y0), v(x1,y0), v(x0,y1), v(x1,y1)}.
        /// A zero-width side takes the value of its first corner.
        /// </summary>
        public override double BiLinear(double[] rx, double[] ry, double[] rv, double x, double y)
        {
            // Fractions run 0 to 1 inside the cell. Example: rx {0, 10} with x 2.5 gives tx 0.25.
            double tx = rx[1] == rx[0] ? 0 : (x - rx[0]) / (rx[1] - rx[0]);
            double ty = ry[1] == ry[0] ? 0 : (y - ry[0]) / (ry[1] - ry[0]);
            // Blend along x on both rows, then along y. Example: rv {1, 3, 5, 7} with tx 0.25
            // gives bottom 1.5 and top 5.5; ty 0.5 then gives 3.5. A NaN corner makes the result
            // NaN.
            double bottom = rv[0] + (rv[1] - rv[0]) * tx;
            double top = rv[2] + (rv[3] - rv[2]) * tx;
            return bottom + (top - bottom) * ty;
        }

        /// <summary>
        /// Bilinear value in real units; NaN outside the grid or next to a blank node.
        /// </summary>
        public override double GetValueAt(double x, double y)
        {
            // Both indexes are the node at or below the point, or -1 when the point is outside the
            // axis range.
            int i = FindCell(_x, x);
            int j = FindCell(_y, y);
            if (i < 0 || j < 0)
            {
                return double.NaN;
            }
            // A point on the last node, or a one-node axis, has no next node. The cell collapses
            // to zero width there and BiLinear uses the first corner.
            int i1 = Math.Min(i + 1, _x.Length - 1);
            int j1 = Math.Min(j + 1, _y.Length - 1);
            double[] rx = { _x[i], _x[i1] };
            double[] ry = { _y[j], _y[j1] };
            double[] rv = { _values[i, j], _values[i1, j], _values[i, j1], _values[i1, j1] };
            // Blending happens on stored values and ToReal comes afterwards. With LogInt set, the
            // blend is therefore taken on logarithms before the exponential is applied.
            return ToReal(BiLinear(rx, ry, rv, x, y));
        }

        /// <summary>
        /// Writes the grid; ncol/nrow of 0 (or the grid's own size) write the nodes, another size
        /// resamples the grid's extent bilinearly.
        /// </summary>
        public override void MakeGridFile(string file_name = null, TFileReader.TFileType grid_file_type = TFileReader.TFileType.ftSurf6Asc, int ncol = 0, int nrow = 0)
        {
            if (string.IsNullOrWhiteSpace(file_name))
            {
                throw new ArgumentException("No grid file name", "file_name");
            }
            // Zero or negative counts mean the grid's own node count.
            if (ncol <= 0) ncol = Columns;
            if (nrow <= 0) nrow = Rows;
            // An empty grid would make the axis reads below fail.
            if (ncol < 1 || nrow < 1 || Columns < 1 || Rows < 1)
            {
                throw new InvalidOperationException("The grid is empty");
            }

            double xmin = _x[0], xmax = _x[_x.Length - 1];
            double ymin = _y[0], ymax = _y[_y.Length - 1];
            // An exact size match copies the nodes. Any other size samples GetValueAt at evenly
            // spaced points across the axes' full extent, so a point outside a blank cell can
            // still come out NaN.
            bool same = ncol == Columns && nrow == Rows;
            double[,] z = new double[ncol, nrow];
            double zmin = double.MaxValue, zmax = double.MinValue;
            for (int j = 0; j < nrow; j++)
            {
                for (int i = 0; i < ncol; i++)
                {
                    // Rows run outer and columns inner, from ymin upward.
                    double v = same ? ToReal(_values[i, j]) : GetValueAt(Node(xmin, xmax, ncol, i), Node(ymin, ymax, nrow, j));
                    z[i, j] = v;
                    if (!double.IsNaN(v))
                    {
                        zmin = Math.Min(zmin, v);
                        zmax = Math.Max(zmax, v);
                    }
                }
            }
            // The written range is taken over the output values, blanks left out. It becomes 0 to
            // 0 when all of them are NaN.
            if (zmin > zmax)
            {
                zmin = 0;
                zmax = 0;
            }

            switch (grid_file_type)
            {
                case TFileReader.TFileType.ftASCII:
                    WriteXyz(file_name, z, xmin, xmax, ymin, ymax);
                    break;
                case TFileReader.TFileType.ftSurf6Asc:
                    WriteSurfer6Ascii(file_name, z, xmin, xmax, ymin, ymax, zmin, zmax);
                    break;
                case TFileReader.TFileType.ftSurf6Bin:
                    WriteSurfer6Binary(file_name, z, xmin, xmax, ymin, ymax, zmin, zmax);
                    break;
                case TFileReader.TFileType.ftSurf7Bin:
                // Both of these file types produce the same Surfer 7 binary layout.
                case TFileReader.TFileType.ftSurfer:
                    WriteSurfer7Binary(file_name, z, xmin, xmax, ymin, ymax, zmin, zmax);
                    break;
                default:
                    throw new NotImplementedException(string.Format("Unsupported grid file type {0}", grid_file_type));
            }
        }

        private double ToReal(double v)
        {
            if (double.IsNaN(v)) return v;
            // A stored logarithm is exponentiated before clamping, so the bounds apply in real
            // units.
            double r = _Log_Int ? Math.Exp(v) : v;
            if (_Restrict_Min_Value && r < _Value_Min) r = _Value_Min;
            if (_Restrict_Max_Value && r > _Value_Max) r = _Value_Max;
            return r;
        }

        /// <summary>
        /// Index of the node at or left of v on an ascending axis, -1 outside it.
        /// </summary>
        private static int FindCell(double[] axis, double v)
        {
            int n = axis.Length;
            // NaN, an empty axis and points outside the first and last node all return -1, which
            // GetValueAt turns into NaN.
            if (n == 0 || double.IsNaN(v) || v < axis[0] || v > axis[n - 1]) return -1;
            int lo = 0, hi = n - 1;
            // Binary search keeps axis[lo] <= v < axis[hi]. Example: axis {0, 1, 2, 3} with v 1.5
            // narrows to lo 1 and hi 2.
            while (hi - lo > 1)
            {
                int mid = (lo + hi) / 2;
                if (axis[mid] <= v) lo = mid; else hi = mid;
            }
            // Returns hi only when v equals that node, which lets the last node itself be found.
            // For v 3 on {0, 1, 2, 3} the result is 3.
            return (v >= axis[hi]) ? hi : lo;
        }

        private static double Node(double min, double max, int n, int i)
        {
            // Evenly spaced positions from min to max inclusive. Example: min 0, max 10, n 5, i 2
            // gives 5. A single node sits at the midpoint.
            return n == 1 ? 0.5 * (min + max) : min + (max - min) * i / (n - 1);
        }

        private static string F(double v)
        {
            // "R" keeps enough digits for the double to read back unchanged, and the invariant
            // culture always writes a dot as the decimal separator.
            return (double.IsNaN(v) ? SurferBlank : v).ToString("R", CultureInfo.InvariantCulture);
        }

        private static void WriteXyz(string file, double[,] z, double xmin, double xmax, double ymin, double ymax)
        {
            int nc = z.GetLength(0), nr = z.GetLength(1);
            var sb = new StringBuilder();
            // One "x y z" line per non-blank node, with x varying fastest. Blank nodes are left
            // out instead of being written as SurferBlank.
            for (int j = 0; j < nr; j++)
                for (int i = 0; i < nc; i++)
                    if (!double.IsNaN(z[i, j]))
                        sb.Append(F(Node(xmin, xmax, nc, i))).Append(' ').Append(F(Node(ymin, ymax, nr, j))).Append(' ').Append(F(z[i, j])).AppendLine();
            File.WriteAllText(file, sb.ToString());
        }

        private static void WriteSurfer6Ascii(string file, double[,] z, double xmin, double xmax, double ymin, double ymax, double zmin, double zmax)
        {
            int nc = z.GetLength(0), nr = z.GetLength(1);
            var sb = new StringBuilder();
            sb.AppendLine("DSAA");
            // Header order is column and row counts, then the x range, the y range and the z
            // range. The values follow one row per line, starting at ymin.
            sb.Append(nc).Append(' ').Append(nr).AppendLine();
            sb.Append(F(xmin)).Append(' ').Append(F(xmax)).AppendLine();
            sb.Append(F(ymin)).Append(' ').Append(F(ymax)).AppendLine();
            sb.Append(F(zmin)).Append(' ').Append(F(zmax)).AppendLine();
            for (int j = 0; j < nr; j++)
            {
                for (int i = 0; i < nc; i++)
                {
                    if (i > 0) sb.Append(' ');
                    sb.Append(F(z[i, j]));
                }
                sb.AppendLine();
            }
            File.WriteAllText(file, sb.ToString());
        }

        private static void WriteSurfer6Binary(string file, double[,] z, double xmin, double xmax, double ymin, double ymax, double zmin, double zmax)
        {
            int nc = z.GetLength(0), nr = z.GetLength(1);
            using (var w = new BinaryWriter(File.Create(file)))
            {
                w.Write(Encoding.ASCII.GetBytes("DSBB"));
                // The counts are written as 16-bit integers and the ranges as doubles.
                // BinaryWriter writes little-endian.
                w.Write((short)nc);
                w.Write((short)nr);
                w.Write(xmin); w.Write(xmax);
                w.Write(ymin); w.Write(ymax);
                w.Write(zmin); w.Write(zmax);
                for (int j = 0; j < nr; j++)
                    for (int i = 0; i < nc; i++)
                        w.Write((float)(double.IsNaN(z[i, j]) ? SurferBlank : z[i, j]));
            }
        }

        private static void WriteSurfer7Binary(string file, double[,] z, double xmin, double xmax, double ymin, double ymax, double zmin, double zmax)
        {
            int nc = z.GetLength(0), nr = z.GetLength(1);
            using (var w = new BinaryWriter(File.Create(file)))
            {
                w.Write(Encoding.ASCII.GetBytes("DSRB"));
                // Header section: size 4, and the 4 bytes that follow hold the int 1.
                w.Write(4);
                w.Write(1);
                w.Write(Encoding.ASCII.GetBytes("GRID"));
                // 72 is the byte size of the section that follows: the two int counts (8 bytes)
                // plus eight doubles (64 bytes). Note that rows come before columns here.
                w.Write(72);
                w.Write(nr);
                w.Write(nc);
                w.Write(xmin);
                w.Write(ymin);
                // Node spacing is used instead of the maximum. A one-node axis writes 0.
                w.Write(nc > 1 ? (xmax - xmin) / (nc - 1) : 0.0);
                w.Write(nr > 1 ? (ymax - ymin) / (nr - 1) : 0.0);
                w.Write(zmin);
                w.Write(zmax);
                w.Write(0.0);
                w.Write(SurferBlank);
                w.Write(Encoding.ASCII.GetBytes("DATA"));
                // Data section size is 8 bytes per node, with the values stored as doubles from
                // ymin upward.
                w.Write(nc * nr * 8);
                for (int j = 0; j < nr; j++)
                    for (int i = 0; i < nc; i++)
                        w.Write(double.IsNaN(z[i, j]) ? SurferBlank : z[i, j]);
            }
        }
    }
}
