using System;
using DotSpatial.Positioning;
using DotSpatial.Projections;
using Datum = DotSpatial.Positioning.Datum;

namespace GALMETRA.DataManagement.DotSpatialProjection
{
    /// <summary>
    /// A collection of handy extension methods for the datum transforms
    /// </summary>
    public static class DatumTransformStageExtensions
    {
        /// <summary>
        /// Creates a transform stage from an array of data. This is usually combined with a split
        /// on a csv file or a database row.
        /// </summary>
        /// <param name="data">
        /// string order: id,Datum from,Ellipsoid From,Source Datum,Datum to,Ellipsoid to,Destination Datum,Operation Method,Param1,Param2,Param3,Param4,Param5,Param6,Param7,Param8,Param9,Param10,Param11
        /// Ntv2 order uses only param 1 and is: id,datumfrom,ellipseFrom,sourceName,datumto,ellipseTo,destName,Operation,ntv2file, ignore...
        /// </param>
        public static DatumTransformStage FromDataArray(string[] data)
        {
            // Columns 8 to 17 must all parse as numbers, even the ones never used, so a short row
            // or a blank cell throws here before any stage is built.
            double paramA = Convert.ToDouble(data[8]);
            double paramB = Convert.ToDouble(data[9]);
            double paramC = Convert.ToDouble(data[10]);
            double paramD = Convert.ToDouble(data[11]);
            double paramE = Convert.ToDouble(data[12]);
            double paramF = Convert.ToDouble(data[13]);
            double paramG = Convert.ToDouble(data[14]);
            //these are parsed but unused.
            Convert.ToDouble(data[15]);
            Convert.ToDouble(data[16]);
            Convert.ToDouble(data[17]);
            string operation = data[7];
            // Columns 1 and 4 are read as datum EPSG codes. An unknown code would fail here,
            // because this overload does not null-check the lookup.
            Ellipsoid fromEllip = Datum.FromEpsgNumber(Convert.ToInt32(data[1])).Ellipsoid;
            Ellipsoid toEllip = Datum.FromEpsgNumber(Convert.ToInt32(data[4])).Ellipsoid;
            // Conversion below
            Spheroid fromSpheroid = EllipsoidToSpheroid(fromEllip);
            Spheroid toSpheroid = EllipsoidToSpheroid(toEllip);

            string fromDatum = data[3]; // source datum string
            string toDatum = data[6]; // destination datum string

            DatumTransformStage result = null;
            // The NTv2 row uses the fixed grid name "ntv2_0", and its parameter columns still have
            // to parse as numbers.
            if (operation == "NTv2")
            {
                result = new DatumTransformStage(fromDatum, toDatum, fromSpheroid, toSpheroid, "ntv2_0", false);
            }
            else if (paramD == 0 && paramE == 0 && paramF == 0)
            {
                // "Position Vector transformation (geocentric domain)"
                result = new DatumTransformStage(fromDatum, toDatum, fromSpheroid, toSpheroid, paramA, paramB, paramC);
            }
            else
            {
                // "Coordinate Frame rotation (geocentric domain)"
                result = new DatumTransformStage(fromDatum, toDatum, fromSpheroid, toSpheroid, paramA, paramB, paramC, paramD, paramE, paramF, paramG);
            }

            return result;
        }

        /// <summary>
        /// Creates a transform stage from an array of data. This is usually combined with a split
        /// on a csv file or a database row.
        /// </summary>
        /// <param name="data">
        /// string order: id,Datum from,Ellipsoid From,Source Datum,Datum to,Ellipsoid to,Destination Datum,Operation Method,Param1,Param2,Param3,Param4,Param5,Param6,Param7,Param8,Param9,Param10,Param11
        /// </param>
        /// <param name="datumFrom">
        /// EPSG number specifying the "source" geodetic datum
        /// </param>
        /// <param name="datumTo">
        /// EPSG number specifying the "target" geodetic datum
        /// </param>
        /// <param name="fromName">
        /// Text name for the "source" geodetic datum
        /// </param>
        /// <param name="toName">
        /// Text name for the "target" geodetic datum
        /// </param>
        public static DatumTransformStage FromDataArray2(string[] data, int datumFrom, int datumTo, string fromName, string toName)
        {
            // This layout keeps its seven parameters in columns 13 to 19. The datums come from the
            // arguments, not from the row.
            double paramA = Convert.ToDouble(data[13]);
            double paramB = Convert.ToDouble(data[14]);
            double paramC = Convert.ToDouble(data[15]);
            double paramD = Convert.ToDouble(data[16]);
            double paramE = Convert.ToDouble(data[17]);
            double paramF = Convert.ToDouble(data[18]);
            double paramG = Convert.ToDouble(data[19]);
            // Column 2 holds the method code. 9615 selects the grid shift, and every other code
            // falls through to the rotation test below.
            int n = Convert.ToInt32(data[2]);
            // The null-conditional lets an unknown EPSG number give a null spheroid instead of
            // throwing.
            Ellipsoid fromEllip = Datum.FromEpsgNumber(datumFrom)?.Ellipsoid;
            Ellipsoid toEllip = Datum.FromEpsgNumber(datumTo)?.Ellipsoid;
            // Conversion below
            Spheroid fromSpheroid = EllipsoidToSpheroid(fromEllip);
            Spheroid toSpheroid = EllipsoidToSpheroid(toEllip);

            DatumTransformStage result = null;

            if (n == 9615)  //NTv2 things.
            {
                result = new DatumTransformStage(fromName, toName, fromSpheroid, toSpheroid, "ntv2_0", false);
            }
            else if (paramD == 0 && paramE == 0 && paramF == 0)
            {
                // "Position Vector transformation (geocentric domain)"
                result = new DatumTransformStage(fromName, toName, fromSpheroid, toSpheroid, paramA, paramB, paramC);
            }
            else
            {
                // "Coordinate Frame rotation (geocentric domain)"
                result = new DatumTransformStage(fromName, toName, fromSpheroid, toSpheroid, paramA, paramB, paramC, paramD, paramE, paramF, paramG);
            }
            return result;
        }

        /// <summary>Gets you a tranform stage that has been reversed so that the deltas are pointed the other way.</summary>
        public static DatumTransformStage Reverse(this IDatumTransformStage stage, Spheroid fromSpheroid, Spheroid toSpheroid)
        {
            // The spheroids are passed in rather than read from the stage. FromDatum and ToDatum
            // are copied unchanged, so only the deltas point the other way.
            if (stage.Method == TransformMethod.GridShift)
            {
                // The same grid table is kept, and the last argument set to true marks it for
                // inverse use.
                return new DatumTransformStage(stage.FromDatum, stage.ToDatum, fromSpheroid, toSpheroid, stage.GridShiftTable, true);
            }

            if (stage.Method == TransformMethod.PositionVector)
            {
                // Every parameter is negated. For example, deltas of (100, -20, 5) become (-100,
                // 20, -5).
                return new DatumTransformStage(stage.FromDatum, stage.ToDatum, fromSpheroid, toSpheroid,
                                               -1 * stage.DeltaX, -1 * stage.DeltaY, -1 * stage.DeltaZ);
            }

            if (stage.Method == TransformMethod.CoordinateFrame)
            {
                return new DatumTransformStage(stage.FromDatum, stage.ToDatum, fromSpheroid, toSpheroid,
                                               -1 * stage.DeltaX, -1 * stage.DeltaY, -1 * stage.DeltaZ,
                                               -1 * stage.RotateX, -1 * stage.RotateY, -1 * stage.RotateZ,
                                               -1 * stage.DeltaScale);
            }
            // Any method other than these three has no inverse here.
            throw new InvalidOperationException("Cannot create an inverse for the supplied DatumTransformStage.");
        }

        private static Spheroid EllipsoidToSpheroid(Ellipsoid ellipsoid)
        {
            // Null passes through, so a missing datum gives a null spheroid instead of an
            // exception.
            if (ellipsoid == null) return null;
            var s = new Spheroid();
            // Both radii are converted to meters before their Value is read, whatever unit the
            // ellipsoid carries.
            var dist = ellipsoid.EquatorialRadius;
            dist = dist.ToUnitType(DistanceUnit.Meters);
            s.EquatorialRadius = dist.Value;
            dist = ellipsoid.PolarRadius;
            dist = dist.ToUnitType(DistanceUnit.Meters);
            s.PolarRadius = dist.Value;
            s.InverseFlattening = ellipsoid.InverseFlattening;
            return s;
        }
    }
}
