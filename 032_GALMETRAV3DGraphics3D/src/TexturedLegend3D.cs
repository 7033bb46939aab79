using System;

namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
    /// A legend the view draws over the scene after every object, named by its legend key
    /// (the legend's name in the scene's settings) and bound to one view.
    /// </summary>
    public class TexturedLegend3D : Generic3D
    {
        private readonly string m_legendKey;

        public TexturedLegend3D(string legendKey, Guid viewerId)
        {
            m_legendKey = legendKey;
            ViewerId = viewerId;
        }

        public string LegendKey
        {
            get { return m_legendKey; }
        }
    }
}
