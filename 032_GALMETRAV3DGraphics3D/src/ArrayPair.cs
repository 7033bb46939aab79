/*
 * Stores up to five pairs of doubles, indexed [row, column], with a count the caller maintains.
 */
using System;

namespace GALMETRA.V3D.Graphics3D
{
    public class ArrayPair
    {
        public Double this[int a, int b]
        {
            get { return pairs[a,b]; }
            set { pairs[a, b] = value; }
        }

        public Int32 count = 0;
        private Double[,] pairs = new Double[5,2];
    }
}
