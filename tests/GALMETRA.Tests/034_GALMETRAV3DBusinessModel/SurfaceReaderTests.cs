/*
 * Checks how surfaces are read and built. Three text grid layouts and a fixed-width elevation
 * model go through SurfaceReader.GetSurface, and Surface.GetValue interpolation,
 * Triangle.Triangulate on small point sets and the schema a Surface describes itself with are also
 * covered. Each test instance gets its own random folder under the temp path, created in the
 * constructor and deleted with its contents in Dispose, and every grid is written there as ASCII
 * before it is read. Results are compared through Zs, which lists each point's z in index order:
 * points are stored row by row from the southern row, and missing cells read as -9999.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using GALMETRA.V3D.Business.Model;
using GALMETRA.V3D.Business.Model.Readers;
using Xunit;

namespace GALMETRA.Tests.BusinessModel
{
    public class SurfaceReaderTests : IDisposable
    {
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public SurfaceReaderTests() { Directory.CreateDirectory(m_dir); }

        public void Dispose() { Directory.Delete(m_dir, true); }

        private string Write(string name, string text)
        {
            string path = Path.Combine(m_dir, name);
            File.WriteAllText(path, text, Encoding.ASCII);
            return path;
        }

        private static double[] Zs(Surface s)
        {
            return Enumerable.Range(0, s.Count).Select(i => s.GetPoint(i).Z).ToArray();
        }

        [Fact]
        public void SurferAsciiGrid_IsReadSouthRowFirst_AndMinus999BecomesNoData()
        {
            // Header: DSAA, 3 columns by 2 rows, x from 0 to 20, y from 100 to 110, z range 1..6.
            // The x spacing is (20 − 0) / (3 − 1) = 10, which point 1 shows.
            string path = Write("a.grd", "DSAA\n3 2\n0 20\n100 110\n1 6\n1 2 3\n4 -999 6\n");

            Surface s = SurfaceReader.GetSurface(path);

            Assert.Equal(3, s.SizeX);
            Assert.Equal(2, s.SizeY);
            Assert.Equal(new double[] { 1, 2, 3, 4, -9999, 6 }, Zs(s));
            Assert.Equal(10, s.GetPoint(1).X);
            // Point 3 is the first column of the second row, and it has the upper y, 110, so the
            // first text row is the southern one.
            Assert.Equal(110, s.GetPoint(3).Y);
        }

        [Fact]
        public void SurferAsciiGrid_CutShort_FailsInsteadOfHanging()
        {
            // The header asks for 2 × 2 values, but only three follow.
            string path = Write("cut.grd", "DSAA\n2 2\n0 1\n0 1\n1 4\n1 2 3\n");

            var read = System.Threading.Tasks.Task.Run(() => SurfaceReader.GetSurface(path));

            // The read runs on a task. If it throws, Wait rethrows inside an AggregateException.
            // If it hung, Wait would return false after five seconds and the assertion would fail.
            Assert.Throws<AggregateException>(() => read.Wait(5000));
        }

        [Fact]
        public void EsriAsciiGrid_FlipsTheNorthFirstRows_AndMapsItsNoDataValue()
        {
            // Lower-left corner (100,200) and cell size 5; cells equal to -1 are no data.
            string path = Write("a.asc",
                "ncols 2\nnrows 2\nxllcorner 100\nyllcorner 200\ncellsize 5\nNODATA_value -1\n" +
                "7 8\n-1 4\n");

            Surface s = SurfaceReader.GetSurface(path);

            // The first text row is the northern one, so it ends up as grid row 1.
            Assert.Equal(new double[] { -9999, 4, 7, 8 }, Zs(s));
            // Row 0 sits at yllcorner and row 1 one cell size higher; point 3 is in column 1, at
            // 100 + 5.
            Assert.Equal(200, s.GetPoint(0).Y);
            Assert.Equal(205, s.GetPoint(2).Y);
            Assert.Equal(105, s.GetPoint(3).X);
        }

        /// <summary>
        /// Fixed-width fields are right-aligned within their width.
        /// </summary>
        private static string Field(string text, int width)
        {
            return text.PadLeft(width);
        }

        /// <summary>
        /// A USGS DEM of two profiles (columns) of three elevations each: record A, then one
        /// 1024-byte record B per profile, without line breaks.
        /// </summary>
        private string WriteDem(int secondStartY = 200)
        {
            // Record A is built field by field and padded to 1024 characters, with D exponents as
            // the format writes them. Spacings of 10 in x and y and a z scale of 1 are what the X,
            // Y and Z assertions below bear out.
            var a = new StringBuilder(new string(' ', 144));
            a.Append(Field("1", 6)).Append(Field("1", 6)).Append(Field("1", 6));
            a.Append(new string(' ', 366));
            a.Append(Field("2", 6)).Append(Field("2", 6)).Append(Field("4", 6));
            a.Append(Field("0.1000000000000000D+03", 24)).Append(Field("0.2000000000000000D+03", 24));
            a.Append(new string(' ', 144));
            a.Append(Field("0.5000000000000000D+02", 24)).Append(Field("0.6000000000000000D+02", 24));
            a.Append(new string(' ', 30));
            a.Append(Field("0.100000E+02", 12)).Append(Field("0.100000E+02", 12)).Append(Field("0.100000E+01", 12));
            a.Append(Field("1", 6)).Append(Field("2", 6));
            var text = new StringBuilder(a.ToString().PadRight(1024));
            for (int col = 0; col < 2; col++)
            {
                var b = new StringBuilder();
                // Each record B gives its profile's row and column, a count of 3, its start x and
                // y and a datum of 50, then its three samples: 1..3 for the first profile and 4..6
                // for the second.
                b.Append(Field("1", 6)).Append(Field((col + 1).ToString(), 6)).Append(Field("3", 6)).Append(Field("1", 6));
                b.Append(Field(string.Format("{0}.0D+00", 100 + 10 * col), 24)).Append(Field(string.Format("{0}.0D+00", col == 0 ? 200 : secondStartY), 24));
                b.Append(Field("50.0D+00", 24)).Append(new string(' ', 48));
                for (int row = 0; row < 3; row++)
                    b.Append(Field((col * 3 + row + 1).ToString(), 6));
                text.Append(b.ToString().PadRight(1024));
            }
            return Write("a.dem", text.ToString());
        }

        [Fact]
        public void UsgsDem_ReadsEachProfileAsAColumn_ScaledAboveItsDatum()
        {
            Surface s = SurfaceReader.GetSurface(WriteDem());

            Assert.Equal(2, s.SizeX);
            Assert.Equal(3, s.SizeY);
            // Row-major: (row 0: col 0, col 1), (row 1: ...), ... ; z = sample * 1.0 + 50.
            Assert.Equal(new double[] { 51, 54, 52, 55, 53, 56 }, Zs(s));
            Assert.Equal(110, s.GetPoint(1).X);
            // Point 4 is row 2, column 0: y = 200 + 2 × 10.
            Assert.Equal(220, s.GetPoint(4).Y);
        }

        [Fact]
        public void UsgsDem_AProfileStartingARowNorth_KeepsItsLastSample()
        {
            // With the second profile starting at y = 210, one spacing north, the grid needs rows
            // 200..230. The first profile leaves its top cell empty and the second leaves its
            // bottom one, so the rows read 51,-9999 / 52,54 / 53,55 / -9999,56.
            Surface s = SurfaceReader.GetSurface(WriteDem(210));

            Assert.Equal(4, s.SizeY);
            Assert.Equal(new double[] { 51, -9999, 52, 54, 53, 55, -9999, 56 }, Zs(s));
        }

        [Fact]
        public void GetValue_OnASingleRowGrid_InterpolatesAlongTheRow()
        {
            var s = new Surface(new Vertex[,] { { new Vertex(0, 0, 10), new Vertex(10, 0, 20), new Vertex(20, 0, 40) } });

            // x = 15 lies half-way between z 20 and z 40. With a single row, interpolation runs
            // along x only.
            Assert.Equal(30, s.GetValue(15, 0), 6);
        }

        [Fact]
        public void Triangulate_SquareWithCentre_GivesFourTrianglesAroundTheCentre()
        {
            var vertices = new List<Vertex> {
                new Vertex(0, 0, 0), new Vertex(10, 0, 0), new Vertex(10, 10, 0), new Vertex(0, 10, 0), new Vertex(5, 5, 1) };

            List<TriangleP> tris = Triangle.Triangulate(vertices);

            Assert.Equal(4, tris.Count);
            // Each of the four triangles uses the centre point, index 4.
            Assert.All(tris, t => Assert.Contains(4, new[] { t.p1, t.p2, t.p3 }));
        }

        [Fact]
        public void Triangulate_LeavesOutAPointThatRepeatsAnother()
        {
            // The fourth point sits 0.000001 from the second and is dropped, leaving one triangle
            // of the first three points.
            var vertices = new List<Vertex> {
                new Vertex(0, 0, 0), new Vertex(10, 0, 0), new Vertex(0, 10, 0), new Vertex(10, 0.000001, 0) };

            List<TriangleP> tris = Triangle.Triangulate(vertices);

            Assert.Single(tris);
            Assert.DoesNotContain(3, new[] { tris[0].p1, tris[0].p2, tris[0].p3 });
        }

        [Fact]
        public void SurfaceSchema_ReadsAsAGeometryDocument()
        {
            // The schema text that Surface gives is parsed as a geometry document.
            var geometry = GALMETRA.V3D.Schemas.Geometry.Geometry.Create(new Surface().GetSchema());

            Assert.Equal("quad", geometry[0].Kind);
            Assert.Equal(new[] { "SrfFacets", "SrfNormals" }, new[] { geometry[0].SubCollection[0].Key, geometry[0].SubCollection[1].Key });
        }
    }
}
