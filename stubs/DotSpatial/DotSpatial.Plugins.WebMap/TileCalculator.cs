// Stands in for DotSpatial.Plugins.WebMap.Tiling.TileCalculator (DotSpatial): the spherical
// mercator tile system of web maps (256-pixel tiles, zoom level n being 2^n tiles across):
// latitude/longitude to pixels and tiles and back, the zoom level that fits an extent, and the
// stitching of fetched tiles into one image.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using NetTopologySuite.Geometries;
using Point = NetTopologySuite.Geometries.Point;

namespace DotSpatial.Plugins.WebMap.Tiling
{
    public static class TileCalculator
    {
        private const int TileSize = 256;
        private const double MaxLatitude = 85.05112878;

        public static double Clip(double n, double minValue, double maxValue)
        {
            return Math.Min(Math.Max(n, minValue), maxValue);
        }

        /// <summary>Pixels across the whole world at the zoom level.</summary>
        public static int MapSize(int levelOfDetail)
        {
            return TileSize << levelOfDetail;
        }

        /// <summary>The tile (x, y) holding the longitude/latitude (coordinate x, y).</summary>
        public static Point LatLongToTileXy(Coordinate coordinate, int levelOfDetail)
        {
            double latitude = Clip(coordinate.Y, -MaxLatitude, MaxLatitude);
            double longitude = Clip(coordinate.X, -180, 180);
            double x = (longitude + 180) / 360;
            double sinLatitude = Math.Sin(latitude * Math.PI / 180);
            double y = 0.5 - Math.Log((1 + sinLatitude) / (1 - sinLatitude)) / (4 * Math.PI);
            int mapSize = MapSize(levelOfDetail);
            int pixelX = (int)Clip(x * mapSize + 0.5, 0, mapSize - 1);
            int pixelY = (int)Clip(y * mapSize + 0.5, 0, mapSize - 1);
            return new Point(pixelX / TileSize, pixelY / TileSize);
        }

        public static Point TileXyToTopLeftPixelXy(int tileX, int tileY)
        {
            return new Point(tileX * TileSize, tileY * TileSize);
        }

        public static Point TileXyToBottomRightPixelXy(int tileX, int tileY)
        {
            return new Point((tileX + 1) * TileSize - 1, (tileY + 1) * TileSize - 1);
        }

        /// <summary>The longitude (x) and latitude (y) of a pixel of the world image.</summary>
        public static Coordinate PixelXyToLatLong(int pixelX, int pixelY, int levelOfDetail)
        {
            double mapSize = MapSize(levelOfDetail);
            double x = Clip(pixelX, 0, mapSize - 1) / mapSize - 0.5;
            double y = 0.5 - Clip(pixelY, 0, mapSize - 1) / mapSize;
            double latitude = 90 - 360 * Math.Atan(Math.Exp(-y * 2 * Math.PI)) / Math.PI;
            return new Coordinate(360 * x, latitude);
        }

        /// <summary>The zoom level (0 to 18) whose tiles show the longitude/latitude extent across the bounds.</summary>
        public static int DetermineZoomLevel(Envelope envelope, Rectangle bounds)
        {
            double width = Math.Max(envelope.Width, 1e-9);
            double level = Math.Log(bounds.Width * 360.0 / (width * TileSize), 2);
            return (int)Clip(Math.Floor(level), 0, 18);
        }

        /// <summary>One image of the tiles ([column, row], missing ones left blank) at the opacity (0-100).</summary>
        public static Bitmap StitchTiles(Bitmap[,] bitmaps, int opacity)
        {
            int columns = bitmaps.GetLength(0), rows = bitmaps.GetLength(1);
            var result = new Bitmap(Math.Max(1, columns * TileSize), Math.Max(1, rows * TileSize));
            using (Graphics g = Graphics.FromImage(result))
            using (var attributes = new ImageAttributes())
            {
                attributes.SetColorMatrix(new ColorMatrix { Matrix33 = (float)Clip(opacity / 100.0, 0, 1) });
                for (int c = 0; c < columns; c++)
                {
                    for (int r = 0; r < rows; r++)
                    {
                        Bitmap tile = bitmaps[c, r];
                        if (tile != null)
                        {
                            g.DrawImage(tile, new Rectangle(c * TileSize, r * TileSize, TileSize, TileSize), 0, 0, tile.Width, tile.Height, GraphicsUnit.Pixel, attributes);
                        }
                    }
                }
            }
            return result;
        }
    }
}
