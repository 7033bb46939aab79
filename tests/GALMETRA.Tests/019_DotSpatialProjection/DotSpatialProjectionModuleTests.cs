using System;
using System.IO;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using Xunit;

namespace GALMETRA.Tests.DotSpatialProjection
{
    /// <summary>
    /// The projection module as the shell joins it: loaded by its catalog DLL name, it registers
    /// the project projection service behind CoreServices.Projection.
    /// </summary>
    public class DotSpatialProjectionModuleTests
    {
        /// <summary>
        /// Loads the module as a product whose catalog names it, into a fresh shell state the caller
        /// puts back. Its service looks for
        /// CoordSettings.xml in the working folder or the program's folder; the program's folder is
        /// bin/ for the shell, so the test works from there while it loads.
        /// </summary>
        private static ShellState LoadModule(out IProjectionService projection)
        {
            string folder = Environment.CurrentDirectory;
            var state = new ShellState(new TestProduct("ProjectionLoadTest", new[] { "GALMETRA.DataManagement.DotSpatialProjection.dll" }));
            Logger.LogFileFolder = Path.Combine(Path.GetTempPath(), "GALMETRA.Tests.019");
            Logger.LogFile = "load.log";
            try
            {
                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
                DependentModuleLoaderService.Run();
            }
            finally
            {
                Environment.CurrentDirectory = folder;
            }
            projection = CoreServices.Projection;
            return state;
        }

        [Fact]
        public void ProjectUtmCoordinatesConvertToLatLongAndBack()
        {
            using ShellState state = LoadModule(out IProjectionService projection);
            try
            {
                // NAD 1983 UTM zone 11N (EPSG 26911). By hand (Snyder's inverse series, GRS 1980):
                // E 600000, N 4000000 is 36.1395605 N, 115.8885220 W.
                projection.SetCoordinateSystem(26911, 0);
                Assert.True(projection.NeedCoordConversionForData());

                Assert.True(projection.ConvertProjectCoordinateSystemToLatLong(600000.0, 4000000.0, out double lon, out double lat));
                Assert.Equal(-115.8885220, lon, 6);
                Assert.Equal(36.1395605, lat, 6);

                Assert.True(projection.ConvertLatLongToProjectCoordinateSystem(lon, lat, out double x, out double y));
                Assert.Equal(600000.0, x, 0.02);
                Assert.Equal(4000000.0, y, 0.02);
            }
            finally
            {
                projection.SetCoordinateSystem(-1, 0);
            }
        }

        [Fact]
        public void ACoordinateSystemIsReadFromAPrjFileAndSetByItsEsriText()
        {
            using ShellState state = LoadModule(out IProjectionService projection);
            string prj = Path.Combine(Path.GetTempPath(), "GALMETRA.Tests.019.prj");
            try
            {
                File.WriteAllText(prj, projection.GetCoordinateSystem(26911).GetProjectionString());

                ICoordinateSystem fromFile = projection.GetCoordinateSystemFromFile(prj);
                // A project in lat/long (EPSG 4326) set to the UTM text: its tables now convert.
                projection.SetCoordinateSystem(4326, 0);
                projection.SetCoordinateSystem(fromFile.GetProjectionString(), 0);

                Assert.Equal("NAD_1983_UTM_Zone_11N", projection.ProjectCoordinateSystem.Name);
                Assert.True(projection.NeedCoordConversionForData());
                Assert.True(projection.ConvertProjectCoordinateSystemToLatLong(600000.0, 4000000.0, out double lon, out double lat));
                Assert.Equal(-115.8885220, lon, 6);
                Assert.Null(projection.GetCoordinateSystemFromFile(prj + ".missing"));
            }
            finally
            {
                File.Delete(prj);
                projection.SetCoordinateSystem(-1, 0);
            }
        }

        [Fact]
        public void ALatLongSystemIsGeographicAndAUtmSystemProjected()
        {
            using ShellState state = LoadModule(out IProjectionService projection);

            Assert.Equal(CoordinateType.Geographic, projection.GetCoordinateSystem(4326).CoordinateType);
            Assert.Equal(CoordinateType.Projected, projection.GetCoordinateSystem(26911).CoordinateType);
            Assert.Equal(CoordinateType.Geographic, projection.GetCoordinateSystem(projection.GetCoordinateSystem(4326).GetProjectionString()).CoordinateType);
        }

        [Fact]
        public void EpsgCode32611IsTheWgs1984UtmZone11N()
        {
            using ShellState state = LoadModule(out IProjectionService projection);
            try
            {
                // WGS 84 / UTM zone 11N, as a GPS-surveyed project stores it; 26911 is the NAD 1983 one.
                projection.SetCoordinateSystem(32611, 0);
                Assert.Equal("WGS_1984_UTM_Zone_11N", projection.ProjectCoordinateSystem.Name);
            }
            finally
            {
                projection.SetCoordinateSystem(-1, 0);
            }
        }

        [Fact]
        public void TheDefaultGeotransformationShiftsNad1927ToWgs1984()
        {
            using ShellState state = LoadModule(out IProjectionService projection);
            try
            {
                // NAD 1927 UTM zone 11N (EPSG 26711) through "NAD 1927 To WGS 1984 4" (EPSG 1173,
                // dX -8, dY 160, dZ 176 m); PROJ's cs2cs with +towgs84=-8,160,176 gives
                // 115.8893791 W, 36.1413583 N for E 600000, N 4000000.
                projection.SetCoordinateSystem(26711, 0);

                Assert.True(projection.ConvertProjectCoordinateSystemToLatLong(600000.0, 4000000.0, out double lon, out double lat));
                Assert.Equal(-115.8893791, lon, 6);
                Assert.Equal(36.1413583, lat, 6);
            }
            finally
            {
                projection.SetCoordinateSystem(-1, 0);
            }
        }
    }
}
