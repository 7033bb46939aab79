/*
 * Tests the interpolation engine: gridding XYZ samples by inverse distance and nearest neighbour,
 * bilinear lookup on a rectangle, reading XYZ files and grids with SurferGridReader and
 * ESRIGridReader, and saving and reloading XML settings. Each test writes its input into its own
 * temporary folder. It builds the settings XML with Settings, applies it with TranslateSettings,
 * and calls Interpolate before reading values with GetValueAt or writing a grid with MakeGridFile.
 * Most expected values are worked out by hand from the four Corners samples.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using GALMETRA.Interpolation;
using Interpolator;
using Xunit;
using Engine = GALMETRA.Interpolation.Interpolators.Interpolator;

namespace GALMETRA.Tests.InterpolationEngine
{
    public class InterpolationEngineTests : IDisposable
    {
        /// <summary>
        /// The GUID keeps folders apart. xUnit makes a new instance for each test, so each test
        /// gets its own folder, which Dispose deletes.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "interp079_" + Guid.NewGuid().ToString("N"));

        public InterpolationEngineTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Always writes points.xyz, so a second call in the same test replaces the first file's
        /// contents.
        /// </summary>
        private string WriteXyz(string text)
        {
            string path = Path.Combine(_dir, "points.xyz");
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// The items the engine reads, keyed by Name, as one Interpolator node.
        /// </summary>
        private static string Settings(string datFile, string grdFile, double x0, double x1, int nx, double y0, double y1, int ny, int neighbours, bool logInt = false)
        {
            // Formats one Item element with Key and Name both set to name. InvariantCulture keeps
            // decimal points in the doubles whatever the thread culture is.
            Func<string, string, string, string> item = (name, type, value) =>
                string.Format(CultureInfo.InvariantCulture, "<Item Key=\"{0}\" Name=\"{0}\" Type=\"{1}\" Value=\"{2}\" Description=\"\" Visible=\"true\"/>", name, type, value);
            var sb = new StringBuilder("<Interpolator Type=\"0\">");
            sb.Append(item("X_Start", "double", x0.ToString(CultureInfo.InvariantCulture)));
            sb.Append(item("X_End", "double", x1.ToString(CultureInfo.InvariantCulture)));
            sb.Append(item("X_Nodes", "int", nx.ToString()));
            sb.Append(item("Y_Start", "double", y0.ToString(CultureInfo.InvariantCulture)));
            sb.Append(item("Y_End", "double", y1.ToString(CultureInfo.InvariantCulture)));
            sb.Append(item("Y_Nodes", "int", ny.ToString()));
            sb.Append(item("Log_Int", "bool", logInt ? "true" : "false"));
            sb.Append(item("Restrict_Min_Value", "bool", "false"));
            sb.Append(item("Restrict_Max_Value", "bool", "false"));
            sb.Append(item("Value_Min", "double", "0"));
            sb.Append(item("Value_Max", "double", "0"));
            sb.Append(item("Grid_Type", "int", "0"));
            sb.Append(item("Z_Only", "bool", "false"));
            sb.Append(item("Num_Neighbors", "int", neighbours.ToString()));
            // The two file items are composite, and each carries a nested hidden FileType item: 0
            // for the sample file and 1 for the grid file. Paths go into the XML as given, without
            // escaping.
            sb.Append("<Item Key=\"Dat_File\" Name=\"Dat_File\" Type=\"file\" Value=\"" + datFile + "\" Description=\"\" Visible=\"true\" Composite=\"true\" FileType=\"0\">"
                + "<Item Key=\"FileType\" Name=\"FileType\" Type=\"int\" Value=\"0\" Description=\"\" Visible=\"false\"/></Item>");
            sb.Append("<Item Key=\"Grd_File\" Name=\"Grd_File\" Type=\"file\" Value=\"" + grdFile + "\" Description=\"\" Visible=\"true\" Composite=\"true\" FileType=\"1\">"
                + "<Item Key=\"FileType\" Name=\"FileType\" Type=\"int\" Value=\"1\" Description=\"\" Visible=\"false\"/></Item>");
            sb.Append("</Interpolator>");
            return sb.ToString();
        }

        /// <summary>
        /// Four samples at the corners of a 10 by 10 square: z = 10 at (0,0), 20 at (10,0), 30 at
        /// (0,10) and 40 at (10,10).
        /// </summary>
        private const string Corners = "0 0 10\n10 0 20\n0 10 30\n10 10 40\n";

        [Fact]
        public void InverseDistanceGridsPointsToSurferGrid()
        {
            string grd = Path.Combine(_dir, "out.grd");
            IInterpolator interpol = new TInterpolImpl();
            interpol.CreateInterpolator(InterpolatorType.InverseDistance, SettingsType.stXml);
            // A 3 by 3 grid over 0..10 puts nodes at 0, 5 and 10, and allowing up to 8 neighbours
            // takes in all four samples.
            interpol.Settings = Settings(WriteXyz(Corners), grd, 0, 10, 3, 0, 10, 3, 8);
            interpol.TranslateSettings();

            Assert.True(interpol.Interpolate());
            // A query on a sample point reproduces that sample's value. At the centre all four
            // weights are equal, giving (10 + 20 + 30 + 40) / 4 = 25.
            Assert.Equal(10, interpol.GetValueAt(0, 0, double.NaN), 9);
            Assert.Equal(40, interpol.GetValueAt(10, 10, double.NaN), 9);
            Assert.Equal(25, interpol.GetValueAt(5, 5, double.NaN), 9);
            // 1/d² weights: (10/25 + 20/25 + 30/125 + 40/125) / (2/25 + 2/125)
            Assert.Equal(1.76 / 0.096, interpol.GetValueAt(5, 0, double.NaN), 9);

            // A null file name writes to the Grd_File path from the settings, which is the path
            // read back below.
            interpol.MakeGridFile(null, TFileReader.TFileType.ftSurf6Asc, 0, 0);
            var reader = new SurferGridReader();
            Point3D[,] grid = reader.Read(grd);
            Assert.Equal(3, reader.Columns);
            Assert.Equal(3, reader.Rows);
            // grid[1, 0] is column 1, row 0, the node at x = 5, y = 0. It holds the same 1.76 /
            // 0.096 ≈ 18.33 as the direct query above.
            Assert.Equal(1.76 / 0.096, grid[1, 0].Z, 9);
            Assert.Equal(5, grid[1, 0].X, 9);
            Assert.Equal(40, reader.Max, 9);
        }

        [Fact]
        public void InverseDistanceWithManySamplesUsesTheFoundPoints()
        {
            // 441 samples of z = x + y take the closest-point-finder path (400 or more).
            var sb = new StringBuilder();
            for (int i = 0; i <= 20; i++)
                for (int j = 0; j <= 20; j++)
                    sb.AppendFormat(CultureInfo.InvariantCulture, "{0} {1} {2}\n", i, j, i + j);
            IInterpolator interpol = new TInterpolImpl();
            // A 5 by 5 grid over 0..20 that uses 4 neighbours.
            interpol.Settings = Settings(WriteXyz(sb.ToString()), Path.Combine(_dir, "many.grd"), 0, 20, 5, 0, 20, 5, 4);
            interpol.TranslateSettings();

            Assert.True(interpol.Interpolate());
            Assert.Equal(7, interpol.GetValueAt(3, 4, double.NaN), 9);
            // Worked: (3, 4) is a sample, so the result is exactly 7. (3.5, 4.5) is equally far
            // from the four samples (3,4), (4,4), (3,5) and (4,5), whose mean is (7 + 8 + 8 + 9) /
            // 4 = 8.
            Assert.Equal(8, interpol.GetValueAt(3.5, 4.5, double.NaN), 9);
        }

        [Fact]
        public void NearestNeighbourTakesTheClosestSample()
        {
            // Here the engine is made through Engine.Create instead of TInterpolImpl, and the
            // settings go in through DomSettings.
            Engine engine = Engine.Create(InterpolatorType.NearestNeighbour, SettingsType.stXml);
            engine.DomSettings = Settings(WriteXyz(Corners), Path.Combine(_dir, "nn.grd"), 0, 10, 3, 0, 10, 3, 1);
            engine.TranslateSettings();

            Assert.True(engine.Interpolate());
            Assert.Equal(30, engine.GetValueAt(0, 10), 9);
            Assert.Equal(20, engine.GetValueAt(9, 1), 9);
            // Worked: from (6, 7) the squared distances are 25 to (10,10), 45 to (0,10), 65 to
            // (10,0) and 85 to (0,0), so 40 wins. (9, 1) lies closest to (10, 0), giving 20.
            Assert.Equal(40, engine.GetValueAt(6, 7), 9);
            Assert.Equal(10, engine.RealMin, 9);
            Assert.Equal(40, engine.RealMax, 9);
        }

        [Fact]
        public void BilinearInterpolatesInsideTheGridOnly()
        {
            var imp = new TBiLintImpRect();
            imp.Reset(2, 2);
            imp.SetX(0, 0); imp.SetX(1, 10);
            imp.SetY(0, 0); imp.SetY(1, 20);
            // Worked: these corner values make the surface z = x + y, with the first index along X
            // and the second along Y. So (5, 10) gives 15 and (2.5, 5) gives 7.5.
            imp[0, 0] = 0; imp[1, 0] = 10; imp[0, 1] = 20; imp[1, 1] = 30;
            var bilint = new TBiLint { Implementation = imp };

            Assert.Equal(15, bilint.GetValueAt(5, 10), 9);
            Assert.Equal(2.5 + 5, bilint.GetValueAt(2.5, 5), 9);
            Assert.Equal(30, bilint.GetValueAt(10, 20), 9);
            // A point beyond the rectangle's x range yields NaN. A TBiLint without an
            // Implementation throws ArgumentException.
            Assert.True(double.IsNaN(bilint.GetValueAt(11, 5)));
            Assert.Throws<ArgumentException>(() => new TBiLint().GetValueAt(0, 0));
        }

        [Theory]
        [InlineData(TFileReader.TFileType.ftSurf6Bin)]
        [InlineData(TFileReader.TFileType.ftSurf7Bin)]
        public void BinarySurferGridsReadBackEveryRow(TFileReader.TFileType type)
        {
            string grd = Path.Combine(_dir, "bin.grd");
            IInterpolator interpol = new TInterpolImpl();
            // Two columns at x = 0 and 10, and three rows at y = 0, 5 and 10.
            interpol.Settings = Settings(WriteXyz(Corners), grd, 0, 10, 2, 0, 10, 3, 8);
            interpol.TranslateSettings();
            interpol.Interpolate();
            interpol.MakeGridFile(grd, type, 0, 0);

            Point3D[,] grid = new SurferGridReader().Read(grd);
            Assert.Equal(10, grid[0, 0].Z, 5);
            // Worked: at (0, 5) the squared distance is 25 to (0,0) and (0,10) and 125 to the
            // other two samples. That gives (10 + 30)/25 + (20 + 40)/125 = 2.08 over the weight
            // sum 0.096, about 21.67.
            Assert.Equal(2.08 / 0.096, grid[0, 1].Z, 4);
            Assert.Equal(5, grid[1, 1].Y, 9);
            Assert.Equal(40, grid[1, 2].Z, 5);
        }

        [Fact]
        public void XyzReaderReadsSamplesAndRejectsLogOfNonPositive()
        {
            TFileReader reader = TFileReader.Create(TFileReader.TFileType.ftASCII);
            // The second line starts with a tab, has runs of spaces and carries an extra token
            // after z; the reader still takes its first three numbers.
            reader.FileName = WriteXyz("1 2 3\n\t4   -5 6 extra\n");
            reader.Open();
            double x, y, z;
            Assert.True(reader.GetFirst(out x, out y, out z));
            Assert.Equal(new[] { 1.0, 2, 3 }, new[] { x, y, z });
            Assert.True(reader.GetNext(out x, out y, out z));
            Assert.Equal(new[] { 4.0, -5, 6 }, new[] { x, y, z });
            Assert.False(reader.GetNext(out x, out y, out z));
            // The minimum y and maximum x come from the samples read: -5 and 4.
            Assert.Equal(2, reader.GetNumSamples());
            Assert.Equal(-5, reader.GetMiny());
            Assert.Equal(4, reader.GetMaxx());

            TFileReader log = TFileReader.Create(TFileReader.TFileType.ftASCII);
            log.FileName = WriteXyz("0 0 100\n1 1 0\n");
            // With LogInt the reader yields ln(z). The sample with z = 0 has no logarithm and is
            // skipped, so only one sample is read.
            log.LogInt = true;
            log.Open();
            Assert.True(log.GetFirst(out x, out y, out z));
            Assert.Equal(Math.Log(100), z, 12);
            Assert.False(log.GetNext(out x, out y, out z));
        }

        [Fact]
        public void InverseDistanceFindsTheNearestOfSamplesOnOneNegativeEasting()
        {
            // 420 samples of z = y along x = -5 take the closest-point-finder path, whose x range
            // is widened around the single easting.
            var sb = new StringBuilder();
            for (int j = 0; j < 420; j++)
                sb.AppendFormat(CultureInfo.InvariantCulture, "-5 {0} {0}\n", j);
            IInterpolator interpol = new TInterpolImpl();
            // The grid spans x -10..0 around the line and y 0..419. With one neighbour, each query
            // returns the closest sample's z.
            interpol.Settings = Settings(WriteXyz(sb.ToString()), Path.Combine(_dir, "line.grd"), -10, 0, 3, 0, 419, 3, 1);
            interpol.TranslateSettings();

            Assert.True(interpol.Interpolate());
            Assert.Equal(100, interpol.GetValueAt(-5, 100.2, double.NaN), 9);
            // Worked: y = 100.2 is nearest the sample at y = 100, and (-4.6, 299.9) is nearest
            // (-5, 300), so z equals those y values.
            Assert.Equal(300, interpol.GetValueAt(-4.6, 299.9, double.NaN), 9);
        }

        [Fact]
        public void EsriGridWithoutNodataLineReadsEveryRow()
        {
            string asc = Path.Combine(_dir, "grid.asc");
            // The header has no NODATA line, so every line after cellsize is a data row. Rows run
            // from the top, which puts the first row at y = 10 with cellsize 10.
            File.WriteAllText(asc, "ncols 3\nnrows 2\nxllcorner 0\nyllcorner 0\ncellsize 10\n1 2 3\n4 5 6\n");
            var reader = new ESRIGridReader();
            Point3D[,] grid = reader.Read(asc);

            Assert.Equal(1, grid[0, 0].Z);
            Assert.Equal(10, grid[0, 0].Y);
            Assert.Equal(6, grid[2, 1].Z);
            // grid[2, 1] is column 2 of row 1: x = 2 × 10 = 20 in the bottom row, with value 6.
            Assert.Equal(20, grid[2, 1].X);
            Assert.Equal(1, reader.Min);
            Assert.Equal(6, reader.Max);
        }

        [Fact]
        public void SettingsWithADollarInAFilePathSaveAndReload()
        {
            // An administrative share path: the '$' is not the start of a reference.
            string dat = @"\\server\d$\wells\in.xyz";
            string first = Path.Combine(_dir, "share.xml");
            string second = Path.Combine(_dir, "share2.xml");
            // The settings file wraps the Interpolator node in a Project element.
            File.WriteAllText(first, "<?xml version='1.0'?><Project>" + Settings(dat, "out.grd", 0, 10, 3, 0, 10, 3, 8) + "</Project>");

            Engine engine = Engine.Create();
            Assert.True(engine.LoadSettings(first));
            // The save must write the path out so that a second load yields it unchanged.
            Assert.True(engine.SaveSettings(second));

            Engine reloaded = Engine.Create();
            Assert.True(reloaded.LoadSettings(second));
            Assert.Equal(dat, reloaded.DatFile);
        }

        [Fact]
        public void SettingsXmlRoundTrip()
        {
            string first = Path.Combine(_dir, "first.xml");
            string second = Path.Combine(_dir, "second.xml");
            File.WriteAllText(first, "<?xml version='1.0'?><Project>" + Settings("in.xyz", "out.grd", 0, 10, 3, 0, 10, 3, 8, true) + "</Project>");

            Engine engine = Engine.Create();
            Assert.True(engine.LoadSettings(first));
            Assert.True(engine.LogInt);
            // These two values are changed after loading and must come back from the saved file,
            // while XMax, DatFile and LogInt keep what the first file held.
            engine.XMin = 2.5;
            engine.GrdFileType = TFileReader.TFileType.ftSurf7Bin;
            Assert.True(engine.SaveSettings(second));

            Engine reloaded = Engine.Create();
            Assert.True(reloaded.LoadSettings(second));
            Assert.Equal(2.5, reloaded.XMin);
            Assert.Equal(10, reloaded.XMax);
            Assert.Equal(TFileReader.TFileType.ftSurf7Bin, reloaded.GrdFileType);
            Assert.Equal("in.xyz", reloaded.DatFile);
            Assert.True(reloaded.LogInt);
        }
    }
}
