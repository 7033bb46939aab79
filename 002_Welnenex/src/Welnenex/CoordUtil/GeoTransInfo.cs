/*
 * Holds one datum-pair transformation record. Records sort by source datum, then target datum,
 * then transformation id, with null ordered first; the manager's sorted list and forward scan rely
 * on this order. Clone makes a memberwise copy.
 */
using System;

namespace Welnenex.CoordUtil
{
    public class GeoTransInfo : IComparable<GeoTransInfo>, ICloneable
    {
        public int m_datumFrom;
        public int m_datumTo;
        public int m_geoTransformationId;
        public string sGeoTransDescription;
        public string m_zoneId;
        public int m_default;

        public int CompareTo(GeoTransInfo other)
        {
            if (other == null)
            {
                return 1;
            }
            if (m_datumFrom.CompareTo(other.m_datumFrom) == 0)
            {
                if (m_datumTo.CompareTo(other.m_datumTo) == 0)
                {
                    return m_geoTransformationId.CompareTo(other.m_geoTransformationId);
                }
                else
                {
                    return m_datumTo.CompareTo(other.m_datumTo);
                }
            }
            else
            {
                return m_datumFrom.CompareTo(other.m_datumFrom);
            }
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
