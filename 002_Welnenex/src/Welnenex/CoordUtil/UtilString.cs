/*
 * Builds readable text for the mapping library's coordinate-system parts, one part per line.
 * GeoSys2String combines the name with the unit, prime meridian and datum strings, and the datum
 * string appends the spheroid line. Each helper returns an empty string for null, so a missing
 * part leaves an empty line instead of failing.
 */
using System.Text;
using ESRI.MapObjects2.Core;

namespace Welnenex.CoordUtil
{
    public class UtilString
    {
        public static string Unit2String(Unit unit)
        {

            if (unit == null)
            {
                return "";
            }

            StringBuilder sbText = new StringBuilder();
            sbText.AppendFormat("Unit: {0} ({1})", unit.Name, Util.Double2String(unit.factor));
            return sbText.ToString();
        }
        public static string Meridian2String(PrimeMeridian meridian)
        {
            if (meridian == null)
            {
                return "";
            }


            StringBuilder sbText = new StringBuilder();
            sbText.AppendFormat("Prime Meridian: {0} ({1})", meridian.Name, Util.Double2String(meridian.Longitude));
            return sbText.ToString();
        }
        public static string Spheroid2String(Spheroid spheroid)
        {
            if (spheroid == null)
            {
                return "";
            }

            StringBuilder sbText = new StringBuilder();
            // The second number is the reciprocal of Flattening: a flattening of 0.0025 prints
            // 400.
            sbText.AppendFormat("Spheroid: {0} ({1},  {2})", spheroid.Name, Util.Double2String(spheroid.Axis),
                Util.Double2String(1.0 / spheroid.Flattening));
            return sbText.ToString();
        }


        public static string Datum2String(Datum datum)
        {
            if (datum == null)
            {
                return "";
            }

            StringBuilder sbText = new StringBuilder();
            sbText.AppendFormat("Datum: {0}\r\n{1}", datum.Name, Spheroid2String (datum.Spheroid));
            return sbText.ToString();
            
        }
        public static string GeoSys2String(GeoCoordSys geo)
        {
            StringBuilder sbText = new StringBuilder();
            if (geo == null)
            {
                return "";
            }
            sbText = new StringBuilder();
            // The datum text itself spans two lines, so the result has five lines when all parts
            // are present.
            sbText.AppendFormat("Name: {0}\r\n{1}\r\n{2}\r\n{3}", geo.Name, Unit2String(geo.Unit),
                Meridian2String(geo.PrimeMeridian), Datum2String(geo.Datum));
            return sbText.ToString();
        }
      

    }
}
