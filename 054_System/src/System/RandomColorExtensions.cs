/*
 * Generates random opaque RGB colors; one variant moves near-black results away from black.
 */
using System.Drawing;

namespace System
{
    public static class RandomColorExtensions
    {
        public static Color NextNonBlackColor(this Random random)
        {
            int blackThreshold = 50;
            int[] rgb = new int[3] { random.Next(256), random.Next(256), random.Next(256) };
            // When all three channels are below 50, e.g. (10,20,30), one random channel is reset
            // to 50..255, since Next(206) yields 0..205 before 50 is added.
            if (rgb[0] < blackThreshold && rgb[1] < blackThreshold && rgb[2] < blackThreshold)
            {
                //The color is too black, move one (random) channel be numbers
                int index = random.Next(3);
                rgb[index] = random.Next(256 - blackThreshold) + blackThreshold;
            }
            return Color.FromArgb(rgb[0], rgb[1], rgb[2]);
        }

        public static Color NextColor(this Random random)
        {
            return Color.FromArgb(random.Next(256), random.Next(256), random.Next(256));
        }
    }
}
