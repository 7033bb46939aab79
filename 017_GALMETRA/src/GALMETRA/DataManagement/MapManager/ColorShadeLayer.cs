/*
 * Reads a grid file into a two-dimensional point array, using a reader chosen by the file
 * extension. It then adds three layers to the given map: a coloured image layer and two contour
 * line layers. The constructor takes the value range, colour range, ramp, opacity and projection
 * from the stored data, then draws the image and the contours. UpdateLayerData redraws both after
 * the colour or contour settings change, and DetachLayer takes all three layers off the map. The
 * grid array is never replaced after construction and feeds the image, the contours, the node
 * indexer and GetValueAt alike.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using DotSpatial.Controls;
using DotSpatial.Data;
using DotSpatial.Projections;
using DotSpatial.Symbology;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Geometry;
using GALMETRA.DataManagement.MapManager.Data;
using NetTopologySuite.Geometries;
using GridPoint = Interpolator.Point3D;

namespace GALMETRA.DataManagement.MapManager
{
    /// <summary>
    /// A surface read from a grid file (Surfer .grd, ESRI ASCII .asc, USGS .dem) shown as an image
    /// coloured by a colour ramp between two values (optionally on a log scale), with major and
    /// minor contours. As a grid it gives the values of its nodes (cross sections use it as the
    /// ground surface).
    /// </summary>
    public class ColorShadeLayer : ICustomLayer, IGrid3D
    {
        /// <summary>
        /// One shared factory builds every contour line string.
        /// </summary>
        private static readonly GeometryFactory s_factory = new GeometryFactory();
        private readonly IMap m_map;
        /// <summary>
        /// Indexed [column, row] as the reader returns it. Null nodes are skipped wherever Nodes()
        /// is used.
        /// </summary>
        private readonly GridPoint[,] m_grid;
        /// <summary>
        /// The projection of the grid's own coordinates. When it is null, Locate never reprojects.
        /// </summary>
        private readonly ProjectionInfo m_sourceProjection;
        private readonly MapSurfaceLayer m_layer;

        public ColorShadeLayer(IMap map, ColorShadeLayerData data)
        {
            m_map = map;
            SourceFile = data.FilePath;
            // An unknown extension throws NotSupportedException from ReaderFor, so the layer is
            // never built.
            m_grid = ReaderFor(SourceFile).Read(SourceFile);
            if (m_grid == null || m_grid.Length == 0)
            {
                throw new InvalidDataException("No grid could be read from " + SourceFile);
            }
            // Blank nodes are left out so they cannot set the range. An all-blank grid gives a
            // range of 0 to 0.
            double[] values = Nodes().Where(p => IsValue(p.Z)).Select(p => p.Z).ToArray();
            MinValue = values.Length == 0 ? 0 : values.Min();
            MaxValue = values.Length == 0 ? 0 : values.Max();
            // Stored limits are used only when they form a proper range. For example, Min 10 with
            // Max 5, or both 0, falls back to the grid's own minimum and maximum.
            ColorMinValue = data.Min < data.Max ? data.Min : MinValue;
            ColorMaxValue = data.Min < data.Max ? data.Max : MaxValue;
            // Empty CLR text gives a default ramp from blue to red.
            ColorRamp = string.IsNullOrWhiteSpace(data.ColorRampCLR) ? new ColorRamp(Color.Blue, Color.Red) : ColorRamp.FromCLR(data.ColorRampCLR);
            Opacity = data.Opacity;
            Logarithmic = data.LogScale;
            m_sourceProjection = ProjectionOf(data.SourceProjectionString);

            // Image() reads the colour range, Logarithmic, the ramp and m_sourceProjection, so all
            // of them must be set before this call.
            m_layer = new MapSurfaceLayer(Image(), ColorRamp)
            {
                LegendText = string.IsNullOrEmpty(data.Name) ? Path.GetFileNameWithoutExtension(SourceFile) : data.Name,
                Projection = m_sourceProjection
            };
            m_map.Layers.Add(m_layer);
            // A layer just made is shown; a stored one as it was saved.
            m_layer.IsVisible = string.IsNullOrEmpty(data.Name) || data.Visible;
            m_layer.Symbolizer.Opacity = Opacity;

            MajorContours = new Contours(map, data.MajorContours);
            MinorContours = new Contours(map, data.MinorContours);
            // Only with no stored contour settings do the lines get default styles: black at width
            // 2 for majors, dim grey at width 1 for minors.
            if (data.MajorContours == null)
            {
                MajorContours.Layer.Symbolizer = new LineSymbolizer(Color.Black, 2);
            }
            if (data.MinorContours == null)
            {
                MinorContours.Layer.Symbolizer = new LineSymbolizer(Color.DimGray, 1);
            }
            // UpdateContours loops over both sets, so it runs only after both exist.
            UpdateContours();
        }

        public string SourceFile { get; }

        /// <summary>The lowest and highest values of the grid (blank nodes aside).</summary>
        public double MinValue { get; }

        public double MaxValue { get; }

        /// <summary>The values at the ends of the colour ramp.</summary>
        public double ColorMinValue { get; set; }

        public double ColorMaxValue { get; set; }

        public ColorRamp ColorRamp { get; }

        public float Opacity { get; set; } = 1f;

        public bool Logarithmic { get; set; }

        public Contours MajorContours { get; }

        public Contours MinorContours { get; }

        public IMapLayer Layer => m_layer;

        /// <summary>The major contour lines.</summary>
        public IFeatureSet FeatureData => MajorContours.Layer.DataSet;

        /// <summary>
        /// Columns is the array's first dimension and Rows its second.
        /// </summary>
        public int Columns => m_grid.GetLength(0);

        public int Rows => m_grid.GetLength(1);

        /// <summary>
        /// Each of these four bounds scans every non-null node again on each read.
        /// </summary>
        public double MinX => Nodes().Min(p => p.X);

        public double MaxX => Nodes().Max(p => p.X);

        public double MinY => Nodes().Min(p => p.Y);

        public double MaxY => Nodes().Max(p => p.Y);

        public Core.Geometry.Point3D this[int column, int row]
        {
            get
            {
                GridPoint p = m_grid[column, row];
                // Each read builds a new Core.Geometry.Point3D, so changing the result never
                // touches the grid.
                return new Core.Geometry.Point3D(p.X, p.Y, p.Z);
            }
        }

        /// <summary>The value of the node nearest to (x, y), with its column and row.</summary>
        public double GetValueAt(double x, double y, out int column, out int row)
        {
            // The search starts at node (0, 0) with best set to MaxValue, so the first node found
            // becomes the candidate. Ties keep the earlier node in column-then-row order.
            column = 0;
            row = 0;
            double best = double.MaxValue;
            for (int c = 0; c < Columns; c++)
            {
                for (int r = 0; r < Rows; r++)
                {
                    // Squared distance orders nodes the same as distance, so no square root is
                    // taken. For example, a node at (3, 4) from (0, 0) scores 25.
                    double d = Math.Pow(m_grid[c, r].X - x, 2) + Math.Pow(m_grid[c, r].Y - y, 2);
                    if (d < best)
                    {
                        best = d;
                        column = c;
                        row = r;
                    }
                }
            }
            // The raw Z is returned, so a blank node's value comes back as stored.
            return m_grid[column, row].Z;
        }

        /// <summary>Draws the surface again with the current colours and opacity, and its contours.</summary>
        public void UpdateLayerData()
        {
            m_layer.Image = Image();
            // The projection is set back to the grid's own first, so Reproject always starts from
            // the source coordinates of the new image.
            m_layer.Projection = m_sourceProjection;
            if (m_map.Projection != null)
            {
                m_layer.Reproject(m_map.Projection);
            }
            // Opacity is only stored on this class; it reaches the drawing through the symbolizer
            // here.
            m_layer.Symbolizer.Opacity = Opacity;
            UpdateContours();
            // Invalidate makes the map repaint with the new image and lines.
            m_map.Invalidate();
        }

        /// <summary>Draws the major and minor contour lines at their values.</summary>
        public void UpdateContours()
        {
            foreach (Contours contours in new[] { MajorContours, MinorContours })
            {
                // Each set is cleared and rebuilt in full, even while hidden. Its layer's
                // visibility simply follows Show.
                IFeatureSet lines = contours.Layer.DataSet;
                lines.Features.Clear();
                contours.Layer.IsVisible = contours.Show;
                // Duplicate levels are dropped so each is traced once. A null result from
                // CreateIsobars is treated as no lines.
                IEnumerable<Isobar> isobars = Isobar.CreateIsobars(m_grid, contours.Values.Distinct().ToList());
                foreach (Isobar isobar in isobars ?? Enumerable.Empty<Isobar>())
                {
                    // Isobar points are in grid units (column, row). Locate turns each into map
                    // coordinates and drops any that give null.
                    Coordinate[] coordinates = isobar.Points.Select(p => Locate(p.Location)).Where(c => c != null).ToArray();
                    if (isobar.IsClosed && coordinates.Length > 2)
                    {
                        // A closed ring gets its first point appended so the line ends where it
                        // began. For example, 3 points become 4. Two points are not enough to form
                        // a ring.
                        coordinates = coordinates.Concat(new[] { coordinates[0] }).ToArray();
                    }
                    // A line string needs at least two points, so shorter traces are skipped.
                    if (coordinates.Length < 2)
                    {
                        continue;
                    }
                    IFeature feature = lines.AddFeature(s_factory.CreateLineString(coordinates));
                    // The feature set's attribute table must have an Elevation column, or the
                    // DataRow indexer throws.
                    feature.DataRow["Elevation"] = isobar.Value;
                }
                // Tells the feature set that its features changed, so vertex data is rebuilt for
                // the new lines.
                lines.InvalidateVertices();
            }
        }

        public void DetachLayer()
        {
            // All three layers this object added to the map are removed. The contour layers are
            // cast to IMapLayer to match Remove.
            m_map.Layers.Remove(m_layer);
            m_map.Layers.Remove((IMapLayer)MajorContours.Layer);
            m_map.Layers.Remove((IMapLayer)MinorContours.Layer);
            m_map.Invalidate();
        }

        private static GridReader ReaderFor(string file)
        {
            // The extension is compared lower-cased, so ".GRD" and ".grd" choose the same reader.
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".asc": return new ESRIGridReader();
                case ".dem": return new DEMGridReader();
                case ".grd": return new SurferGridReader();
                default: throw new NotSupportedException("Grid files of type " + Path.GetExtension(file) + " cannot be read.");
            }
        }

        /// <summary>An EPSG code or ESRI text; none for an empty string or a local system (an id below 1).</summary>
        private static ProjectionInfo ProjectionOf(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }
            int code;
            if (int.TryParse(text, out code))
            {
                return code > 0 ? ProjectionInfo.FromEpsgCode(code) : null;
            }
            // Text that is not a whole number is read as ESRI projection text.
            return ProjectionInfo.FromEsriString(text);
        }

        /// <summary>Blank nodes (Surfer's 1.70141e38, NaN) hold no value.</summary>
        private static bool IsValue(double z)
        {
            // Infinities count as blank too, and so does any magnitude of 1e38 or more, which
            // covers the blank marker.
            return !double.IsNaN(z) && !double.IsInfinity(z) && Math.Abs(z) < 1e38;
        }

        private IEnumerable<GridPoint> Nodes()
        {
            // Cast flattens the array with the last index fastest: all rows of column 0 come
            // first, then column 1.
            return m_grid.Cast<GridPoint>().Where(p => p != null);
        }

        /// <summary>The grid coloured by the ramp: one pixel per node, blank nodes transparent.</summary>
        private IImageData Image()
        {
            // One pixel per distinct coordinate. For example, xs 0, 10, 20, 30 give dx = 30 / 3 =
            // 10. With a single distinct x, dx falls back to 1 so the division below stays
            // defined.
            double[] xs = Nodes().Select(p => p.X).Distinct().OrderBy(x => x).ToArray();
            double[] ys = Nodes().Select(p => p.Y).Distinct().OrderBy(y => y).ToArray();
            double dx = xs.Length > 1 ? (xs.Last() - xs.First()) / (xs.Length - 1) : 1;
            double dy = ys.Length > 1 ? (ys.Last() - ys.First()) / (ys.Length - 1) : 1;
            var bitmap = new Bitmap(Math.Max(1, xs.Length), Math.Max(1, ys.Length));
            // Log scale applies only when both ends are positive, since log10 is undefined at 0
            // and below. Otherwise colouring is linear even when Logarithmic is set.
            bool log = Logarithmic && ColorMinValue > 0 && ColorMaxValue > 0;
            double low = log ? Math.Log10(ColorMinValue) : ColorMinValue;
            double high = log ? Math.Log10(ColorMaxValue) : ColorMaxValue;
            foreach (GridPoint p in Nodes())
            {
                // px counts from the lowest x and py from the highest y, so the top bitmap row is
                // the largest y. For example, with dx 10 and the first x at 0, a node at x 20
                // lands in column 2.
                int px = (int)Math.Round((p.X - xs.First()) / dx);
                int py = (int)Math.Round((ys.Last() - p.Y) / dy);
                // Nodes off the bitmap, blank nodes, and nodes at or below 0 on a log scale are
                // skipped. Those pixels keep the new bitmap's transparent colour.
                if (px < 0 || py < 0 || px >= bitmap.Width || py >= bitmap.Height || !IsValue(p.Z) || (log && p.Z <= 0))
                {
                    continue;
                }
                // Values are clamped to the ramp's ends. On a linear range of 0 to 100, 150 is
                // coloured as 100. On a log range of 1 to 1000, the ends become 0 and 3, so a
                // value of 10 sits a third of the way.
                double value = Math.Max(low, Math.Min(high, log ? Math.Log10(p.Z) : p.Z));
                // When the range collapses (high not above low, as on a flat grid), every pixel
                // gets the single colour GetColorAt(0.0).
                bitmap.SetPixel(px, py, high > low ? ColorRamp.GetColorAt(value, low, high) : ColorRamp.GetColorAt(0.0));
            }
            // The extent reaches half a cell past the outer nodes, so each pixel is centred on its
            // node. For example, xs 0 to 30 with dx 10 give an extent from -5 to 35.
            var extent = new Extent(xs.First() - dx / 2, ys.First() - dy / 2, xs.Last() + dx / 2, ys.Last() + dy / 2);
            return new InRamImageData(bitmap, extent) { Projection = m_sourceProjection, Name = Path.GetFileNameWithoutExtension(SourceFile), Filename = SourceFile };
        }

        /// <summary>
        /// The map coordinate of a position in grid units (j, k): the nodes around it interpolated,
        /// then moved from the grid's projection to the map's.
        /// </summary>
        private Coordinate Locate(Point2D location)
        {
            // A null position or a NaN coordinate returns null, which UpdateContours drops.
            if (location == null || double.IsNaN(location.X) || double.IsNaN(location.Y))
            {
                return null;
            }
            // The lower corner is clamped to the last column and row, and so are j1 and k1, so a
            // position on the far edge stays inside the array. For example, (2.25, 0.5) gives j0
            // 2, j1 3, fj 0.25, k0 0, k1 1 and fk 0.5.
            int j0 = (int)Math.Min(Math.Floor(location.X), Columns - 1), k0 = (int)Math.Min(Math.Floor(location.Y), Rows - 1);
            int j1 = Math.Min(j0 + 1, Columns - 1), k1 = Math.Min(k0 + 1, Rows - 1);
            double fj = location.X - j0, fk = location.Y - k0;
            // Bilinear interpolation: first along columns at both rows, then between those two
            // results along rows.
            double x = Lerp(Lerp(m_grid[j0, k0].X, m_grid[j1, k0].X, fj), Lerp(m_grid[j0, k1].X, m_grid[j1, k1].X, fj), fk);
            double y = Lerp(Lerp(m_grid[j0, k0].Y, m_grid[j1, k0].Y, fj), Lerp(m_grid[j0, k1].Y, m_grid[j1, k1].Y, fj), fk);
            // Reprojection happens only when both projections are known and differ.
            if (m_sourceProjection != null && m_map.Projection != null && !m_sourceProjection.Equals(m_map.Projection))
            {
                var xy = new[] { x, y };
                // One point is moved in place: xy holds its x and y, and the one-element array
                // stands for its z.
                Reproject.ReprojectPoints(xy, new double[1], m_sourceProjection, m_map.Projection, 0, 1);
                x = xy[0];
                y = xy[1];
            }
            return new Coordinate(x, y);
        }

        private static double Lerp(double a, double b, double f)
        {
            // f = 0 gives a and f = 1 gives b. For example, Lerp(10, 20, 0.25) = 12.5.
            return a + (b - a) * f;
        }
    }
}
