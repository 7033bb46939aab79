// Stands in for DotSpatial.Projections.ProjectionInfo (DotSpatial): a coordinate system kept as its
// ESRI text (the text of a .prj file) and read by ProjNET, which does the reprojection (Reproject).
using System;
using System.IO;
using System.Linq;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Projections;
using ProjNet.IO.CoordinateSystems;

namespace DotSpatial.Projections
{
    public class ProjectionInfo
    {
        private readonly string _esri;

        static ProjectionInfo()
        {
            // ESRI names of projections that ProjNET knows under their EPSG names.
            Alias("double_stereographic", "ObliqueStereographicProjection");
            Alias("hotine_oblique_mercator_azimuth_natural_origin", "HotineObliqueMercatorProjection");
            Alias("mercator_auxiliary_sphere", "PseudoMercator");
            Alias("cassini", "CassiniSoldnerProjection");
            Alias("gauss_kruger", "TransverseMercator");
        }

        private ProjectionInfo(string esri, CoordinateSystem system)
        {
            _esri = esri;
            System = system;
            Name = system.Name;
            GeographicCoordinateSystem geographic = system as GeographicCoordinateSystem
                ?? (system as ProjectedCoordinateSystem)?.GeographicCoordinateSystem;
            if (geographic != null)
            {
                GeographicInfo = new GeographicInfo(geographic);
            }
            ProjectedCoordinateSystem projected = system as ProjectedCoordinateSystem;
            Unit = projected != null
                ? new LinearUnit(projected.LinearUnit.Name, projected.LinearUnit.MetersPerUnit)
                : new LinearUnit("Meter", 1.0);
        }

        /// <summary>The ProjNET coordinate system read from the ESRI text.</summary>
        internal CoordinateSystem System { get; }

        public string Name { get; set; }

        /// <summary>The EPSG (or ESRI) code of the system; 0 when it was read from text alone.</summary>
        public int AuthorityCode { get; set; }

        public GeographicInfo GeographicInfo { get; }

        /// <summary>The linear unit of a projected system (meters for a geographic one).</summary>
        public LinearUnit Unit { get; }

        public bool IsLatLon => System is GeographicCoordinateSystem;

        /// <summary>True only for an earth-centred XYZ system, not for latitude/longitude.</summary>
        public bool IsGeocentric => System is GeocentricCoordinateSystem;

        public double? CentralMeridian => Parameter("central_meridian", "longitude_of_center", "longitude_of_origin");

        public double? FalseEasting => Parameter("false_easting");

        public double? FalseNorthing => Parameter("false_northing");

        /// <summary>The central meridian in radians.</summary>
        public double Lam0 => Radians(CentralMeridian);

        /// <summary>The latitude of origin in radians.</summary>
        public double Phi0 => Radians(Parameter("latitude_of_origin", "latitude_of_center", "central_parallel"));

        /// <summary>The first standard parallel in radians.</summary>
        public double Phi1 => Radians(Parameter("standard_parallel_1"));

        /// <summary>The second standard parallel in radians.</summary>
        public double Phi2 => Radians(Parameter("standard_parallel_2"));

        /// <summary>Reads ESRI coordinate-system text (PROJCS or GEOGCS).</summary>
        public static ProjectionInfo FromEsriString(string esriString)
        {
            if (string.IsNullOrWhiteSpace(esriString))
            {
                throw new ArgumentException("No coordinate system text", nameof(esriString));
            }
            string text = esriString.Trim();
            CoordinateSystem system = CoordinateSystemWktReader.Parse(text) as CoordinateSystem;
            if (system == null)
            {
                throw new ArgumentException("Not a coordinate system: " + text, nameof(esriString));
            }
            return new ProjectionInfo(text, system);
        }

        /// <summary>
        /// The system of an EPSG code: one of the named systems, or a UTM zone of WGS 1984, NAD 1983,
        /// NAD 1927 or ETRS 1989; null for any other code.
        /// </summary>
        public static ProjectionInfo FromEpsgCode(int epsgCode)
        {
            string esri = KnownCoordinateSystems.FindEsriString(epsgCode) ?? UtmZones.EsriString(epsgCode);
            if (esri == null)
            {
                return null;
            }
            ProjectionInfo info = FromEsriString(esri);
            info.AuthorityCode = epsgCode;
            return info;
        }

        /// <summary>Reads a .prj file.</summary>
        public static ProjectionInfo Open(string prjFilename)
        {
            return FromEsriString(File.ReadAllText(prjFilename));
        }

        public string ToEsriString()
        {
            return _esri;
        }

        public override bool Equals(object obj)
        {
            ProjectionInfo other = obj as ProjectionInfo;
            return other != null && Normalized(other._esri) == Normalized(_esri);
        }

        public override int GetHashCode()
        {
            return Normalized(_esri).GetHashCode();
        }

        public override string ToString()
        {
            return Name;
        }

        private static string Normalized(string esri)
        {
            return new string(esri.Where(c => !char.IsWhiteSpace(c)).ToArray()).ToUpperInvariant();
        }

        private double? Parameter(params string[] names)
        {
            IProjection projection = (System as ProjectedCoordinateSystem)?.Projection;
            if (projection == null)
            {
                return null;
            }
            for (int i = 0; i < projection.NumParameters; i++)
            {
                ProjectionParameter parameter = projection.GetParameter(i);
                if (names.Any(n => string.Equals(n, parameter.Name, StringComparison.OrdinalIgnoreCase)))
                {
                    return parameter.Value;
                }
            }
            return null;
        }

        private static double Radians(double? degrees)
        {
            return (degrees ?? 0.0) * Math.PI / 180.0;
        }

        private static void Alias(string esriName, string projNetClass)
        {
            Type type = typeof(MapProjection).Assembly.GetType("ProjNet.CoordinateSystems.Projections." + projNetClass);
            if (type != null)
            {
                ProjectionsRegistry.Register(esriName, type);
            }
        }
    }
}
