/*
 * Checks the coordinate utility end to end. One test looks up a projected-system code from a datum
 * name, a zone number and a hemisphere flag, then projects a geographic point into that zone. The
 * other reads datum transformations from a project XML file and shows that one configured forward
 * entry also serves the reversed datum pair. Each test gets its own temporary file, removed in
 * Dispose.
 */
using System;
using System.IO;
using ESRI.MapObjects2.Core;
using Welnenex.CoordUtil;
using Xunit;

namespace GALMETRA.Tests.CoordUtil
{
    public class CoCoordUtilTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets a fresh path, and the GUID
        /// keeps parallel runs from sharing a file.
        /// </summary>
        private readonly string m_file = Path.Combine(Path.GetTempPath(), "coordproj_" + Guid.NewGuid().ToString("N") + ".xml");

        public void Dispose()
        {
            // File.Delete does not throw when the file is missing, so the projection test, which
            // never writes the file, still disposes cleanly.
            File.Delete(m_file);
        }

        [Fact]
        public void TransformShape_GeographicPointToUtmZoneFoundByName()
        {
            CoCoordUtil util = new CoCoordUtil();
            // For WGS 1984 with the flag set, the code is 32600 plus the zone: zone 33 gives
            // 32633.
            int utm = util.GetCoordSysUTM("WGS 1984", 33, true);
            Assert.Equal(32633, utm);
            GeoCoordSys wgs84 = new GeoCoordSys { Type = GeographicCoordSysConstants.moGeoCS_WGS1984 };
            // The returned integer is cast straight to the enum, so the lookup must produce values
            // in the enum's own numbering.
            ProjCoordSys zone = new ProjCoordSys { Type = (ProjectedCoordSysConstants)utm };

            object shape = null;
            Assert.True(util.TransformShape(wgs84, zone, new ESRI.MapObjects2.Core.Point { X = 15.0, Y = 52.0 }, ref shape));

            ESRI.MapObjects2.Core.Point point = (ESRI.MapObjects2.Core.Point)shape;
            // Zone 33's central meridian is 33 * 6 - 183 = 15 degrees east. A point on it gets
            // exactly the 500000 m false easting, so the check uses three decimals.
            Assert.Equal(500000.0, point.X, 3);
            Assert.Equal(5761038.21, point.Y, 1);
        }

        [Fact]
        public void CreateGeoTransForTransformation_ProjectDefaultThenReversedFromCache()
        {
            // One default entry from datum 6267 to datum 6326 (the NAD 1927 and WGS 1984 datums
            // used below), using method 8070.
            File.WriteAllText(m_file, "<CoordSettings><CustProjCoordSysList/><GeoTransformations>"
                + "<GeoTransformation DatumFrom=\"6267\" DatumTo=\"6326\" GeoTranMethod=\"8070\" Description=\"\" Zone=\"\" Default=\"1\"/>"
                + "</GeoTransformations></CoordSettings>");
            CoCoordUtil util = new CoCoordUtil();
            util.ProjectFile = m_file;
            GeoCoordSys nad27 = new GeoCoordSys { Type = GeographicCoordSysConstants.moGeoCS_NAD1927 };
            GeoCoordSys wgs84 = new GeoCoordSys { Type = GeographicCoordSysConstants.moGeoCS_WGS1984 };

            object geoTrans = null;
            // A return of 0 means a transformation was found. Here it matches the stored pair as
            // given, so the direction is Forward.
            Assert.Equal(0, util.CreateGeoTransForTransformation(nad27, wgs84, ref geoTrans));
            Assert.Equal(DirectionConstants.moDirection_Forward, ((GeoTransformation)geoTrans).Direction);

            object back = null;
            Assert.Equal(0, util.CreateGeoTransForTransformation(wgs84, nad27, ref back));
            Assert.Equal(8070, (int)((GeoTransformation)back).Type);
            Assert.Equal(DirectionConstants.moDirection_Reverse, ((GeoTransformation)back).Direction);
            // The reversed request gets its own object with the same method and Reverse direction;
            // it is not the instance handed out for the forward pair.
            Assert.NotSame(geoTrans, back);
        }
    }
}
