/*
 * Checks ColorRamp's blending, range mapping, block removal, CLR text round trip and drawing. A
 * ramp starts as one block between two colors. SetColorAt splits a block at a position, and a
 * lookup blends linearly inside the block that holds the value.
 */
using System.Drawing;
using GALMETRA.Common;
using Xunit;

namespace GALMETRA.Tests.Common
{
    public class ColorRampTests
    {
        [Fact]
        public void BlendsBetweenStopsAndMapsAValueInARange()
        {
            var ramp = new ColorRamp(Color.FromArgb(0, 0, 0), Color.FromArgb(200, 100, 0));
            ramp.SetColorAt(Color.FromArgb(100, 100, 100), 0.5);

            // 0.25 is halfway through the black-to-gray block, so each channel is half of 100.
            // 0.75 is halfway from gray to (200, 100, 0), which gives (150, 100, 50).
            Assert.Equal(Color.FromArgb(50, 50, 50).ToArgb(), ramp.GetColorAt(0.25).ToArgb());
            Assert.Equal(Color.FromArgb(150, 100, 50).ToArgb(), ramp.GetColorAt(0.75).ToArgb());
            // A reversed range still runs from its smaller bound: 15 in 20..10 sits at 0.5.
            Assert.Equal(Color.FromArgb(100, 100, 100).ToArgb(), ramp.GetColorAt(15, 20, 10).ToArgb());
            // Values beyond 1 take the end color.
            Assert.Equal(Color.FromArgb(200, 100, 0).ToArgb(), ramp.GetColorAt(1.7).ToArgb());
        }

        [Fact]
        public void RemoveColorKeepsTheEndpoints()
        {
            // The third argument starts the ramp with three blocks, as the count of two after one
            // removal shows.
            var ramp = new ColorRamp(Color.Red, Color.Blue, 3);

            ramp.RemoveColor(0);

            Assert.Equal(2, ramp.ColorBlocks);
            // With the first block removed, the ramp still starts at red, and removing another
            // leaves a single block.
            Assert.Equal(Color.Red.ToArgb(), ramp.GetColorAt(0.0).ToArgb());
            ramp.RemoveColor(1);
            Assert.Equal(1, ramp.ColorBlocks);
        }

        [Fact]
        public void ClrTextKeepsAHardStepThroughARoundTrip()
        {
            var ramp = new ColorRamp(Color.FromArgb(255, 0, 0), Color.FromArgb(0, 0, 255));
            // Two colors at one position make a hard step: green ends the lower block and yellow
            // starts the upper one.
            ramp.SetColorAt(Color.FromArgb(0, 255, 0), Color.FromArgb(255, 255, 0), 0.5);

            string clr = ramp.ToCLR();
            var copy = ColorRamp.FromCLR(clr);

            Assert.StartsWith("ColorMap 3 0 4 2", clr);
            // The copy is rebuilt from the text alone, so its second block must start at 0.5 with
            // yellow and end at blue.
            Assert.Equal(2, copy.ColorBlocks);
            copy.GetColorBlock(1, out double low, out double high, out Color lowColor, out Color highColor);
            Assert.Equal(0.5, low);
            Assert.Equal(Color.FromArgb(255, 255, 0).ToArgb(), lowColor.ToArgb());
            Assert.Equal(Color.FromArgb(0, 0, 255).ToArgb(), highColor.ToArgb());
        }

        [Fact]
        public void DrawToPaintsTheRampAlongTheFillDirection()
        {
            var ramp = new ColorRamp(Color.FromArgb(255, 0, 0), Color.FromArgb(0, 0, 255));
            using (var bitmap = new Bitmap(100, 10))
            using (var g = Graphics.FromImage(bitmap))
            {
                // Right to left puts the start color, red, at the right edge and the end color,
                // blue, at the left.
                ramp.DrawTo(g, new Rectangle(0, 0, 100, 10), Direction.RightToLeft);

                Assert.True(bitmap.GetPixel(97, 5).R > 200 && bitmap.GetPixel(97, 5).B < 50);
                Assert.True(bitmap.GetPixel(2, 5).B > 200 && bitmap.GetPixel(2, 5).R < 50);
            }
        }
    }
}
