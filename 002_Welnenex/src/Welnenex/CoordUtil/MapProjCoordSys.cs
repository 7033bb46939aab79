/*
 * XML record for a projected coordinate system: Type and Name attributes, then nested GeoCoordSys,
 * Projection and Unit elements and a Parameters list.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Welnenex.CoordUtil
{
    [XmlRoot("ProjCoordSys")]
    internal class MapProjCoordSys
    {
        public MapProjCoordSys()
        {
            type = -1;
            name = "";
            projection = new MapProjection();
            unit = new MapUnit();
            geo = new MapGeoCoordSys();
            // Starting with an empty list keeps the field non-null, so a fresh record serializes
            // an empty Parameters element and callers can add entries directly.
            parameters = new List<MapParameter>();
        }

        [XmlAttribute("Type")]
        public int type;

        [XmlAttribute("Name")]
        public string name;

        [XmlElement("GeoCoordSys")]
        public MapGeoCoordSys geo;

        [XmlElement("Projection")]
        public MapProjection projection;

        [XmlElement("Unit")]
        public MapUnit unit;

        //-----------------------
        // There is a parameter list if method is projection
        [XmlArray("Parameters")]
        [XmlArrayItem("Parameter",typeof(MapParameter))]
        public List<MapParameter> parameters;
    }
}
