/*
 * Converts between longitude/latitude and pixel positions on a Web Mercator tile map, where zoom
 * level z spans PixelNums[z] = 256·2^z pixels per axis. The public conversions measure pixels
 * relative to an image of given size centered on a map point, by way of absolute world-pixel
 * coordinates. CalcMapExtent uses them to find the geographic extent an image covers.
 * CalcZoomLevel uses that to find the deepest zoom whose image extent still contains a requested
 * extent.
 */
using System;
using GALMETRA.DataManagement.Interface;

namespace GALMETRA.DataManagement.ProjectManager
{
    // this is class for facilitating the calculation
    public class CoordHelperForGoogle
    {
        // Tile number at each zoom level
        static int[] TileNums = new int[] { 1, 2, 4, 8, 16, 32, 64, 128, 256,
                                            512, 1024, 2048, 4096, 8192,
                                            16384, 32768, 65536, 131072,
                                            262144, 524288 };

        // Pixel number at each zoom level
        static int[] PixelNums = new int[] { 256, 512, 1024, 2048, 4096, 8192,
                                            16384, 32768, 65536, 131072, 262144,
                                            524288, 1048576, 2097152, 4194304,
                                            8388608, 16777216, 33554432,
                                            67108864, 134217728 };

        //min and max latitude range in Google Map
        public const double MaxLatitude = 85.05112877980659;
        public const double MinLatitude = -85.05112877980659;

        public const double MaxLongitude = 180.0;
        public const double MinLongitude = -180.0;

        /// <summary>
        /// Zoom levels run from 0 to 19, matching the twenty entries of PixelNums. A zoom outside
        /// that range makes the table lookups throw.
        /// </summary>
        const int TotalZoomLevel = 20;

        // calculate zoom level from given extent
        public static int CalcZoomLevel(GeoMapExtent extent,
                                        int widthImage, int heightImage)
        {
            int zoomLevel = 0;

            GeoMapExtent imageMapExtent = new GeoMapExtent();

            double xMapCenter = extent.XCenter;
            double yMapCenter = extent.YCenter;

            // The search runs from the deepest zoom downward, so it returns the most detailed
            // level whose image extent contains the request. If none does, the loop leaves
            // zoomLevel at -1.
            for (zoomLevel = TotalZoomLevel - 1; zoomLevel >= 0; zoomLevel--)
            {
                CalcMapExtent(zoomLevel, widthImage, heightImage,
                              xMapCenter, yMapCenter, imageMapExtent);

                if (imageMapExtent.Contains(extent))
                {
                    break;
                }
            }

            // zoom level cannot be less than 0
            if (zoomLevel < 0)
            {
                zoomLevel = 0;
            }

            return zoomLevel;
        }
        // calculate the extent to download
        public static void CalcMapExtent(int zoomLevel, int widthImage, int heightImage,
                                      double xMapCenter, double yMapCenter,
                                      GeoMapExtent extent)
        {
            if (extent == null)
            {
                return;
            }
            // The edges are taken at pixel 0 and at width - 1 or height - 1, the outermost pixels
            // of the image.
            extent.Left = ConvertPixelToLong(zoomLevel, widthImage,
                                             xMapCenter, 0);

            extent.Top = ConvertPixelToLat(zoomLevel, heightImage,
                                           yMapCenter, 0);

            extent.Right = ConvertPixelToLong(zoomLevel, widthImage,
                                              xMapCenter, widthImage - 1);

            extent.Bottom = ConvertPixelToLat(zoomLevel, heightImage,
                                              yMapCenter, heightImage - 1);
        }
        // convert from geographic coordinates to image coordinates
        public static int ConvertLongToPixel(int zoomLevel, int widthImage,
                                             double xMapCenter, double lon)
        {
            int numOfPixels = PixelNums[zoomLevel];

            int x = ConvertLongToAbsoluteX(zoomLevel, lon);

            int xCenter = ConvertLongToAbsoluteX(zoomLevel, xMapCenter);

            // Offsets are measured from the image's center pixel and wrapped into [0,
            // PixelNums[z]). At zoom 0, with a 256-pixel image centered on longitude 0, longitude
            // 0 is absolute x 128, giving 128 - 128 + 128 = 128.
            return ModInt(x - xCenter + widthImage / 2, numOfPixels);
        }

        // convert from given image coodinates to geographic coordinates
        public static double ConvertPixelToLong(int zoomLevel, int widthImage,
                                                double xMapCenter, int xPixel)
        {
            int xCenter = ConvertLongToAbsoluteX(zoomLevel, xMapCenter);

            int x = xPixel + xCenter - widthImage / 2;

            return ConvertAbsoluteXToLong(zoomLevel, x);
        }

        public static int ConvertLatToPixel(int zoomLevel, int heightImage,
                                            double latMapCenter, double lat)
        {
            int y = ConvertLatToAbsoluteY(zoomLevel, lat);

            int yCenter = ConvertLatToAbsoluteY(zoomLevel, latMapCenter);

            // Unlike longitude, latitude offsets are not wrapped, so points off the image give
            // negative or oversized rows.
            return y - yCenter + heightImage / 2;
        }

        public static double ConvertPixelToLat(int zoomLevel, int heightImage,
                                               double yMapCenter, int yPixel)
        {
            int yCenter = ConvertLatToAbsoluteY(zoomLevel, yMapCenter);

            int y = yPixel + yCenter - heightImage / 2;

            return ConvertAbsoluteYToLat(zoomLevel, y);
        }

        private static int ConvertLongToAbsoluteX(int zoomLevel, double degLong)
        {
            int numOfPixels = PixelNums[zoomLevel];

            if (degLong == MinLongitude)
            {
                return 0;
            }
            if (degLong == MaxLongitude)
            {
                return numOfPixels;
            }
            // ModDouble keeps the sign of its input, so values fold into (-360, 360), and the
            // checks below bring them into [-180, 180]. For example, 540 becomes 180 and -450
            // becomes -90.
            degLong = ModDouble(degLong, 2 * MaxLongitude);
            if (degLong > MaxLongitude)
            {
                degLong -= 2 * MaxLongitude;
            }
            else if (degLong < MinLongitude)
            {
                degLong += 2 * MaxLongitude;
            }
            // Longitude scales linearly onto [0, width]. At zoom 1 (512 pixels), longitude 90
            // gives (90 + 180) / 360 * 512 = 384.
            return (int)((degLong + MaxLongitude) / 360.0 * numOfPixels);
        }

        private static double ConvertAbsoluteXToLong(int zoomLevel, int x)
        {
            int numOfPixels = PixelNums[zoomLevel];

            // These edges are returned directly because the wrap below would turn the full width
            // into 0, and so into -180.
            if (x == 0)
            {
                return MinLongitude;
            }

            if (x == numOfPixels)
            {
                return MaxLongitude;
            }

            x = ModInt(x, numOfPixels);

            return (double)x / (double)numOfPixels * 360 - MaxLongitude;
        }

        private static int ConvertLatToAbsoluteY(int zoomLevel, double degLat)
        {
            int numOfPixels = PixelNums[zoomLevel];
            // Dividing by MaxLongitude, which is 180, converts degrees to radians.
            double sinLat = Math.Sin(Math.PI * degLat / MaxLongitude);

            // Latitudes at or beyond the limits clamp to the top or bottom row, which also keeps
            // the logarithm below finite.
            if (degLat >= MaxLatitude)
            {
                return 0;
            }

            if (degLat <= MinLatitude)
            {
                return numOfPixels;
            }

            // g do the caculation
            double lat = 0.5 * Math.Log((1 + sinLat) / (1 - sinLat));
            // The Mercator y in radians is mapped from [-π, π] to [0, 1] and flipped so north gets
            // the smaller row. Latitude 0 lands at half the size, row 128 at zoom 0.
            lat = lat / Math.PI * 0.5 + 0.5;
            return (int)((1 - lat) * numOfPixels);
        }

        private static double ConvertAbsoluteYToLat(int zoomLevel, int y)
        {
            double latTemp;

            int numOfPixels = PixelNums[zoomLevel];

            // As with longitude, the edge rows are returned directly, since wrapping would turn
            // the full height into 0.
            if (y == 0)
            {
                return MaxLatitude;
            }

            if (y == numOfPixels)
            {
                return MinLatitude;
            }

            y = ModInt(y, numOfPixels);

            // do the calculation
            latTemp = 1 - (double)y / (double)numOfPixels;
            // Recovers the Mercator y in radians and applies the inverse 2·atan(e^y) − π/2, then
            // converts radians back to degrees. Row 128 at zoom 0 gives 0.5, then 0, then latitude
            // 0.
            latTemp = (latTemp - 0.5) * 2 * Math.PI;
            latTemp = 2 * Math.Atan(Math.Exp(latTemp)) - Math.PI / 2;

            return (latTemp / Math.PI * MaxLongitude);
        }

        /// <summary>
        /// Returns n modulo |d| in [0, |d|), even for negative n. For example, -5 with 256 gives
        /// 251.
        /// </summary>
        private static int ModInt(int n, int d)
        {
            if (d < 0)
            {
                d = -d;
            }

            n = n % d;

            if (n < 0)
            {
                n += d;
            }

            return n;
        }

        /// <summary>
        /// Truncating remainder whose sign follows n. For example, -540 with 360 gives -540 -
        /// (-1)(360) = -180.
        /// </summary>
        private static double ModDouble(double n, double d)
        {
            return n - (int)(n / d) * d;
        }
    }
}
