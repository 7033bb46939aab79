/*
 * A MapDialog with two radio choices and a file row. OK writes either the layer's grid through
 * WriteAsciiGrid or its major contour feature set through SaveAs, forcing the matching extension
 * onto the chosen path each time. WriteAsciiGrid is static and needs only a ColorShadeLayer, so it
 * can be called without the dialog.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.MapManager
{
    /// <summary>
    /// Saves a surface: its grid as an ESRI ASCII grid, or its major contours as a shapefile.
    /// </summary>
    public class ExportSurfaceForm : MapDialog
    {
        private readonly ColorShadeLayer m_layer;
        private readonly RadioButton radioButtonGrid = new RadioButton { Text = "Grid (ESRI ASCII, .asc)", AutoSize = true, Checked = true };
        private readonly RadioButton radioButtonContours = new RadioButton { Text = "Major contours (shapefile, .shp)", AutoSize = true };
        private readonly TextBox textBoxFile = new TextBox { Width = 300 };

        public ExportSurfaceForm(ColorShadeLayer layer)
            : base("Export Surface")
        {
            m_layer = layer;
            AddRow(null, radioButtonGrid);
            AddRow(null, radioButtonContours);
            // The filter is a function that reads the radio buttons each time it runs, so browsing
            // offers the file type chosen at that moment.
            AddFileRow(null, textBoxFile, () => radioButtonGrid.Checked ? "ESRI ASCII grid (*.asc)|*.asc" : "Shape file (*.shp)|*.shp");
            AddButtons(Ok_Click);
        }

        /// <summary>The file written.</summary>
        public string FilePath
        {
            get { return textBoxFile.Text; }
            set { textBoxFile.Text = value; }
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(FilePath))
                {
                    Messaging.ShowInformationMessage("Choose the file to write.");
                    return;
                }
                if (radioButtonGrid.Checked)
                {
                    // ChangeExtension forces the extension. For example, "out.txt" becomes
                    // "out.asc".
                    WriteAsciiGrid(m_layer, Path.ChangeExtension(FilePath, ".asc"));
                }
                else
                {
                    // Passing true allows an existing shapefile to be overwritten.
                    m_layer.MajorContours.Layer.DataSet.SaveAs(Path.ChangeExtension(FilePath, ".shp"), true);
                }
                // The result is set only after a write succeeds, so a failed write leaves the
                // dialog open.
                DialogResult = DialogResult.OK;
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// Writes the grid's nodes as an ESRI ASCII grid (top row first, cell size along x,
        /// blank nodes as -9999).
        /// </summary>
        public static void WriteAsciiGrid(ColorShadeLayer grid, string file)
        {
            // Nodes are read through the layer's indexer, column by column, as Core.Geometry
            // points.
            var nodes = Enumerable.Range(0, grid.Columns).SelectMany(c => Enumerable.Range(0, grid.Rows).Select(r => grid[c, r])).ToList();
            double[] xs = nodes.Select(p => p.X).Distinct().OrderBy(x => x).ToArray();
            // ys are sorted in descending order, so row 0 of the file is the highest y, the top
            // row the format expects first.
            double[] ys = nodes.Select(p => p.Y).Distinct().OrderByDescending(y => y).ToArray();
            // The format has one cell size, taken from the x spacing. For example, x values 100,
            // 200, 300, 400 give 300 / 3 = 100.
            double cell = xs.Length > 1 ? (xs.Last() - xs.First()) / (xs.Length - 1) : 1;
            // Each node is keyed by its (column, row) index in the sorted arrays. Two nodes at the
            // same x and y would make ToDictionary throw.
            var values = nodes.ToDictionary(p => Tuple.Create(Array.IndexOf(xs, p.X), Array.IndexOf(ys, p.Y)), p => p.Z);
            using (var writer = new StreamWriter(file))
            {
                var invariant = CultureInfo.InvariantCulture;
                writer.WriteLine("ncols " + xs.Length);
                writer.WriteLine("nrows " + ys.Length);
                // The header names the lower-left cell centre: the smallest x and, with ys
                // descending, the last and smallest y. "R" with the invariant culture writes
                // values that read back exactly, with a point as the decimal separator.
                writer.WriteLine("xllcenter " + xs.First().ToString("R", invariant));
                writer.WriteLine("yllcenter " + ys.Last().ToString("R", invariant));
                writer.WriteLine("cellsize " + cell.ToString("R", invariant));
                writer.WriteLine("NODATA_value -9999");
                for (int r = 0; r < ys.Length; r++)
                {
                    writer.WriteLine(string.Join(" ", Enumerable.Range(0, xs.Length).Select(c =>
                    {
                        double z;
                        // A cell with no node, a NaN value or a magnitude of 1e38 or more is
                        // written as -9999, the NODATA value declared in the header.
                        bool known = values.TryGetValue(Tuple.Create(c, r), out z) && !double.IsNaN(z) && Math.Abs(z) < 1e38;
                        return known ? z.ToString("R", invariant) : "-9999";
                    })));
                }
            }
        }
    }
}
