// Stands in for DotSpatial.Projections.Reproject, DatumTransform, DatumTransformStage,
// IDatumTransformStage and TransformMethod (DotSpatial): reprojection of interleaved x/y arrays.
// ProjNET converts between the systems; a datum transform stage (three or seven Helmert
// parameters) is applied between them on earth-centred coordinates.
using System;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

namespace DotSpatial.Projections
{
    public static class Reproject
    {
        private static readonly CoordinateTransformationFactory s_factory = new CoordinateTransformationFactory();
        private static readonly CoordinateSystemFactory s_systems = new CoordinateSystemFactory();

        /// <summary>
        /// Reprojects numPoints points of xy (x0, y0, x1, y1, ...) from startIndex on, in place.
        /// </summary>
        public static void ReprojectPoints(double[] xy, double[] z, ProjectionInfo source, ProjectionInfo dest, int startIndex, int numPoints)
        {
            ReprojectPoints(xy, z, source, 1.0, dest, 1.0, null, startIndex, numPoints);
        }

        /// <summary>
        /// Reprojects in place, applying the datum transform's stages (when given) between the two
        /// datums. Z values are left as they are.
        /// </summary>
        public static void ReprojectPoints(double[] xy, double[] z, ProjectionInfo source, double srcZtoMeter, ProjectionInfo dest, double dstZtoMeter, DatumTransform datumTransform, int startIndex, int numPoints)
        {
            // z, srcZtoMeter and dstZtoMeter are never read, and each point enters the
            // earth-centred step at height 0. DotSpatial's Reproject takes heights from z, scaled
            // by these factors, into the datum shift.
            if (source == null || dest == null)
            {
                throw new ArgumentNullException(source == null ? nameof(source) : nameof(dest));
            }
            if (datumTransform == null || datumTransform.Stages.Length == 0)
            {
                Transform(s_factory.CreateFromCoordinateSystems(source.System, dest.System).MathTransform, xy, startIndex, numPoints);
                return;
            }

            // source -> its latitude/longitude -> XYZ -> stages -> XYZ -> dest latitude/longitude -> dest
            GeographicCoordinateSystem sourceGeographic = Geographic(source.System);
            GeographicCoordinateSystem destGeographic = Geographic(dest.System);
            Transform(s_factory.CreateFromCoordinateSystems(source.System, sourceGeographic).MathTransform, xy, startIndex, numPoints);
            MathTransform toXyz = s_factory.CreateFromCoordinateSystems(sourceGeographic, Geocentric(sourceGeographic)).MathTransform;
            MathTransform fromXyz = s_factory.CreateFromCoordinateSystems(Geocentric(destGeographic), destGeographic).MathTransform;
            for (int i = startIndex; i < startIndex + numPoints; i++)
            {
                double[] xyz = toXyz.Transform(new[] { xy[i * 2], xy[i * 2 + 1], 0.0 });
                foreach (IDatumTransformStage stage in datumTransform.Stages)
                {
                    xyz = Helmert(stage, xyz);
                }
                double[] lonLat = fromXyz.Transform(xyz);
                xy[i * 2] = lonLat[0];
                xy[i * 2 + 1] = lonLat[1];
            }
            Transform(s_factory.CreateFromCoordinateSystems(destGeographic, dest.System).MathTransform, xy, startIndex, numPoints);
        }

        private static void Transform(MathTransform transform, double[] xy, int startIndex, int numPoints)
        {
            for (int i = startIndex; i < startIndex + numPoints; i++)
            {
                double[] point = transform.Transform(new[] { xy[i * 2], xy[i * 2 + 1] });
                xy[i * 2] = point[0];
                xy[i * 2 + 1] = point[1];
            }
        }

        private static GeographicCoordinateSystem Geographic(CoordinateSystem system)
        {
            return system as GeographicCoordinateSystem ?? ((ProjectedCoordinateSystem)system).GeographicCoordinateSystem;
        }

        private static GeocentricCoordinateSystem Geocentric(GeographicCoordinateSystem geographic)
        {
            return s_systems.CreateGeocentricCoordinateSystem(geographic.Name + " XYZ", geographic.HorizontalDatum, ProjNet.CoordinateSystems.LinearUnit.Metre, geographic.PrimeMeridian);
        }

        /// <summary>
        /// The three-parameter shift, or the seven-parameter Helmert transform with rotations in
        /// arc seconds and the scale in parts per million (coordinate frame: rotations of the axes;
        /// position vector: rotations of the point).
        /// </summary>
        private static double[] Helmert(IDatumTransformStage stage, double[] p)
        {
            if (stage.Method == TransformMethod.GridShift)
            {
                // Any grid-shift stage throws here. DotSpatial applies grid-shift stages from the
                // shift tables it ships with.
                throw new NotSupportedException("Grid shift transforms (" + stage.GridShiftTable + ") are not supported.");
            }
            double sign = stage.Method == TransformMethod.CoordinateFrame ? -1.0 : 1.0;
            double toRadians = Math.PI / (180.0 * 3600.0);
            double rx = sign * stage.RotateX * toRadians;
            double ry = sign * stage.RotateY * toRadians;
            double rz = sign * stage.RotateZ * toRadians;
            double scale = 1.0 + stage.DeltaScale * 1e-6;
            return new[]
            {
                stage.DeltaX + scale * (p[0] - rz * p[1] + ry * p[2]),
                stage.DeltaY + scale * (rz * p[0] + p[1] - rx * p[2]),
                stage.DeltaZ + scale * (-ry * p[0] + rx * p[1] + p[2])
            };
        }
    }

    public enum TransformMethod
    {
        PositionVector,
        CoordinateFrame,
        GridShift
    }

    public interface IDatumTransformStage
    {
        string FromDatum { get; }
        string ToDatum { get; }
        TransformMethod Method { get; }
        double DeltaX { get; }
        double DeltaY { get; }
        double DeltaZ { get; }
        double RotateX { get; }
        double RotateY { get; }
        double RotateZ { get; }
        double DeltaScale { get; }
        string GridShiftTable { get; }
    }

    public class DatumTransformStage : IDatumTransformStage
    {
        private DatumTransformStage(string fromDatum, string toDatum, Spheroid fromSpheroid, Spheroid toSpheroid)
        {
            FromDatum = fromDatum;
            ToDatum = toDatum;
            FromSpheroid = fromSpheroid;
            ToSpheroid = toSpheroid;
        }

        /// <summary>A grid shift through the named table (inverse: used backwards).</summary>
        public DatumTransformStage(string fromDatum, string toDatum, Spheroid fromSpheroid, Spheroid toSpheroid, string gridShiftTable, bool inverse)
            : this(fromDatum, toDatum, fromSpheroid, toSpheroid)
        {
            Method = TransformMethod.GridShift;
            GridShiftTable = gridShiftTable;
            Inverse = inverse;
        }

        /// <summary>A position vector transform that only shifts the earth-centred coordinates (meters).</summary>
        public DatumTransformStage(string fromDatum, string toDatum, Spheroid fromSpheroid, Spheroid toSpheroid, double dx, double dy, double dz)
            : this(fromDatum, toDatum, fromSpheroid, toSpheroid)
        {
            Method = TransformMethod.PositionVector;
            DeltaX = dx;
            DeltaY = dy;
            DeltaZ = dz;
        }

        /// <summary>A coordinate frame rotation: shift (m), rotations (arc seconds), scale (ppm).</summary>
        public DatumTransformStage(string fromDatum, string toDatum, Spheroid fromSpheroid, Spheroid toSpheroid, double dx, double dy, double dz, double rx, double ry, double rz, double ds)
            : this(fromDatum, toDatum, fromSpheroid, toSpheroid, dx, dy, dz)
        {
            Method = TransformMethod.CoordinateFrame;
            RotateX = rx;
            RotateY = ry;
            RotateZ = rz;
            DeltaScale = ds;
        }

        public string FromDatum { get; }
        public string ToDatum { get; }
        public Spheroid FromSpheroid { get; }
        public Spheroid ToSpheroid { get; }
        public TransformMethod Method { get; }
        public double DeltaX { get; }
        public double DeltaY { get; }
        public double DeltaZ { get; }
        public double RotateX { get; }
        public double RotateY { get; }
        public double RotateZ { get; }
        public double DeltaScale { get; }
        public string GridShiftTable { get; }
        public bool Inverse { get; }
    }

    public class DatumTransform
    {
        public DatumTransform(IDatumTransformStage[] stages)
        {
            Stages = stages ?? new IDatumTransformStage[0];
        }

        public IDatumTransformStage[] Stages { get; }
    }
}
