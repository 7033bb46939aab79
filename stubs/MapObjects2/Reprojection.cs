// Stands in for the projection engine inside ESRI MapObjects 2 (the work behind
// IMoGeoCoordSys.Transform and IMoProjCoordSys.Transform): each stand-in coordinate system is
// described to ProjNET (the ProjNET package), which converts the shape's coordinates.
using System;
using System.Collections.Generic;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

namespace ESRI.MapObjects2.Core
{
    internal static class Reprojection
    {
        private static readonly CoordinateSystemFactory s_factory = new CoordinateSystemFactory();

        private static readonly Dictionary<ProjectionConstants, string> s_classes = new Dictionary<ProjectionConstants, string>
        {
            { ProjectionConstants.moProjection_TransverseMercator, "Transverse_Mercator" },
            { ProjectionConstants.moProjection_GaussKruger, "Transverse_Mercator" },
            { ProjectionConstants.moProjection_Mercator, "Mercator_2SP" },
            { ProjectionConstants.moProjection_LambertConformalConic, "Lambert_Conformal_Conic_2SP" },
            { ProjectionConstants.moProjection_Albers, "Albers_Conic_Equal_Area" },
            { ProjectionConstants.moProjection_Polyconic, "Polyconic" },
            { ProjectionConstants.moProjection_Cassini, "Cassini_Soldner" },
            { ProjectionConstants.moProjection_LambertAzimuthalEqualArea, "Lambert_Azimuthal_Equal_Area" },
            { ProjectionConstants.moProjection_Orthographic, "Orthographic" },
            { ProjectionConstants.moProjection_DoubleStereographic, "Oblique_Stereographic" },
        };

        private static readonly Dictionary<ParameterTypeConstants, string> s_parameters = new Dictionary<ParameterTypeConstants, string>
        {
            { ParameterTypeConstants.moParm_FalseEasting, "false_easting" },
            { ParameterTypeConstants.moParm_FalseNorthing, "false_northing" },
            { ParameterTypeConstants.moParm_CentralMeridian, "central_meridian" },
            { ParameterTypeConstants.moParm_ScaleFactor, "scale_factor" },
            { ParameterTypeConstants.moParm_OriginLatitude, "latitude_of_origin" },
            { ParameterTypeConstants.moParm_StandardParallel1, "standard_parallel_1" },
            { ParameterTypeConstants.moParm_StandardParallel2, "standard_parallel_2" },
        };

        /// <summary>A Point gives a new Point in the target system; other shapes are not supported.</summary>
        public static object Transform(object from, object to, object shape)
        {
            Point point = shape as Point;
            if (point == null)
            {
                // MapObjects also transforms lines, polygons and rectangles; here every shape
                // other than a Point throws.
                throw new NotSupportedException("Only Point shapes can be transformed");
            }
            ICoordinateTransformation ct = new CoordinateTransformationFactory()
                .CreateFromCoordinateSystems(Describe(from), Describe(to));
            double[] xy = ct.MathTransform.Transform(new[] { point.X, point.Y });
            return new Point { X = xy[0], Y = xy[1] };
        }

        private static CoordinateSystem Describe(object cs)
        {
            GeoCoordSys geo = cs as GeoCoordSys;
            if (geo != null)
            {
                return Describe(geo);
            }
            ProjCoordSys proj = cs as ProjCoordSys;
            if (proj == null)
            {
                throw new ArgumentException("Not a coordinate system");
            }
            string className;
            if (proj.Projection == null || !s_classes.TryGetValue(proj.Projection.Type, out className))
            {
                // Projections outside s_classes throw, though MapObjects supports more projections
                // than these ten. Only the parameters that Catalog.Parameters lists for the
                // projection and that s_parameters can name are passed on; the others are dropped.
                throw new NotSupportedException("Projection not supported");
            }
            List<ProjectionParameter> parameters = new List<ProjectionParameter>();
            foreach (ParameterTypeConstants p in Catalog.Parameters(proj.Projection.Type))
            {
                string name;
                if (s_parameters.TryGetValue(p, out name))
                {
                    parameters.Add(new ProjectionParameter(name, proj.GetParameter(p)));
                }
            }
            double metres = proj.Unit == null || proj.Unit.factor <= 0 ? 1.0 : proj.Unit.factor;
            return s_factory.CreateProjectedCoordinateSystem(proj.Name, Describe(proj.GeoCoordSys),
                s_factory.CreateProjection(className, className, parameters), new LinearUnit(metres, proj.Unit == null ? "Meter" : proj.Unit.Name, "", 0, "", "", ""),
                new AxisInfo("East", AxisOrientationEnum.East), new AxisInfo("North", AxisOrientationEnum.North));
        }

        private static GeographicCoordinateSystem Describe(GeoCoordSys geo)
        {
            Spheroid spheroid = geo.Datum == null ? null : geo.Datum.Spheroid;
            if (spheroid == null || spheroid.Axis <= 0)
            {
                throw new NotSupportedException("Geographic system without a spheroid");
            }
            Ellipsoid ellipsoid = spheroid.Flattening > 0
                ? s_factory.CreateFlattenedSphere(spheroid.Name, spheroid.Axis, 1.0 / spheroid.Flattening, LinearUnit.Metre)
                : s_factory.CreateEllipsoid(spheroid.Name, spheroid.Axis, spheroid.Axis, LinearUnit.Metre);
            HorizontalDatum datum = s_factory.CreateHorizontalDatum(geo.Datum.Name, DatumType.HD_Geocentric, ellipsoid, null);
            double longitude = geo.PrimeMeridian == null ? 0.0 : geo.PrimeMeridian.Longitude;
            double radians = geo.Unit == null || geo.Unit.factor <= 0 ? Math.PI / 180.0 : geo.Unit.factor;
            return s_factory.CreateGeographicCoordinateSystem(geo.Name, new AngularUnit(radians), datum,
                s_factory.CreatePrimeMeridian("PrimeMeridian", AngularUnit.Degrees, longitude),
                new AxisInfo("Lon", AxisOrientationEnum.East), new AxisInfo("Lat", AxisOrientationEnum.North));
        }
    }
}
