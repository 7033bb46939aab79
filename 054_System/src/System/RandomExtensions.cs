/*
 * Adds a Random extension that returns a random RGB color but avoids colors where every channel is
 * dark.
 */
using System.Drawing;

namespace System
{
    public static class RandomExtensions
    {
        //Use this if wanting something interesting to view
        public static Color NextNonBlackColor(this Random random)
        {
            int num = 50;
            int[] buffer = new int[3];
            buffer[0] = random.Next(256);
            buffer[1] = random.Next(256);
            buffer[2] = random.Next(256);
            // When all three channels are below 50, one randomly chosen channel is redrawn in
            // 50..255, so (10,20,30) might become (10,200,30).
            if (buffer[0] < num && buffer[1] < num && buffer[2] < num)
            {
                int index = random.Next(3);
                buffer[index] = random.Next(256 - num) + num;
            }
            return Color.FromArgb(buffer[0], buffer[1], buffer[2]);
        }
    }
}
