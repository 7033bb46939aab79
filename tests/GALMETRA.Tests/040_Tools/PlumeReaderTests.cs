/*
 * Checks the plume reader against a NetCDF file built in WritePlume. An XML catalog attribute
 * names the elevation surfaces, the times and each time's data surfaces, and separate variables
 * hold the region corners, the times and 3 x 2 grids of values. The reader runs with a
 * PlumeReaderObserver attached. The test then asks the observer for the species, times, x/y/z
 * extents and the 3-D array of one time. A second test shows that a file without the catalog is
 * refused with InvalidPlumeFileException.
 */
using System;
using System.IO;
using System.Linq;
using GALMETRA.NetCDF;
using Tools.Readers;
using Xunit;

namespace GALMETRA.Tests.Tools
{
    public class PlumeReaderTests : IDisposable
    {
        private readonly string m_path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".nc");

        public void Dispose() { File.Delete(m_path); }

        /// <summary>
        /// Top and Bottom give the two z layers. Each DataCube lists one time's surfaces in the
        /// same top-then-bottom order, so the C0 surfaces belong to time 0 and the C1 surfaces to
        /// time 86400.
        /// </summary>
        private const string Catalog =
            "<Catalog3D>" +
            "<ElevationCube><Surface RefName=\"Top\" /><Surface RefName=\"Bottom\" /></ElevationCube>" +
            "<Schedule><Time Time=\"0\" /><Time Time=\"86400\" /></Schedule>" +
            "<Entity Caption=\"Benzene\" Category=\"Organic\" Min=\"0\" Max=\"9.5\">" +
            "<DataCube><Surface RefName=\"C0_top\" /><Surface RefName=\"C0_bottom\" /></DataCube>" +
            "<DataCube><Surface RefName=\"C1_top\" /><Surface RefName=\"C1_bottom\" /></DataCube>" +
            "</Entity></Catalog3D>";

        /// <summary>
        /// A 3 x 2 grid (x by y) of two layers over two times. The dimensions come in the order
        /// the plume generator writes them: two others, then x, then y.
        /// </summary>
        private void WritePlume()
        {
            var x = new NCDimension("x", 3);
            var y = new NCDimension("y", 2);
            using (var file = new NCFile(m_path, NCFile.FileMode.New))
            {
                // The test reads the four corners as x min, x max, y min and y max, giving x from
                // 100 to 130 and y from 200 to 220.
                file.DefineVariable<double>("Region_extent", new[] { new NCDimension("corner", 4) });
                file.DefineVariable<double>("Time", new[] { new NCDimension("time", 2) });
                // All six surfaces share the x and y dimensions, so each holds 3 * 2 = 6 values.
                foreach (string name in new[] { "Top", "Bottom", "C0_top", "C0_bottom", "C1_top", "C1_bottom" })
                    file.DefineVariable<double>(name, new[] { x, y });
                file.PutStringAttribute(null, "Catalog3D", Catalog);
                file.WriteVariable("Region_extent", new double[] { 100, 130, 200, 220 });
                file.WriteVariable("Time", new double[] { 0, 86400 });
                // Top runs from 10 to 15 and Bottom from -5 to 0, so the z extent is -5 to 15.
                file.WriteVariable("Top", new double[] { 10, 11, 12, 13, 14, 15 });
                file.WriteVariable("Bottom", new double[] { -5, -4, -3, -2, -1, 0 });
                // Each data surface is constant, so any cell shows which surface, and so which
                // time and layer, it came from.
                file.WriteVariable("C0_top", Enumerable.Repeat(1.0, 6).ToArray());
                file.WriteVariable("C0_bottom", Enumerable.Repeat(2.0, 6).ToArray());
                file.WriteVariable("C1_top", Enumerable.Repeat(3.0, 6).ToArray());
                file.WriteVariable("C1_bottom", Enumerable.Repeat(4.0, 6).ToArray());
            }
        }

        [Fact]
        public void Read_GivesTheObserverSpeciesExtentsAndEachTimesLayers()
        {
            WritePlume();
            var observer = new PlumeReaderObserver();
            var reader = new PlumeReader(m_path);

            // Read runs while the observer is attached, and the observer is only queried after the
            // using block.
            using (observer.Attach(reader))
                reader.Read();

            Assert.Equal("Benzene", observer.GetSpecies().Name);
            Assert.Equal(9.5, observer.GetSpecies().Max);
            Assert.Equal(new double[] { 0, 86400 }, observer.GetTimes());
            // Dimension is the number of grid points along the axis: 3 for x and 2 for y.
            Assert.Equal(new double[] { 100, 130, 3 }, new[] { observer.GetXExtent().Min, observer.GetXExtent().Max, observer.GetXExtent().Dimension });
            Assert.Equal(new double[] { 200, 220, 2 }, new[] { observer.GetYExtent().Min, observer.GetYExtent().Max, observer.GetYExtent().Dimension });
            // z runs from the lowest bottom to the highest top.
            Assert.Equal(new double[] { -5, 15, 2 }, new[] { observer.GetZExtent().Min, observer.GetZExtent().Max, observer.GetZExtent().Dimension });

            // The top surface ends up as the last layer of the array.
            double[,,] second = observer.GetArray(86400.0);
            // The indices run layer, y, x, because an index of 2 only fits the 3-wide x axis. Cell
            // [0, 1, 2] is the bottom layer (C1_bottom, value 4) and [1, 0, 0] is the top layer
            // (C1_top, value 3).
            Assert.Equal(4.0, second[0, 1, 2]);
            Assert.Equal(3.0, second[1, 0, 0]);
        }

        [Fact]
        public void Read_WithoutACatalog_ThrowsInvalidPlumeFile()
        {
            // The file has only a Time variable and no Catalog3D attribute.
            using (var file = new NCFile(m_path, NCFile.FileMode.New))
                file.DefineVariable<double>("Time", new[] { new NCDimension("time", 2) });

            Assert.Throws<InvalidPlumeFileException>(() => new PlumeReader(m_path).Read());
        }
    }
}
