// Stands in for DotSpatial.Projections' KnownCoordinateSystems, ProjectedSystems, GeographicSystems
// and CoordinateSystemCategory (DotSpatial): the named coordinate systems, grouped in categories
// whose systems are listed by name (Categories.cs holds the definitions), and the UTM zones that
// ProjectionInfo.FromEpsgCode builds from their zone number.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using DotSpatial.Projections.GeographicCategories;
using DotSpatial.Projections.ProjectedCategories;

namespace DotSpatial.Projections
{
    public static class KnownCoordinateSystems
    {
        public static ProjectedSystems Projected { get; } = new ProjectedSystems();

        public static GeographicSystems Geographic { get; } = new GeographicSystems();

        /// <summary>The ESRI text of the named system with this code, or null.</summary>
        internal static string FindEsriString(int code)
        {
            IEnumerable<CoordinateSystemCategory> categories = Projected.Categories.Concat(Geographic.Categories);
            ProjectionInfo info = categories.SelectMany(c => c.ToArray()).FirstOrDefault(p => p.AuthorityCode == code);
            return info?.ToEsriString();
        }
    }

    /// <summary>A group of categories, each a public field, listed by field name.</summary>
    public abstract class CoordinateSystemCategories
    {
        private FieldInfo[] Fields => GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
            .Where(f => typeof(CoordinateSystemCategory).IsAssignableFrom(f.FieldType))
            .OrderBy(f => f.MetadataToken).ToArray();

        public string[] Names => Fields.Select(f => f.Name).ToArray();

        internal IEnumerable<CoordinateSystemCategory> Categories => Fields.Select(f => (CoordinateSystemCategory)f.GetValue(this));

        public CoordinateSystemCategory GetCategory(string name)
        {
            return (CoordinateSystemCategory)Fields.FirstOrDefault(f => f.Name == name)?.GetValue(this);
        }
    }

    public class ProjectedSystems : CoordinateSystemCategories
    {
        public readonly ProjectedCategories.Africa Africa = new ProjectedCategories.Africa();
        public readonly ProjectedCategories.Asia Asia = new ProjectedCategories.Asia();
        public readonly ProjectedCategories.Europe Europe = new ProjectedCategories.Europe();
        public readonly NationalGrids NationalGrids = new NationalGrids();
        public readonly NationalGridsNorway NationalGridsNorway = new NationalGridsNorway();
        public readonly ProjectedCategories.NorthAmerica NorthAmerica = new ProjectedCategories.NorthAmerica();
        public readonly Polar Polar = new Polar();
        public readonly SouthAmerica SouthAmerica = new SouthAmerica();
        public readonly StatePlaneNad1927 StatePlaneNad1927 = new StatePlaneNad1927();
        public readonly StatePlaneNad1983 StatePlaneNad1983 = new StatePlaneNad1983();
        public readonly StatePlaneNad1983Feet StatePlaneNad1983Feet = new StatePlaneNad1983Feet();
        public readonly StatePlaneNad1983Harn StatePlaneNad1983Harn = new StatePlaneNad1983Harn();
        public readonly UtmNad1983 UtmNad1983 = new UtmNad1983();
        public readonly UtmWgs1984 UtmWgs1984 = new UtmWgs1984();
        public readonly UtmOther UtmOther = new UtmOther();
        public readonly ProjectedCategories.World World = new ProjectedCategories.World();
        public readonly WorldSpheroid WorldSpheroid = new WorldSpheroid();
    }

    public class GeographicSystems : CoordinateSystemCategories
    {
        public readonly GeographicCategories.Africa Africa = new GeographicCategories.Africa();
        public readonly Antarctica Antarctica = new Antarctica();
        public readonly GeographicCategories.Asia Asia = new GeographicCategories.Asia();
        public readonly Australia Australia = new Australia();
        public readonly GeographicCategories.Europe Europe = new GeographicCategories.Europe();
        public readonly GeographicCategories.NorthAmerica NorthAmerica = new GeographicCategories.NorthAmerica();
        public readonly Oceans Oceans = new Oceans();
        public readonly SpheroidBased SpheroidBased = new SpheroidBased();
        public readonly GeographicCategories.World World = new GeographicCategories.World();
    }

    /// <summary>The systems of one category, each a public field, listed by field name.</summary>
    public abstract class CoordinateSystemCategory
    {
        private FieldInfo[] Fields => GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
            .Where(f => f.FieldType == typeof(ProjectionInfo))
            .OrderBy(f => f.MetadataToken).ToArray();

        public string[] Names => Fields.Select(f => f.Name).ToArray();

        public ProjectionInfo[] ToArray()
        {
            return Fields.Select(f => (ProjectionInfo)f.GetValue(this)).ToArray();
        }

        public ProjectionInfo GetProjection(string name)
        {
            return (ProjectionInfo)Fields.FirstOrDefault(f => f.Name == name)?.GetValue(this);
        }

        /// <summary>
        /// Systems are parsed here from ESRI text and given their code. DotSpatial's categories
        /// build their systems from Proj4 strings.
        /// </summary>
        protected static ProjectionInfo Define(int code, string esriString)
        {
            ProjectionInfo info = ProjectionInfo.FromEsriString(esriString);
            info.AuthorityCode = code;
            return info;
        }
    }

    /// <summary>UTM zones of WGS 1984 (326zz north, 327zz south), NAD 1983 (269zz), NAD 1927 (267zz) and ETRS 1989 (258zz).</summary>
    internal static class UtmZones
    {
        private const string Wgs84 = "GEOGCS[\"GCS_WGS_1984\",DATUM[\"D_WGS_1984\",SPHEROID[\"WGS_1984\",6378137.0,298.257223563]],PRIMEM[\"Greenwich\",0.0],UNIT[\"Degree\",0.0174532925199433]]";
        private const string Nad83 = "GEOGCS[\"GCS_North_American_1983\",DATUM[\"D_North_American_1983\",SPHEROID[\"GRS_1980\",6378137.0,298.257222101]],PRIMEM[\"Greenwich\",0.0],UNIT[\"Degree\",0.0174532925199433]]";
        private const string Nad27 = "GEOGCS[\"GCS_North_American_1927\",DATUM[\"D_North_American_1927\",SPHEROID[\"Clarke_1866\",6378206.4,294.978698213898]],PRIMEM[\"Greenwich\",0.0],UNIT[\"Degree\",0.0174532925199433]]";
        private const string Etrs89 = "GEOGCS[\"GCS_ETRS_1989\",DATUM[\"D_ETRS_1989\",SPHEROID[\"GRS_1980\",6378137.0,298.257222101]],PRIMEM[\"Greenwich\",0.0],UNIT[\"Degree\",0.0174532925199433]]";

        public static string EsriString(int code)
        {
            int zone = code % 100;
            // Only these five UTM families, within the zone ranges below, are built here; any
            // other code gives null. DotSpatial's ProjectionInfo.FromEpsgCode looks codes up in
            // its own embedded table of definitions.
            switch (code / 100)
            {
                case 326: return zone >= 1 && zone <= 60 ? Utm("WGS_1984", Wgs84, zone, false) : null;
                case 327: return zone >= 1 && zone <= 60 ? Utm("WGS_1984", Wgs84, zone, true) : null;
                case 269: return zone >= 3 && zone <= 23 ? Utm("NAD_1983", Nad83, zone, false) : null;
                case 267: return zone >= 3 && zone <= 22 ? Utm("NAD_1927", Nad27, zone, false) : null;
                case 258: return zone >= 28 && zone <= 38 ? Utm("ETRS_1989", Etrs89, zone, false) : null;
                default: return null;
            }
        }

        private static string Utm(string datum, string geographic, int zone, bool south)
        {
            return string.Format(CultureInfo.InvariantCulture,
                "PROJCS[\"{0}_UTM_Zone_{1}{2}\",{3},PROJECTION[\"Transverse_Mercator\"],PARAMETER[\"False_Easting\",500000.0],PARAMETER[\"False_Northing\",{4:0.0}]," +
                "PARAMETER[\"Central_Meridian\",{5:0.0}],PARAMETER[\"Scale_Factor\",0.9996],PARAMETER[\"Latitude_Of_Origin\",0.0],UNIT[\"Meter\",1.0]]",
                datum, zone, south ? "S" : "N", geographic, south ? 10000000.0 : 0.0, zone * 6 - 183);
        }
    }
}
