/*
 * Tests of DxfReader that write a small DXF text of group-code and value pairs to a temporary
 * file, run the reader over it with a DxfReaderObserver, and check the layers and entities the
 * observer collects. ReadSample builds a shared drawing: a layer table of two layers, then lines,
 * a 3D face, a text and a polyline placed on them. The block tests write their own drawings
 * instead. Each has a BLOCKS section and an INSERT that places the block stretched, scaled or
 * rotated.
 */
using System;
using System.IO;
using System.Linq;
using Tools;
using Tools.Readers;
using Xunit;

namespace GALMETRA.Tests.Tools
{
    /// <summary>
    /// xUnit makes a new instance for each test and disposes it afterwards, so each test deletes
    /// the file it wrote.
    /// </summary>
    public class DxfReaderTests : IDisposable
    {
        /// <summary>
        /// A random name for each instance, so tests never read one another's file.
        /// </summary>
        private readonly string m_path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".dxf");

        public void Dispose() { File.Delete(m_path); }

        /// <summary>
        /// Each argument becomes one line, written in the invariant culture so that doubles always
        /// use a dot; Pairs(0, "LINE") gives "0\r\nLINE\r\n", and the closing line break ends the
        /// last value.
        /// </summary>
        private static string Pairs(params object[] codesAndValues)
        {
            var lines = codesAndValues.Select(v => Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
            return string.Join("\r\n", lines) + "\r\n";
        }

        /// <summary>
        /// A LAYER table entry: group 2 holds the name, 70 the flags (0), 62 the colour number and
        /// 6 the line type.
        /// </summary>
        private static string Layer(string name, int color)
        {
            return Pairs(0, "LAYER", 2, name, 70, 0, 62, color, 6, "CONTINUOUS");
        }

        /// <summary>
        /// The table header's group 70 is 2, the number of layer entries that follow. The second
        /// LINE runs from (5, 5) to (5, 5) and has length zero. The POLYLINE's 66 of 1 says
        /// vertices follow up to SEQEND.
        /// </summary>
        private DxfReaderObserver ReadSample()
        {
            File.WriteAllText(m_path,
                Pairs(0, "SECTION", 2, "TABLES", 0, "TABLE", 2, "LAYER", 70, 2) +
                Layer("Roads", 3) + Layer("Wells", 5) +
                Pairs(0, "ENDTAB", 0, "ENDSEC", 0, "SECTION", 2, "ENTITIES") +
                Pairs(0, "LINE", 8, "Roads", 10, 0.0, 20, 0.0, 30, 0.0, 11, 10.0, 21, 0.0, 31, 0.0) +
                Pairs(0, "LINE", 8, "Roads", 10, 5.0, 20, 5.0, 30, 0.0, 11, 5.0, 21, 5.0, 31, 0.0) +
                Pairs(0, "3DFACE", 8, "Wells", 10, 0.0, 20, 0.0, 30, 1.0, 11, 1.0, 21, 0.0, 31, 1.0,
                      12, 1.0, 22, 1.0, 32, 1.0, 13, 0.0, 23, 1.0, 33, 1.0) +
                Pairs(0, "TEXT", 8, "Wells", 10, 2.0, 20, 3.0, 30, 0.0, 40, 1.5, 1, "W-1") +
                Pairs(0, "POLYLINE", 8, "Roads", 66, 1, 70, 0,
                      0, "VERTEX", 8, "Roads", 10, 0.0, 20, 0.0, 30, 0.0,
                      0, "VERTEX", 8, "Roads", 10, 0.0, 20, 4.0, 30, 0.0,
                      0, "VERTEX", 8, "Roads", 10, 3.0, 20, 4.0, 30, 0.0,
                      0, "SEQEND") +
                Pairs(0, "ENDSEC", 0, "EOF"));

            // Run reads the whole file and reports to the observer, which the tests then query.
            var observer = new DxfReaderObserver();
            new DxfReader(m_path).Run(observer);
            return observer;
        }

        [Fact]
        public void Read_SendsLayersAndEntitiesToTheObserver()
        {
            DxfReaderObserver observer = ReadSample();

            // The layers come back in the order the table lists them.
            Assert.Equal(new[] { "Roads", "Wells" }, observer.GetLayers().Select(l => l.LayerName).ToArray());
            var roads = observer.GetLayerEntities("Roads").ToList();
            var wells = observer.GetLayerEntities("Wells").ToList();
            // The zero-length line is dropped; the polyline's two segments arrive as lines.
            Assert.Equal(3, roads.Count(e => e is DxfReader.DXF_LINE));
            // The face and the text are each reported once, on the layer named by their group 8.
            Assert.Single(wells.OfType<DxfReader.DXF_FACE_3D>());
            Assert.Single(wells.OfType<DxfReader.DXF_TEXT>());
        }

        [Fact]
        public void Read_ACircleAndAnArcInAStretchedBlockAreScaledOnce()
        {
            // Block Ring holds a unit circle and a half arc from 0 to 180 degrees about its
            // origin. It is inserted at (10, 0) with x scale 2 (group 41) and y scale 1 (group
            // 42).
            File.WriteAllText(m_path,
                Pairs(0, "SECTION", 2, "BLOCKS", 0, "BLOCK", 2, "Ring", 10, 0.0, 20, 0.0, 30, 0.0,
                      0, "CIRCLE", 8, "0", 10, 0.0, 20, 0.0, 30, 0.0, 40, 1.0,
                      0, "ARC", 8, "0", 10, 0.0, 20, 0.0, 30, 0.0, 40, 1.0, 50, 0.0, 51, 180.0,
                      0, "ENDBLK", 0, "ENDSEC") +
                Pairs(0, "SECTION", 2, "ENTITIES", 0, "INSERT", 2, "Ring", 10, 10.0, 20, 0.0, 30, 0.0, 41, 2.0, 42, 1.0) +
                Pairs(0, "ENDSEC", 0, "EOF"));
            var observer = new DxfReaderObserver();
            new DxfReader(m_path).Run(observer);

            // An x scale of 2 makes both a 2 by 1 ellipse (part) around the insert point (10, 0).
            var shapes = observer.GetLayerEntities("0").OfType<DxfReader.DXF_POLYLINE>().ToList();
            Assert.Equal(2, shapes.Count);
            // Worked numbers: the rightmost point is 10 + 1 × 2 = 12 and the highest is 0 + 1 × 1
            // = 1, compared to 6 decimal places.
            Assert.All(shapes, p => Assert.Equal(12.0, p.m_vertices.Max(v => v.m_x), 6));
            Assert.All(shapes, p => Assert.Equal(1.0, p.m_vertices.Max(v => v.m_y), 6));
        }

        [Fact]
        public void Read_AnArcInARotatedBlockTurnsItsAnglesWithTheBlock()
        {
            // Block Bow holds a quarter arc centred at (1, 0). The insert at (10, 0) scales it by
            // 2 both ways and turns it 90 degrees (group 50).
            File.WriteAllText(m_path,
                Pairs(0, "SECTION", 2, "BLOCKS", 0, "BLOCK", 2, "Bow", 10, 0.0, 20, 0.0, 30, 0.0,
                      0, "ARC", 8, "0", 10, 1.0, 20, 0.0, 30, 0.0, 40, 1.0, 50, 0.0, 51, 90.0,
                      0, "ENDBLK", 0, "ENDSEC") +
                Pairs(0, "SECTION", 2, "ENTITIES", 0, "INSERT", 2, "Bow", 10, 10.0, 20, 0.0, 30, 0.0, 41, 2.0, 42, 2.0, 50, 90.0) +
                Pairs(0, "ENDSEC", 0, "EOF"));
            var observer = new DxfReaderObserver();
            new DxfReader(m_path).Run(observer);

            // Turned 90 degrees about (10, 0), the centre (1, 0) lands at (10, 2) and the quarter
            // from 0 to 90 degrees becomes the one from 90 to 180.
            var arc = observer.GetLayerEntities("0").OfType<DxfReader.DXF_ARC>().Single();
            // Worked numbers: the centre (1, 0) scaled by 2 is (2, 0), turned 90 degrees is (0,
            // 2), and moved to the insert point it is (10, 2). With equal scales the reader still
            // reports a DXF_ARC, where the stretched block above gave polylines.
            Assert.Equal(10.0, arc.m_x, 6);
            Assert.Equal(2.0, arc.m_y, 6);
            Assert.Equal(90.0, arc.m_sangle, 6);
            Assert.Equal(180.0, arc.m_eangle, 6);
        }

        [Fact]
        public void Read_GivesEachEntityTheHeightSourceOfItsOwnLayer()
        {
            DxfReaderObserver observer = ReadSample();

            // Assert.Same checks identity: each Roads entity must hold the very ZProvider object
            // of its layer, not an equal one.
            var roadsLayer = observer.GetLayers().Single(l => l.LayerName == "Roads");
            Assert.All(observer.GetLayerEntities("Roads"), e => Assert.Same(roadsLayer.ZProvider, e.ZProvider));
        }

        [Fact]
        public void Read_ALineWithoutItsOwnColorTakesItsLayerColor()
        {
            DxfReaderObserver observer = ReadSample();

            // No LINE on Roads carries a group 62, so each takes colour 3 from the Roads table
            // entry.
            Assert.All(observer.GetLayerEntities("Roads").OfType<DxfReader.DXF_LINE>(), l => Assert.Equal(3, l.DxfColor));
        }

        [Fact]
        public void Read_AnArcWithoutItsOwnColorTakesItsLayerColor()
        {
            // A single layer, so the table header's count is 1. The arc has no group 62 of its
            // own.
            File.WriteAllText(m_path,
                Pairs(0, "SECTION", 2, "TABLES", 0, "TABLE", 2, "LAYER", 70, 1) + Layer("Roads", 3) +
                Pairs(0, "ENDTAB", 0, "ENDSEC", 0, "SECTION", 2, "ENTITIES") +
                Pairs(0, "ARC", 8, "Roads", 10, 0.0, 20, 0.0, 30, 0.0, 40, 1.0, 50, 0.0, 51, 90.0) +
                Pairs(0, "ENDSEC", 0, "EOF"));
            var observer = new DxfReaderObserver();
            new DxfReader(m_path).Run(observer);

            // The arc is the layer's only entity, so Single also checks that nothing else was read
            // onto Roads.
            Assert.Equal(3, observer.GetLayerEntities("Roads").Single().DxfColor);
        }
    }
}
