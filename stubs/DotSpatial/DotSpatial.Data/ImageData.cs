// Stands in for DotSpatial.Data's IImageData, ImageData, InRamImageData and RasterBounds
// (DotSpatial): a bitmap placed on the map by its bounds, read from an image file and its world
// file (.pgw/.jgw/.tfw/.bpw/.gfw/.wld) when there is one.
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using DotSpatial.Projections;

namespace DotSpatial.Data
{
    /// <summary>A grid of rows by columns covering an extent.</summary>
    public class RasterBounds
    {
        public RasterBounds(int numRows, int numColumns, Extent bounds)
        {
            NumRows = numRows;
            NumColumns = numColumns;
            Extent = bounds;
        }

        public int NumRows { get; }

        public int NumColumns { get; }

        public Extent Extent { get; set; }

        public double CellWidth => Extent.Width / NumColumns;

        public double CellHeight => Extent.Height / NumRows;
    }

    public interface IImageData : IDataSet
    {
        RasterBounds Bounds { get; set; }
        int Width { get; }
        int Height { get; }
        Bitmap GetBitmap();
    }

    public class ImageData : IImageData
    {
        private Bitmap m_bitmap;

        protected ImageData()
        {
        }

        /// <summary>
        /// Reads the image; its world file, when present, places it, otherwise each pixel is one
        /// map unit with the top left corner at (0, height).
        /// </summary>
        public static ImageData Open(string fileName)
        {
            var image = new ImageData { Filename = fileName, Name = Path.GetFileNameWithoutExtension(fileName) };
            using (var stream = new MemoryStream(File.ReadAllBytes(fileName)))
            {
                image.m_bitmap = new Bitmap(stream);
            }
            image.Bounds = new RasterBounds(image.Height, image.Width, ReadWorldFile(fileName, image.Width, image.Height)
                ?? new Extent(0, 0, image.Width, image.Height));
            string prj = Path.ChangeExtension(fileName, ".prj");
            if (File.Exists(prj))
            {
                image.Projection = ProjectionInfo.Open(prj);
            }
            return image;
        }

        public string Name { get; set; }

        public string Filename { get; set; }

        public ProjectionInfo Projection { get; set; }

        public RasterBounds Bounds { get; set; }

        public Extent Extent => Bounds?.Extent ?? new Extent();

        public int Width => m_bitmap?.Width ?? 0;

        public int Height => m_bitmap?.Height ?? 0;

        public virtual Bitmap GetBitmap()
        {
            return m_bitmap;
        }

        protected void SetBitmap(Bitmap bitmap)
        {
            m_bitmap = bitmap;
        }

        /// <summary>Moves the image's corners into the target projection.</summary>
        public void Reproject(ProjectionInfo targetProjection)
        {
            if (Projection != null && targetProjection != null && Bounds != null && !Projection.Equals(targetProjection))
            {
                Extent e = Bounds.Extent;
                var xy = new[] { e.MinX, e.MinY, e.MaxX, e.MaxY };
                Projections.Reproject.ReprojectPoints(xy, new double[2], Projection, targetProjection, 0, 2);
                Bounds = new RasterBounds(Bounds.NumRows, Bounds.NumColumns, new Extent(xy));
            }
            Projection = targetProjection;
        }

        public void Dispose()
        {
        }

        private static Extent ReadWorldFile(string fileName, int width, int height)
        {
            string extension = Path.GetExtension(fileName);
            if (extension.Length < 3)
            {
                return null;
            }
            // .png gives .pgw (first and last letter and "w"), and .wld is always tried.
            string[] candidates =
            {
                Path.ChangeExtension(fileName, "." + extension[1] + extension[extension.Length - 1] + "w"),
                Path.ChangeExtension(fileName, extension + "w"),
                Path.ChangeExtension(fileName, ".wld")
            };
            string worldFile = candidates.FirstOrDefault(File.Exists);
            if (worldFile == null)
            {
                return null;
            }
            double[] values = File.ReadAllLines(worldFile).Where(l => l.Trim().Length > 0).Take(6)
                .Select(l => double.Parse(l.Trim(), CultureInfo.InvariantCulture)).ToArray();
            if (values.Length < 6)
            {
                return null;
            }
            // Pixel size x, rotation y, rotation x, pixel size y (negative), centre of the top left pixel.
            double left = values[4] - values[0] / 2;
            double top = values[5] - values[3] / 2;
            return new Extent(left, top + values[3] * height, left + values[0] * width, top);
        }
    }

    /// <summary>An image held in memory.</summary>
    public class InRamImageData : ImageData
    {
        public InRamImageData(Bitmap image)
        {
            SetBitmap(image);
            Bounds = new RasterBounds(image.Height, image.Width, new Extent(0, 0, image.Width, image.Height));
        }

        public InRamImageData(Bitmap image, Extent extent)
            : this(image)
        {
            Bounds = new RasterBounds(image.Height, image.Width, extent);
        }
    }
}
