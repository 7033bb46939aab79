/*
 * Stores four coefficients a, b, c and d in one array, which the default constructor starts at
 * zero; Not gives a copy with all four signs flipped.
 */
using System;
using System.Collections.Generic;

namespace GALMETRA.V3D.Graphics3D
{
    public class Slice
    {
        private double[] m_position;

        public double a { get { return m_position[0]; } set { m_position[0] = value; } }
        public double b { get { return m_position[1]; } set { m_position[1] = value; } }
        public double c { get { return m_position[2]; } set { m_position[2] = value; } }
        public double d { get { return m_position[3]; } set { m_position[3] = value; } }
        /// <summary>
        /// A copy is returned, so edits to the result leave the slice unchanged.
        /// </summary>
        public double[] Position { get { return (double[])m_position.Clone(); } }

        public Slice()
        {
            m_position = new double[4];
        }

        public Slice(double a, double b, double c, double d)
        {
            m_position = new double[4];
            m_position[0] = a;
            m_position[1] = b;
            m_position[2] = c;
            m_position[3] = d;
        }

        public Slice Not()
        {
            return new Slice(-a, -b, -c, -d);
        }

        public void SetPosition(params double[] pos)
        {
            // Uses the first four values; fewer than four throws IndexOutOfRangeException, and
            // extra ones are ignored.
            for (int i = 0; i < 4; i++)
                m_position[i] = pos[i];
        }

        public static Slice MakeSlice(params double[] values)
        {
            Slice slice = new Slice();
            // More than four values make CopyTo throw; fewer leave the remaining coefficients at
            // zero.
            values.CopyTo(slice.m_position, 0);
            return slice;
        }
    }
}
