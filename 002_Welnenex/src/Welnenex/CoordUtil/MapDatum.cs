/*
 * XML-serializable datum record with Type and Name as attributes and a nested Spheroid element.
 * The constructor fills every field, and -1 with an empty name marks an unset datum.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Welnenex.CoordUtil
{
    [XmlRoot("Datum")]
    public class MapDatum
    {
        public MapDatum()
        {
            type = -1;
            name = "";
            spheroid = new MapSpheroid();
        }

        [XmlAttribute("Type")]
        public int type;

        [XmlAttribute("Name")]
        public string name;

        [XmlElement("Spheroid")]
        public MapSpheroid spheroid;
    }
}
