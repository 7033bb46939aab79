/*
 * Checks ShapePointUpdater. It reads the vertices of points and polylines from a list of mixed
 * objects into parallel X and Y arrays, and later writes changed arrays back in the same order
 * while keeping Z.
 */
using System.Collections.Generic;
using GALMETRA.DataManagement.Core.Geometry;
using GALMETRA.ShapeFiles;
using Xunit;

namespace GALMETRA.Tests.ShapeFiles
{
    public class ShapePointUpdaterTests
    {
        // Points and a two-part polyline go out as flat XY arrays and come back shifted, in order.
        [Fact]
        public void FlattensAndWritesBackPointsAndPolylines()
        {
            var point = new Point3D(1, 2, 9);
            var line = new Polyline3D();
            line.AddPoint(0, 10, 20, 5);
            line.AddPoint(1, 30, 40, 6);
            line.AddPoint(1, 50, 60, 7);
            // The null and the string are entries that are neither points nor polylines; they are
            // skipped and take no array slots.
            var shapes = new List<object> { point, null, "other", line };

            // Order is the point first, then the polyline's vertices part by part, which gives 4
            // slots, 0 to 3.
            Assert.True(ShapePointUpdater.GetXYArray(shapes, out var x, out var y));
            Assert.Equal(new double[] { 1, 10, 30, 50 }, x);
            Assert.Equal(new double[] { 2, 20, 40, 60 }, y);

            for (int i = 0; i < x.Length; i++) { x[i] += 100; y[i] -= 100; }
            Assert.True(ShapePointUpdater.UpdateWithXYArray(shapes, x, y));

            Assert.Equal(101, point.X);
            Assert.Equal(-98, point.Y);
            Assert.Equal(9, point.Z);
            // line[1].Points[1] is the last vertex, slot 3: 50+100 = 150 and 60-100 = -40, and Z
            // stays 7.
            Assert.Equal(150, line[1].Points[1].X);
            Assert.Equal(-40, line[1].Points[1].Y);
            Assert.Equal(7, line[1].Points[1].Z);
        }

        // Short arrays leave the last points as they were; mismatched lengths change nothing.
        [Fact]
        public void ShortArraysStopAndMismatchedArraysAreRefused()
        {
            var a = new Point3D(1, 1);
            var b = new Point3D(2, 2);
            var shapes = new List<object> { a, b };

            // The lengths 2 and 1 differ, so the call returns false and a.X stays 1.
            Assert.False(ShapePointUpdater.UpdateWithXYArray(shapes, new double[] { 5, 6 }, new double[] { 7 }));
            Assert.Equal(1, a.X);

            // Equal lengths of 1 update only a; b has no slot and keeps X = 2, yet the call still
            // returns true.
            Assert.True(ShapePointUpdater.UpdateWithXYArray(shapes, new double[] { 5 }, new double[] { 7 }));
            Assert.Equal(5, a.X);
            Assert.Equal(2, b.X);
        }
    }
}
