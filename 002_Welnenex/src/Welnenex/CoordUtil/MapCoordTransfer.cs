/*
 * XML-serializable records describing a projected coordinate system, its projection and its
 * parameters. ProjectionObjectHelper.CreateProjCoord turns a MapProjCoordSys into MapObjects2
 * objects, using only the type when it is positive and the nested projection, unit, geo and
 * parameters otherwise.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Welnenex.CoordUtil
{
    #region MapProjCoordSys - contains everything

    [XmlRoot("ProjCoord")]
    public class MapProjCoordSys
    {
        public MapProjCoordSys()
        {
        }

        /// <summary>
        /// -1 by default, so a fresh record takes the custom branch that reads the nested members.
        /// </summary>
        [XmlAttribute("Type")]
        public int type = -1;
        
        [XmlElement("Projection")]
        public MapProjection projection = null;
        
        [XmlElement("Unit")]
        public MapUnit unit = null;

        [XmlElement("GeoCoordSys")]
        public MapGeoCoordSys geo = null;

        /// <summary>
        /// XmlElement on a list writes each item as its own Parameter element directly under
        /// ProjCoord, with no wrapping element.
        /// </summary>
        [XmlElement("Parameter")]
        public List<MapParameter> parameters = null;
    }

    #endregion

    #region Projection

    [XmlRoot("Projection")]
    public class MapProjection
    {
        public MapProjection()
        {
            type = 43006;
            name = "";
            IsCustom = false;
        }

        /// <summary>
        /// CreateProjection applies this as the projection type whatever its sign.
        /// </summary>
        [XmlAttribute("Type")]
        public int type = 43006;

        [XmlAttribute("Name")]
        public string name = "";

        [XmlAttribute("IsCustom")]
        public bool IsCustom = false;
    }

    #endregion

    #region Parameter

    [XmlRoot("Parameter")]
    public class MapParameter
    {
        public MapParameter()
        {
            id = (int)ESRI.MapObjects2.Core.ParameterTypeConstants.moParm_FalseEasting;
            name = "";
            value = 0.0;
        }

        /// <summary>
        /// SetParameters casts this back to ParameterTypeConstants and passes it with value to
        /// SetParameter.
        /// </summary>
        [XmlAttribute("Type")]
        public int id = (int)ESRI.MapObjects2.Core.ParameterTypeConstants.moParm_FalseEasting;
        
        [XmlAttribute("Name")]
        public string name = "";

        [XmlAttribute("Value")]
        public double value = 0.0;
    }

    #endregion

    // MapUnit is built from SysStorage.cs, the fuller copy.

}
