/*
 * Hands out a random opaque RGB color the first time each integer key is requested. Later requests
 * for that key return the same color until Clear empties the map.
 */
using System;
using System.Collections.Generic;

using System.Drawing;

namespace GALMETRA.V3D.Graphics3D
{
    class KeyPalette
    {
        private Dictionary<int, Color> m_colors = new Dictionary<int, Color>();
        private Random m_rnd = new Random();

        public KeyPalette()
        {
        }

        public Color GetColor(int keyValue)
        {
            // Each channel is Next(256), so 0 to 255.
            if (!m_colors.ContainsKey(keyValue))
            {
                Color aColor = Color.FromArgb(m_rnd.Next(256), m_rnd.Next(256), m_rnd.Next(256));
                m_colors.Add(keyValue, aColor);
            }

            return m_colors[keyValue];
        }

        public void Clear()
        {
            m_colors.Clear();
        }
    }
}
