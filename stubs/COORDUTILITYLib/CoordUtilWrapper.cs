// Stands in for COORDSYSTYPE and the CoordUtilWrapper coclass of the COORDUTILITYLib type library
// (COM, the product's native coordinate utility). A coordinate system is given by its EPSG code:
// a geographic one (4xxx) or a WGS 1984 UTM zone, as the MapObjects 2 stand-in knows them; the
// conversion is that stand-in's, done by ProjNET.
using System;
using System.Globalization;
using ESRI.MapObjects2.Core;

namespace COORDUTILITYLib
{
    /// <summary>The kinds of coordinate reference system a project can have.</summary>
    public enum COORDSYSTYPE
    {
        cstLocalCRS = 0,
        cstProjCRS = 1,
        cstGeogCRS = 2,
        cstGRSCRS = 3,
        cstTempGRSCRS = 4
    }

    public class CoordUtilWrapper
    {
        /// <summary>
        /// Converts a coordinate pair written as text from one coordinate system to another; the
        /// results are written back as text. Blank text is left as it is; text that is not a
        /// number or a system that is not known throws.
        /// </summary>
        public void ConvertCoordStr(int nFromCoordSys, int nToCoordSys, ref string strX, ref string strY)
        {
            if (nFromCoordSys == nToCoordSys || string.IsNullOrWhiteSpace(strX) || string.IsNullOrWhiteSpace(strY))
            {
                return;
            }
            double x = double.Parse(strX, NumberStyles.Float, CultureInfo.InvariantCulture);
            double y = double.Parse(strY, NumberStyles.Float, CultureInfo.InvariantCulture);
            object from = CoordSys(nFromCoordSys);
            Point point = Transform(CoordSys(nToCoordSys), from, new Point { X = x, Y = y });
            strX = point.X.ToString("R", CultureInfo.InvariantCulture);
            strY = point.Y.ToString("R", CultureInfo.InvariantCulture);
        }

        private static object CoordSys(int code)
        {
            if (code >= 4000 && code < 5000)
            {
                return new GeoCoordSys { Type = (GeographicCoordSysConstants)code };
            }
            return new ProjCoordSys { Type = (ProjectedCoordSysConstants)code };
        }

        private static Point Transform(object to, object from, Point point)
        {
            GeoCoordSys geo = to as GeoCoordSys;
            object result = geo != null ? geo.Transform(from, point, null, null) : ((ProjCoordSys)to).Transform(from, point, null, null);
            return (Point)result;
        }
    }
}
