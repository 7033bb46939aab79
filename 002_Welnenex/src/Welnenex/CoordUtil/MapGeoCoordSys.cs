/*
 * XML-serializable geographic coordinate system that nests a datum, a prime meridian and a unit
 * under Type and Name attributes. The constructor creates each nested object, so none is null
 * after construction, and -1 marks an unset type.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Welnenex.CoordUtil
{
    [XmlRoot("GeoCoordSys")]
    public class MapGeoCoordSys
    {
        public MapGeoCoordSys()
        {
            type = -1;
            name = "";
            datum = new MapDatum();
            meridian = new MapPrimeMeridian();
            unit = new MapUnit();
        }

        [XmlAttribute("Type")]
        public int type;

        [XmlAttribute("Name")]
        public string name;

        [XmlElement("Datum")]
        public MapDatum datum;

        [XmlElement("PrimeMeridian")]
        public MapPrimeMeridian meridian;

        [XmlElement("Unit")]
        public MapUnit unit;
    }
}
