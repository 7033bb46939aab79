// Stands in for DotSpatial.Projections' GeographicInfo, Datum, Spheroid, DatumType, LinearUnit and
// AngularUnit (DotSpatial): the geographic part of a ProjectionInfo, read from its ProjNET system.
using ProjNet.CoordinateSystems;

namespace DotSpatial.Projections
{
    public class GeographicInfo
    {
        /// <summary>
        /// Only a ProjNet geographic system builds this here, and the constructor is internal.
        /// DotSpatial's GeographicInfo also has a public parameterless constructor.
        /// </summary>
        internal GeographicInfo(GeographicCoordinateSystem system)
        {
            Name = system.Name;
            Datum = new Datum(system.HorizontalDatum);
            Unit = new AngularUnit(system.AngularUnit.Name, system.AngularUnit.RadiansPerUnit);
        }

        public string Name { get; set; }

        public Datum Datum { get; set; }

        public AngularUnit Unit { get; set; }
    }

    public class Datum
    {
        internal Datum(HorizontalDatum datum)
        {
            Name = datum.Name;
            // "D_North_American_1983" is described as "North American 1983".
            string description = datum.Name ?? string.Empty;
            if (description.StartsWith("D_"))
            {
                description = description.Substring(2);
            }
            Description = description.Replace('_', ' ');
            Spheroid = new Spheroid
            {
                Name = datum.Ellipsoid.Name,
                EquatorialRadius = datum.Ellipsoid.SemiMajorAxis * datum.Ellipsoid.AxisUnit.MetersPerUnit,
                PolarRadius = datum.Ellipsoid.SemiMinorAxis * datum.Ellipsoid.AxisUnit.MetersPerUnit,
                InverseFlattening = datum.Ellipsoid.InverseFlattening
            };
            if (Description.Replace(" ", string.Empty).ToUpperInvariant() == "WGS1984")
            {
                DatumType = DatumType.WGS84;
            }
            else if (datum.Wgs84Parameters == null)
            {
                DatumType = DatumType.Unknown;
            }
            else
            {
                Wgs84ConversionInfo p = datum.Wgs84Parameters;
                DatumType = p.Ex == 0 && p.Ey == 0 && p.Ez == 0 && p.Ppm == 0 ? DatumType.Param3 : DatumType.Param7;
            }
        }

        public string Name { get; set; }

        public string Description { get; set; }

        public DatumType DatumType { get; set; }

        public Spheroid Spheroid { get; set; }
    }

    public class Spheroid
    {
        public string Name { get; set; }

        /// <summary>Semi-major axis in meters.</summary>
        public double EquatorialRadius { get; set; }

        /// <summary>Semi-minor axis in meters.</summary>
        public double PolarRadius { get; set; }

        public double InverseFlattening { get; set; }
    }

    public enum DatumType
    {
        Unknown,
        Param3,
        Param7,
        WGS84
    }

    public class LinearUnit
    {
        public LinearUnit(string name, double meters)
        {
            Name = name;
            Meters = meters;
        }

        public string Name { get; }

        /// <summary>Meters in one unit.</summary>
        public double Meters { get; }
    }

    public class AngularUnit
    {
        public AngularUnit(string name, double radians)
        {
            Name = name;
            Radians = radians;
        }

        public string Name { get; }

        /// <summary>Radians in one unit.</summary>
        public double Radians { get; }
    }
}
